/*
 * Labels one menu cell. The title is looked up from a string index offset by the menu type. One
 * overload updates the pet count labels; the other shows or hides a message line and moves and
 * resizes the title to match.
 */
using UnityEngine;

public class TALVENOMenuCellController : MonoBehaviour {

	public enum MENU_TYPE
	{
		MT_PET_TEAM = 0,
		MT_MERGE = 1,
		MT_EVOLUTION = 2,
		MT_SKILL_MERGE = 3,
		MT_PET_BOX = 4,
		MT_SELL_PET,
		MT_SUPER_EVO = 14920,
	}

	public enum MSG_TYPE
	{
		NONE,
		MSG_1,
		MSG_OverLoad
	}

	public MENU_TYPE mMenuType;

	[SerializeField]private MDSQYText lab_NewPetNum;
	[SerializeField]private MDSQYText lab_PetNum; 
	[SerializeField]private GameObject go_NewPetPanel;
	[SerializeField]private MDSQYText lab_TitleName;
	[SerializeField]private MDSQYText lab_Message;

	private Vector3 v3_NONE = new Vector3(0, 0, -0.6f);
	/// <summary>
	/// Title positions: centred when there is no message, raised by 0.27 when a message shows.
	/// </summary>
	private Vector3 v3_Msg = new Vector3(0, 0.27f, -0.6f);

	// Use this for initialization
	void Start () {
		if (go_NewPetPanel != null)
		{
			go_NewPetPanel.SetActiveRecursively(false);
		}
		// MT_EVOLUTION (2) reads string 1183; MT_SELL_PET takes 5, after MT_PET_BOX's 4.
		UI.SetLabelText(lab_TitleName, 1181 + (int)mMenuType); 
		
		// Japanese titles get smaller fonts on the pet box and sell cells.
		if (PlayerPrefs.GetString("Language") == "Japanese")
		{
			if (mMenuType == MENU_TYPE.MT_PET_BOX)
			{
				lab_TitleName.fontSize = 60;
			}
			if (mMenuType == MENU_TYPE.MT_SELL_PET)
			{
				lab_TitleName.fontSize = 50;
			}
		}
	}
	
	public void freshUIWithString(string newPetNum, string petNum)
	{
		if (lab_NewPetNum != null)
		{
			lab_NewPetNum.text = newPetNum;
		}
		
		if (lab_PetNum != null)
		{
			lab_PetNum.text = petNum;
		}
	}

	public void freshUIWithString(string msg, MSG_TYPE type)
	{
		TALVENO.Log("freshUIWithString==="+msg+"==="+type);
		switch(type)
		{
		case MSG_TYPE.NONE:
			if (lab_TitleName != null)
			{
				lab_TitleName.fontSize = 80;
				lab_TitleName.transform.localPosition = v3_NONE;
			}
			if (lab_Message != null)
			{
				lab_Message.gameObject.SetActive(false);
			}
			break;
		case MSG_TYPE.MSG_1:
		// MSG_1 and MSG_OverLoad share one layout; only msg differs.
		case MSG_TYPE.MSG_OverLoad:
			if (lab_TitleName != null)
			{
				lab_TitleName.fontSize = 70;
				lab_TitleName.transform.localPosition = v3_Msg;
			}
			
			if (lab_Message != null)
			{
				lab_Message.gameObject.SetActive(true);
				lab_Message.text = msg;
			}
			break;
		}
	} 
}
