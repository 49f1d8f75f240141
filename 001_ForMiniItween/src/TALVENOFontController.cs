using UnityEngine;

/// <summary>
/// The font every MDSQYText draws with (fontName, and andriodFontName on Android), one per game
/// (fontCtrlInstance). The texts pick up a change of the Android font on their next frame.
/// </summary>
public class TALVENOFontController : MonoBehaviour
{
	public static TALVENOFontController fontCtrlInstance;

	public string fontName = string.Empty;
	public string andriodFontName = string.Empty;

	void Awake()
	{
		fontCtrlInstance = this;
	}

	void OnDestroy()
	{
		if (fontCtrlInstance == this)
		{
			fontCtrlInstance = null;
		}
	}
}
