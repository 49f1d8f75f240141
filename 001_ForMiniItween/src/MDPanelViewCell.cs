using UnityEngine;

/// <summary>
/// A plain cell of an MDPanelView (a row, a button) whose size is set on the object: f_Width by
/// f_Height, scaled by its local scale.
/// </summary>
public class MDPanelViewCell : MonoBehaviour, MDPanelViewCellInterFace
{
	public float f_Width = 1f;
	public float f_Height = 1f;

	public float getCellWidth()
	{
		return f_Width * transform.localScale.x;
	}

	public float getCellHeight()
	{
		return f_Height * transform.localScale.y;
	}

	public Transform getTransform()
	{
		return transform;
	}
}
