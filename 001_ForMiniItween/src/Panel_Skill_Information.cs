/*
 * Popup that shows one skill book's icon, name and description. createSkillPanel instantiates the
 * prefab and registers it with the memory manager under SKILL_BOOK_VIEW, show fills it from a
 * SkillBook, and the OK button raises Close. animDestory shrinks the panel to zero over 0.3
 * seconds and then calls destory, which destroys it and releases that memory category.
 */
using UnityEngine;

public class Panel_Skill_Information : MonoBehaviour {
	const int BTN_OK = 0;
	const int BTN_CANCEL = 1;
	
	[SerializeField]
	MDSQYText name;
	
	[SerializeField]
	MDSQYText description;
	
	[SerializeField]
	GameObject Go_skillIcon;
	
	[SerializeField]
	MDSQYText lab_BtnOk;
	
	public delegate void OnBack();
	public event OnBack Close;
	
	void OnbuttonClick(int index){
		switch (index) {
		case BTN_CANCEL:
			break;
		case BTN_OK:
			if (Close != null) {
				Close ();
			}
			break;
		default:
			break;
		}
	}
	
	void Start(){
		UI.SetLabelText(lab_BtnOk, 22);
	}
	
	/// <summary>
	/// Returns null when the prefab cannot be loaded, so callers must check before calling show.
	/// </summary>
	public static Panel_Skill_Information createSkillPanel(){
		GameObject goPrefs = PrefabLoader.getPrefab("Pack/quavedex/Panel_Skill_Info", LoadType.GAMEOBJECT) as GameObject;
		if (goPrefs != null) {
			TALVENOMemoryManager.Shared().CheckPrefbs(goPrefs);
			GameObject go = Instantiate(goPrefs) as GameObject;
			Panel_Skill_Information skillpanel = go.GetComponent<Panel_Skill_Information>();
			TALVENOMemoryManager.Shared().CheckObject(skillpanel.gameObject, TALVENOMemoryType.SKILL_BOOK_VIEW);
			return skillpanel;
		}else{
			return null;	
		}
	}
	
	public void show(SkillBook sb){
		if (sb != null) {
			TALVENOSkillView view = TALVENOSkillView.CreateSkillView();
			// The icon is parented under Go_skillIcon and centered on it. A null SkillBook leaves
			// the panel unchanged.
			view.transform.parent = Go_skillIcon.transform;
			view.transform.localPosition = Vector3.zero;
			//不显示星星
			view.bStarActive = false;
			view.bSkillNameActive = false;
			view.skillType = SkillType.ACTIVE;
			view.iconID = sb.number;
			description.text = sb.description;
			name.text = sb.name;
		}
	}
	
	public void animDestory(){
		MiniItween mi = MiniItween.ScaleTo(gameObject,Vector3.zero,0.3f);
		mi.myDelegateFunc += destory;
	}
	
	public void destory(){
		Destroy(gameObject);
		TALVENOMemoryManager.Shared().ReleaseObjects(TALVENOMemoryType.SKILL_BOOK_VIEW);
	}
}
