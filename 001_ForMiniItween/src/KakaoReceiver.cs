/*
 * Takes callback strings about Kakao login, user info, friends, invites, logout and unregister,
 * and raises events for them. Start sets the static KakaoCenter and keeps the object alive across
 * scene loads. Each handler ignores an empty param. Results are sent through kakaoEvent as
 * KakaoObj values tagged by type: 1 is a friend list, 2 an invite, 3 a logout and 4 an unregister.
 * Errors go to KakaoErrEvent, and a bound account goes to myThirdPartAccountEnd. User and friend
 * info are handled only after a login callback has set loginOk.
 */
using UnityEngine;
using System.Collections.Specialized;

public class KakaoReceiver : MonoBehaviour
{
	public delegate void KakaoCallBack(KakaoObj obj);
	public static KakaoReceiver KakaoCenter;

	/// <summary>
	/// Set to true by either login callback when it receives "OK". Nothing here sets it back to
	/// false.
	/// </summary>
	public bool loginOk = false;

	public delegate void KakaoError(string error);
	public delegate void ThirdPartAccountEnd(AccountData ad, bool success);

	public event ThirdPartAccountEnd myThirdPartAccountEnd;
	public event KakaoError KakaoErrEvent;
	public event KakaoCallBack kakaoEvent;

	void Start ()
	{
		KakaoCenter = this;
		DontDestroyOnLoad (this.gameObject);
	}

	/// <summary>
	/// Only the exact string "OK" counts as success. Any other non-empty text is passed to
	/// KakaoErrEvent as the error.
	/// </summary>
	private void receiveKakaoLogin(string param)
	{
		//login
		GeneralDebugger.ConsoleDebug("receiveKakaoLogin : " + param);
		if (!string.IsNullOrEmpty(param))
		{
			if (!param.Equals("OK")) {
				if (KakaoErrEvent != null) {
					KakaoErrEvent(param);
				}
            }
			else {
				loginOk = true;
            }
		}
	}

	private void receiveGuestLogin(string param)
	{
        GeneralDebugger.ConsoleDebug("receiveGuestLogin : " + param);
        if (!string.IsNullOrEmpty(param))
        {
            if (!param.Equals("OK"))
            {
                if (KakaoErrEvent != null)
                {
                    KakaoErrEvent(param);
                }
            }
            else
            {
                loginOk = true;
            }
        }
	}
	
	/// <summary>
	/// The param is split into named fields by HttpUtil.ParseParameter. A missing or "OK" error
	/// field means success. The user field is then parsed into an account.
	/// </summary>
	private void receiveKakaoUserInfo(string param)
	{
		GeneralDebugger.ConsoleDebug("receiveKakaoUserInfo : " + param);
		NameValueCollection paramDictionary = null;
		if (param != null && loginOk) {
			HttpUtil.ParseParameter(param, out paramDictionary);
			if (paramDictionary != null) {
				string strUser;
				string strError;
				
				strUser = paramDictionary.Get("user");
				strError = paramDictionary.Get("error");
				if (string.IsNullOrEmpty(strError) || strError.Equals("OK")) {
					KakaoAccount kakaoAccount = KakaoAccountManager.getInstance().parseDataFromKakaoAPI(strUser);
					if (kakaoAccount != null) {
						// The account is sent with LoginType 1 and PlatformType 30.
						// HandleThirdPartyAccount.EndBindThirdPartCtrl subscribes to this event in
						// RegKakao.
						AccountData ad = new AccountData();
						ad.LoginType = 1;
						ad.PlatformType = 30; 
						ad.AccountUniqueId = kakaoAccount.user_id;
						if (myThirdPartAccountEnd != null) {
							myThirdPartAccountEnd(ad, true);
						}
					}
					else
					{
						// A parse failure is only logged, and no event is raised.
						GeneralDebugger.ConsoleDebug("Cannot parse kakao json.");
					}
				}
				else if (KakaoErrEvent != null) {
					KakaoErrEvent(strError);
				}
			}
		}
	}

