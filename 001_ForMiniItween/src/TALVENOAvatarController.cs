/*
 * Shows the player's name and head icon, and takes the name from a Google Plus profile when one
 * exists. The head view is created lazily under the go_headView placeholder. Awake then moves it
 * under this object and destroys the placeholder, so the placeholder only supplies its position.
 * updateUI prefers the current profile and falls back to the previous profile, and in either case
 * writes the profile name into the PlayerController. freshPlayerName reruns updateUI and then
 * applies the player's own name and icons.
 */
using UnityEngine;
public class TALVENOAvatarController : MonoBehaviour {
	
	[SerializeField]
	MDSQYText lab_name;
	[SerializeField]
	GameObject go_headView;
	
	[SerializeField]
	MDSQYText lab_EditTitle;
	[SerializeField]
	GameObject go_Editor;
	TALVENOHeadView1 _headView;
	/// <summary>
	/// On first access, builds the head view at the placeholder's local origin.
	/// </summary>
	TALVENOHeadView1 headView{
		get{
			if(_headView == null){
				_headView = TALVENOHeadView1.CreateHeadView();
				_headView.transform.parent = go_headView.transform;
				_headView.transform.localPosition = Vector3.zero;
			}
			return _headView;
		}
	}
	void Awake(){
		// Reading headView here creates the head view. Reparenting keeps its world position, so it
		// stays where the placeholder was while the placeholder is destroyed.
		headView.transform.parent = this.transform;
		Destroy(go_headView);
	}
	
	public void FreshHeadViewShow(){
		// Uses the field directly, which relies on Awake having already created the head view.
		_headView.ShowAvatar();
	}
	
	void Start () {
		UI.SetLabelText(lab_EditTitle,1202);
		PlayerController player = onApplicationLaunched.playerController;
		ArchievementController archieveController = onApplicationLaunched.archieveController;
		
		#region 初始化你可能之前需要显示用户的头像和名字
		// Before updateUI runs, the previous profile is given the player's stored name and an
		// empty photo url, so the fallback branch shows that name.
		if(GooglePlusAccountManager.getInstance() != null && GooglePlusAccountManager.getInstance().previousProfile != null){
			GooglePlusAccountManager.getInstance().previousProfile.name = player.ur_name;
			GooglePlusAccountManager.getInstance().previousProfile.photo_url = string.Empty;
		}
		#endregion
		updateUI();
		if(go_Editor != null){
			go_Editor.SetActive(false);
		}
	}
	private void updateUI(){
		// The current profile wins: its photo url drives the head view, and its name is copied
		// into both the player and the label.
		if(GooglePlusAccountManager.getInstance().profile != null)
		{
			if(GooglePlusAccountManager.getInstance().profile.photo_url!=null)
			{
				headView.freshHeadViewWithUrl(GooglePlusAccountManager.getInstance().profile.photo_url);
			}
			if(GooglePlusAccountManager.getInstance().profile.name!=null)
			{
				PlayerController player = onApplicationLaunched.playerController;
				if(player!=null)
				{
					player.ur_name = GooglePlusAccountManager.getInstance().profile.name;
				}
				lab_name.text = GooglePlusAccountManager.getInstance().profile.name;
			}
		}
		else if(GooglePlusAccountManager.getInstance().previousProfile != null)
		{
			// With the previous profile, the head view gets an empty url whether or not a photo
			// url is set.
			if(GooglePlusAccountManager.getInstance().previousProfile.photo_url!=null)
			{
				headView.freshHeadViewWithUrl(string.Empty);
			}
			else
			{
				headView.freshHeadViewWithUrl(string.Empty);
			}
			if(GooglePlusAccountManager.getInstance().previousProfile.name!=null)
			{
				PlayerController player = onApplicationLaunched.playerController;
				if(player!=null)
				{
					player.ur_name = GooglePlusAccountManager.getInstance().previousProfile.name;
				}
				lab_name.text = GooglePlusAccountManager.getInstance().previousProfile.name;
			}
		}
        
	}
	public void freshPlayerName()
	{
		PlayerController player = onApplicationLaunched.playerController;
		ArchievementController archieveController = onApplicationLaunched.archieveController;
		// The label is then set from ur_name, which updateUI may just have overwritten with a
		// profile name.
		updateUI();
		lab_name.text = player.ur_name;
		headView.headICON = player.ur_icon;
		headView.SexICON = player.ur_sex;
		headView.vipICON = player.ur_vip;
	}
	
	public void showHelp()
	{
		// Points a down arrow at the head view.
		BanHelpTool.Instance.SetArrow(BanHelpTool.ArrowPos.Down);
		BanHelpTool.Instance.SetTarget(headView.gameObject, false);
	}
}
