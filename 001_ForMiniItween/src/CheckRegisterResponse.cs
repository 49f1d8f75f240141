/// <summary>
/// Handles a registration check reply. need equal to 0 means the account exists: uid becomes the
/// player's ur_id, the Google account manager is told, and the AccountManager gets status 0; any
/// other need sets status 1 instead. In both cases uid is written to prefs and saved, and a
/// LoginStatus is saved as type 1 with the Google profile id when a profile exists, else as type 0.
/// </summary>
public class RegisterInfo{
				public int uid;
				public int need;
				public int type;
}
public class CheckRegisterResponse:Response
{
			
			public RegisterInfo data;
			public bool hasRegisteredBefore = false;

    public CheckRegisterResponse() {

    }
    public override void handleResponse()
    {
				if(data != null){
						if(data.need == 0)
							hasRegisteredBefore = true;
						else hasRegisteredBefore = false;
				
				}
				
				if(data != null)
				{
					
					if(data.need == 0)
					{
						hasRegisteredBefore = true;
				
						GooglePlusAccountManager.getInstance().mHasRegisteredBefore = true;
		
						
						onApplicationLaunched.playerController.ur_id = data.uid;
						PlayerController.getInstance().prefs.ur_id = data.uid;
						PlayerController.getInstance().prefs.saveToFile();
						
		            	// Account fields are set only when a Google profile is present; PlatformId
		            	// is 1 in both branches.
		            	if(GooglePlusAccountManager.getInstance().profile != null)
						{
							
							AccountManager accManger = AccountManager.getInstance();
							accManger.status = 0;
							accManger.PlatformId = 1;
							accManger.AccountId = GooglePlusAccountManager.getInstance().profile.id;
						}
						
					}
					else
					{
						hasRegisteredBefore = false;
						
						// In this branch the player controller's ur_id is left as it was, and the
						// LoginStatus below reads that value.
						PlayerController.getInstance().prefs.ur_id = data.uid;
						PlayerController.getInstance().prefs.saveToFile();
						if(GooglePlusAccountManager.getInstance().profile != null){
							AccountManager accManger = AccountManager.getInstance();
							accManger.status = 1;
							accManger.PlatformId = 1;
							accManger.AccountId = GooglePlusAccountManager.getInstance().profile.id;
						}
					}
				
					SharedPrefs prefs = SharedPrefs.getInstance();
		        
					GooglePlusAccountManager gpA = GooglePlusAccountManager.getInstance();
					
					if(gpA != null && gpA.profile != null){
							LoginStatus loginStatus = new LoginStatus(1,gpA.profile.id,onApplicationLaunched.playerController.ur_id);
							prefs.saveValue(loginStatus,100,true);
							
							// The player info view is refreshed only when an instance exists.
							if(SQYUIPlayer.playerInstanse != null)
								SQYUIPlayer.playerInstanse.freshPlayerInfo();
					}else{
							LoginStatus loginStatus = new LoginStatus(0);
							prefs.saveValue(loginStatus,100,true);
					}
				}
				
				
    }
}
