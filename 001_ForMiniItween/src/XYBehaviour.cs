/// <summary>
/// Holds one integer behaviour code; the constants name six codes, from view will-show to OK click.
/// </summary>
public class XYBehaviour
{
    public const int VIEW_WILL_SHOW = 1;
    public const int VIEW_DID_SHOW = 2;
    public const int VIEW_WILL_HIDDEN = 3;
    public const int VIEW_DID_HIDDEN = 4;
    public const int CLICK_CANCEL = 5;
    public const int CLICK_OK = 6;

    public int behaviourCode;

    public XYBehaviour(int bhCode)
    {
        this.behaviourCode = bhCode;
    }
}
