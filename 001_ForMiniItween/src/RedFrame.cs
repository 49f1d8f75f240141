using System;

/// <summary>
/// The box of a text view: how far its left, right, top and bottom edges are from the view's
/// position, in world units.
/// </summary>
[Serializable]
public class RedFrame
{
	public float left = 2f;
	public float right = 2f;
	public float top = 1f;
	public float bottom = 1f;
}
