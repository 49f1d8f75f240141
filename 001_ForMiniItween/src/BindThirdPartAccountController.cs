/*
 * Turns a third-party login callback into a single AccountData result. CreateBindAccountController
 * builds a bare GameObject carrying the component. Each login callback raises
 * myThirdPartAccountEnd once and then destroys that GameObject, and OnDestroy clears the delegate
 * slot on IOSInterface.self.
 */
using UnityEngine;

public class BindThirdPartAccountController : MonoBehaviour,SinaWeiBoDelegate{
	public delegate void ThirdPartAccountEnd(AccountData ad,bool success);
	public event ThirdPartAccountEnd myThirdPartAccountEnd;
	
	// Use this for initialization
	void Start () {
	
	}

	public void showSinaLoginView()
    {

    }
	public void showGooglePlusLoginView()
	{
	
	}

	public void googlePlusFailedEvent(string error){


	}
	public void googlePlusReceivedMe(string jsonData){
	}

    void OnDestroy()
    {
        if (IOSInterface.self != null)
        {
            IOSInterface.self._sinaWeiBoDelegate = null;
        }
    }
	public void sinaWeiBoDidLogOut()
	{

    }

	/// <summary>
	/// On success this builds an account with LoginType 1, PlatformType 2 and the received openId
	/// as the unique id, reports it with true, then destroys itself.
	/// </summary>
	public void sinaWeiBoDidLogIn(string openId)
	{
		TALVENO.Log("sina weibo did login success");
		
		AccountData accountData = new AccountData();
		accountData.LoginType = 1;
		accountData.PlatformType = 2;
		accountData.AccountUniqueId = openId;

        myThirdPartAccountEnd(accountData,true);
        Destroy(gameObject);
    }
    
    /// <summary>
    /// On failure subscribers receive a null account with false, so they should check the flag
    /// before reading the account.
    /// </summary>
    public void sinaWeiBoDidLogInFail(string error)
	{
		TALVENO.Log("sina weibo did login fail");
		myThirdPartAccountEnd(null,false);
		Destroy(gameObject);
	}

    public static BindThirdPartAccountController CreateBindAccountController()
    { 
		GameObject view = new GameObject("BindThirdPartAccountController"); 
		BindThirdPartAccountController controller = view.AddComponent<BindThirdPartAccountController>();

        return controller;
    }
}
