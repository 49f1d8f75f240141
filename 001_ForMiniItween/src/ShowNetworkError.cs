/*
 * Shows error alerts built from a message and string-table button texts. It reports their
 * dismissal once through the static csDelegate, which is cleared after the call. ClickListener
 * hides the alert on OK or cancel and destroys its object once it reports being hidden.
 */
using UnityEngine;
using System;

public class ShowNetworkError : MonoBehaviour {
    public static ShowNetWorkErrorDelegate csDelegate;

    private static int ErrorCode;

    //Show network error message
    public static void showAlert(string error) {
        string[] show4Msg = { error , StringsController.GetString(22) };
        TALVENOAlertView showAlert = TALVENOAlertView.CreateAlertView(1, show4Msg);
		showAlert.myAlertViewBehaviour += ClickListener;
        showAlert.showView();
    }

    //Show network error message with cancel button
    public static void showAlertWithCancel(string error) {
        string[] show4Msg = { error, StringsController.GetString(22),StringsController.GetString(20) };
        TALVENOAlertView showAlert = TALVENOAlertView.CreateAlertView(1, show4Msg);
        showAlert.myAlertViewBehaviour += ClickListener;
        showAlert.showView();
    }

    public static void showAlert(int error) {
        ErrorCode = error;
        // The message is string 57 followed by the string-table entry whose number is the error
        // code itself.
        string[] show4Msg = { StringsController.GetString(57) + StringsController.GetString(error), StringsController.GetString(22) };
        TALVENOAlertView showAlert = TALVENOAlertView.CreateAlertView(1, show4Msg);
		showAlert.myAlertViewBehaviour += ClickListener;
        showAlert.showView();
    }

	private static void ClickListener(MDAlertBehaviour ab, MDBaseAlertView alertView) {
        if(ab == MDAlertBehaviour.CLICK_OK || ab == MDAlertBehaviour.CLICK_CANCEL){
			alertView.hiddenView();
			if(csDelegate != null) {
				// Passes the code as text. The string overloads never set ErrorCode, so they pass
				// the leftover value, which is 0 after any earlier dismissal.
				csDelegate.OnBtnOkDownEnd(Convert.ToString(ErrorCode));
				csDelegate = null;
			}
			ErrorCode=0;
        } else if(ab == MDAlertBehaviour.VIEW_DID_HIDDEN){	
			Destroy(alertView.gameObject);
        }
    }

}
