/*
 * Two dialog modes numbered 0 and 1; default(eModes) is WEBVIEW_DIALOG_MODE.
 */
namespace NativeDialogModes {
    public enum eModes {
        WEBVIEW_DIALOG_MODE = 0,
        FAST_APP_SWITCH_SHARE_DIALOG = 1,
    }
}
