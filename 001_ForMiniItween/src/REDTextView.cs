using UnityEngine;

/// <summary>
/// A box of text lines that can be scrolled up and down (by the MDSQYTextDrag on the same object).
/// The lines are the children of superLines, one lineSpace below the other from the top of the
/// frame; the drag moves superLines up by the scroll offset. Only the lines inside the frame are
/// shown. Text taller than the frame can be dragged, as far as the part that does not fit.
/// </summary>
public class REDTextView : MonoBehaviour
{
	public RedFrame frame = new RedFrame();
	public GameObject superLines;
	public float lineSpace = 0.5f;

	int lineCount
	{
		get { return superLines == null ? 0 : superLines.transform.childCount; }
	}

	public bool dragEnable
	{
		get { return getMaxOffSet() > 0; }
	}

	void Start()
	{
		if (superLines == null)
		{
			return;
		}
		for (int i = 0; i < lineCount; i++)
		{
			Transform line = superLines.transform.GetChild(i);
			Vector3 p = line.localPosition;
			p.y = frame.top - i * lineSpace;
			line.localPosition = p;
		}
		freshLines();
	}

	/// <summary>
	/// The height of all the lines.
	/// </summary>
	public float getHeightInWorld()
	{
		return lineCount * lineSpace;
	}

	/// <summary>
	/// How far the lines can be scrolled up: the part of them that does not fit in the frame.
	/// </summary>
	public float getMaxOffSet()
	{
		return Mathf.Max(0, getHeightInWorld() - (frame.top + frame.bottom));
	}

	/// <summary>
	/// Shows the lines whose whole height lies inside the frame and hides the others.
	/// </summary>
	public void freshLines()
	{
		if (superLines == null)
		{
			return;
		}
		float topY = transform.position.y + frame.top;
		float bottomY = transform.position.y - frame.bottom;
		for (int i = 0; i < lineCount; i++)
		{
			GameObject line = superLines.transform.GetChild(i).gameObject;
			float y = line.transform.position.y;
			line.SetActive(y <= topY && y - lineSpace >= bottomY);
		}
	}
}
