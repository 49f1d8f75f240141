// Fits the battle board to the screen: the scale between the design screen (640 x 960) and this one.
using UnityEngine;

public class BanFitScreen : MonoBehaviour
{
    public const float DESIGN_WIDTH = 640f;
    public const float DESIGN_HEIGHT = 960f;

    public static BanFitScreen Instance;

    /// <summary>
    /// Width-to-height ratio of the screen against the design's: 1 on a 2:3 screen, less on a
    /// taller one.
    /// </summary>
    public float mainResult = 1f;

    public void Init()
    {
        Instance = this;
        mainResult = (Screen.width / DESIGN_WIDTH) / (Screen.height / DESIGN_HEIGHT);
    }

    /// <summary>Stretch along the screen height: 1 / mainResult.</summary>
    public float GetScale()
    {
        return 1f / mainResult;
    }

    /// <summary>Stretch along the screen width: mainResult.</summary>
    public float GetScale2()
    {
        return mainResult;
    }
}