	public void receiveKakaoFriendInfo(string param)
	{
		GeneralDebugger.ConsoleDebug("receiveKakaoFriendInfo : " + param);
		NameValueCollection paramDictionary = null;
		if (!string.IsNullOrEmpty(param) && loginOk) {
			HttpUtil.ParseParameter(param, out paramDictionary);
			if (paramDictionary != null) {
				string strFriend;
				string strError;
				
				strFriend = paramDictionary.Get("friends");
				strError = paramDictionary.Get("error");
				if (string.IsNullOrEmpty(strError) || strError.Equals("OK")) {
					// On success the parsed list is sent as type 1. If the list fails to parse, no
					// event is raised.
					KakaoFriendList kakaoList = KakaoFriendsManager.getInstance().parseFromKakaoFriend(strFriend);
					if (kakaoList != null) {
						kakaoList.type = 1;
						kakaoList.isOk = true;
						if (kakaoEvent != null) {
							kakaoEvent(kakaoList);
						}
					}
				}
				else {
					KakaoObj o = new KakaoObj();
					o.type = 1;
					o.isOk = false;
					o.errInfo = strError;
					if (kakaoEvent != null) {
						kakaoEvent(o);
					}
				}
			}
		}

		// getting friend leaderboard
		onApplicationLaunched.networkEngine.httpEngine.sendHttpRequest(RequestFactory.instanceHttpRequest(
			RequestType.GET_KAKAO_LEADERBOARD, new KakaoLeaderBoardParam(onApplicationLaunched.playerController.ur_id,
			                                                             KakaoFriendsManager.getInstance().getKakaoFriends(),
			                                                             KakaoAccountManager.getInstance().accountInfo.getProfileImgUrl())));

	}
	
	private void receiveInvite(string param)
	{
		GeneralDebugger.ConsoleDebug("receiveInvite : " + param);
		NameValueCollection paramDictionary = null;
		string error = null;
		if (!string.IsNullOrEmpty(param)) {
			HttpUtil.ParseParameter(param, out paramDictionary);
			if (paramDictionary != null) {
				error = paramDictionary.Get("error");
			}

			// A missing error field counts as success, and the receiver id is read from the same
			// fields.
			KakaoInviteFriend kif = new KakaoInviteFriend();
			kif.type = 2;
			if (string.IsNullOrEmpty(error) || error.Equals("OK")) {
				kif.isOk = true;
				kif.receiverKakaoId = paramDictionary.Get("receiver");
			}
			else {
				kif.isOk = false;
				kif.errInfo = error;
			}

			if (kakaoEvent != null) {
				kakaoEvent(kif);
			}
		}
	}

	private void receiveKakaoLogout(string param)
	{
		GeneralDebugger.ConsoleDebug("receiveKakaoLogout : " + param);
		if (!string.IsNullOrEmpty(param)) {
			KakaoObj ko = new KakaoObj();
			// Logout results use type 3, which HandleThirdPartyAccount.Kakao_Receive turns into
			// the quit animation when the result is OK.
			ko.type = 3;
			if (!param.Equals("OK")) {
				ko.isOk = false;
				ko.errInfo = param;
			}
			else {
				ko.isOk = true;
			}

			if (kakaoEvent != null) {
				kakaoEvent(ko);
			}
		}
	}

	private void receiveKakaoUnRegister(string param)
	{
		GeneralDebugger.ConsoleDebug("receiveKakaoUnRegister : " + param);
		if (!string.IsNullOrEmpty(param)) {
			KakaoObj ko = new KakaoObj();
			// Unregister results use type 4. On success, HandleThirdPartyAccount.Kakao_Receive
			// queues the DELETE_USER request.
			ko.type = 4;
			if (!param.Equals("OK")) {
				ko.isOk = false;
				ko.errInfo = param;
			}
			else {
				ko.isOk = true;
				ko.errInfo = null;
			}
            
			if (kakaoEvent != null) {
				kakaoEvent(ko);
			}
		}
	}

}
