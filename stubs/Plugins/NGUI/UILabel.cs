// Stand-in for NGUI's UILabel (the plug-in is not available here): a widget that holds its text.
public class UILabel : UIWidget
{
    string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set { mText = (value == null) ? string.Empty : value; }
    }
}
