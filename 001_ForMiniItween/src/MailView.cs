/*
 * Drives a mail list screen: it feeds a TALVENOScrollView from the mail controller's list for one
 * mail type, opens a message when a row is tapped, handles replies and deletions, and refreshes
 * when the server answers. create must run first, since it sets the scroll view and type that the
 * other methods rely on. Network replies arrive in http_OnReceive, which only queues work; Update
 * then runs one queued task per frame. ReadOrDelete records which request is pending, and
 * maybeReplyMsg holds the message a reply would answer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MailView : MonoBehaviour ,TALVENOScrollDelegate{
	
	private const int READ = 1;
	private const int DELETE = 2;

	private GameObject pb_MailItem;

	public static MailView self;

	private  List<RetrieveMsgList> mMsgList;
	private int ReadOrDelete = -1;

	private TALVENOScrollView scrView;

	private int type;



	private EventCenter eventCenter;
	private NotifyHttpResponseDelegate httpResponseDelegate;

	//Queue of Tasks to be executed by the main thread
	private Queue<Task> TaskQueue = new Queue<Task>();
	private object _queueLock = new object();
	/// <summary>
	/// Passed to every row as showDelete: 1 while delete buttons are shown, 0 otherwise.
	/// </summary>
	private int mStatus = 0;


	/// <summary>
	/// The message last opened from the list; reply uses its sender, and it is cleared by cancel or
	/// once a reply is sent or dismissed.
	/// </summary>
	private RetrieveMsgList maybeReplyMsg;
	
	// Use this for initialization
	void Start () {
		self = this;
		pb_MailItem = PrefabLoader.getCommonPrefab("Pack/robin/MailItem",LoadType.GAMEOBJECT) as GameObject;
		eventCenter = onApplicationLaunched.eventCenter;
		httpResponseDelegate = http_OnReceive;
		// Subscribes http_OnReceive to HTTP responses under the READMAIL receiver; that one
		// handler tells responses apart by their runtime type.
		eventCenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.READMAIL, httpResponseDelegate);
	}

	void updateScrollView()
	{
		scrView.AllReset ();
		scrView.reloadData ();
		scrView.UpdateHeight (true);
	}
	
	/// <summary>
	/// Get index In Caller Index
	/// </summary>
	/// <returns>The index from identifier.</returns>
	/// <param name="id">Id.</param>
	private int getIndexFromId(int id)
	{
		int result = -1;
		if(mMsgList != null)
		{
			int i = 0;
			foreach(RetrieveMsgList msg in mMsgList)
			{
				if(msg.id == id)
				{
					result = i;
					break;
				}
				i++;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Unread mails (read_status 0) are first marked read on the server, and their detail opens
	/// later from handleReadMail; other mails open at once. In both cases maybeReplyMsg is set
	/// first, so a reply from the detail dialog knows its target.
	/// </summary>
	private void tryToRead(int index)
	{
		if(index < mMsgList.Count)
		{
            maybeReplyMsg = mMsgList[index];
            if (maybeReplyMsg.read_status == 0)
            {
                Conntecting.ShowView((int)(DialogLabel.MailLabel.NETWORKING));
                ReadOrDelete = READ;
                int mailID = maybeReplyMsg.id;
                onApplicationLaunched.mailController.tryToRead(mailID);
            }
            else
            {
                showSingleMsgDetail(maybeReplyMsg);
            }
		}
	}

	private void tryToDelete(int index)
	{
		if(index < mMsgList.Count)
		{
			RetrieveMsgList Message = mMsgList[index];
			Conntecting.ShowView((int)(DialogLabel.MailLabel.NETWORKING));
			ReadOrDelete = DELETE;
			int mailID = Message.id;
			onApplicationLaunched.mailController.tryToDelete(mailID);
		}
	}



	private void http_OnReceive (Response response)
	{
		// The network indicator is hidden through the queue, so the hide runs in Update before any
		// task queued below it.
		Task name = new Task(()=>{
			Conntecting.HiddenView();
		});
		SheduleTask(name);

		if(response.status == Response.ERROR)
		{
			handleError(response);
		}
		else
		{
            // Each cast yields null unless the response has that type, and each handler returns
            // without queuing when given null, so a response drives only the handlers whose type
            // it matches.
            ReadMessageResponse readResp = response as ReadMessageResponse;
            if (ReadOrDelete == READ)
            {
                handleReadMail(readResp);
            }
            else if (ReadOrDelete == DELETE)
            {
                handleDeleteMail(readResp);
            }

            // Reset after every non-error response so a later response isn't taken for the same
            // read or delete; error responses go to handleError and leave the flag as it was.
            ReadOrDelete = -1;

            CommonResponse result = response as CommonResponse;
            handleSendMessage(result);
            RetrieveMsgListResponse msgResp = response as RetrieveMsgListResponse;
            handleNewMail(msgResp);
		}
	}

	void handleError(Response response)
	{
		Task name = new Task(()=>{
			ShowNetworkError.showAlert(response.errorCode);
		});
		SheduleTask(name);
	}
	

	/// <summary>
	/// Handles the new mail.
	/// </summary>
	/// <param name="msgResp">Message resp.</param>
	void handleNewMail(RetrieveMsgListResponse msgResp)
	{
		// Reloads the list from the mail controller and rebuilds the scroll view without its cell
		// cache, then refreshes the delete panel and the friend screen's mail count.
		if(msgResp != null)
		{
			Task newTask = new Task(()=>{
				mMsgList = onApplicationLaunched.mailController.getAllMail(type);
				scrView.csDelegate = this;
				scrView.AllResetWithOutCache ();
				scrView.reloadData();
				scrView.UpdateHeight(true);
				//update ui
				if(DeleteInfo.self != null)
				{
					DeleteInfo.self.updateUI(type);
				}
				FriendCtrl.self.setMailCount();
			});
			SheduleTask(newTask);
		}
	}

    void handleDeleteMail(ReadMessageResponse readResp)
    {
        if (readResp == null) return;
        Task name = new Task(() =>
        {
            // readResp is checked for null before queuing, as in handleReadMail.
            int delID = readResp.data.msg_id;
            int Index = getIndexFromId(delID);
            //Delete mail from collection
            onApplicationLaunched.mailController.removeMail(delID);
            // Refetching after removal keeps mMsgList in step with the controller, so later row
            // indexes match what the scroll view shows.
            mMsgList = onApplicationLaunched.mailController.getAllMail(type);

            scrView.AllReset();
            scrView.reloadData();
            scrView.UpdateHeight(true);

            //update ui
            if (DeleteInfo.self != null)
            {
                DeleteInfo.self.updateUI(type);
            }
            if (FriendCtrl.self != null)
            {
                FriendCtrl.self.setMailCount();
            }
        });
        SheduleTask(name);
    }

	/// <summary>
	/// Handles the read mail.
	/// </summary>
	/// <param name="readResp">Read resp.</param>
	 void handleReadMail(ReadMessageResponse readResp)
	{
		if(readResp != null)
		{
			Task newTask = new Task(() =>
			{
				// The mail shown is fetched from the controller by the id echoed in data.msg_id
				// rather than taken from the tapped row.
				int readID = readResp.data.msg_id;
				RetrieveMsgList Message = onApplicationLaunched.mailController.getMail(readID);
				
				updateScrollView();

				//update ui
				if(DeleteInfo.self != null)
				{
					DeleteInfo.self.updateUI(type);
				}
				if(FriendCtrl.self != null)
				{
					FriendCtrl.self.setMailCount();
				}
				
				showSingleMsgDetail(Message);

				SQYUIPlayer.playerInstanse.freshPlayerInfo();
			});
			SheduleTask(newTask);
		}
	}

	/// <summary>
	/// type 0 gets a reply button, a cancel button and a title naming the sender. type 1 gets only
	/// an OK button and a fixed title, with the cancel label left null. For any other type, every
	/// label but the message stays null or empty.
	/// </summary>
	void showSingleMsgDetail(RetrieveMsgList Message)
	{
		
		string message = Message.message;
		string okButTitle = null;
		string cancelButTitle= null;
		string title = string.Empty;




		if(type == 0)
		{
			okButTitle = StringsController.GetString((int)DialogLabel.MailLabel.REPLY);
			cancelButTitle = StringsController.GetString((int)DialogLabel.MailLabel.CANCEL);
			title = StringsController.GetString(68);
			title = title.Replace("#",Message.send_from);
        }
        else if (type == 1)
        {
			title = StringsController.GetString((int) DialogLabel.MailLabel.FROM);
            okButTitle = StringsController.GetString((int)DialogLabel.MailLabel.OK);
        }
		TALVENOAlertView alertView = TALVENOAlertView.CreateBigAlertView(1,new string[]{message,okButTitle,cancelButTitle,title});
		alertView.myAlertViewBehaviour += onBtnOk;
		alertView.showView();
	}

	void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		if (ab == MDAlertBehaviour.CLICK_OK)
		{
			reply();
			alertView.hiddenView();
		}
		else if(ab == MDAlertBehaviour.CLICK_CANCEL)
		{
			maybeReplyMsg = null;
			alertView.hiddenView();
		}
		else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
		{
			GameObject go = alertView.gameObject;
			Destroy(go);
		}
	}

	void reply()
	{
        // No editor opens when there is no pending message or when its system field is 1, so such
        // mails can't be answered.
        if (maybeReplyMsg != null && maybeReplyMsg.system != 1)
		{

			string title = null;
			string Placeholder = null;
			string transmit = StringsController.GetString((int)DialogLabel.MailLabel.OK);
			string cancel = StringsController.GetString((int)DialogLabel.MailLabel.CANCEL);
			title = StringsController.GetString((int)DialogLabel.MailLabel.REPLY_TO);
			title = title.Replace ("#", maybeReplyMsg.send_from);
			EditAlertView alertView = EditAlertView.CreateTitleAlertView((int)MDPopupMenuInterFace.POPUPTYPE.MIDDLE,title,transmit,cancel);
			alertView.myAlertViewBehaviour += onBtnSend;
			alertView.showView();
		}
	}

	/// <summary>
	/// Valid text is sent to the original sender's send_id and the editor closes. Empty text, or
	/// text equal to the placeholder, shows an alert and leaves the editor open for another try.
	/// </summary>
	void onBtnSend(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		if (ab == MDAlertBehaviour.CLICK_OK)
		{
			if(checkInputIsOk(alertView.message))
			{
				if(maybeReplyMsg != null)
				{
					Conntecting.ShowView((int)(DialogLabel.MailLabel.NETWORKING));
					
					onApplicationLaunched.mailController.sendMail(maybeReplyMsg.send_id,alertView.message);	
				}
				cleanReply();
				alertView.hiddenView();
            }
			else
			{
				ShowNetworkError.showAlert(StringsController.GetString((int)DialogLabel.MailLabel.NOTCONTENT));
			}
			
		}
		else if(ab == MDAlertBehaviour.CLICK_OTHER || ab == MDAlertBehaviour.CLICK_CANCEL)
		{
			cleanReply();
			alertView.hiddenView();
		}
		else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
		{
			GameObject go = alertView.gameObject;
			Destroy(go);
		}
	}
	
	private bool checkInputIsOk(string content)
	{
		bool result = true;
		if(string.IsNullOrEmpty(content) || content.Equals(StringsController.GetString((int)DialogLabel.MailLabel.EDIT_MSG_PLACE)))
		{
			result = false;
		}
        
		return result;
		
	}
	
	
	void cleanReply()
	{
		maybeReplyMsg = null;
	}
	
	void handleSendMessage(CommonResponse sendResp)
	{
		if(sendResp != null)
		{
			Task newTask = new Task(()=>{
				if(sendResp.status == Response.ERROR)
				{
					sendMessageFail(sendResp);
				}
				else
				{
					sendMessageOk();
				}
			});
			SheduleTask(newTask);
		}
	}
	
	
	void sendMessageOk()
	{
		TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(1,
		                                                      new string[]{StringsController.GetString((int)DialogLabel.MailLabel.SEND_OK),
			StringsController.GetString((int)DialogLabel.MailLabel.OK)});
		alertView.myAlertViewBehaviour += OnButtonClick2;
		alertView.showView();
    }

	void sendMessageFail(CommonResponse comm)
	{
		TALVENOAlertView alertView = TALVENOAlertView.CreateAlertView(1,
		                                                      new string[]{StringsController.GetString((int)DialogLabel.MailLabel.SEND_FAIL1) + StringsController.GetString(comm.errorCode),
			StringsController.GetString((int)DialogLabel.MailLabel.OK)});
		alertView.myAlertViewBehaviour += OnButtonClick2;
		alertView.showView();
	}

	private void OnButtonClick2(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		if (ab == MDAlertBehaviour.CLICK_OK)
		{
			alertView.hiddenView();
		}
		else if(ab == MDAlertBehaviour.CLICK_OTHER || ab == MDAlertBehaviour.CLICK_CANCEL)
		{
			alertView.hiddenView();
        }
        else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
        {
            GameObject go = alertView.gameObject;
            Destroy(go);
        }
	}

	/// <summary>
	/// Callers may enqueue from any thread; the lock pairs with the one in Update, so the queue is
	/// never touched by two threads at once.
	/// </summary>
	void SheduleTask(Task newTask)
	{
		lock(_queueLock)
		{
			TaskQueue.Enqueue(newTask);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		// At most one task runs per frame, so a response's hide-indicator task and its follow-up
		// task run on consecutive frames. The lock is re-entrant, so a running task can still
		// schedule another.
		lock(_queueLock)
		{
			if(TaskQueue.Count > 0)
			{
				TaskQueue.Dequeue().Invoke();
			}
		}
	}



	/// <summary>
	/// Must run before the scroll view asks for cells; it stores the view and mail type, then init
	/// shows cached mail and requests fresh mail.
	/// </summary>
	public void create(TALVENOScrollView view, int type)
	{
		scrView = view;
		this.type = type;
		init ();
	}

	/// <summary>
	/// Init the active view
	/// </summary>
	void init()
	{
		// Shows the controller's current mail at once, then starts a network load and a busy
		// indicator. The indicator is hidden when the response reaches http_OnReceive, and
		// handleNewMail rebuilds the list.
		mMsgList = onApplicationLaunched.mailController.getAllMail(type);
		scrView.csDelegate = this;
		scrView.AllResetWithOutCache ();
		scrView.reloadData ();
		scrView.UpdateHeight(true);
		onApplicationLaunched.mailController.loadFromNetwork ();
		Conntecting.ShowView((int)(DialogLabel.MailLabel.NETWORKING));
	}


	public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
	{
		// Cells are cached with the mail type as identifier. A new cell is filled inside Create
		// and a cached one is refilled here, so each path calls createItemUI exactly once with the
		// current mStatus.
		TALVENOScrollViewCell retVal = scrView.getCacheCellsWithIdentifier(type);
		if(retVal == null)
		{
			retVal = this.Create(index);
			retVal.identifier = type;
		}
		else
		{
			MailItemCtrl Ctrl = retVal as MailItemCtrl;
			Ctrl.createItemUI(mMsgList[index],index,type,mStatus);
		}
		return retVal;
	}
	

	public int NumberOfScrollCells()
	{
		return mMsgList != null?mMsgList.Count:0;
	}

	public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell,int index)
	{
		tryToRead (index);
	}
	
	public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell,int index)
	{
		
	}
	
	public void updataShowScrollViewCell(TALVENOScrollViewCell aCell,int index)
	{
		
	}

	private MailItemCtrl Create(int index)
	{
		GameObject go = Instantiate(pb_MailItem)as GameObject;
		MailItemCtrl itemCtrl = go.GetComponent<MailItemCtrl>();
		itemCtrl.createItemUI(mMsgList[index], index, type,mStatus);
		
		return itemCtrl;
	}

	public void ShowDeleteBtn()
	{
		mStatus = 1;
		if(scrView != null)
		{
			scrView.AllReset();
			scrView.reloadData();
			scrView.UpdateHeight(true);
		}
	}

	public void HideDeleteBtn()
	{
		mStatus = 0;
		if(scrView != null)
		{
			scrView.AllReset();
			scrView.reloadData();
			scrView.UpdateHeight(true);
		}
	}

	/// <summary>
	/// Unread mails are deleted on the server through tryToDelete, and the list updates when the
	/// response arrives. Read mails are only removed from the controller's local collection and the
	/// list is refreshed at once; this path does not refresh the friend screen's mail count.
	/// </summary>
	public void DeleteItem(int index)
	{
		if(mMsgList != null && index < mMsgList.Count)
		{
			RetrieveMsgList message = mMsgList[index];
			if(message.read_status == 0)
			{
				tryToDelete(index);
			}
			else
			{
				//Delete mail from collection
				onApplicationLaunched.mailController.removeMail(message.id);
				mMsgList = onApplicationLaunched.mailController.getAllMail(type);
				
				scrView.AllReset();
				scrView.reloadData();
				scrView.UpdateHeight(true);
				
				//update ui
				if(DeleteInfo.self != null)
				{
					DeleteInfo.self.updateUI(type);
				}
			}
		}
	}
}
