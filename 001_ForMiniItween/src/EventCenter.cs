/*
 * Routes network results and user input to listeners registered under a pair of DelegateType and
 * EventReceiver. Listeners for each pair are kept in one Message object, stored in a dictionary
 * under a string key built from the two enums' integer values, so registration, unregistration and
 * every dispatch must build the same key. Socket payloads and user-input events go to fixed keys.
 * HTTP failures and completed HTTP responses are first handled by request type: controllers and
 * cached data are updated, and then dispatchMsg is called for one or more receivers. A single
 * shared instance, reached through getInstance, owns the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton: every registerEvent, unRegisterEvent and dispatch call works on the
/// one EventMap held by the instance that getInstance returns.
/// </summary>
public class EventCenter
{
    /// <summary>
    /// Holds the single instance. It stays null until the first getInstance call, and nothing in
    /// this class sets it back to null.
    /// </summary>
    private static EventCenter _center = null;

    /// <summary>
    /// Maps keys of the form "type_receiver" to one Message per pair. For example, a DelegateType
    /// with value 1 and an EventReceiver with value 3 give "1_3". Entries are added on the first
    /// registration for a pair and are never removed here, even after every handler has been
    /// unregistered.
    /// </summary>
    private Dictionary<string, Message> EventMap;

    /// <summary>
    /// Private, so getInstance is the only way to obtain an EventCenter and all callers share the
    /// same dictionary.
    /// </summary>
    private EventCenter()
    {
        EventMap = new Dictionary<string, Message>();

    }
    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call.
    /// </summary>
    public static EventCenter getInstance()
    {
        if (_center == null)
        {
            _center = new EventCenter();
        }
        return _center;
    }


    /// <summary>
    /// Delivers a Response to the Message stored under the key for this type/receiver pair. If
    /// nothing was ever registered for the pair, the call returns without a log or an error and the
    /// response is dropped. Most branches of notifyHttpException and notifyHttpResponse end with a
    /// call to this method.
    /// </summary>
    public void dispatchMsg(DelegateType type, EventReceiver rece, Response response)
    {

        
        // The key joins the two enum values as integers with an underscore; for example, values 1
        // and 4 give "1_4". registerEvent, unRegisterEvent and both notify methods with literal
        // keys must produce the same text for a pair, or the Message is never found.
        string key = System.Convert.ToString((int)type) + "_" + System.Convert.ToString((int)rece);
        Message msg = null;
        
        // The ContainsKey check keeps a pair with no registration from throwing
        // KeyNotFoundException on the indexer below.
        if (EventMap.ContainsKey(key))
        {
            msg = EventMap[key];
            // Which handlers run, and in what order, is decided by Message.dispatchMessage; this
            // class only locates the Message.
            msg.dispatchMessage(response);
        }
    }

    /// <summary>
    /// Adds a socket-notification handler for the pair. The first registration for a key creates
    /// and stores the Message. Later registrations reuse it, including registrations through the
    /// HTTP and user-input overloads for the same pair, so all handler kinds for a pair share one
    /// entry.
    /// </summary>
    public void registerEvent(DelegateType type, EventReceiver receiver, NotifySocketDelegate method)
    {
        string key = System.Convert.ToString((int)type) + "_" + System.Convert.ToString((int)receiver);
        Message msg = null;
        // Only the first registration for a key builds a Message, which keeps Dictionary.Add from
        // throwing on a duplicate key.
        if (!EventMap.ContainsKey(key))
        {
            msg = new Message(type, receiver);
            // The Message records the type and receiver it was created for; later registrations
            // for the same key do not replace it.
            EventMap.Add(key, msg);
        }
        else
        {
            msg = EventMap[key];
        }
        // The handler is added to both new and existing Messages. Whether registering the same
        // delegate twice stores it twice depends on Message.RegisterEvent.
        msg.RegisterEvent(method);


    }

    /// <summary>
    /// Removes a socket handler from the pair's Message. An unknown key is ignored. The Message
    /// stays in EventMap even when it becomes empty, so a later registration for the pair reuses
    /// it.
    /// </summary>
    public void unRegisterEvent(DelegateType type, EventReceiver receiver, NotifySocketDelegate method)
    {

        string key = System.Convert.ToString((int)type) + "_" + System.Convert.ToString((int)receiver);
        if (EventMap.ContainsKey(key))
        {
            Message msg = EventMap[key];
            msg.unRegisterEvent(method);
        }

    }

    /// <summary>
    /// Same lookup-or-create steps as the socket overload. Overload resolution picks this one for
    /// NotifyHttpResponseDelegate handlers, so Message receives an HTTP handler.
    /// notifyHttpException and notifyHttpResponse reach these handlers through dispatchMsg with
    /// DelegateType.HTTP_DELEGATE.
    /// </summary>
    public void registerEvent(DelegateType type, EventReceiver receiver, NotifyHttpResponseDelegate method)
    {
        string key = System.Convert.ToString((int)type) + "_" + System.Convert.ToString((int)receiver);
        Message msg = null;
        if (!EventMap.ContainsKey(key))
        {
            msg = new Message(type, receiver);
            EventMap.Add(key, msg);
        }
        else
        {
            msg = EventMap[key];
        }
        // Handlers registered here are reached by the HTTP notify methods only if the same pair
        // appears in one of their dispatchMsg calls.
        msg.RegisterEvent(method);


    }

    /// <summary>
    /// Counterpart of the HTTP registerEvent overload. A key that was never registered is ignored,
    /// and the Message is kept after removal.
    /// </summary>
    public void unRegisterEvent(DelegateType type, EventReceiver receiver, NotifyHttpResponseDelegate method)
    {

        string key = System.Convert.ToString((int)type) + "_" + System.Convert.ToString((int)receiver);
        if (EventMap.ContainsKey(key))
        {
            Message msg = EventMap[key];
            msg.unRegisterEvent(method);
        }

    }



    /// <summary>
    /// Registers a NotifyUserInputDelegate. notifyUserInput delivers only to the Message under the
    /// fixed key built from the values 2 and 0, so only registrations whose enum values produce
    /// that key receive input events.
    /// </summary>
    public void registerEvent(DelegateType type, EventReceiver receiver, NotifyUserInputDelegate method)
    {
        string key = System.Convert.ToString((int)type) + "_" + System.Convert.ToString((int)receiver);
        Message msg = null;
        if (!EventMap.ContainsKey(key))
        {
            msg = new Message(type, receiver);
            EventMap.Add(key, msg);


        }
        else
        {
            msg = EventMap[key];
        }
        // As in the other overloads, the handler joins any handlers of other kinds already held by
        // this pair's Message.
        msg.RegisterEvent(method);


    }


    /// <summary>
    /// Counterpart of the user-input registerEvent. Missing keys are ignored, and the Message is
    /// kept after removal.
    /// </summary>
    public void unRegisterEvent(DelegateType type, EventReceiver receiver, NotifyUserInputDelegate method)
    {
  

        string key = System.Convert.ToString((int)type) + "_" + System.Convert.ToString((int)receiver);
        if (EventMap.ContainsKey(key))
        {
            Message msg = EventMap[key];
            msg.unRegisterEvent(method);
        }

    }


    /// <summary>
    /// Only logs the socket error text. No listener is notified, so socket handlers never learn of
    /// failures through this class.
    /// </summary>
    public void notifySockException(string message)
    {

        Debug.Log("Socket Exception = " + message);


    }


    /// <summary>
    /// Turns a raw socket payload into a message head and body and hands both to the Message under
    /// the fixed key built from 1 and 0. To receive socket traffic, a registration must use the
    /// DelegateType and EventReceiver whose integer values are 1 and 0; no other pair is reached by
    /// this path.
    /// </summary>
    public void notifySockResponse (byte[] response)
    {
        // analyze fills both out variables from the byte array before either is read below.
        SockResponse sockRes = SockResponse.getInstance();
        SFS.Proto.MsgHead itMsgHead;
        object itMsgBody;


        // Parsing runs before the key check, so the payload is analyzed even when no listener is
        // registered.
        sockRes.analyze (response,out itMsgHead, out itMsgBody);

        // The key is built from literal integers rather than enum members. The result is "1_0",
        // the same text dispatchMsg builds for a DelegateType of value 1 and an EventReceiver of
        // value 0.
        string key = System.Convert.ToString ((int)1) + "_" + System.Convert.ToString ((int)0);
        if (EventMap.ContainsKey (key)) {
            Message msg = EventMap [key];
            // This dispatchMessage overload takes the parsed head and the untyped body, unlike the
            // Response overload used by dispatchMsg.
            msg.dispatchMessage (itMsgHead,itMsgBody);


		
        }

    }



    /// <summary>
    /// Handles a failed HTTP request by building an ExceptionResponse. The request type decides
    /// which receiver sees it, whether the Request is attached as retryRequest, and whether the
    /// action code is replaced. A few types are resent at once or dropped instead of dispatched.
    /// The log line after the switch records the message after any substitution.
    /// </summary>
    public void notifyHttpException(Request request, string message)
    {

        // Get the correct game string when a network problem happened.
        if (message != null &&  message.Equals (HttpThread.UNABLE_GET_RESPONSE)) {			
			// The network-error game string replaces the text only after login. Before login the
			// receiver gets the raw HttpThread.UNABLE_GET_RESPONSE text. A null message skips the
			// comparison and is passed on unchanged.
			if (onApplicationLaunched.hasLoggedIn) {
                message = StringsController.GetString(129);// ERROR_NETWORK
            }
        }

        // The action starts as the request's own Act. Several cases below overwrite it with a
        // fixed code so the receiving screen can tell those failures apart.
        ExceptionResponse exceptionResponse = new ExceptionResponse(message);
        exceptionResponse.setAction(request.Act);
		
        // Cases that set retryRequest give the receiver the same Request object to resend. Cases
        // that leave it unset give the receiver nothing to retry with. Note that this switch has a
        // default branch, unlike the one in notifyHttpResponse.
        switch (request.Type)
        {

            // These gameplay requests report failures to DUNGEONS with the request attached and
            // the original action code kept.
            case RequestType.PET_EVOLUTION:
            case RequestType.WIN_BATTLE:
            case RequestType.UPGRADE_GIFT:
            case RequestType.REMOVE_GIFT:
            case RequestType.GET_BATTLE_INFO:
            case RequestType.MODIFY_NAME:
            case RequestType.EXTENED_BOX:
            case RequestType.RECOVERY_MANA:
            case RequestType.GET_ASSISTANT:
                {
                    exceptionResponse.retryRequest = request;
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, exceptionResponse);
                }
                break;

            // Registration checks fail to SPLASH with their own action code and the request
            // attached for retry.
            case RequestType.CHECK_REGISTER:
            case RequestType.CHECK_MACADDRESS:
                {
                    exceptionResponse.retryRequest = request;
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, exceptionResponse);
                }
                break;
            // Login-stage failures also go to SPLASH with the request attached, but the action is
            // forced to 5. That is the same code the RetryWhenLogin branch below uses, so SPLASH
            // sees both kinds of failure with one action value.
            case RequestType.LOGIN:
            case RequestType.GOOGLE_LOGIN:
            case RequestType.GET_PARTITION_SERVER:
                {
                    exceptionResponse.setAction(5);
                    exceptionResponse.retryRequest = request;
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, exceptionResponse);
                }
                break;
            // FINISHED_USERGUIDE falls through to GETMAINTASKREWARD. Both resend the identical
            // Request through the HTTP engine, and no listener is notified. Nothing here counts
            // attempts, so every further failure of these requests leads to another resend.
            case RequestType.FINISHED_USERGUIDE:

            case RequestType.GETMAINTASKREWARD:
                {
                    onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(request);
                }
                break;

            // Data loads that share one routing rule. EventCenterHelper.RetryWhenLogin picks the
            // route: false sends the failure to SPLASH with action 5, and true sends it to the
            // EXCEPTION receiver with the original action. Both routes attach the request.
            case RequestType.GET_PET_LIST:
            case RequestType.GET_PET_TEAM_INFO:
            case RequestType.GET_SYSTEM_NOTICE:
            case RequestType.GET_AIM_INFO:
            case RequestType.RETRIEVE_FRIEND_LIST:
            case RequestType.SPECIAL_DUNGONES:
            case RequestType.GET_REWARD_LIST:
            case RequestType.GETTASKPERDAY:
            case RequestType.GETMAINTASK:
            case RequestType.EXCESS_LIST:
                {
                    if (!EventCenterHelper.getInstance().RetryWhenLogin(request.Type))
                    {
                        exceptionResponse.setAction(5);
                        exceptionResponse.retryRequest = request;
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, exceptionResponse);
                    } else {
                        exceptionResponse.retryRequest = request;
                        dispatchMsg (DelegateType.HTTP_DELEGATE, EventReceiver.EXCEPTION, exceptionResponse);
                    }
                }
                break;

            // The two daily-reward request types share one receiver but get distinct fixed
            // actions, 81 here and 82 below, with no retry request. The action is the only way
            // that receiver can tell which one failed.
            case RequestType.QQDAILY_REWARD:
                {
                    exceptionResponse.setAction(81);
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.QQDAILYREWARD, exceptionResponse);
                }
                break;
            case RequestType.QQDAILY_REWARD_GET:
                {
                    exceptionResponse.setAction(82);
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.QQDAILYREWARD, exceptionResponse);
                }
                break;


            // Account registration failure goes to SPLASH with its own fixed action code (7) and
            // the request attached for retry.
            case RequestType.REGISTER_NEW_ACCOUNT:
                {
                    exceptionResponse.setAction(7);
                    exceptionResponse.retryRequest = request;
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, exceptionResponse);
                }
                break;

            // A failed REVIVE is reported to the battle UI rather than to DUNGEONS, with the
            // request attached.
            case RequestType.REVIVE:

                {
                    exceptionResponse.retryRequest = request;
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE_UI, exceptionResponse);
                }
                break;                
			// Payment requests report to DUNGEONS with the request attached. Here the break sits
			// inside the block, which has the same effect as the other cases.
			case RequestType.CASH_TO_APPSTONE:
            case RequestType.PURCHASE:
            case RequestType.LIMITED_TIME_PURCHASE:
                {                
                    exceptionResponse.retryRequest = request;
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, exceptionResponse);
                    break;
                }
            // Lottery failures go to the LOTTERY receiver with the request attached; the action
            // code is kept.
            case RequestType.GAMBLING:
                {                
                exceptionResponse.retryRequest = request;
                dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.LOTTERY, exceptionResponse);
                break;
                }
	    	// Friend removal failure uses the fixed action 18 and attaches no retry request.
	    	case RequestType.REMOVE_FRIEND:
                {
                    exceptionResponse.setAction(18);
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.REMOVE_FRIEND, exceptionResponse);
                }
                break;
            // PPLONGIN failures go to the receiver of the same name with the request attached.
            case RequestType.PPLONGIN:
                {
                    exceptionResponse.retryRequest = request;
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PPLONGIN, exceptionResponse);
                }
                break;

            // Social requests and EXTEND_PET_SLOT all report to DUNGEONS with the request attached
            // and the original action.
            case RequestType.GET_KAKAO_LEADERBOARD: 
            case RequestType.GIVE_GIFT_KAKAO:
            case RequestType.SEND_KAKAO_INVITE:	
            case RequestType.INVITE_GIFT_KAKO:
            case RequestType.KAKAO_ACCEPT_GIFT_SWITCH:
            case RequestType.SHARED_FACEBOOK:
            case RequestType.ADDUP_REWARD:
            case RequestType.EXTEND_PET_SLOT:
			{
					exceptionResponse.retryRequest = request;
					dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, exceptionResponse);
			}
			break;

				
            // PVP Requests
            case RequestType.PVP_ADD_FRIEND:
            // Of these PVP requests only PVP_SEARCH_INFO is reported, to the PVP receiver and
            // without a retry request. Failures of the other four are recorded only by the log
            // line after the switch.
            case RequestType.PVP_SEARCH_INFO:
            case RequestType.PVP_READY_BACK:
            case RequestType.PVP_FINISH:
            case RequestType.PVP_SEND_MSG:

                {
					if(request.Type == RequestType.PVP_SEARCH_INFO)
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, exceptionResponse);
					
                }
                break;







			// Request types without their own case land here. GET_LEADERBOARD gets action 65 on
			// its own receiver without a retry request. PUSH_TOKEN_TO_SERVER is dropped, and
			// NEW_LEVEL_REWARD only resets its manager. Every other type goes to EXCEPTION with
			// the request attached.
			default://go to nonetwork food page , if needs.
                {
                    if (request.Type == RequestType.GET_LEADERBOARD)
                    {
                        exceptionResponse.setAction(65);                    
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.LEADERBOARD, exceptionResponse);
                    }
                    else if (request.Type == RequestType.PUSH_TOKEN_TO_SERVER)
                    {
                        //just ignore it
                    }
                    else if (request.Type ==  RequestType.NEW_LEVEL_REWARD) 
                    {
                        // On exception, set NewLevelRewardManager to READY to allow retry.
                        NewLevelRewardManager.getInstance().resetStatus();
                    }
                    else                    {
                        // Catch-all: a request type added to RequestType without its own case
                        // above ends up on the EXCEPTION receiver with a retry request.
                        exceptionResponse.retryRequest = request;
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCEPTION, exceptionResponse);
                    }
                }
                break;
        }
        // Runs for every failure, after any dispatch or resend. The text may be the substituted
        // game string rather than the transport error.
        Debug.Log("Http Exception = " + message);


    }

    /// <summary>
    /// Handles a completed HTTP request. ResponseFactory turns the body text into a Response for
    /// the request type, and each case casts it to its concrete class. Where the status is not
    /// Response.ERROR, the case updates controllers or cached data. It then usually dispatches
    /// whatever the status, so screens can show server errors. After the switch, task triggers may
    /// inspect the same request and response.
    /// </summary>
    public void notifyHttpResponse(Request request, string message)
    {
        // A null result skips everything below: no handling, no dispatch and no task triggers.
        Response response = ResponseFactory.HandleResponse(request.Type, message);

        if (response != null)
        {
            // Called for every parsed response, including those whose status is ERROR, before any
            // type-specific handling.
            EventCenterHelper.getInstance().HttpRequestOK (request.Type, request);

            // Each case expects the factory to have produced the class named in its as-cast. Where
            // the cast result is checked for null, a different class only skips the update. This
            // switch has no default branch, so types without a case get no handling here.
            switch (request.Type)
            {
                // On success the player controller stores the battle data before the dispatch, so
                // DUNGEONS listeners see the updated player state. On error they get the response
                // and the player state is unchanged.
                case RequestType.GET_BATTLE_INFO:
                    {
                        BattleResponse battleResp = response as BattleResponse;
                        if (battleResp.status != Response.ERROR)
                        {
                            onApplicationLaunched.playerController.GetBattle_OnResponse(battleResp);
                            
                        }

                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }

                    break;

                // A device that registered before logs in at once through simpleLogin, and SPLASH
                // is not told. An unregistered device's response is cached and sent to SPLASH. An
                // error status, or a response of another class, produces no dispatch at all.
                case RequestType.CHECK_REGISTER:
                    {
                        CheckRegisterResponse checkResp = response as CheckRegisterResponse;

                        if (checkResp != null)
                        {
                            if (checkResp.status != Response.ERROR)
                            {

                                if (checkResp.hasRegisteredBefore)
                                {
                                    onApplicationLaunched.playerController.simpleLogin();
                                }
                                else
                                {

                                    // The response is cached before the dispatch so SPLASH
                                    // handlers can read TemporyData.checkResp while handling the
                                    // message.
                                    TemporyData.getInstance().checkResp = checkResp;
                                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, checkResp);
                                    
                                }
							}

                        }
                    }
                     

                    break;

                // Unlike CHECK_REGISTER, the status is not checked here. The response is cached in
                // TemporyData in both branches, so later code can read it whether or not the
                // device was registered.
                case RequestType.CHECK_MACADDRESS:
                    {
                        CheckMacResponse checkMacResp = response as CheckMacResponse;
                        if (checkMacResp != null)
                        {
                            if (checkMacResp.hasRegisteredBefore)
                            {
                                TemporyData.getInstance().checkMacResp = checkMacResp;
                                onApplicationLaunched.playerController.simpleLogin();
                            }
                            else
                            {
                                TemporyData.getInstance().checkMacResp = checkMacResp;
                                dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, checkMacResp);

                            }
                        }

                    }
                    break;

				// Both registration kinds share this case. request.Type is checked below to add
				// the extra binding requests for the third-party variant.
				case RequestType.REGISTER_NEW_ACCOUNT:
        		case RequestType.REGISTER_WITH_THIRDPARTY_ACCOUNT:
    			{
					RegisterAccountResponse regResp = response as RegisterAccountResponse;
					
					// On success nothing is dispatched here. A LOGIN request is sent instead, and
					// SPLASH is told when that LOGIN response comes back through this same method.
					if (regResp.hasRegisterOk)
					{
						// The LOGIN request is handed to the HTTP engine before the two binding
						// requests below, so it is issued first. The order in which their
						// responses come back is up to the engine.
						onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
						// use the player controller ID, otherwise the ID is empty
						RequestFactory.instanceHttpRequest(RequestType.LOGIN, 
						                                   new LoginParam(onApplicationLaunched.playerController.ur_id, 
						                                                  DeviceInfo.MAC, 
						                                                  0, 
						                                                  DeviceInfo.Exec_CheckSum (onApplicationLaunched.playerController.ur_id),
																		  Android_Native_Interface.getMacAddress())));

        				// bind the login/register data with the google account
        				if (request.Type == RequestType.REGISTER_WITH_THIRDPARTY_ACCOUNT && GooglePlusAccountManager.getInstance().profile != null)
        				{
        					// bind the check-register information
							onApplicationLaunched.networkEngine.httpEngine.
        						sendHttpRequest
        						(RequestFactory.instanceHttpRequest(RequestType.BIND_CHECKREGISTER, 
						                                    new CheckRegisterParam (DeviceInfo.MAC, AccountManager.getInstance().AccountId, AccountManager.getInstance().PlatformId)));

        					// bind the original login/register information
							onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
							RequestFactory.instanceHttpRequest(RequestType.GOOGLE_LOGIN, 
							                 new LoginParam(onApplicationLaunched.playerController.ur_id, DeviceInfo.MAC
							                 , 0, 
						                     	DeviceInfo.Exec_CheckSum (onApplicationLaunched.playerController.ur_id), 
        						                Android_Native_Interface.getMacAddress())));
        				}

					} 
					else
					{
						// The refused RegisterAccountResponse itself goes to SPLASH, where
						// hasRegisterOk reads false.
						GeneralDebugger.ConsoleDebug("notify GUI this mac address has already been used before .");
                                dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, regResp);
					}
								

				}
				
				break;

				// The GOOGLE_LOGIN response is only forwarded to SPLASH. Unlike LOGIN, it does not
				// fill the player controller or send a socket login here.
				case RequestType.GOOGLE_LOGIN:
					{
						LoginResponse googleLoginResp = response as LoginResponse;
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, googleLoginResp);
					}

					break;

				// On success the steps run in order: the player controller is filled from the
				// response, the socket login packet is built and sent, and EventCenterHelper
				// starts its login sequence. SPLASH gets the response on both success and error,
				// after these steps.
				case RequestType.LOGIN:
					{
						LoginResponse loginResp = response as LoginResponse;
						if (loginResp.status != Response.ERROR)
						{
							
							onApplicationLaunched.playerController.fullfillByNetwork(loginResp);
							
							SockReqFactory tempFactory = SockReqFactory.getInstance();
							// The factory builds the packet from the first argument 7 and the body
							// from UserLoginGenerate. The packet is built even when there is no
							// socket engine; it is then simply not sent.
							byte[] tempSend = tempFactory.instanceSockReq(7, tempFactory.UserLoginGenerate());
							
							// Without a socket engine the HTTP login still completes and
							// LoginSequnence still runs; only the socket login is skipped.
							if (onApplicationLaunched.networkEngine.sockEngine != null)
							{
								onApplicationLaunched.networkEngine.sockEngine.Send(tempSend ,false);
							}
							EventCenterHelper.getInstance().LoginSequnence();
                            

							
						}
						else
						{
							// A failed login is logged with its error code, and the same response
							// still reaches SPLASH below.
							Debug.Log(loginResp.ToString() + " error code : " + loginResp.errorCode);
						}
						
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, loginResp);
					}

					break;


				// On success the player controller applies the box extension. DUNGEONS is told
				// whatever the status.
				case RequestType.EXTENED_BOX:					
				{
					ExtendBoxResponse extendResp = response as ExtendBoxResponse;
					
					if (extendResp.status != Response.ERROR)
					{
						onApplicationLaunched.playerController.ExtendBoxResponse(extendResp);
					}
					else
					{
						Debug.Log(extendResp.ToString() + " error code : " + extendResp.errorCode);
					}
					
					dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
                    break;
                // Only failures are logged. A success changes nothing, and no receiver is told.
                case RequestType.DestoryUser:
                        {
                            CommonResponse commonRespDest = response as CommonResponse;
                            if (commonRespDest.status !=Response.ERROR)
                            {

                            }
                            else
                            {
                                Debug.Log(commonRespDest.ToString()+"  "+commonRespDest.act+ "  error code : " + commonRespDest.errorCode);
                            }

                        }
                        break;



                // Same handling as DestoryUser: only failures are logged, and nothing is
                // dispatched.
                case RequestType.ONLINE_DURATION:
                        {
                            CommonResponse commonRespDest = response as CommonResponse;
                            if (commonRespDest.status != Response.ERROR)
                            {

                            }
                            else
                            {
                                Debug.Log(commonRespDest.ToString() + "  " + commonRespDest.act + "  error code : " + commonRespDest.errorCode);
                            }

                        }
                        break;

				// This case has no effect. The status is checked, but the branch is empty and
				// nothing is dispatched.
				case RequestType.RETRIEVE_GEM_LIST:
					{
						RetrieveGemList retrieve = response as RetrieveGemList;
						
						if (retrieve.status != Response.ERROR)
						{
						}
					}
					break;

	        	// On success the player controller restores mana from the response before DUNGEONS
	        	// is told. DUNGEONS is told whatever the status.
	        	case RequestType.RECOVERY_MANA:
					{
						RecoveryManaResponse recoveryResp = response as RecoveryManaResponse;
						
						if (recoveryResp.status != Response.ERROR)
						{
							onApplicationLaunched.playerController.RecoveMana_Response(recoveryResp);
							
						}
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}

	        		break;
	 
	        // On success the friend controller takes the list. Both DUNGEONS and REMOVE_FRIEND get
	        // the response, in that order, whatever the status.
	        case RequestType.RETRIEVE_FRIEND_LIST:
				{
					RetrieveFriendListResponse retrieveFriendListResponse = response as RetrieveFriendListResponse;
					
					if (retrieveFriendListResponse.status != Response.ERROR)
					{
						onApplicationLaunched.playerController.friendCtrl.http_OnReceive(retrieveFriendListResponse);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.REMOVE_FRIEND, response);
					

				}
	        break;

	        // No local state changes. The response goes to APPLYFDLIST first and then to DUNGEONS.
	        case RequestType.APPLY_A_FRIEND:
				{
					CommonResponse commonResp  = response as CommonResponse;
					
					if (commonResp.status != Response.ERROR)
					{
					}

					dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.APPLYFDLIST, response);
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;
			// Only forwards the apply list to APPLYFDLIST. This is also where the refresh
			// requested by HANDLE_APPLY arrives.
			case RequestType.RETRIEVE_APPLY_LIST: //add friend
				{
					RetrieveApplyListResponse getApplyListResp = response as RetrieveApplyListResponse;

					if (getApplyListResp.status != Response.ERROR)
					{
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.APPLYFDLIST, response);
				}
				break;

			// The cast result is checked for null before the status, so a response of another
			// class still reaches DUNGEONS without touching the pet controller.
			case RequestType.EXTEND_TEAM_COUNT:
				{
					ExtendTeamCountResponse extResp = response as ExtendTeamCountResponse;
					
					if (extResp != null && extResp.status != Response.ERROR)
					{
						onApplicationLaunched.petController.fullfillIfExtendTeamSuccess(extResp);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;

			// On success the apply list is refreshed by sending RETRIEVE_APPLY_LIST, and then the
			// friend controller adds the friend from the original request. APPLYFDLIST hears about
			// it when the list response arrives, not now. On error the failure goes to APPLYFDLIST
			// directly.
			case RequestType.HANDLE_APPLY:
				{
					CommonResponse commonResp = response as CommonResponse;

					if (commonResp.status != Response.ERROR)
					{
						onApplicationLaunched.networkEngine.httpEngine.
							sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.RETRIEVE_APPLY_LIST,
		           		new CommonParam(onApplicationLaunched.playerController.ur_id)));
						onApplicationLaunched.playerController.friendCtrl.Add_Friend(request, commonResp);
					}
					else
					{
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.APPLYFDLIST, response);
					}


				}
				break;

            // The first element of data is added to ur_stone; for example, data [20] and 100
            // stones give 120. Null data skips the change, but DUNGEONS is still told.
            case RequestType.SHARED_FACEBOOK:
                {
                    CommonResponse commonResp = response as CommonResponse;

                    if (commonResp != null && commonResp.data != null && commonResp.status != Response.ERROR)
                    {
                        onApplicationLaunched.playerController.ur_stone += commonResp.data[0];                        
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                }
                break;

            // No effect: the status check has an empty branch and nothing is dispatched.
            case RequestType.SEARCH_FRIEND:
				{
					SearchFriendResponse searchResp = response as SearchFriendResponse;

					if (searchResp.status != Response.ERROR)
					{
					}
				}
				break;
         
			// On success the friend is removed using the original Request. The REMOVE_FRIEND
			// receiver gets the response whatever the status.
			case RequestType.REMOVE_FRIEND:
				{
					CommonResponse commonResp = response as CommonResponse;
					if (commonResp.status != Response.ERROR)
					{
						onApplicationLaunched.playerController.friendCtrl.Remove_Friend(request, commonResp);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.REMOVE_FRIEND, response);
				}
				break;

            // No local change. DUNGEONS and then READMAIL receive the response.
            case RequestType.SEND_MESSAGE:
				{
					CommonResponse commonResp = response as CommonResponse;
					
					if (commonResp.status != Response.ERROR)
					{
                        
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.READMAIL, response);
      

				}
				break;

			// On success the four counters come from data: snm and fmsgnm go to the mail
			// controller, and fnm and apnm go to the player controller. On error or missing data
			// only the two mail counters are set to zero. The friend count and apply count keep
			// their previous values.
			case RequestType.GET_MAIL_COUNT:
				{
					GetMailCountResponse getMailCountResp = response as GetMailCountResponse;

					if (getMailCountResp.status != Response.ERROR
					    && getMailCountResp.data != null)
					{
						onApplicationLaunched.mailController.unReadSys = getMailCountResp.data.snm;
						onApplicationLaunched.mailController.unReadFd = getMailCountResp.data.fmsgnm;
                        // Update the friend number information here.
                        onApplicationLaunched.playerController.ur_friendnum = getMailCountResp.data.fnm;

                        // Update the friend apply count here.
						onApplicationLaunched.playerController.fdApplyCount = getMailCountResp.data.apnm;
						
					}
					else
					{
						onApplicationLaunched.mailController.unReadSys = 0;
						onApplicationLaunched.mailController.unReadFd = 0;
					}

                    // getMailCountResp is dispatched; when the cast succeeds it is the same object
                    // as response.
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, getMailCountResp);
				}
				break;

			// On success the mail controller fills its list from the response. READMAIL is told
			// whatever the status.
			case RequestType.RETRIEVE_MESSAGE_LIST:
				{
					RetrieveMsgListResponse retrieveMsgListResp = response as RetrieveMsgListResponse;

					if (retrieveMsgListResp.status != Response.ERROR)
					{
						onApplicationLaunched.mailController.fullfillFromNetwork(retrieveMsgListResp);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.READMAIL, retrieveMsgListResp);
				}
				break;

			// markRead runs only for a non-error response with data. READMAIL is told in every
			// case.
			case RequestType.READ_MESSAGE:
				{
					ReadMessageResponse readMsgResp = response as ReadMessageResponse;

					if (readMsgResp.status != Response.ERROR 
					    && readMsgResp.data != null
					    && readMsgResp.data != null)
					{
						onApplicationLaunched.mailController.markRead(readMsgResp);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.READMAIL, readMsgResp);
				}
				break;
        
			// Parsed as ReadMessageResponse. Nothing local changes, and READMAIL receives the
			// response.
			case RequestType.DELETE_MESSAGE:
				{
					ReadMessageResponse delMsgResp = response as ReadMessageResponse;
					
					if (delMsgResp.status != Response.ERROR 
					    && delMsgResp.data != null
					    && delMsgResp.data != null)
					{
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.READMAIL, delMsgResp);
				}
				break;
        
			// On success the pet controller absorbs the gift result. REWARDVIEW is told whatever
			// the status.
			case RequestType.PRESENT_AS_A_GIFT:
				{
					PresentGiftResponse presentGiftResp = response as PresentGiftResponse;
					
					if (presentGiftResp.status != Response.ERROR)
					{
						onApplicationLaunched.petController.fullfillByNetwork(presentGiftResp);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.REWARDVIEW, presentGiftResp);
				}
				break;

			// No effect: the status check has an empty branch and nothing is dispatched.
			case RequestType.LOOKUP_GIFT:
				{
					LookupGiftResponse lookupGiftResp = response as LookupGiftResponse;

					if (lookupGiftResp.status != Response.ERROR)
					{

					}

				}
				break;

			// Handled like PRESENT_AS_A_GIFT: the same response class, the same pet controller
			// call and the REWARDVIEW dispatch.
			case RequestType.ACCEPT_GIFT:
				{
					PresentGiftResponse acceptGiftResponse = response as PresentGiftResponse;

					if (acceptGiftResponse.status != Response.ERROR)
					{
						onApplicationLaunched.petController.fullfillByNetwork(acceptGiftResponse);
					}
					
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.REWARDVIEW, acceptGiftResponse);
				}
				break;

     

			// On success the assistant controller fills from the response. No receiver is told
			// here.
			case RequestType.GET_ASSISTANT:
				{
					AssitantResponse assitantResp = response as AssitantResponse;

					if (assitantResp.status != Response.ERROR)
					{
						onApplicationLaunched.playerController.assistantCtrl.http_OnReceive(assitantResp);
					}

				}
				break;
            // Uses the same http_OnReceive entry point as GET_ASSISTANT, with an
            // AdventureStrangerResponse; no dispatch.
            case RequestType.ADVENTURE_STRANGER:
                {
                    AdventureStrangerResponse advResp = response as AdventureStrangerResponse;

                    if (advResp.status != Response.ERROR)
                    {
                        onApplicationLaunched.playerController.assistantCtrl.http_OnReceive(advResp);
                    }

                }
                break;
			// No effect: the status check has an empty branch and nothing is dispatched.
			case RequestType.STRANGER_PET:
				{
					StrangerPetResponse getStrangerPetResp = response as StrangerPetResponse;
					
					if (getStrangerPetResp.status != Response.ERROR)
					{
					}
					
				}
				break;

			// Pet list and team info can arrive in either order, and the code always applies team
			// info after the pet list. Here the list is applied and getPetList is set. If team
			// info came first and was parked in TemporyData.teamResp, it is applied now and the
			// slot is cleared. Trace: team info arrives and is parked; the list arrives, is
			// applied, and then the parked team info is applied.
			case RequestType.GET_PET_LIST:
				{
					GetPetListResponse petListResponse = response as GetPetListResponse;
					if (petListResponse.status != Response.ERROR)
					{
						onApplicationLaunched.petController.fullfillByNetwork(petListResponse);
						EventCenterHelper.getInstance().getPetList = true;
                        if (EventCenterHelper.getInstance().getTeamInfo && TemporyData.getInstance().teamResp != null)
                        {
                            
                            onApplicationLaunched.petController.fullfillByNetwork(TemporyData.getInstance().teamResp);
                            TemporyData.getInstance().teamResp = null;
                        }

					}
				}
				break;

	        // Sets getTeamInfo. If the list is already in, the team info is applied at once;
	        // otherwise it is parked for the GET_PET_LIST case. Neither flag is cleared in this
	        // method, and nothing is dispatched.
	        case RequestType.GET_PET_TEAM_INFO:
					{                        
						PetTeamInfoResponse petTeamInfoResponse = response as PetTeamInfoResponse;

						if (petTeamInfoResponse.status != Response.ERROR)
						{
							EventCenterHelper.getInstance().getTeamInfo = true;

							if (EventCenterHelper.getInstance().getPetList) {
								onApplicationLaunched.petController.fullfillByNetwork(petTeamInfoResponse);
							} else
							{
								TemporyData.getInstance().teamResp = petTeamInfoResponse ;
							}


						}
					}
	        		break;
               
			// The new rank comes back as the single element of data. The team number is not in the
			// response, so it is read back by deserializing the request's own parameters into
			// OrganizeTeamParam.
			case RequestType.ORGANIZE_INTO_TEAM:
				{
					CommonResponse orgResp = response as CommonResponse;
					
					if (orgResp.status != Response.ERROR
				        && orgResp.data != null
				        && orgResp.data.Length == 1)
					{
						string reqJson = request.paramToJson();
						OrganizeTeamParam param = global::JsonFx.Json.JsonReader.Deserialize<OrganizeTeamParam>(reqJson);
						
						// team_type values 1 through 4 map to indices 0 through 3. For example,
						// team_type 2 with data [15] sets both myTeams[1].rank and team_ranking[1]
						// to 15.
						if (param != null && param.team_type <= 4)
						{
							onApplicationLaunched.petController.myTeams[param.team_type - 1].rank = orgResp.data[0];
							// Keep the redundant team ranking copy in sync.
							onApplicationLaunched.playerController.team_ranking[param.team_type - 1] = orgResp.data[0];
						}
						
					}

                    // orgResp goes to DUNGEONS whatever the status or data length.
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, orgResp);
				}

				break;

			// On success Sell_OnResponse receives both the original request and the response.
			// DUNGEONS is told whatever the status.
			case RequestType.SELL_TO_NPC:
					{
						SellPetResponse sellPetResps = response as SellPetResponse;
						if (sellPetResps.status != Response.ERROR)
						{
							onApplicationLaunched.petController.Sell_OnResponse(request ,sellPetResps);
						}
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
	        		break;


			// On success the evolution is applied with the original request. DUNGEONS is told
			// whatever the status.
			case RequestType.PET_EVOLUTION:
					{
						PetEvolutionResponse evo = response as PetEvolutionResponse;
						
						if (evo.status != Response.ERROR)
						{
							onApplicationLaunched.petController.Evolution_OnResponse(request, evo);
						}
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
	        		break;
	        // On success the upgrade is applied with the original request. DUNGEONS is told
	        // whatever the status.
	        case RequestType.PET_UPGRADE:
					{
						PetUpgradeResponse upgrade = response as PetUpgradeResponse;
						
						if (upgrade.status != Response.ERROR)
						{
							onApplicationLaunched.petController.Upgrade_OnResponse(request, upgrade);
						}
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
	        		break;

			// On success the pet controller adds the results, and then the player controller
			// updates its free-lottery state. LOTTERY is told whatever the status.
			case RequestType.GAMBLING:
				{
					GamblingResponse glResponse = response as GamblingResponse;
					if (glResponse.status != Response.ERROR)
					{
						onApplicationLaunched.petController.fullfillByNetwork(request, glResponse);

                        onApplicationLaunched.playerController.getFreeLottery(request, glResponse);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.LOTTERY, response);
				}
				break;

            // Same as GAMBLING except that getFreeLottery is not called.
            case RequestType.GAMBLING12_FRIEND:
                {
                    GamblingResponse glResponse = response as GamblingResponse;
                    if (glResponse.status != Response.ERROR)
                    {
                        onApplicationLaunched.petController.fullfillByNetwork(request, glResponse);
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.LOTTERY, response);
                }
                break;



			// On success the skill upgrade is applied with the original request. DUNGEONS is told
			// whatever the status.
			case RequestType.SKILL_UPGRADE:
					{
						SkillUpgradeResponse sup = response as SkillUpgradeResponse;
						
						if (sup.status != Response.ERROR)
						{
							onApplicationLaunched.petController.UpgradeSkill_OnResponse(request, sup);
						}
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
					break;
			// On success the learned skill is applied with the original request. DUNGEONS is told
			// whatever the status.
			case RequestType.SKILL_LEARN:
				{
					SkillLearnResponse sl = response as SkillLearnResponse;

					if (sl.status != Response.ERROR)
					{
                        onApplicationLaunched.petController.LearnSkill_OnResponse(request, sl);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;

			// On success the battle result is applied with the original request. DUNGEONS is told
			// whatever the status.
			case RequestType.WIN_BATTLE:
				{
					WinBattleReponse winBattle = response as WinBattleReponse;
					
					if (winBattle.status != Response.ERROR)
					{
						onApplicationLaunched.petController.WinBattle_OnResponse(request, winBattle);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;
			
			// Identical to WIN_BATTLE: same response class, same pet controller call and same
			// dispatch.
			case RequestType.QUICK_WIN:
				{
					WinBattleReponse winBattle = response as WinBattleReponse;
					
					if (winBattle.status != Response.ERROR)
					{
						onApplicationLaunched.petController.WinBattle_OnResponse(request, winBattle);
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;


			// The cast result is checked for null, so a response of another class skips
			// handleExtendSlot. DUNGEONS is told in every case.
			case RequestType.EXTEND_PET_SLOT:
			{

					AddNegSlotResponse resp = response as AddNegSlotResponse;

					if (resp != null)
						{
							if (resp.status != Response.ERROR)
								{
									onApplicationLaunched.petController.handleExtendSlot(request, resp);
						
								}
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;

        		// On success the player is revived from the response. BATTLE_UI gets reviveResp
        		// whatever the status.
        		case RequestType.REVIVE:
					{
						ReviveResponse reviveResp = response as ReviveResponse;
						if (reviveResp.status != Response.ERROR)
						{
							onApplicationLaunched.playerController.Revive_Response(reviveResp);
						}

                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.BATTLE_UI, reviveResp);
				                                 
					}
        		break;  

				// No effect: the status check has an empty branch and nothing is dispatched.
				case RequestType.DEATH:
					{
						CommonResponse deathResp = response as CommonResponse;
						if (deathResp.status != Response.ERROR)
						{
						}
					}
				break;
				
	        		
				// On success the notice controller fills from the response. No receiver is told.
				case RequestType.GET_SYSTEM_NOTICE:
					{
						SystemNoticeResponse noticeRsp = response as SystemNoticeResponse;
						if (noticeRsp.status != Response.ERROR)
						{
							onApplicationLaunched.noticeController.fullfillByNetwork(noticeRsp);

						}
					}
	        		break;
        		// On success the profile change is applied from the original request and the
        		// response. DUNGEONS is told whatever the status.
        		case RequestType.MODIFY_NAME:
					{
						CommonResponse rsp = response as CommonResponse;
						if (rsp.status != Response.ERROR)
						{
							onApplicationLaunched.playerController.ModifyProfile_Response( request , rsp);

						}
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
				break;
	        		
				// On success the player controller fills the aim info. No receiver is told.
				case RequestType.GET_AIM_INFO:
					{
						GetAimInfoResponse aimInfoResp = response as GetAimInfoResponse;
						if (aimInfoResp.status != Response.ERROR)
						{
							onApplicationLaunched.playerController.fullfillByNetwork(aimInfoResp);
						}
					}
	        		break;

				// On success the gift controller loads from the request and a CommonResponse.
				// DUNGEONS is told whatever the status.
				case RequestType.UPGRADE_GIFT:
				{
                    CommonResponse commonResp = response as CommonResponse;
					if (commonResp.status != Response.ERROR)
					{
                        onApplicationLaunched.playerController.giftController.loadFromNetwork(request, commonResp);
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);

				}
				break;
				// On success the gift controller handles the removal with the request and a
				// RemoveGift response. DUNGEONS is told whatever the status.
				case RequestType.REMOVE_GIFT:
				{
              
                    RemoveGift remResp = response as RemoveGift;
                    if (remResp.status != Response.ERROR)
                    {
                        onApplicationLaunched.playerController.giftController.loadFromNetWork(request, remResp);
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;

				// On success the dungeons controller takes the response. No receiver is told.
				case RequestType.SPECIAL_DUNGONES:
				{
					SpecialDungonesResp specialResp = response as SpecialDungonesResp;
					if (specialResp.status != Response.ERROR)
					{
						onApplicationLaunched.dungeonsController.handleHttpResponse(specialResp);
					}
					
				}
				break;

                // The response may be either of two shop response classes. Both casts are tried,
                // but neither result is used, so the only effect is the DUNGEONS dispatch.
                case RequestType.BUY_ITEM:
                {
                     GetShopResp1 getShopResp1 = response as GetShopResp1;
                     if(getShopResp1 != null)
                     {
                        
                     }
                    
                    GetShopResp2 getShopResp2 = response as GetShopResp2;
                    if (getShopResp2 != null)
                    {
                        
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                }
                break;

                // On success the shop list goes to DragonSoulManager. No receiver is told.
                case RequestType.DRAGONSOUL_SHOP_LIST:
                {
                    DrasonSoulShopListResponse drasonSoulShopListResponse = response as DrasonSoulShopListResponse;
                    if(drasonSoulShopListResponse != null && drasonSoulShopListResponse.status != Response.ERROR)
                    {
                        DragonSoulManager.getInstance().Http_OnReceive(drasonSoulShopListResponse);
                    }
                }
                break;
                    
                // On success the pet controller applies the purchase. DUNGEONS is told in every
                // case.
                case RequestType.DRAGONSOUL_SHOP_BUY:
                    {
                        DragonSoulShopItemResponse dragonSoulShopItemResponse = response as DragonSoulShopItemResponse;
                        if(dragonSoulShopItemResponse != null && dragonSoulShopItemResponse.status != Response.ERROR)
                        {
                            onApplicationLaunched.petController.BuyDragonSoulShopItem(dragonSoulShopItemResponse);
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                    break;

                // On success VipShopController records the purchase. DUNGEONS is told in every
                // case.
                case RequestType.BUY_VIP_ITEM:
                    {
                        BuyVipItemResponse buyVipItemResponse = response as BuyVipItemResponse;
                        if (buyVipItemResponse != null && buyVipItemResponse.status != Response.ERROR)
                        {
                            VipShopController.getInstance().buyItemSuccess(buyVipItemResponse);
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                    break;
                // On success VipShopController fills its items. This case notifies SHOPMENU rather
                // than DUNGEONS.
                case RequestType.GET_VIP_INFO:
                    {
                        ShopMenuResponse shopMenuResponse = response as ShopMenuResponse;
                        if (shopMenuResponse != null && shopMenuResponse.status != Response.ERROR)
                        {
                            VipShopController.getInstance().fullfillVipShopItem(shopMenuResponse);
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SHOPMENU, response);
                    }
                    break;

			// Three response classes are possible here, and the casts have no effect. REWARDVIEW
			// receives the Response exactly as the factory produced it.
			case RequestType.GET_DAILY_REWARD:
				{
                    GetContinueRewardResp getContinueRewardResp = response as GetContinueRewardResp;
                    if (getContinueRewardResp != null)
                    {

                    }
                    GetTotalRewardResp1 getTotalRewardResp1 = response as GetTotalRewardResp1;
                    if (getTotalRewardResp1 != null)
                    {

                    }
                    GetTotalRewardResp2 getTotalRewardResp2 = response as GetTotalRewardResp2;
                    if (getTotalRewardResp2 != null)
                    {

                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.REWARDVIEW, response);
				}
				break;

                case RequestType.GET_LEVEL_REWARD:
				{
                    // Unlike most cases, REWARDVIEW is told only on success. An error or a
                    // response of another class is not dispatched.
                    GetRewardResp getRewardResp = response as GetRewardResp;
                    if (getRewardResp != null && getRewardResp.status != Response.ERROR)
                    {
                        // send msg to reward view to show rewards got
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.REWARDVIEW, response);
                    }
				}
                break;

			case RequestType.GET_REWARD_LIST:
				{
					// The player controller update and the DUNGEONS dispatch both happen only on
					// success.
					RewardListResponse rewardListResponse = response as RewardListResponse;
					if (rewardListResponse != null && rewardListResponse.status != Response.ERROR)
					{
                       
                        onApplicationLaunched.playerController.fullfillByNetwork(rewardListResponse);
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
				}
				break;

			case RequestType.GET_SYSTEM_REWARD:
				{
					// On success the pet controller absorbs the system reward. REWARDVIEW is told
					// whatever the status.
					GetSystemRewardResponse systemResponse = response as GetSystemRewardResponse;
					if (systemResponse.status != Response.ERROR)
					{
						onApplicationLaunched.petController.fullfillByNetwork(systemResponse);
                        
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.REWARDVIEW, response);
				}
				break;
			case RequestType.BUY_POWER:
				{
					// On success the player controller applies the purchase through buyBettery. No
					// receiver is told.
					BuyPowerResponse buyPowerResponse = response as BuyPowerResponse;
					if (buyPowerResponse != null && buyPowerResponse.status != Response.ERROR)
					{
						onApplicationLaunched.playerController.buyBettery(buyPowerResponse);
					}
				}
				break;
				//monthly reward
			case RequestType.MONTHLY_REWARD:
				{
                    Debug.LogError("MONTHLY_REWARD callback eventCenter");
					// Gems are added only when the player has a month card and the first data
					// entry is not marked rewarded. The field is compared to the string "true", so
					// any other text, including null, counts as not yet rewarded. For example,
					// gems 100 with 500 stones give 600. DUNGEONS is told in every case.
					MonthlyRewardResponse re = response as MonthlyRewardResponse;
					if (re != null && re.status != Response.ERROR)
					{
                        Debug.Log("MonthlyRewardResponse Request callback eventCenter no error");
                        // the card's gems come with the day's first reply (not yet "rewarded")
                        if (onApplicationLaunched.playerController.monthCard != null && re.data != null && re.data.Length > 0
                            && re.data[0] != null && re.data[0].rewarded != "true")
                        {
                            onApplicationLaunched.playerController.ur_stone += re.data[0].gems;
                        }
					}
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;
            case RequestType.LIMITED_TIME_EVENT:
                {
                    Debug.LogError("ALEX ResponseLimitedTime Request callback eventCenter");
                    // Successful responses are only logged. DUNGEONS is told in every case.
                    LimitedTimeResponse re = response as LimitedTimeResponse;
                    if (re != null && re.status != Response.ERROR)
                    {
                        Debug.LogError("ALEX ResponseLimitedTime Request callback eventCenter no error");
                        Debug.LogError(" response    "+re.status);
                        Debug.LogError(" response    "+re.act);
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                }
                break;

			case RequestType.ADDUP_REWARD:
				{
					// On success the player controller handles the reward first and then the pet
					// controller. DUNGEONS is told in every case.
					AddUpResponse addUpResponse = response as AddUpResponse;
					if (addUpResponse != null && addUpResponse.status != Response.ERROR)
					{
						onApplicationLaunched.playerController.addUpRewardResp(addUpResponse);
						onApplicationLaunched.petController.ReceivedAddUpReward(addUpResponse);	
					}

					dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;

			case RequestType.USE_POWER:
				{
					// A successful UsePowerResponse goes through the same RecoveMana_Response
					// handler as RECOVERY_MANA. DUNGEONS is told in every case.
					UsePowerResponse usePowerResponse = response as UsePowerResponse;
					if (usePowerResponse != null && usePowerResponse.status != Response.ERROR)
					{
						onApplicationLaunched.playerController.RecoveMana_Response(usePowerResponse);
					}
					dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;

                  case RequestType.GET_WORLD_MESSAGE:
				{
					// On success the world-message controller takes the response. No receiver is
					// told.
					GetWorldMessageResponse getWorldMessageResponse = response as GetWorldMessageResponse;
					if (getWorldMessageResponse != null && getWorldMessageResponse.status != Response.ERROR)
					{
						onApplicationLaunched.worldMsgController.handleNetwork(getWorldMessageResponse);
					}
				}
				break;
                // partition/union server function
                case RequestType.GET_PARTITION_SERVER:
                {
                    GetPartitionServerResponse getPartitionServerResponse = response as GetPartitionServerResponse;
                    
                    // fullfillByNetwork is called before any null or status check. The partition
                    // controller therefore receives error responses, and receives null when the
                    // cast fails. SPLASH is told afterwards.
                    PartitionServerController.getInstance().fullfillByNetwork(getPartitionServerResponse);

                    if (getPartitionServerResponse != null && getPartitionServerResponse.status != Response.ERROR)
                    {
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, response);
                }
                break;

                case RequestType.TAOBAO:
                {
                    // On success the player controller's handler for this request type takes the
                    // response. DUNGEONS is told in every case.
                    TaobaoResponse taobaoResponse = response as TaobaoResponse;
                    if (taobaoResponse != null && taobaoResponse.status != Response.ERROR)
                    {
                        onApplicationLaunched.playerController.Taobao_Response(taobaoResponse);
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                }
                break;

                // new level reward callbacks.
                case RequestType.NEW_LEVEL_REWARD:
                {
                    // Only successful responses reach the manager, and a server error here is not
                    // reported anywhere. A transport failure, by contrast, resets the manager in
                    // notifyHttpException.
                    NewLevelRewardResponse returnNewLevelRewardResponse = response as NewLevelRewardResponse;
                    if ( returnNewLevelRewardResponse != null && returnNewLevelRewardResponse.status != Response.ERROR) 
                    {
                        NewLevelRewardManager.getInstance().handleHttpResponse(returnNewLevelRewardResponse);
    
                    }
                }
                break;
                case RequestType.RECEIVE_NEW_LEVEL_REWARD:
                {
                    // There is no status check: any response of the right class goes to the
                    // manager and then to the pet controller, in that order. Nothing is
                    // dispatched.
                    ReceiveNewLevelRewardResponse returnAwardResponse = response as ReceiveNewLevelRewardResponse;
                    if (returnAwardResponse != null)
                    {
                        NewLevelRewardManager.getInstance().handleReceiveHttpResponse(request, returnAwardResponse);
                        onApplicationLaunched.petController.ReceivedNewLevelReward(returnAwardResponse);
                    }
                }
                break;

                // auction callbacks.
                case RequestType.GET_AUCTION_LIST:
                {
					// Only forwards the auction list to DUNGEONS.
					dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                }
                break;
                case RequestType.RISE_AUCTION:
                {
                    // Auction_Buy gets the cast result, which is null if the factory produced
                    // another class. It runs before DUNGEONS is told.
                    onApplicationLaunched.playerController.Auction_Buy( request, response as RiseAuctionResponse );
					dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                }
                break;
                case RequestType.LIMITED_TIME_PURCHASE:
                    {
                        LimitedTimePurchaseResponse limitedTimePurchaseResponse = response as LimitedTimePurchaseResponse;
                        // The originating request is attached to the response before any handling,
                        // so the player controller and DUNGEONS listeners can read it from the
                        // response.
                        limitedTimePurchaseResponse.request = request;
                        if (limitedTimePurchaseResponse.data.at.monsters_id == null)
                        {
                            Debug.LogError("fuck monster id is nullgdgdgsrsgrgrggsrgsgsg");
                        }
                        if (limitedTimePurchaseResponse != null && limitedTimePurchaseResponse.status != Response.ERROR)
                        {
                            onApplicationLaunched.playerController.LimitedTimePurchase_OnResponse(limitedTimePurchaseResponse);
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                    break;

                // leaderboard callbacks.
                case RequestType.GET_LEADERBOARD:
                {
                    // The status check has an empty branch. LEADERBOARD receives the response in
                    // every case.
                    GetLeaderboardResponse returnLeaderBoard = response as GetLeaderboardResponse;
                    if (returnLeaderBoard.status != Response.ERROR)
                    {
                        
                    }//do nothing
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.LEADERBOARD, response);
                }
                break;

                case RequestType.PPLONGIN:
                {
                    // The status check has an empty branch. The PPLONGIN receiver gets the
                    // response in every case.
                    PPLoginState ppResponse = response as PPLoginState;
                    if (ppResponse != null && ppResponse.status != Response.ERROR)
                    {
                        
                    }//do nothing 
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PPLONGIN, response);

                }
                break;

                // Both request types share this handler. On success the player controller's cash
                // handler takes the Cash91Response; DUNGEONS is told in every case.
                case RequestType.CASH_TO_91:
                case RequestType.PURCHASE:
                {
                    Cash91Response cash91Response = response as Cash91Response;
                    if (cash91Response != null && cash91Response.status != Response.ERROR)
                    {
                        onApplicationLaunched.playerController.Cash91_OnResponse( cash91Response );
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);

                }
                break;

                case RequestType.ANDROID_PURCHASE:
                {
                    // Uses the same response class and player controller handler as the case
                    // above.
                    Cash91Response cash91Response = response as Cash91Response;
                    if (cash91Response != null && cash91Response.status != Response.ERROR)
                    {
                        onApplicationLaunched.playerController.Cash91_OnResponse( cash91Response );
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);

                }
                break;

                case RequestType.CASH_TO_APPSTONE:
                {
                    CashToAppStoneResponse cashToAppStoneResponse = response as CashToAppStoneResponse;

                    // The originating request is attached before the null and status checks, so
                    // handlers can read it from the response.
                    cashToAppStoneResponse.request = request;
                    if (cashToAppStoneResponse != null && cashToAppStoneResponse.status != Response.ERROR)
                    {
                        onApplicationLaunched.playerController.CashAppStone_OnResponse(cashToAppStoneResponse);
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                }
                break;

                case RequestType.GET_YOUR_RANK:
                {
                    // Same two-copy update as ORGANIZE_INTO_TEAM. The team number comes from the
                    // request parameters and the rank from data.ranking. For example, team 3 with
                    // ranking 42 sets index 2 in both arrays.
                    RealTimeRankResponse realTimeRankResponse = response as RealTimeRankResponse;
	                if (realTimeRankResponse != null && realTimeRankResponse.status != Response.ERROR)
	                {
                        string reqJson = request.paramToJson();
                        RealTimeRankParam param = global::JsonFx.Json.JsonReader.Deserialize<RealTimeRankParam>(reqJson);

                        if (param.team <= 4)
                        {
                            onApplicationLaunched.petController.myTeams[param.team - 1].rank = realTimeRankResponse.data.ranking;
                            // Keep the redundant team ranking copy in sync.
                            onApplicationLaunched.playerController.team_ranking[param.team - 1] = realTimeRankResponse.data.ranking;
                        }
	                }

                   dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                }
                break;
                case RequestType.SHOP_ON_SALE:
                {
                    // The status check has an empty branch. DUNGEONS receives the response in
                    // every case.
                    ShopOnSaleResponse shopOnSaleResponse = response as ShopOnSaleResponse;
                    if (shopOnSaleResponse != null && shopOnSaleResponse.status != Response.ERROR)
                    {

                    }//do nothing 
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);

                }
                break;

                case RequestType.FINISHED_USERGUIDE:
                {
                    // Parsed as GetPetListResponse. On success the pet list is refilled and then
                    // fullfillPetTeam rebuilds the teams, in that order. DUNGEONS is told in every
                    // case.
                    GetPetListResponse petListResponse = response as GetPetListResponse;
                    if (petListResponse.status != Response.ERROR)
                    {
                        onApplicationLaunched.petController.fullfillByNetwork(petListResponse);
                        onApplicationLaunched.petController.fullfillPetTeam();
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);

                }
                break;
                case RequestType.SECRET_SHOP_BUY_ITEM:
                {
                    // On success the pet controller adds the bought item. DUNGEONS is told in
                    // every case.
                    BuySecretItemResponse buySecretItemResponse = response as BuySecretItemResponse;
                    if (buySecretItemResponse.status != Response.ERROR)
                    {
                        onApplicationLaunched.petController.fullfillByNetwork(buySecretItemResponse);
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);

                }
                break;

                case RequestType.SECRET_SHOP_ITEM_LIST_FREE:
                {
                    // A successful free list is only cached in TemporyData.secretItemResp for the
                    // paid-list case below. DUNGEONS is told in every case.
                    SecretItemResponse secretItemResponse = response as SecretItemResponse;
                    if (secretItemResponse.status != Response.ERROR)
                    {
                        TemporyData.getInstance().secretItemResp = secretItemResponse;
                    }
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);

                }
                break;

                case RequestType.SECRET_SHOP_ITEM_LIST_BYPAY:
                {
                    SecretItemResponse secretItemResponse = response as SecretItemResponse;
                    if (secretItemResponse.status != Response.ERROR)
                    {
                        // The cached value is read before it is overwritten.
                        // ReceiveSecret_Response therefore gets the list stored earlier by
                        // SECRET_SHOP_ITEM_LIST_FREE or by a previous paid list, and the new paid
                        // list replaces it afterwards.
                        onApplicationLaunched.playerController.ReceiveSecret_Response(TemporyData.getInstance().secretItemResp);
                        TemporyData.getInstance().secretItemResp = secretItemResponse;
                    }


                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    

                }
                break;

                case RequestType.BIND_CHECKREGISTER:
                        {
							// When data.need is 0, BINDFINISH is told at once. Any other value
							// sends a BIND_REGISTER request, whose response later reaches
							// BINDFINISH through its own case. Errors, missing data and other
							// response classes go straight to BINDFINISH.
							BindCheckRegisterResponse bindCheckRegisterResponse = response as BindCheckRegisterResponse;
							if (bindCheckRegisterResponse != null && bindCheckRegisterResponse.status != Response.ERROR && bindCheckRegisterResponse.data != null
							)
							{
								if (bindCheckRegisterResponse.data.need == 0)
								{
									dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.BINDFINISH, response);
								}
								else
								{
									// Request to bind
									PlayerController pController = onApplicationLaunched.playerController;
									AccountData tdata = TemporyData.getInstance().accountData;

									// The RegisterParam combines the player's current sex, icon,
									// id and name with need and type from the response, the device
									// MAC and the cached account's unique id. A fixed 1 is passed
									// in the fourth position.
									RegisterParam rp = 
										new RegisterParam( pController.ur_sex,   pController.ur_icon,   pController.ur_id, 
										                   1 ,
										                   bindCheckRegisterResponse.data.need,   pController.ur_name,   DeviceInfo.MAC, 
										                   tdata.AccountUniqueId,
										                   bindCheckRegisterResponse.data.type );
									onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest (RequestType.BIND_REGISTER, rp));
								}
							}
							else
							{
								dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.BINDFINISH, response);
							}
                        }
                        
                        break;

                        case RequestType.CHANLLEGE_TEAM:
                        {
                            // There is no null or status check. The challenge-team controller gets
                            // the request and the cast result, and then DUNGEONS is told.
                            GetFinishedSubDunTeamResponse getFinishedSubDunTeamResponse = response as GetFinishedSubDunTeamResponse;
                            ChallengeTeamController.getInstance().fullfillIfGetChallengeTeam(request,
                                                                                getFinishedSubDunTeamResponse);
                            dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                        }
                        break;

                        case RequestType.BIND_REGISTER:
                        // Final step of the binding flow started by BIND_CHECKREGISTER. The
                        // response is forwarded to BINDFINISH unchanged.
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.BINDFINISH, response);
                        break;
                        
                        case RequestType.GETTASKPERDAY: // the second callback
                        {
                            // On success the task controller fills first and then
                            // TaskRewardController loads the same response. Nothing is dispatched.
                            TaskPerDayResponse taskPerDayResponse = response as TaskPerDayResponse;
                            if (taskPerDayResponse != null && taskPerDayResponse.status != Response.ERROR)
                            {
                                onApplicationLaunched.taskController.fullfillByNetwork(taskPerDayResponse);
                                //提供给任务系统计算
                                TaskRewardController.getInstance().loadFromNetwork(taskPerDayResponse);
                            }
                        }
                        break;

                        case RequestType.GETMAINTASK:
                        {
                            // On success the main-task controller fills from the response. No
                            // receiver is told. This is also where the follow-up request from
                            // GETMAINTASKREWARD lands.
                            MainTaskResp mainTaskResp = response as MainTaskResp;
                            if (mainTaskResp != null && mainTaskResp.status != Response.ERROR)
                            {
                                onApplicationLaunched.mainTaskController.fullfillByNetwork(mainTaskResp);
                            }
                        }
                        break;

                        case RequestType.GETTASKREWARD: // the first callback
                        {
                            // On success the player controller, the pet controller and
                            // TaskRewardController handle the reward, in that order. DUNGEONS is
                            // told in every case.
                            GetTaskRewardResponse getTaskRewardResponse = response as GetTaskRewardResponse;
                            if (getTaskRewardResponse != null && getTaskRewardResponse.status != Response.ERROR)
                            {
                                onApplicationLaunched.playerController.getTaskReward(getTaskRewardResponse);
                                onApplicationLaunched.petController.fullfillTaskReward(getTaskRewardResponse);
                                //提供给任务系统计算
                                TaskRewardController.getInstance().handleTaskRewardResp(request, getTaskRewardResponse);
                            }
                            dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                        }
                        break;

                        case RequestType.GETMAINTASKREWARD: // the first callback
                        {
                            // On success the reward is applied and then a GETMAINTASK request is
                            // sent. max_ID is read after getMainTaskReward runs, so the follow-up
                            // request carries whatever value that call leaves. Unlike
                            // GETTASKREWARD, DUNGEONS is told only on success.
                            GetTaskRewardResponse getTaskRewardResponse = response as GetTaskRewardResponse;
                            if (getTaskRewardResponse != null && getTaskRewardResponse.status != Response.ERROR)
                            {
                                onApplicationLaunched.playerController.getTaskReward(getTaskRewardResponse);
                                onApplicationLaunched.petController.fullfillTaskReward(getTaskRewardResponse);
                                // send request to get the mainTask
                                onApplicationLaunched.mainTaskController.getMainTaskReward(request);
                                onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(
                                                                                            RequestType.GETMAINTASK,
                                                                                            new TaskPerDayParam(
                                                                                                            onApplicationLaunched.playerController.ur_id, 
                                                                                                            onApplicationLaunched.mainTaskController.max_ID)));
                                dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                            }
                        }
                        break;

                        case RequestType.REMOVE_NEG_SKILL:// the first callback
                        {



                            // On success the pet controller applies the removal with the original
                            // request. DUNGEONS is told in every case.
                            RemoveNegSkillResponse removeNegSkillResponse = response as RemoveNegSkillResponse;
                            if (removeNegSkillResponse != null && removeNegSkillResponse.status != Response.ERROR)
                            {                                
                                onApplicationLaunched.petController.HandleRmoveNegSkillByNetwork(request, removeNegSkillResponse);
                            }
                            dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);

                        }
                        break;


                        // Mark token as sent.
                        case RequestType.PUSH_TOKEN_TO_SERVER:
                        {
                            // On success the token parameters are read back from the request JSON.
                            // hasPushTokenSent is set to 1 on the account data, and the flag is
                            // saved through SharedPrefs. An empty parameter string or a missing ad
                            // object skips the save.
                            CommonResponse commonResponse = response as CommonResponse;
                            if (commonResponse != null && commonResponse.status != Response.ERROR)
                            {

                                string reqJson = request.paramToJson ();
                                if (!string.IsNullOrEmpty(reqJson))
                                {
                                    PushTokenParam param = 
                                        global::JsonFx.Json.JsonReader.Deserialize<PushTokenParam>(reqJson);

                                    if (param != null && param.ad != null)
                                    {
                                        param.ad.hasPushTokenSent = 1;
                                        SharedPrefs sharedPrefs = SharedPrefs.getInstance();
                                        sharedPrefs.saveValue(param.ad, (int)AccountExtraDataType.GDACCOUNT_extra_HasPushTokenSent, true);
                                    }
                                }



                            }
                        }
                            break;

                        case RequestType.GET_ON_SALE:
                            {
                                // OnSale handling and the DUNGEONS dispatch both happen only on
                                // success.
                                OnSaleResponse onSaleResponse = response as OnSaleResponse;
                                if (onSaleResponse != null && onSaleResponse.status != Response.ERROR)
                                {                                    
                                    OnSale.getInstance().ifLoseInDungeons(onSaleResponse);
                                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                                }
                            }
                            break;

                        // Empty case. The result is the same as for an unlisted type, since this
                        // switch has no default branch.
                        case RequestType.GET_AUCTION_DETAIL:
                            break;

    				case RequestType.QQDAILY_REWARD:
    				{
						// The status check has an empty branch. The daily-reward receiver gets the
						// response in every case.
						QQDailyRewardResponse qqDailyRewardResponse = response as QQDailyRewardResponse;					
                        if (qqDailyRewardResponse.status != Response.ERROR)
                        {												
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.QQDAILYREWARD, response);    					
				}
				break;
    				
    			case RequestType.QQDAILY_REWARD_GET:
    				{
    				
						// On success the player controller and then the pet controller apply the
						// daily reward. The same receiver as the query case is told in every case.
						QQDailyRewardGetResponse qqDailyRewardGetResponse = response as QQDailyRewardGetResponse;					
                        if (qqDailyRewardGetResponse.status != Response.ERROR)
                        {
                            onApplicationLaunched.playerController.getDailyReward(qqDailyRewardGetResponse);
                            onApplicationLaunched.petController.fullfillDailyReward(qqDailyRewardGetResponse);                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.QQDAILYREWARD, response);    					
    				}
    				break;

                    case RequestType.AWARD_LIST:
                    {
                        // The activity cases from here down to COMPOTE_PRIZE all notify the EXCESS
                        // receiver. Only BLESSING_PRIZE and COMPOTE_PRIZE change local state, by
                        // passing data.reward to fullfillBless.
                        AwardListResponse awardListResponse = response as AwardListResponse;
                        if (awardListResponse.status != Response.ERROR)
                        {
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.AWARD_RESULT:
                    {
                        AwardResultResponse awardResultResponse = response as AwardResultResponse;
                        if (awardResultResponse.status != Response.ERROR)
                        {
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.ACTIVITY_CONTENTS:
                    {
                        ActivtyContentsResponse activityContentsResponse = response as ActivtyContentsResponse;
                        if (activityContentsResponse != null && activityContentsResponse.status != Response.ERROR)
                        {
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.WISH_STATE:
                    {
                        WishStateResponse resp = response as WishStateResponse;
                        if (resp != null && resp.status != Response.ERROR)
                        {
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.BLESSING_STATE:
                    {
                        BlessingStateResponse resp = response as BlessingStateResponse;
                        if (resp != null && resp.status != Response.ERROR)
                        {
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.BLESSING_PRIZE:
                    {
                        // Rewards are applied only for a successful response with data. EXCESS is
                        // told in every case.
                        BlessingPrizeResponse resp = response as BlessingPrizeResponse;
                        if (resp != null && resp.status != Response.ERROR && resp.data != null)
                        {
                            onApplicationLaunched.petController.fullfillBless(resp.data.reward);
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.CONVENTION_STATE:
                    {
                        ConventionStateResponse resp = response as ConventionStateResponse;
                        if (resp != null && resp.status != Response.ERROR)
                        {
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.CONVENTION_PRIZE:
                    {
                        ConventionPrizeResponse resp = response as ConventionPrizeResponse;
                        if (resp != null && resp.status != Response.ERROR)
                        {
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.COMPOTE_STATE:
                    {
                        CompoteStateResponse resp = response as CompoteStateResponse;
                        if (resp != null && resp.status != Response.ERROR)
                        {
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.COMPOTE_PRIZE:
                    {
                        CompotePrizeResponse resp = response as CompotePrizeResponse;
                        // Same handling as BLESSING_PRIZE, with a CompotePrizeResponse.
                        if (resp != null && resp.status != Response.ERROR && resp.data != null)
                        {
                            onApplicationLaunched.petController.fullfillBless(resp.data.reward);
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.EXCESS, response);
                    }
                    break;

                    case RequestType.SDK_UC:
    				{    				
						// The status check has an empty branch. SPLASH receives the response in
						// every case.
						GetStrResponse strResponse = response as GetStrResponse;					
                        if (strResponse != null && strResponse.status != Response.ERROR)
                        {

						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.SPLASH, response);    					
    				}
    				break;
                    case RequestType.EXCESS_LIST:
    				{    				
						// On success with data, ExcessDataManager's list is replaced by a new one.
						// Each integer in data is cast to EExcessType in order; for example, data
						// [3, 1] gives two items of types 3 and 1. Null data leaves the old list
						// in place. Nothing is dispatched.
						ActivtyContentsResponse contentsResponse = response as ActivtyContentsResponse;					
                        if (contentsResponse != null && contentsResponse.status != Response.ERROR)
                        {
                            if(contentsResponse.data != null)
                            {
                                ExcessDataManager.Instance.excessList = new List<ExcessListItemData>();


                                for(int i = 0; i < contentsResponse.data.Length; i ++)
                                {
                                    ExcessListItemData data = new ExcessListItemData();
                                    data.type = (EExcessType)contentsResponse.data[i];
                                    ExcessDataManager.Instance.excessList.Add(data);
                                }
                            }
						}
    				}
    				break;

                    case RequestType.RECRUIT_STATE:
                    {
                        // The recruit cases from here to RECRUIT_INVITE_REQUEST all notify the
                        // RECRUIT receiver. Only RECRUIT_INVITE_DEAL and the two gift-claim cases
                        // change local state.
                        RecruitStateResponse recruitStateResponse = response as RecruitStateResponse;					
                            if (recruitStateResponse != null && recruitStateResponse.status != Response.ERROR)
                            {
                                
    						}
    						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, response);    					
    				}
    				break;

                    case RequestType.RECRUIT_INVITE:
    				{
    				    RecruitInviteResponse resp = response as RecruitInviteResponse;					
                            if (resp != null && resp.status != Response.ERROR)
                            {
                                
    						}
    						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, response);
    				}
    				break;

                    case RequestType.RECRUIT_INVITING:
    				{
    				    RecruitInvitingResponse resp = response as RecruitInvitingResponse;					
                            if (resp != null && resp.status != Response.ERROR)
                            {
                                
    						}
    						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, response);
    				}
    				break;

                    case RequestType.RECRUIT_INVITED:
    				{
    				    RecruitInvitedResponse resp = response as RecruitInvitedResponse;					
                            if (resp != null && resp.status != Response.ERROR)
                            {
                                
    						}
    						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, response);
    				}
    				break;
                    case RequestType.RECRUIT_INVITE_DEAL:
                    {
                        RecruitInviteDealResponse resp = response as RecruitInviteDealResponse;
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            // Rewards are granted only when data.state equals 1. Any other state
                            // just reaches RECRUIT.
                            if (resp.data.state == 1)
                            {
                                onApplicationLaunched.petController.fullfillBless(resp.data.reward);
                            }
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, response);
                    }
                        break;
                    case RequestType.RECRUIT_GIFT_LIST:
    				{
    				    RecruitGiftListResponse resp = response as RecruitGiftListResponse;					
                            if (resp != null && resp.status != Response.ERROR)
                            {

    						}
    						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, response);
    				}
    				break;
                    case RequestType.RECRUIT_GET_GIFT:
    				{
    				    // Rewards are applied only when the response succeeds and has data.
    				    // RECRUIT is told in every case.
    				    RecruitGetGiftResponse resp = response as RecruitGetGiftResponse;					
                            if (resp != null && resp.status != Response.ERROR)
                            {
                                if (resp.data != null)
                                {
                                    onApplicationLaunched.petController.fullfillBless(resp.data.reward);
                                }
    						}
    						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, response);
    				}
    				break;
                    case RequestType.RECRUIT_GET_INVITE_GIFT:
    				{
    				    // Shares the response class and handling of RECRUIT_GET_GIFT.
    				    RecruitGetGiftResponse resp = response as RecruitGetGiftResponse;					
                            if (resp != null && resp.status != Response.ERROR)
                            {
                                if (resp.data != null)
                                {
                                    onApplicationLaunched.petController.fullfillBless(resp.data.reward);
                                }
    						}
    						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, response);
    				}
    				break;
                    case RequestType.RECRUIT_INVITE_REQUEST:
    				{
    				    RecruitInviteRequestResponse resp = response as RecruitInviteRequestResponse;					
                            if (resp != null && resp.status != Response.ERROR)
                            {
                               
    						}
    						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.RECRUIT, response);
    				}
                        break;


                    case RequestType.SUPER_EVO:
                    {
                        // The evolved pet in data is wrapped in a single RewardData with type 2,
                        // the same type value PVP_SHOP_BUY sets. It is then applied through
                        // fullfillBless. DUNGEONS is told in every case.
                        SuperEVOResponse resp = response as SuperEVOResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {

                            RewardData reward = new RewardData();
                            reward.type = 2;
                            reward.rw_pet = resp.data;
                            onApplicationLaunched.petController.fullfillBless(new RewardData[]{reward});

						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                    break;


                    case RequestType.DAYMISSION_STATE:
                    {
                        DayMissionStateResponse resp = response as DayMissionStateResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {

						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                        break;

                    case RequestType.DAYMISSION_PRIZE:
                    {
                        // data is passed straight to fullfillBless on success, unlike the prize
                        // cases that pass data.reward.
                        DayMissionPrizeResponse resp = response as DayMissionPrizeResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            onApplicationLaunched.petController.fullfillBless(resp.data);
                        }
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                    break;


                    case RequestType.RANK_LIST:
                    {
                        // The three rank cases only forward their responses to DUNGEONS.
                        RankListResponse resp = response as RankListResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            

						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                    break;

                    case RequestType.RANK_UPLOAD:
                    {
                        RankUploadResponse resp = response as RankUploadResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {                            
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                    break;

                    case RequestType.RANK_INFO:
                    {
                        RankInfoResponse resp = response as RankInfoResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {                            
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                    break;



                    case RequestType.PVP_BASE_INFO:
                    {
                        // PVP teams are loaded only when g has exactly two entries, passed as the
                        // first and second team with two zero arguments. Any other length leaves
                        // the teams unchanged, but DUNGEONS is still told.
                        PvpBaseInfoResponse pvpBaseResponse = response as PvpBaseInfoResponse;					
                        if (pvpBaseResponse != null && pvpBaseResponse.status != Response.ERROR)
                        {
                            // load the PVP teams
                            if (pvpBaseResponse.data.g != null && pvpBaseResponse.data.g.Length == 2) {
                                onApplicationLaunched.petController.fullfillPVPTeam(pvpBaseResponse.data.g[0], pvpBaseResponse.data.g[1], 0, 0);
                            }
                        }
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                        break;

                    case RequestType.PVP_BASE_INFO_UPDATE:
                    {
                        // The PVP cases forward without changing state. BASE_INFO_UPDATE,
                        // CALC_INFO, CONTEST_CALC and REVENGE_CALC notify DUNGEONS; the others
                        // notify PVP.
                        PvpBaseInfoUpdateResponse resp = response as PvpBaseInfoUpdateResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                        break;

                    case RequestType.PVP_SEARCH_INFO:
                    {
                        PvpSearchInfoResponse resp = response as PvpSearchInfoResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                    break;

                    case RequestType.PVP_READY_BACK:
                    {
                        // The base Response is used directly, so this case never depends on a
                        // cast.
                        Response resp = response;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                    break;

                    case RequestType.PVP_SCAN_MORE:
                    {
                        PvpScanMoreResponse resp = response as PvpScanMoreResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                        break;
                        

                    case RequestType.PVP_CALC_INFO:
                    {
                        PvpCalcInfoResponse resp = response as PvpCalcInfoResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                        break;



                    case RequestType.PVP_CONTEST_INFO:
                    {
                        PvpContestInfoResponse resp = response as PvpContestInfoResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                        break;


                    case RequestType.PVP_CONTEST_READY:
                    {
                        PvpContestReadyResponse resp = response as PvpContestReadyResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                    break;


                    case RequestType.PVP_CONTEST_BATTLE:
                    {
                        PvpContestBattleResponse resp = response as PvpContestBattleResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                        break;

                    case RequestType.PVP_CONTEST_CALC:
                    {

                        PvpContestCalcResponse resp = response as PvpContestCalcResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                        break;


                    case RequestType.PVP_HISTORY_INFO:
                    {
                        PvpInformationResponse resp = response as PvpInformationResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                        break;
                        
                    case RequestType.PVP_ADD_FRIEND:
                    {
                        Response resp = response;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                        break;

                    case RequestType.PVP_REVENGE_INFO:
                    {
                        PvpRevengeInfoResponse resp = response as PvpRevengeInfoResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {                            
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                        break;

                    case RequestType.PVP_REVENGE_CALC:
                    {
                        PvpRevengeCalcResponse resp = response as PvpRevengeCalcResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {                            
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
                    }
                    break;


                    case RequestType.PVP_RANK_INFO:
                    {
                        PvpRankInfoResponse resp = response as PvpRankInfoResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                        break;


                    case RequestType.PVP_SHOP_INFO:
                    {
                        PvpShopInfoResponse resp = response as PvpShopInfoResponse;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response);
                    }
                    break;

                    case RequestType.PVP_SHOP_BUY:
                    {                        
                        // Each bought entry is converted with SuperEVOResponse.TransNetPet, and
                        // entries that convert to null are skipped. The rest become RewardData
                        // with type 2 and are applied together. For example, three entries with
                        // one null conversion apply two rewards. PVP is told in every case.
                        GetShopResp2 resp = response as GetShopResp2;					
                        if (resp != null && resp.status != Response.ERROR)
                        {
                            if (resp.data != null && resp.data.data != null)
                            {
                                List<RewardData> rewardList = new List<RewardData>();
                                foreach (Gambling g in resp.data.data)
                                {
                                    Gambling pet = SuperEVOResponse.TransNetPet(g);
                                    if (pet != null)
                                    {
                                        RewardData reward = new RewardData();
                                        reward.rw_pet = pet;
                                        reward.type = 2;
                                        rewardList.Add(reward);
                                    }
                                }
                                onApplicationLaunched.petController.fullfillBless(rewardList.ToArray());  
                            }
                        }
                        dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.PVP, response); 
                    }
                    break;


				case RequestType.GET_KAKAO_LEADERBOARD:
			{
				// The leaderboard is cached without a status check, so a failed cast stores null
				// over the previous cache. DUNGEONS is told afterwards.
				KakaoFriendsManager.getInstance().mCacheLeardboard	= response as KakaoLeaderboardResponse;			
                    dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
			}
			break;
					
				case RequestType.SEND_KAKAO_INVITE:
				{
						// Only forwards the invite response to DUNGEONS.
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
			break;
				case RequestType.GIVE_GIFT_KAKAO:
					{
						// On success the friends manager records the gift sent for this request.
						// DUNGEONS is told in every case.
						CommonResponse commonR = response as CommonResponse;
						if (commonR != null && commonR.status != Response.ERROR)
						{
							KakaoFriendsManager.getInstance().sendGiftSuccess(request);
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
					break;
				case RequestType.INVITE_GIFT_KAKO:
					{
					    // On success the pet controller applies the invitation gift with the
					    // original request. DUNGEONS is told in every case.
					    InviteKakaoGiftResponse commonR = response as InviteKakaoGiftResponse;
						if (commonR != null && commonR.status != Response.ERROR)
						{
							onApplicationLaunched.petController.GetKakaoInvitationGift_OnResponse(request, commonR);
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
					break;
				
				case RequestType.KAKAO_ACCEPT_GIFT_SWITCH:
					{
						CommonResponse commonR = response as CommonResponse;
						if (commonR != null && commonR.status != Response.ERROR)
						{
							KakaoAccount _KakaoAccRef = KakaoAccountManager.getInstance().accountInfo;
							if (_KakaoAccRef != null)
							{
								// gift_blocked becomes true only when data[0] equals 1; any other
								// value sets it to false. An account with no info is skipped.
								_KakaoAccRef.gift_blocked = (commonR.data[0]==1);
							}
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
					break;
				case RequestType.GET_KAKAO_GIFT:
					{
						// On success the account manager handles the received gift with the
						// request and response. DUNGEONS is told in every case.
						CommonResponse commonR = response as CommonResponse;
						if (commonR != null && commonR.status != Response.ERROR)
						{
							KakaoAccountManager.getInstance().getKakaoFriendGift(request,commonR);
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
					}
					break;
				
				
	                case RequestType.DELETE_USER:
		        {
		
		            // BINDFINISH is told only on success. Errors are not dispatched.
		            CommonResponse commonR = response as CommonResponse;
		            if(commonR != null && commonR.status != Response.ERROR)
		            {
		                dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.BINDFINISH, response);
		            }
		        }
		        break;

				case RequestType.BULLETIN_INFO:
				{
						// The status check has an empty branch. DUNGEONS receives the response in
						// every case.
						BulletinInfoResponse bulletinResp = response as BulletinInfoResponse;					
						if (bulletinResp != null && bulletinResp.status != Response.ERROR)
						{                    
        		  
						}
						dispatchMsg(DelegateType.HTTP_DELEGATE, EventReceiver.DUNGEONS, response);
				}
				break;
            }

            // After the type handling, task triggers see every parsed response, but only once the
            // user guide's curStep is at least 300. Each trigger also needs its own controller's
            // hasTaskTriggerOk. The two triggers are checked independently, daily tasks first, and
            // both may run for the same response.
            if (UserGuide.getInstance(false).data.curStep >= 300)
            {
                if (onApplicationLaunched.taskController.hasTaskTriggerOk)
                {
                    TaskTrigger.getInstance().handleTaskTrigger(request, response);
                }


                if (onApplicationLaunched.mainTaskController.hasTaskTriggerOk)
                {
                    MainTaskTrigger.getInstance().handleTaskTrigger(request, response);       
                }
                
            }
        }
    }

    /// <summary>
    /// Passes a user-input event to the Message under the fixed key built from 2 and 0. With no
    /// registration under that key the event is dropped.
    /// </summary>
    public void notifyUserInput(BaseEvent pa)
    {
        string key =  System.Convert.ToString((int)2) + "_" + System.Convert.ToString((int)0);
        if (EventMap.ContainsKey(key))
        {
            Message msg = EventMap[key];
            msg.dispatchMessage(pa);

        }
    }

}
