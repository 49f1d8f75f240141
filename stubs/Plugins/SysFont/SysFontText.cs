// Stand-in for the SysFont plug-in's SysFontText (the plug-in is not available here): a text drawn in a system font, holding its settings.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
    public enum PivotAlignment
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    string text = string.Empty;

    public string Text
    {
        get { return text; }
        set { text = (value == null) ? string.Empty : value; }
    }

    public int FontSize;
    public Color FontColor = Color.white;
    public bool IsBold;
    public SysFont.Alignment Alignment = SysFont.Alignment.Left;
    public PivotAlignment Pivot = PivotAlignment.Center;
    public int MaxWidthPixels;
    public int MaxHeightPixels;
    public string FontName = string.Empty;
    public string AndroidFontName = string.Empty;
    public Vector2 offSet;
}
