/*
 * Singleton that builds a credits scroll list under a parent object and parks it at the parent
 * position plus vOutPosition. CreateView fills the scroll view once per flag, hides the view's
 * first child, refreshes its height and moves the panel. ResetPos moves the built list back to
 * that offset and clears the flags, so the next CreateView instantiates again. SetParent must be
 * called first.
 */
using System;
using UnityEngine;

public class Part6Index10{

	private  GameObject ParentObj;
	public static Part6Index10 me;

	private Boolean[] bCreate = new Boolean[6];
	private TALVENOScrollView[] menuList = new TALVENOScrollView[9];
	Vector3 vInPosition = new Vector3 (0, 0, -0.5f);
	Vector3 vOutPosition = new Vector3 (14.5f, 0, -0.5f);


	public Part6Index10(){
	}
	
	public static Part6Index10 getInstance()
	{
		if (me == null) {
			me = new Part6Index10();
		}
		return me;
	}
	public TALVENOScrollView GetScrollList(int index)
	{
		return menuList [index];
	}
	public void SetParent(GameObject obj)
	{
		ParentObj = obj;
	}
	public void CreateView()
	{
		if (!bCreate [0]) {
			GameObject obj = (GameObject)GameObject.Instantiate (TALVENOPart6Controller.getInstance ().PartItem2);
			obj.transform.parent = ParentObj.transform;
			TALVENOScrollView sl = obj.transform.GetChild (0).GetComponent<TALVENOScrollView> ();
			
			menuList [0] = sl;
			
			// Seventeen slots are filled, each placed at GetPos(i); only slot 9 holds visible
			// content, a credits item whose third child shows string 2021.
			for (int i = 0; i < 17; i++) {
				GameObject temp;
				if(i==9)
				{
					temp= (GameObject)GameObject.Instantiate(TALVENOPart6Controller.getInstance().CreditsItem);
					temp.transform.parent = ParentObj.transform;
					
					temp.transform.GetChild(2).GetComponent<MDSQYText>().text = StringsController.GetString(2021);
				}
				else{
					// Empty objects stand in for the other slots, so the credits item keeps slot
					// 9's position.
					temp = new GameObject ();
				}
				menuList [0].AddScrollItem (temp);
				temp.transform.position = menuList [0].GetPos (i);
			}
			
			bCreate [0] = true;
		}
		menuList [0].transform.gameObject.transform.GetChild (0).transform.gameObject.SetActiveRecursively (false);
		menuList [0].UpdateHeight (true);
		menuList [0].transform.parent.position = ParentObj.transform.position + vOutPosition;
	}
	public void ResetPos()
	{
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
