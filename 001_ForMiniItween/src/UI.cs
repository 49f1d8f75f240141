using UnityEngine;

/// <summary>
/// Small helpers the views use to fill and place their parts: a label's text from the string table
/// (by id) or as given, and one coordinate of an object.
/// </summary>
public static class UI
{
	public static void SetLabelText(MDSQYText label, int stringId)
	{
		label.text = StringsController.GetString(stringId);
	}

	public static void SetLabelText(MDSQYText label, string text)
	{
		label.text = text;
	}

	/// <summary>
	/// Moves the object to x, in its parent's space when local is true, else in the world.
	/// </summary>
	public static void SetXPos(GameObject go, float x, bool local)
	{
		if (local)
		{
			Vector3 p = go.transform.localPosition;
			p.x = x;
			go.transform.localPosition = p;
		}
		else
		{
			Vector3 p = go.transform.position;
			p.x = x;
			go.transform.position = p;
		}
	}

	public static void SetXScale(GameObject go, float x)
	{
		Vector3 s = go.transform.localScale;
		s.x = x;
		go.transform.localScale = s;
	}
}
