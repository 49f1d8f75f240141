/*
 * Singleton that instantiates a text item under the parent once per flag and, on every CreateView
 * call, sets its BanTextView to the login notice. ResetPos moves the item to the parent position
 * plus vOutPosition and clears the flags, so the next call instantiates again.
 */
using System;
using UnityEngine;

public class Part6Index2 {
	
	private  GameObject ParentObj;
	private static Part6Index2 _instance;
	private GameObject TexItem;

	private Boolean[] bCreate = new Boolean[6];

	Vector3 vInPosition = new Vector3 (0, 0, -0.5f);
	Vector3 vOutPosition = new Vector3 (14.5f, 0, -0.5f);

	
	public Part6Index2 ()
	{
		
	}
	
	public static Part6Index2 getInstance()
	{
		if (_instance == null) {
			_instance = new Part6Index2();
		}
		return _instance;
	}
	public void SetParent(GameObject obj)
	{
		ParentObj = obj;
	}
	public GameObject GetObj()
	{
		return TexItem;
	}
	public void CreateView()
	{
		if (!bCreate [0]) {
			
			TexItem = (GameObject)GameObject.Instantiate(TALVENOPart6Controller.getInstance().TexItem);
			TexItem.transform.parent=ParentObj.transform;
			bCreate[0]=true;
		}
		// A null login notice is shown as a single space; otherwise the notice text is shown.
		if (onApplicationLaunched.noticeController.notice_login == null) {
			TexItem.transform.FindChild ("BanTextView").GetComponent<BanTextView> ().targetString = " ";
		} else {
			TexItem.transform.FindChild ("BanTextView").GetComponent<BanTextView> ().targetString = onApplicationLaunched.noticeController.notice_login;
		}
	}
	public void ResetPos()
	{
		if (TexItem != null) {
			TexItem.transform.position = ParentObj.transform.position+ vOutPosition;
		}
		for(int i=0;i<bCreate.Length;i++)
			bCreate[i]=false;
	}
}
