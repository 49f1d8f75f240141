/*
 * Button on a box collider that plays a sound and grows by 10% when pressed, then sends a
 * SendMessage to go_Receive. Releasing within 0.3 s sends str_Send. Staying within 5 units of the
 * press point for 0.3 s or more sends str_Hold from the move handler and drops the button as the
 * current listener. btnStatus is 1 while a press is live and 0 once a message has fired, so a hold
 * is not followed by a tap. Either message carries value when b_SendValue is set.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TALVENOButton : RedUILisener
{
	const float f_HoldTime = 0.3f;
	const float f_HoldDownOffset = 5;
	
    public Button.ButtonSoundType myButtonSoundType;

	//按钮文字
	public MDSQYText title;
	// 接收按钮消息的对象
	public GameObject go_Receive;
	// 按钮按下时发送的消息
	public string str_Send;
	// 按钮按下后超过一定时间后的发送的消息
	public string str_Hold;
	// 是否发送携带数据的消息
	public int value;
	// 是否传递数据
	public bool b_SendValue;
	// 记录按下的时间
	float f_BeginHoldTime;
	// 记录按下的时候鼠标的坐标
	Vector3 v3_PressStartPos;
	// 记录自身状态，理论上schedule顺序不等于touchBegan时间，导致已经不能follow
	int btnStatus;
    // 临时大小

    Vector3 v3_TempScale;
	/// <summary>
	/// Stores the starting scale so that press and release scale relative to it.
	/// </summary>
	void Start()
	{
		ResetButtonScale();
	}

    void ResetButtonScale()
    {
        v3_TempScale = this.transform.localScale;
    }

    int count;


    public override void OnRedMouseDown(Vector3 mousePosition)
    {
        if(Music.St_Self != null){
        	Music.St_Self.PlayButtonSound(myButtonSoundType);	
		}
		
        this.transform.localScale = v3_TempScale * 1.1f;

        // 更新按下开始时的时间
        f_BeginHoldTime = Time.time;
        // 记录鼠标位置
        v3_PressStartPos = mousePosition;
        btnStatus = 1;
    }
    	
    public override void OnRedMouseUp(Vector3 mousePosition)
    {
        this.transform.localScale = v3_TempScale;
        // After a hold has fired, release only restores the scale; a release at 0.3 s or later
        // without a hold sends nothing.
        if (btnStatus == 0)
            return;
        // 计算持续按下的时间
        float time = Time.time - f_BeginHoldTime;
        // 持续时间处于设定值内，按下Button
        if (time < f_HoldTime)
        {
            // 清零开始按压数据
            f_BeginHoldTime = 0;
            btnStatus = 0;
            // 发送消息
            if (go_Receive != null && str_Send != null && !str_Send.Equals(string.Empty))
            {
                if (b_SendValue)
                    go_Receive.SendMessage(str_Send, value, SendMessageOptions.RequireReceiver);
                else
                    go_Receive.SendMessage(str_Send, SendMessageOptions.RequireReceiver);
            }
            
        }
    }
    
    public override void OnRedMouseMove(Vector3 mousePosition)
    {
        if (btnStatus == 0)
            return;
        // 计算滑动距离
        float moveX = v3_PressStartPos.x - mousePosition.x;
        float moveY = v3_PressStartPos.y - mousePosition.y;
        // Distance is in mousePosition units; moving from (100,100) to (103,104) gives 5, which is
        // not under 5, so no hold fires.
        float dist = Mathf.Sqrt(moveX * moveX + moveY * moveY);
        // 计算持续按下的时间
        float time = Time.time - f_BeginHoldTime;

        // 距离小于一定阈值，持续时间超过一定阈值，触发长按
        if (dist < f_HoldDownOffset && time >= f_HoldTime)
        {
            this.transform.localScale = v3_TempScale;
            
            // 清零开始按压数据，防止在Hold按压后继续发送TouchEnd事件
            f_BeginHoldTime = Time.time;
            // 清零防止在没有足够的时间发送follow事件

            time = 0;
            // Stops further events for this press, so the release does not act again.
            RedUICamera.St_Self.RemoveCurListener();
            btnStatus = 0;
            
            // 发送消息
            if (go_Receive != null && str_Hold != null && !str_Hold.Equals(string.Empty))
            {
                if (b_SendValue)
                    go_Receive.SendMessage(str_Hold, value, SendMessageOptions.RequireReceiver);
                else
                    go_Receive.SendMessage(str_Hold, SendMessageOptions.RequireReceiver);
            }
        }
    }
}
