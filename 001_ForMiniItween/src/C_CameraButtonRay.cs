/*
 * On each left click, casts a ray from CharacterCamera through the mouse position and, if the
 * first collider hit has a PlanButton component, sends that object the Func message.
 */
using UnityEngine;

public class C_CameraButtonRay : MonoBehaviour {

	public Camera CharacterCamera;

	//需要添中一pCollider才能被碰撞到

	// Use this for initialization
	void Start ()
	{ 
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (0))
		{
			RaycastHit hit;
			if (Physics.Raycast (CharacterCamera.ScreenPointToRay (Input.mousePosition),out hit)) 
			{
				PlanButton ps = hit.transform.GetComponent<PlanButton>();
				//如果碰撞到此脚本已到OBJ，就向OBJ发送一个 Func 的单项调用
				//   防失OBJ上必须至少含有一Collider
				if (ps != null)
				{
					// RequireReceiver makes Unity log an error if no component on the hit object
					// has a Func method.
					ps.SendMessage("Func",	SendMessageOptions.RequireReceiver);
				}
			}
		}
	}

}
