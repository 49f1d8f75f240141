/*
 * Builds a sale popup whose labels are filled from StringsController and OnSale and refreshed once
 * a second. CreateMessageBuy instantiates the MessageBuy prefab under Pack/QG/ and calls
 * UpdateMessage. UpdateMessage reschedules itself with Invoke, so the remaining-time label keeps
 * counting. OnBtnOk handles both buttons and closes the popup.
 */
using UnityEngine;

public class MessageBuy : MonoBehaviour {

    [SerializeField]
    private MDSQYText font_title; // 特惠标题

    [SerializeField]
    private MDSQYText font_tishi;

    [SerializeField]
    private MDSQYText font_neirong;

    [SerializeField]
    private MDSQYText font_yuanjia;

    [SerializeField]
    private MDSQYText font_xianjia;

    [SerializeField]
    private MDSQYText font_zhekou;

    [SerializeField]
    private MDSQYText font_time;

    [SerializeField]
    private MDSQYText font_lastTime;

    [SerializeField]
    private MDSQYText font_ok;

    [SerializeField]
    private MDSQYText font_cancel;

    public static MessageBuy CreateMessageBuy()
    {
        string path_prefix = "Pack/QG/";
        GameObject instance =Instantiate(PrefabLoader.getPrefab(path_prefix+"MessageBuy", LoadType.GAMEOBJECT)) as GameObject;
        instance.GetComponent<MessageBuy>().UpdateMessage();

        return instance.GetComponent<MessageBuy>();
    }

    public void UpdateMessage() 
    {
        font_title.text = StringsController.GetString(2209);
        font_tishi.text = StringsController.GetString(2210);
        // The content line is the on-sale stone count followed by string 2213, the same string
        // used for the OK label.
        font_neirong.text = OnSale.getInstance().stoneNum.ToString() + StringsController.GetString(2213);
        font_yuanjia.text = StringsController.GetString(2208) + OnSale.getInstance().originalPrice.ToString();
        font_xianjia.text = StringsController.GetString(2208) + OnSale.getInstance().onSalePrice.ToString();
        // Example: a ratio of 30 shows "-30%".
        font_zhekou.text = "-"+OnSale.getInstance().ratio.ToString()+"%";
        font_time.text = onApplicationLaunched.timerController.getOnSaleLeftTiming();
        font_lastTime.text = StringsController.GetString(2212);
        font_ok.text = StringsController.GetString(2213);
        font_cancel.text = StringsController.GetString(2133);
        // Repeats every second. Unity does not run pending Invoke calls on a destroyed object, so
        // destroying the popup stops the loop.
        Invoke("UpdateMessage", 1);
    }

    void OnBtnOk(int index)
    {

	// Index 0 sets bFirstTehui, opens UI part 2 and closes the popup; index 1 only closes it; any
	// other index does nothing.
	switch(index)
		{
	        case 0:
		        {
			        TALVENOPart3Controller.part3Instance.bFirstTehui = true;
		        }
                    SQYUIController.uiCtrlInstance.OnBtnPartWithIndex(2);
                    Destroy(gameObject);
		        break;
	        case 1:
                Destroy(gameObject);
		        break;
		}
    }
}
