/*
 * Lazily created singleton that builds a scrollable reward menu under a parent object and parks it
 * off to the side. SetParent must be called before CreateView or ResetPos, since both read
 * ParentObj. CreateView instantiates the part prefab only while its flag is unset, fills the
 * scroll view with reward-name items, hides the view's first child, hooks taps to OnBtnClickIndex
 * and moves the panel to the parent position plus vOutPosition. ResetPos moves the built lists
 * back to that offset and clears the flags, so the next CreateView instantiates a new prefab.
 */
using System;
using UnityEngine;

public class Part6Index1
{
	private  GameObject ParentObj;
	private static Part6Index1 me;
	private BindThirdPartAccountController csBtpac;
	private Boolean[] bCreate = new Boolean[6];
	private TALVENOScrollView[] menuList = new TALVENOScrollView[6];
	Vector3 vInPosition = new Vector3 (0, 0, -0.5f);
	Vector3 vOutPosition = new Vector3 (14.5f, 0, -0.5f);

	public Part6Index1 ()
	{
	
	}

	public static Part6Index1 getInstance()
	{
		if (me == null) {
			me = new Part6Index1();
		}
		return me;
	}
	public void SetParent(GameObject obj)
	{
		ParentObj = obj;
	}
	public TALVENOScrollView GetScrollList(int index)
	{
		return menuList [index];
	}
	public void CreateView()
	{
		if (!bCreate [0]) {
			GameObject obj = (GameObject)GameObject.Instantiate (TALVENOPart6Controller.getInstance ().PartItem);
			obj.transform.parent = ParentObj.transform;
			TALVENOScrollView sl = obj.transform.GetChild (0).GetComponent<TALVENOScrollView> ();
			
			menuList [0] = sl;
			int nCount = 1;
			// j starts at nCount (1), so reward name 0 gets no item, and i stays 0, so the bound
			// is the full array length; with 4 names, names 1 to 3 are placed in scroll slots 0 to
			// 2.
			for (int i=0,j=nCount; j<TALVENOPart6Controller.getInstance().RewardName.Length-i; j++) {
					  
				GameObject temp = (GameObject)GameObject.Instantiate (TALVENOPart6Controller.getInstance ().Item);
				
				temp.transform.GetChild (0).GetComponent<MDSQYText> ().text = TALVENOPart6Controller.getInstance ().RewardName [j];
				if (j == 0) {
					temp.transform.GetChild (1).GetChild (0).GetComponent<SQYFBXSprite> ().SetMeshWithIndex (31);
				} else {
					temp.transform.GetChild (1).GetChild (0).GetComponent<SQYFBXSprite> ().SetMeshWithIndex (15);
				}
				
				menuList [0].AddScrollItem (temp);
				// Slot j - 1 is used so the first item built lands in scroll slot 0.
				temp.transform.position = menuList [0].GetPos (j - 1);
			}
			bCreate [0] = true;
		}
		menuList [0].transform.gameObject.transform.GetChild (0).transform.gameObject.SetActiveRecursively (false);
		// This runs on every CreateView call, including calls that skip building.
		menuList [0].myOnTapDeletate += OnBtnClickIndex;
		menuList [0].UpdateHeight (true);

		// The panel is placed at the parent position plus (14.5, 0, -0.5).
		menuList [0].transform.parent.position = ParentObj.transform.position + vOutPosition;
	}
	void OnBtnClickIndex(int index)
	{
		++index;
		// The bind controller is created on the first tap only, and its end event is wired once;
		// later taps reuse csBtpac.
		if (csBtpac == null) {
			csBtpac = BindThirdPartAccountController.CreateBindAccountController();
			
			csBtpac.myThirdPartAccountEnd += HandleThirdPartyAccount.instance.EndBindThirdPartCtrl;

		}
	}
	
	void OnBtnClickIndex1_1(int index)
	{
		switch(index)
		{
		case 0:
		break;
		case 1:
		break;
		case 2:
		break;
		case 3:
		break;
		}
	}
	void OnBtnClickIndex1_2(int index)
	{
	
		
	}
	public void ResetPos()
	{
		// Null entries are skipped because CreateView fills only slot 0 of menuList.
		foreach(TALVENOScrollView sl in this.menuList)
		{
			if(sl!=null)
			{
				sl.transform.parent.position = ParentObj.transform.position+ vOutPosition;
			}
		}
		for(int i=0;i<bCreate.Length;i++)
			bCreate[i]=false;
	}
}
