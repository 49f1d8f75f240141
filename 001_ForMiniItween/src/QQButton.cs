/*
 * Turns pointer down, move and up events into a click. A press enlarges the button by 10% and
 * records the time and position. A release restores the scale and, if the press was short and
 * still, plays a sound and sends str_Send to go_Receive, with value when b_SendValue is set. Every
 * event is also forwarded to the optional scroll lists, so a drag that starts on the button still
 * scrolls them.
 */
using UnityEngine;



[RequireComponent(typeof(BoxCollider))]
public class QQButton : RedUILisener {

	private const float F_Time = 0.6f;			// 区分是否为点击的最大时间
	private const float F_Distance = 20f;		// 区分是否为点击的距离间隔
	
	public Button.ButtonSoundType myButtonSoundType;
	public GameObject go_Hight;
	public GameObject go_Normal;

	public MDSQYText title;

	public GameObject go_Receive;
	public string str_Send;
	public int value;
	public bool b_SendValue;

	public TALVENOScrollView targetList;
	public TALVENOScrollView sqytargetList;

	private float f_MouseDownTime;
	private Vector3 mouseDownPosition;

	private Vector3 v3_TempScale;
	/// <summary>
	/// Showing the highlight hides the normal object and the reverse; this reads true only when a
	/// highlight object exists and is active.
	/// </summary>
	public bool SelectHight {
		get {
			return go_Hight != null&&go_Hight.active;
		}
		set{
			if(go_Hight != null)
				go_Hight.SetActiveRecursively(value);
			if(go_Normal != null)
				go_Normal.SetActiveRecursively(!value);
		}
	}

	private void Start()
	{
		SelectHight = false;
	}
	
	public override void OnRedMouseDown(Vector3 mousePosition)
	{
		f_MouseDownTime = Time.realtimeSinceStartup;
		mouseDownPosition = mousePosition;
		// The scale before the press is saved so release can restore it exactly instead of
		// dividing by 1.1.
		v3_TempScale = transform.localScale;
		transform.localScale = v3_TempScale * 1.1f;
		
		if(targetList!=null)
			targetList.OnRedMouseDown(mousePosition);
		if(sqytargetList!=null)
			sqytargetList.OnRedMouseDown(mousePosition);
	}
	
	public override void OnRedMouseUp(Vector3 mousePosition)
	{
		transform.localScale = v3_TempScale;//why you should not use the contetn.scale
		//target相对aim发生了运动，则不算点击事件，如列表等上下移动代码
		if (Time.realtimeSinceStartup - f_MouseDownTime < F_Time && Vector3.Distance(mousePosition, mouseDownPosition) < F_Distance)
		{
			// Reached only when the release comes under 0.6 s and under 20 units from the press
			// point; a release after 0.3 s and 25 units away counts as a drag and sends nothing.
			if(Music.St_Self != null)
				Music.St_Self.PlayButtonSound(myButtonSoundType);
			
			if(b_SendValue)
				go_Receive.SendMessage(str_Send,value, SendMessageOptions.RequireReceiver);
			else
				go_Receive.SendMessage(str_Send, SendMessageOptions.RequireReceiver);
		}
		
		if(targetList!=null)
			targetList.OnRedMouseUp(mousePosition);
		if(sqytargetList!=null)
			sqytargetList.OnRedMouseUp(mousePosition);
	
	}
	
	public override void OnRedMouseMove(Vector3 mousePosition)
	{
		if(targetList!=null)
			targetList.OnRedMouseMove(mousePosition);
		if(sqytargetList!=null)
			sqytargetList.OnRedMouseMove(mousePosition);
	}
}
