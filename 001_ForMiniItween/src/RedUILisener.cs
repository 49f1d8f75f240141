using UnityEngine;

/// <summary>
/// A widget that takes touches from RedUICamera: the press on its collider, the moves while the
/// finger stays down, and the release. A listener that does not override a step ignores it.
/// </summary>
public class RedUILisener : MonoBehaviour
{
	public virtual void OnRedMouseDown(Vector3 mousePosition)
	{
	}

	public virtual void OnRedMouseUp(Vector3 mousePosition)
	{
	}

	public virtual void OnRedMouseMove(Vector3 mousePosition)
	{
	}
}
