/*
 * Turns HTTP exception responses into a retry alert. Start registers http_OnReceive with the event
 * center under EXCEPTION. Each response becomes a Task that Update runs later, one per frame, on
 * Unity's main thread. The alert's OK button re-sends the failed request through retry, using the
 * shared request field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HandleNetwork : MonoBehaviour {

	private EventCenter _eventcenter;
	private NotifyHttpResponseDelegate httpResponseDelegate;
	
	/// <summary>
	/// SheduleTask and Update take the same lock, so an enqueue and a dequeue never interleave.
	/// </summary>
	private Queue<Task> TaskQueue = new Queue<Task>();
	private object _queueLock = new object();
	
	private Request request;

	public static HandleNetwork self;

	void SheduleTask(Task newTask)
	{
		lock (_queueLock)
		{
			TaskQueue.Enqueue(newTask);
		}
	}

	void Update()
	{
		lock (_queueLock)
		{
			if (TaskQueue.Count > 0)
			{
				Task taskToExecute = TaskQueue.Dequeue();
				// The task runs while the lock is still held, and only one task is run per frame.
				taskToExecute();
			}
		}
	}

	void Start () {
		self = this;
		// onApplicationLaunched.eventCenter must already exist when Start runs, or the
		// registration throws.
		_eventcenter = onApplicationLaunched.eventCenter;
		httpResponseDelegate = new NotifyHttpResponseDelegate(http_OnReceive);
		_eventcenter.registerEvent(DelegateType.HTTP_DELEGATE, EventReceiver.EXCEPTION, httpResponseDelegate); 
	}

	private void http_OnReceive(Response response)
	{
		Task task = new Task(()=>
		                     {
			                        Conntecting.HiddenView();
			                        ExceptionResponse eResponse = response as ExceptionResponse; 
									if (eResponse != null)
									{
										// Each alert keeps its own failed request, so OK on that
										// alert retries the request it was shown for.
										request = eResponse.retryRequest;
										Request failedRequest = eResponse.retryRequest;
										string title = StringsController.GetString(72);
										string msg = StringsController.GetString(73);
										string retry = StringsController.GetString(22);
										string server = StringsController.GetString(20);

										// The second button label is passed as null in three
										// cases: no level is loaded, the level is "Menu", or the
										// failed request is EXTEND_TEAM_COUNT.
										if (string.IsNullOrEmpty(EmptyLoad.str_LoadedLevelName) || EmptyLoad.str_LoadedLevelName.Equals("Menu") 
											|| eResponse.retryRequest.Type == RequestType.EXTEND_TEAM_COUNT)
										{
											server = null;
										}
										TALVENOAlertView alertView = TALVENOAlertView.CreateTitleAlertView(1, title, msg, retry, server);
										alertView.myAlertViewBehaviour += new MDBaseAlertView.AlertViewBehaviour((ab, av) =>
										{
											if (ab == MDAlertBehaviour.CLICK_OK)
											{
												request = failedRequest;
											}
											onBtnOk(ab, av);
										});
										alertView.showView();
									}
		});
		SheduleTask(task);
	}

	/// <summary>
	/// OK resends the request and then starts hiding the view. Cancel only hides it. The view's
	/// GameObject is destroyed only when VIEW_DID_HIDDEN arrives, after the hide finishes.
	/// </summary>
	private void onBtnOk(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
		if (ab == MDAlertBehaviour.CLICK_OK)
		{
			retry();
			alertView.hiddenView();
		}
		else if (ab == MDAlertBehaviour.CLICK_CANCEL)
		{
			alertView.hiddenView();
		}
		else if (ab == MDAlertBehaviour.VIEW_DID_HIDDEN)
		{
			GameObject.Destroy(alertView.gameObject);
		}
	}

	void retry()
	{
		// If no request has been stored yet, nothing is sent and no connecting view is shown.
		if (request != null)
		{
			Conntecting.ShowView(ConnectTitleType.NONE);
			onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(request);
		}
	}
          
}
