/*
 * Shows how many Kakao gifts are waiting and an accept-all button that is active only while that
 * count is above zero. Pressing the button shows a waiting view, registers ResponseAcceptGift and
 * sends the gift request. The handler unregisters itself, hides the waiting view, shows any error
 * code, and redraws from the account's gift count.
 */
using UnityEngine;

/// <summary>
/// The gifts Kakao friends sent the player: how many wait, and a button that takes them all
/// (GET_KAKAO_GIFT); the friend points they give are added when the server agrees.
/// </summary>
public class KKAcceptPresentView : MonoBehaviour
{
    public MDSQYText lab_count;
    public GameObject btn_accept;

    public void FreshUIWithData()
    {
        int count = KakaoAccountManager.getInstance().accountInfo.giftCount;
        if (lab_count != null)
        {
            lab_count.text = count.ToString();
        }
        if (btn_accept != null)
        {
            NGUITools.SetActive(btn_accept, count > 0);
        }
    }

    void OnBtnAcceptAll()
    {
        if (KakaoAccountManager.getInstance().accountInfo.giftCount <= 0)
        {
            return;
        }
        Conntecting.ShowView(2036);
        // Removing the handler before adding it keeps repeated presses from registering it twice.
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseAcceptGift);
        TALVENONetController.netCtrlInstance.RegisterRespondMethod(ResponseAcceptGift);
        TALVENONetController.netCtrlInstance.RequestGetKakaoGift(0, true);
    }

    void ResponseAcceptGift(object obj)
    {
        CommonResponse resp = obj as CommonResponse;
        // A reply that is not a CommonResponse leaves the handler registered and the waiting view
        // up.
        if (resp == null)
        {
            return;
        }
        TALVENONetController.netCtrlInstance.DeleteRespondEventMethod(ResponseAcceptGift);
        Conntecting.HiddenView();
        if (resp.status == Response.ERROR)
        {
            UIPrompt.ShowErrorPrompt(resp.errorCode, null);
        }
        FreshUIWithData();
    }

    public static KKAcceptPresentView CreateKKAcceptPressentView()
    {
        Object instance = TALVENO.YEObject("KKAcceptPresentView");
        if (instance)
        {
            GameObject obj = Instantiate(instance) as GameObject;
            return obj.GetComponent<KKAcceptPresentView>();
        }
        return null;
    }
}
