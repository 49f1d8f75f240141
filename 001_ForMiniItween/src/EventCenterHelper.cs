/*
 * Coordinates the login data load. LoginSequnence sends ten requests, HttpRequestOK adds each
 * successful reply's request-type value to curScore, and RetryWhenLogin resends failed requests up
 * to a per-type limit. A one-second timer checks whether curScore equals totalScore, the sum of
 * the values of the ten types in HttpRequestSequnence. When they match, the timer sends a
 * synthetic OK reward-list response to the splash receiver, marks the game logged in and closes
 * itself. After that, HttpRequestOK and RetryWhenLogin return without doing anything.
 */
using System.Collections.Generic;
using System.Timers;

public class EventCenterHelper
{
	public const int ONE_SECOND = 1000;
	public const int INTERVAL = 1000;
	const int MAX_RETRY_COUNT = 3;//当所有登录活动都失败的时候允许所有活动登录重提3次
	
	private RequestType[] HttpRequestSequnence = {RequestType.GET_PET_LIST,RequestType.GET_PET_TEAM_INFO,RequestType.EXCESS_LIST,RequestType.GET_AIM_INFO,RequestType.GET_SYSTEM_NOTICE,RequestType.GET_REWARD_LIST,RequestType.RETRIEVE_FRIEND_LIST,RequestType.SPECIAL_DUNGONES,RequestType.GETTASKPERDAY,RequestType.GETMAINTASK};
	/// <summary>
	/// Attempts per request type. The code shown never clears it, so counts carry over across login
	/// attempts.
	/// </summary>
	private Dictionary<RequestType,int> HttpRequestCount = new Dictionary<RequestType, int>();
	
	public bool getPetList = false;
	public bool getTeamInfo = false;
	private Timer loginTimer = null;
	private int totalScore;
	private int curScore;
	/// <summary>
	/// Set once all replies are in; it makes the reply and retry handlers return at once.
	/// </summary>
	private bool hasLogined;

	public bool hasBattleInterrput = false; //此变量用于标记当前是否在战斗中 且 应用忽然进入锁屏状态 ，若为真则继续发送登录消息
	
	private static EventCenterHelper _helper;
	/// <summary>
	/// Running initialize here starts the timer as soon as the instance is first requested.
	/// </summary>
	private EventCenterHelper() {
		initialize();
	}

	public static EventCenterHelper getInstance(){
		if(_helper == null){
			_helper = new EventCenterHelper();
		}
		return _helper;
	}

	/**
	 * 该实例中含有计时器
	 */ 
	private void initialize(){
		// The score of successful replies restarts on every call; the rest runs only when no
		// timer exists, so calling this again mid-login does not start a second timer.
		curScore = 0;
		if( null == loginTimer ){
			totalScore = 0;
			curScore = 0;
			foreach(RequestType type in HttpRequestSequnence){
				// Each type adds its numeric value once. Completion is an exact match, so a type
				// counted twice pushes curScore past totalScore and the check no longer matches.
				totalScore += (int)type;
			}

			loginTimer = new System.Timers.Timer(ONE_SECOND);
			loginTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
			loginTimer.Enabled = true;
			hasLogined = false;
			getPetList = false;
			getTeamInfo = false;
		}
	}

