/*
 * Receives string messages through named public methods, and only the three in the 快用回调 region act
 * on them; the remaining handlers have empty bodies. kuaiyongMessage parses the message as an
 * integer status and logs a marker for each known code. kuaiyongButtonState splits a result~reason
 * pair and calls BuyStonekuaiyong.Instance.OverSendMessage on "fail". kuaiyongCloseBuy forwards to
 * SendMessageBuy.
 */
using System;
using UnityEngine;

public class Message91 : MonoBehaviour {
	public delegate void loginFinished(int param);
	public const string UPDATERESULT="updateResult";
	/**
	 * 无任何新版本
	 */
	public const int ND_APP_UPDATE_NO_NEW_VERSION = 0;
	/**
	 * 强制更新被用户拒绝
	 */
	public const int ND_APP_UPDATE_FORCE_UPDATE_CANCEL_BY_USER = 2;
	/**
	 * 普通更新被用户拒绝
	 */
	public const int ND_APP_UPDATE_NORMAL_UPDATE_CANCEL_BY_USER = 3;
	/**
	 * 新版应用下载失败
	 */
	public const int ND_APP_UPDATE_NEW_ERSION_DOWNLOAD_FAIL = 4;
	/**
	 * 检测新应用版本失败
	 */
	public const int ND_APP_UPDATE_CHECK_NEW_VERSION_FAIL = 7;
	/**
	 * 照常更新(跳转到下载页面、丢弃下载任务)
	 */
	public const int ND_APP_UPDATE_RESULT = 8;
	public const int TRY_TIMES = 3;
	/// <summary>
	/// Status codes matched in kuaiyongMessage. PAY_SUCCESS shares 0 with
	/// ND_APP_UPDATE_NO_NEW_VERSION, so "0" lands in that case.
	/// </summary>
	public const int SERVICE_CHECK = -1;
	public const int PAY_SUCCESS = 0;
	public const int PAY_FAILE = 1;
	public const int PAY_ERROR = 2;
	
    private loginFinished loginFinishedHandlers;
    /// <summary>
    /// Event wrapper over the private delegate, so outside code can only add or remove handlers.
    /// </summary>
    public event loginFinished myloginFinished
    {
        add
        {
            loginFinishedHandlers += value;
        }
        remove
        {
            loginFinishedHandlers -= value;
        }
    }

	public void kNdCPLoginNotification(string message)
	{
	}
	
	public void kNdCPBuyResultNotification(string message)
	{
	}
	
	public void kNdCPLeavePlatformNotification(string message)
	{
	}
	
	public void searchPayResultInfoDidFinish(string message)
	{
	}
	
	public void appVersionUpdateDidFinish(string message)
	{
	}
	
	void showNetWorkDown()
	{
	}
	
	void AlertViewBehaviour(MDAlertBehaviour ab, MDBaseAlertView alertView)
	{
	}
	
	void Update () {
	}
	
	void SheduleTask(Task newTask)
	{
	}
	
	#region 快用回调
	
	public void kuaiyongMessage(string message)
	{
		Debug.Log("~~~~~~~~~~~~~~~~~~~~~~" + message);
		// Convert.ToInt32 throws FormatException for non-numeric text. Codes other than -1, 0, 1
		// and 2 produce only the first log line.
		switch (Convert.ToInt32(message))
		{
			case SERVICE_CHECK:
			Debug.Log("****************1*****************"); 
			break ;
			
			case ND_APP_UPDATE_NO_NEW_VERSION:
			Debug.Log("****************2*****************"); 
			break ;
			
			case PAY_FAILE:
			Debug.Log("****************3*****************"); 
			break ;
			
			case PAY_ERROR:
			Debug.Log("****************4*****************"); 
			break ;
		}
	}
    public void kuaiyongButtonState(string message)
    {
        // Expects result~reason; for example, "fail~timeout" gives result "fail" and reason
        // "timeout". Text without '~' has no second element, so reading strs[1] throws.
        string[] strs = message.Split('~');
        string result = strs[0];
        string reason = strs[1];
        Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@" + message);       
        Debug.Log("#######################" + result);
        Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$" + reason);
        // "success" does nothing, "fail" calls OverSendMessage, and any other result is ignored.
        if (string.Equals(result, "success"))//判断是否成功
        {
        }
        else if (string.Equals(result, "fail"))//判断是否成功
        {
            BuyStonekuaiyong.Instance.OverSendMessage();
        }
    }

    public void kuaiyongCloseBuy(string message)
    {
        // The message text is not read; any call triggers SendMessageBuy.
        BuyStonekuaiyong.Instance.SendMessageBuy();
    }
	#endregion
}
