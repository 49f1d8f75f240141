using UnityEngine;

/// <summary>
/// Put on an effect made on a SmoothMoves bone with its renderer off: the bone has moved it into
/// place by the next frame, and then its renderer is turned on, so it is never drawn where it was
/// made. The component goes once its work is done.
/// </summary>
public class SMBugFixed : MonoBehaviour
{
	private bool b_WaitedFrame;

	void Update()
	{
		if (!b_WaitedFrame)
		{
			b_WaitedFrame = true;
			return;
		}
		if (renderer != null)
		{
			renderer.enabled = true;
		}
		Destroy(this);
	}
}
