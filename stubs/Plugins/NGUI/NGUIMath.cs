// Stand-in for NGUI's NGUIMath (the plug-in is not available here).
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// Turns a rectangle in texture coordinates (0..1, y from the bottom) into pixels (y from the top).
    /// </summary>
    public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
    {
        float xMin = rect.x * width;
        float xMax = (rect.x + rect.width) * width;
        float yMin = (1f - rect.y - rect.height) * height;
        float yMax = (1f - rect.y) * height;
        if (round)
        {
            xMin = Mathf.RoundToInt(xMin);
            xMax = Mathf.RoundToInt(xMax);
            yMin = Mathf.RoundToInt(yMin);
            yMax = Mathf.RoundToInt(yMax);
        }
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }
}
