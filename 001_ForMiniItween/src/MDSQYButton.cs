/*
 * Implements a pressable button. On press it plays a click sound through Music.St_Self when that
 * exists, grows to 110% of the scale captured in Start, and sends the message named str_Send to
 * go_Receive, with the integer value attached when b_SendValue is set. Release restores the
 * captured scale. SelectHight activates one of go_Hight and go_Normal and deactivates the other,
 * skipping whichever is unassigned, and OnEnable reapplies the stored flag.
 */
using UnityEngine;


/// <summary>
/// 房间红队的按钮
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class MDSQYButton : RedUILisener
{
    public Button.ButtonSoundType myButtonSoundType;

    Vector3 v3_TempScale;

    public bool _selectHight = true;

    public bool SelectHight
    { get { return _selectHight; } 

      set {

        _selectHight = value;
        if (go_Hight != null)
        {
            go_Hight.SetActiveRecursively(value);
        }

        if (go_Normal != null)
        {
            go_Normal.SetActiveRecursively(!value);
        }
    }

        
    
    }

    public GameObject go_Hight;//高亮显示的gameobject

    public GameObject go_Normal;//正常对按钮

    public MDSQYText title;//按钮的标题
    public GameObject go_Receive;
    public string str_Send;

    public int value;
    public bool b_SendValue;
    void Start()
    {
        v3_TempScale = transform.localScale;
    }

    public override void OnRedMouseDown(Vector3 mousePosition)
    {
        if (Music.St_Self != null)
        {
            Music.St_Self.PlayButtonSound(myButtonSoundType);
        }


        // Scales from the size captured in Start rather than the current one, so repeated presses
        // don't compound: (1,1,1) becomes (1.1,1.1,1.1), and OnRedMouseUp restores it.
        transform.localScale = v3_TempScale * 1.1f;

        if (b_SendValue)
        {
            // With RequireReceiver, Unity logs an error when no component on go_Receive has a
            // method named str_Send.
            go_Receive.SendMessage(str_Send, value, SendMessageOptions.RequireReceiver);
        }
        else
        {
            go_Receive.SendMessage(str_Send, SendMessageOptions.RequireReceiver);
        }
        

        
    }

    public override void OnRedMouseUp(Vector3 mousePosition)
    {
        transform.localScale = v3_TempScale;
    }

    public override void OnRedMouseMove(Vector3 mousePosition)
    {
        
    }

    void OnEnable()
    {
        SelectHight = _selectHight;
    }
}
