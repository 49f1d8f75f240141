/*
 * Singleton that instantiates one icon item under the parent while its flag is unset; ResetPos
 * moves the icon to the parent position plus vOutPosition and clears the flag, so the next
 * CreateView creates another icon.
 */
using System;
using UnityEngine;

public class Part6Index11 {

	private Boolean bCreate = false;
	private  GameObject ParentObj;
	private GameObject IconItem;
	
	public static Part6Index11 me;
	
	Vector3 vInPosition = new Vector3 (0, 0, -0.5f);
	Vector3 vOutPosition = new Vector3 (14.5f, 0, -0.5f);
	
	public Part6Index11(){
	}
	
	public static Part6Index11 getInstance()
	{
		if (me == null) {
			me = new Part6Index11();
		}
		return me;
	}
	public void SetParent(GameObject Obj)
	{
		ParentObj = Obj;
	}
	public GameObject GetObj()
	{
		return IconItem;
	}
	
	public void CreateView()
	{
		if (!bCreate) {
			IconItem = (GameObject)GameObject.Instantiate(TALVENOPart6Controller.getInstance().IconItem);
			IconItem.transform.parent = ParentObj.gameObject.transform;
			bCreate=true;
		}
	}

	public void ResetPos()
	{
		if (IconItem != null) {
				// Only the icon is moved; its parent stays the same.
				IconItem.transform.position = ParentObj.transform.position+ vOutPosition;
		}
		bCreate=false;
		
	}
	
}