	public void LoginSequnence(){
		initialize();
		// Requests go out back to back without waiting; their order does not matter because
		// replies are tallied by type.
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_PET_LIST,new CommonParam(onApplicationLaunched.playerController.ur_id)));
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_PET_TEAM_INFO,new CommonParam(onApplicationLaunched.playerController.ur_id)));
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_AIM_INFO,new CommonParam(onApplicationLaunched.playerController.ur_id)));
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_SYSTEM_NOTICE,new SystemNoticeParam(1,602,0,0,0)));
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_REWARD_LIST,new CommonParam(onApplicationLaunched.playerController.ur_id)));
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.RETRIEVE_FRIEND_LIST,new GetFriendListParam(onApplicationLaunched.playerController.ur_id,1)));
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.SPECIAL_DUNGONES,new CommonParam(onApplicationLaunched.playerController.ur_id)));
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GETTASKPERDAY, new TaskPerDayParam(onApplicationLaunched.playerController.ur_id, onApplicationLaunched.taskController.max_ID)));
        onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GETMAINTASK, new TaskPerDayParam(onApplicationLaunched.playerController.ur_id, onApplicationLaunched.mainTaskController.max_ID)));
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.EXCESS_LIST,new RequestOnlyWithPlayerID()));
	}
	/**
	 * retry when error
	 */
	public bool RetryWhenLogin(RequestType type){
		if(hasLogined){
			return true;
		}
		incRequestCount(type);
		// A type fails here once its count exceeds 3, that is on its fourth call; while
		// hasBattleInterrput is true the limit is ignored. Types outside the switch return true
		// without sending anything.
		if(overLoginTimes(type) && !hasBattleInterrput){
			return false;
		}
		switch(type){
		case RequestType.GET_PET_LIST:
		case RequestType.GET_PET_TEAM_INFO:
		case RequestType.GET_REWARD_LIST:
		case RequestType.EXCESS_LIST:
		case RequestType.GET_AIM_INFO:
        case RequestType.SPECIAL_DUNGONES:
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(type,new CommonParam(onApplicationLaunched.playerController.ur_id)));
			break;
		case RequestType.RETRIEVE_FRIEND_LIST:
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.RETRIEVE_FRIEND_LIST,new GetFriendListParam(onApplicationLaunched.playerController.ur_id,1)));
			break;
        case RequestType.GET_SYSTEM_NOTICE:
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GET_SYSTEM_NOTICE, new SystemNoticeParam(1, 602, 0, 0, 0)));
            break;
        case RequestType.GETTASKPERDAY:
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GETTASKPERDAY, new TaskPerDayParam(onApplicationLaunched.playerController.ur_id, onApplicationLaunched.taskController.max_ID)));
            break;
        case RequestType.GETMAINTASK:
            onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(RequestType.GETMAINTASK, new TaskPerDayParam(onApplicationLaunched.playerController.ur_id, onApplicationLaunched.mainTaskController.max_ID)));
            break;
        default:
			break;
		}
		return true;
	}
	/**
	 * http 消息返回处理
	 */ 
	public void HttpRequestOK(RequestType type,Request request){
		if(hasLogined){
			return;
		}
		switch(type){
		case RequestType.GET_PET_LIST:
		case RequestType.GET_PET_TEAM_INFO:
		case RequestType.RETRIEVE_FRIEND_LIST:
		case RequestType.GET_AIM_INFO:
		case RequestType.GET_REWARD_LIST:
		case RequestType.EXCESS_LIST:
		case RequestType.SPECIAL_DUNGONES:
		case RequestType.GETTASKPERDAY:
		case RequestType.GETMAINTASK:
			curScore += (int)type;
            break;
        case RequestType.GET_SYSTEM_NOTICE:
            // The notice reply counts only when the request's own parameters, read back from JSON,
            // have a tag of 0 or more.
            string info = request.paramToJson();
            SystemNoticeParam param = JsonFx.Json.JsonReader.Deserialize<SystemNoticeParam>(info);
             if (param != null && param.tag >= 0)
             {
                 curScore += (int)type;
             }
             break;
		default:
			break;
		}
	}

	private void incRequestCount(RequestType type){
		if(HttpRequestCount.ContainsKey(type)){
			HttpRequestCount[type]++;
		}else{
			HttpRequestCount.Add(type,1);
		}
	}

	private bool overLoginTimes(RequestType type){
		bool ret = false;
		int times;
		// A type that was never counted returns false.
		if(HttpRequestCount.TryGetValue(type,out times)){
			if(times>MAX_RETRY_COUNT)
			{
				ret = true;
			}
		}
		return ret;
	}

	private bool canJumpToMenuScence(){
		return curScore == totalScore?true:false;
	}

	public void Distory(){
		GeneralDebugger.ConsoleDebug("##### we have log in #####");
		// Setting the timer to null lets the next initialize, reached through LoginSequnence,
		// build a new timer and reset the login flags.
		if(null != loginTimer){
			loginTimer.Close();
			loginTimer = null;
		}
	}
	
	private void OnTimedEvent(object source, ElapsedEventArgs e)
	{
		// Runs on a thread-pool thread each second until the score matches.
		if(canJumpToMenuScence()){
	        RewardListResponse rlp = new RewardListResponse();
			rlp.act = ActType.NoAct;
			rlp.status = Response.OK;
			// The splash receiver takes this no-action OK reward-list response as its signal that
			// loading is done.
			onApplicationLaunched.eventCenter.dispatchMsg(DelegateType.HTTP_DELEGATE,EventReceiver.SPLASH,rlp);
			hasLogined = true;
			onApplicationLaunched.hasLoggedIn = true;
			NewLevelRewardManager.getInstance().requestNewLevelReward();

            //保存崩溃日志系统的数据
            onApplicationLaunched.hasCrash = true;
            CrashReporter.getCrashInstance().saveToFile(onApplicationLaunched.hasCrash);

			// Closing the timer makes the completion steps run once per login.
			Distory();
		}
	}
}
