/*
 * A UI part that, when shown, asks for the unread mail count and, on a successful reply, creates
 * or reuses a FriendCtrl panel placed under itself. Title, rank, back and reset calls go to that
 * panel while it exists and fall back to fixed strings otherwise. The panel is held in fdCtrl
 * until the part has fully hidden, when it is destroyed. The class also takes Google Plus
 * callbacks: logout clears the stored profile, and login stores a JSON profile in the account
 * singletons unless it conflicts with the saved Google login.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class TALVENOPart5Controller:TALVENOPartBaseController
{
	public SQYUIController uiCtrl;
	public List<GameObject> items;
	
	private FriendCtrl fdCtrl;
	/// <summary>
	/// creatUI only moves this from 0 to 1, so repeated calls leave it at 1.
	/// </summary>
	private int mGameState = 0;
	public TALVENOPart5Controller()
	{
		
	}
	public override void creatUI()
	{
		if (mGameState == 0)
		{
			mGameState = 1;
		}
	}
	public override string getTitle()
	{
		if (fdCtrl != null)
		{
			titleName = fdCtrl.getTitle();
		}
		else
		{
			titleName = StringsController.GetString(1275);
		}
		
		return titleName;
	}
	public override int OnBack()
	{
		// Back is passed on only when the panel exists and has been clicked; the part always
		// reports 0.
		if (fdCtrl != null && fdCtrl.mClicked == true)
		{
			fdCtrl.onBack();
		}
		return 0;
	}
	public override void OnBtnRank()
	{
		if (fdCtrl != null)
		{
			fdCtrl.OnButtonSort();
		}
	}
	public override string getRankTitle()
	{
		if (fdCtrl != null)
		{
			return fdCtrl.getRankTitle();
		}
		
		return StringsController.GetString(1004);
	}
	
	public override void uiWillShowPart()
	{
		this.uiCtrl.Title_Cur2Super();
		
		showNetworkConnection();
	}
	public override void uiWillHiddenPart()
	{
		if (fdCtrl != null)
		{
			fdCtrl.OnReset();
		}
	}
	public override void uiDidHiddenPart()
	{
		if (fdCtrl != null)
		{
			fdCtrl.destory();
			// Clearing the field makes the next show build a fresh panel in responesEnd, and makes
			// the getters use their fallback strings until then.
			fdCtrl = null;
		}
	}
	public override void uiDidShowPart()
	{
	}
	
	public override int uiResetPart()
	{
		if (fdCtrl != null)
		{
			fdCtrl.OnReset();
		}
		
		return base.uiResetPart();
	}

	private void OnClickPart5WithIndex(int index)
	{
	}
	/// <summary>
	/// Starts the mail-count request, registers responesEnd for the reply, then shows a connecting
	/// view; responesEnd removes the view and the registration.
	/// </summary>
	private void showNetworkConnection()
	{
		onApplicationLaunched.mailController.getUnreadMailCount();
		
		TALVENONetController.netCtrlInstance.RegisterRespondMethod(
			new TALVENONetController.RespondEnd(responesEnd)
		);
		Conntecting.ShowView(2036);
	}
	
	/// <summary>
	/// Any reply that is not a GetMailCountResponse skips both branches but still hides the view
	/// and unregisters, so the handler runs once per show.
	/// </summary>
	private void responesEnd(object obj)
	{
		GetMailCountResponse response = obj as GetMailCountResponse;
		if (response != null && response.status != Response.ERROR)
		{
			if (fdCtrl == null)
			{
				fdCtrl = FriendCtrl.createFriendPanel();
			}
			
			// Reparenting with a zero local position puts the panel at this part's origin.
			fdCtrl.gameObject.transform.parent = this.transform;
			fdCtrl.gameObject.transform.localPosition = Vector3.zero;

			fdCtrl.setFriendListInfo();
			fdCtrl.setMailCountSimple();
			fdCtrl.setFriendApplyListInfo(onApplicationLaunched.playerController.fdApplyCount);
		}
		else if(response != null)
		{
			ShowNetworkError.showAlert(response.errorCode);
		}
		Conntecting.HiddenView();
		// A new delegate built from the same target and method compares equal to the registered
		// one in C#.
		TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(
			new TALVENONetController.RespondEnd(responesEnd)
		);
	}
	
	public void GooglePlusLogoutCallback(string value)
	{
		GooglePlusAccountManager.getInstance().profile = null;
		FriendCtrl.self.updateGooglePlusText(2227);

		// ResetGoogleLogin calls freshPlayerInfo without this check and only runs it when a
		// profile is stored.
		if(SQYUIPlayer.playerInstanse != null)
		{
			SQYUIPlayer.playerInstanse.freshPlayerInfo();	
		}
	}

	public void ResetGoogleLogin(string value)
	{
		if(GooglePlusAccountManager.getInstance().profile != null)
		{
			GooglePlusAccountManager.getInstance().profile = null;
			FriendCtrl.self.updateGooglePlusText(2227);
			SQYUIPlayer.playerInstanse.freshPlayerInfo();
		}
	}
	
	public void GoogleLoginResult(string response)
	{
		// A null response is ignored, and malformed JSON is caught below, so the stored profile
		// stays unchanged in both cases.
		if (response == null)
			return;
		
		try
		{
			GooglePlusAccountManager.GooglePlusProfile profile = JsonReader.Deserialize<GooglePlusAccountManager.GooglePlusProfile>(response);
			if(profile != null)
			{
				LoginStatus loginStatus = SharedPrefs.getInstance().loadLoginStatusData(true);
				// A saved login of framework type 1 whose Google id differs from the incoming one
				// is rejected: the profile is cleared and the Android activity is told to sign
				// out.
				if(loginStatus != null && loginStatus.loginFrameworkType == 1 && !loginStatus.googlePlusId.Equals(profile.id))
				{
					ShowNetworkError.showAlert(StringsController.GetString(2229));
					GooglePlusAccountManager.getInstance().profile = null;
					AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
					unityActivity.Call("onLogoutGooglePlusWithoutConfirmation");
				}
				else
				{
					GooglePlusAccountManager.getInstance().profile = profile;
					TemporyData.getInstance().UNIQUE_PLATFORM_ID = profile.id;
					string isExists = UniqueGoogleID.getInstance().getUniqueIdetify();
					// The unique id file is written only when none exists yet, so the first
					// signed-in id is the one kept.
					if(isExists == null)
					{
						UniqueGoogleID.getInstance().saveToFile(profile.id);
					}
					
					AccountManager accountManager = AccountManager.getInstance();
					accountManager.status = 1;
					accountManager.PlatformId = 1;
					accountManager.AccountId = profile.id;
					accountManager.accountName = profile.name;
					
					UserGuideData userGuide = UserGuide.getInstance().data;
					// The bind check runs only once user guide data is loaded, and sends the
					// device MAC with the account id and platform id set above.
					if(userGuide != null)
					{
						onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(
							RequestFactory.instanceHttpRequest(
								RequestType.BIND_CHECKREGISTER,
								new CheckRegisterParam(DeviceInfo.MAC, accountManager.AccountId, accountManager.PlatformId)
							)
						);
					}
				}
			}
		}
		catch( JsonDeserializationException jex)
		{
			
		}
	}
	
}
