/*
 * Keeps a stack of view objects that slide horizontally across one camera width using MiniItween.
 * In moves a view from the left to the centre while the previous top slides off to the right. Out
 * reverses this and, once the stack is empty, fires the end callback and deactivates this object.
 * InMove blocks In for F_Time seconds after each move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BanViewConroller : MonoBehaviour
{
	public const float F_Time = 0.5f;
	RedUICamera _RedUICamera;
	public Camera myCamera
	{
		get
		{
			if (_RedUICamera == null)
			{
				_RedUICamera = GetComponent<RedUICamera>();
			}
			return _RedUICamera.uiCamera;
		}
	}
	float _f_Width = -1;
	public float f_Width
	{
		get
		{
			// -1 marks the width as not yet computed; it is measured once from the camera's screen
			// edges and cached, e.g. edges at x -2 and 2 give 4.
			if (_f_Width == -1)
			{
				Vector3 v3_Left = myCamera.ScreenToWorldPoint(new Vector3(0,0,0));
				Vector3 v3_Right = myCamera.ScreenToWorldPoint(new Vector3(Screen.width,0,0));
				_f_Width = Mathf.Abs(v3_Left.x - v3_Right.x);
			}
			return _f_Width;
		}
	}
	public MiniItween.EasingType moveType;
	protected List<GameObject> list_Views = new List<GameObject>();

	public Vector3 v3_OnePos
	{
		get
		{
			return transform.position + Vector3.left * f_Width;
		}
	}
	public Vector3 v3_TwoPos
	{
		get
		{
			return transform.position;
		}
	}
	public Vector3 v3_ThreePos
	{
		get
		{
			return transform.position + Vector3.right * f_Width;
		}
	}

	public delegate void EndFunction();
	EndFunction endFunction;


	public event EndFunction myEndFunction
	{
		add { endFunction+= value; }
		remove { endFunction-= value; }
	}
	[NonSerialized]
	public bool InMove = false;

	void MoveInvoke()
	{
		InMove = false;
	}

	public void In(GameObject go)
	{
		if (InMove == true)
		{
			return;
		}
		bool bo = false;
		foreach (GameObject g in list_Views)
		{
			if (g == go)
			{
				bo = true;
				break;
			}
		}
		if (list_Views.Count > 0)
		{
			GameObject gg = list_Views[list_Views.Count-1];			
			MiniItween.MoveTo(gg,v3_ThreePos,F_Time,moveType);
		}
		// A view already in the stack is not pushed again; only the current top slides out.
		if (bo == true)
		{
			return;
		}

		go.transform.position = v3_OnePos;
		MiniItween.MoveTo(go,v3_TwoPos,F_Time,moveType);
		list_Views.Add(go);

		// Cancelling first leaves a single pending unlock, timed from this move.
		InMove = true;
		if (IsInvoking("MoveInvoke"))
		{
			CancelInvoke("MoveInvoke");
		}	
		Invoke("MoveInvoke",F_Time);
	}
	public void Out()
	{
		if (list_Views.Count == 0)
		{
			Debug.Log("do not has any view");
			return;
		}
		GameObject go = list_Views[list_Views.Count-1];
		MiniItween.MoveTo(go,v3_OnePos,F_Time,moveType);
		list_Views.RemoveAt(list_Views.Count-1);
		if (list_Views.Count > 0)
		{
			GameObject go1 = list_Views[list_Views.Count-1];
			go1.transform.position = v3_ThreePos;
			MiniItween.MoveTo(go1,v3_TwoPos,F_Time,moveType);
		}
		else
		{
			// With the stack empty, the callback fires after 0.1 s and the object deactivates once
			// the slide ends.
			StartCoroutine(SendEndMessage(0.1f));
			StartCoroutine(DisableSelf());			
		}
		InMove = true;
		if (IsInvoking("MoveInvoke"))
		{
			CancelInvoke("MoveInvoke");
		}	
		Invoke("MoveInvoke",F_Time);
	}

	IEnumerator SendEndMessage(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		if (endFunction != null)
		{
			endFunction();
		}
	}
	IEnumerator DisableSelf()
	{
		yield return new WaitForSeconds(F_Time);
		gameObject.SetActiveRecursively(false);
	}
	public void ResumeEndFunction()
	{
		endFunction = null;
	}
}
