/*
 * Shows an empty skill slot with an add button. The slot is either a normal slot or an extension
 * slot that costs stones. Assigning mSkillType switches the slot's text, font size and visible
 * objects. A click reports the current type through myStudyNewSkill.
 */
using UnityEngine;

public class TALVENOCellsSkillNoLearned : MonoBehaviour {

	[SerializeField] private MDSQYButton btn_Add;
	[SerializeField] private MDSQYText   lab_Des;

	[SerializeField] private GameObject go_NOSkill;

	[SerializeField] private GameObject go_Extend;

	[SerializeField] private GameObject go_Stone;
	public delegate void OnBtnStudyNewSkill (int type);

	public event OnBtnStudyNewSkill myStudyNewSkill;

	/// <summary>
	/// This must be set before mSkillType, because the extension branch reads it into the
	/// description only when the type is assigned.
	/// </summary>
	public int mExtendNeedCostStone;

	private int _mSkillType;

	/*
	 * 0:普通技能 1：扩展技能
	 */
	public int mSkillType
	{
		get{
			return _mSkillType;
		}
		set{
			_mSkillType = value;
			// Zero selects the normal slot. Any other value selects the extension view with the
			// stone cost.
			if(_mSkillType==0)
			{
				go_Stone.SetActive(false);
				lab_Des.text = StringsController.GetString(1045);
				btn_Add.title.text = StringsController.GetString(1190);
				btn_Add.title.fontSize=60;
				go_NOSkill.SetActiveRecursively(true);
				go_Extend.SetActiveRecursively(false);
			}
			else{
				go_Stone.SetActive(true);
				lab_Des.text=TALVENO.Replace(1247,new object[]{mExtendNeedCostStone.ToString ()});
				btn_Add.title.text=StringsController.GetString(1246);
				btn_Add.title.fontSize=46;
				go_NOSkill.SetActiveRecursively(false);
				go_Extend.SetActiveRecursively(true);
			}
		}
	}
	#region Btn Event

	private bool bInitView = false;
	/// <summary>
	/// Runs once and applies the normal-slot texts. It does not change the visible objects or font
	/// size, which are set only through mSkillType.
	/// </summary>
	private void InitView()
	{
		if(bInitView)
		{
			return;
		}
		bInitView = true;
		lab_Des.text = StringsController.GetString(1045);
		btn_Add.title.text = StringsController.GetString(1190);
	}

	private void OnBtnAdd()
	{
		if(null != myStudyNewSkill)
		{
			myStudyNewSkill (_mSkillType);
		}
	}
	#endregion
	/// <summary>
	/// Returns null if the prefab cannot be loaded.
	/// </summary>
	public static TALVENOCellsSkillNoLearned CreateNoLearned()
	{
		Object objPrefab = TALVENO.YEObject("TALVENOCellsSkillNoLearned");
		
		if(objPrefab != null) {
			GameObject obj = (GameObject)GameObject.Instantiate(objPrefab);
			
			TALVENOCellsSkillNoLearned cellSkillLearned = obj.GetComponent<TALVENOCellsSkillNoLearned>();
			cellSkillLearned.InitView();
			
			return cellSkillLearned;
			
		}
		
		return null;
	}
}
