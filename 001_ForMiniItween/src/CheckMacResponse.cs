/// <summary>
/// Reads a one-element UsrID array: its ur_id is stored on the player controller and need equal to
/// 0 marks the user as registered. Any other array length leaves the flag false and the id
/// unchanged. A LoginStatus is then saved in both branches: type 1 with the Google profile id and
/// ur_id when a profile exists, else type 0; if no status was saved before, the tutorial is flagged
/// as started.
/// </summary>
public class UsrID{
				public int ur_id;
				public int need;
}
public class CheckMacResponse:Response {

		public UsrID[] data;
		public bool hasRegisteredBefore = false;
		public CheckMacResponse ()
		{
		}
		public override void handleResponse ()
		{
				if(data != null && data.Length == 1){
						if(data[0] != null){
							  onApplicationLaunched.playerController.ur_id = data[0].ur_id;
							  if(data[0].need == 0)
									hasRegisteredBefore = true;
							  else hasRegisteredBefore = false;
						}else{
								hasRegisteredBefore = false;
						}
				}
				if(data == null){
						hasRegisteredBefore = false;
				}
				SharedPrefs prefs = SharedPrefs.getInstance();
				
				LoginStatus loginStatus = SharedPrefs.getInstance().loadLoginStatusData(true);
				if(loginStatus == null){
						GooglePlusAccountManager.getInstance().isTutorialStarted = true;
				}
				
				GooglePlusAccountManager gpA = GooglePlusAccountManager.getInstance();
				
				if(gpA != null && gpA.profile != null){
						loginStatus = new LoginStatus(1,gpA.profile.id,onApplicationLaunched.playerController.ur_id);
						prefs.saveValue(loginStatus,100,true);
				}else{
						loginStatus = new LoginStatus(0);
						prefs.saveValue(loginStatus,100,true);
				}
		}
}
