/// <summary>
/// Where a popup stands; the value is the tag the popup is made with (EditAlertView.alertTag).
/// </summary>
public class MDPopupMenuInterFace
{
    public enum POPUPTYPE
    {
        MIDDLE = 1,
    }
}
