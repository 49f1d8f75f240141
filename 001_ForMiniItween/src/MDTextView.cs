/*
 * Draws a gizmo rectangle of width by height centred on the transform, with a centre cross, in
 * boundsColor.
 */
using UnityEngine;

public class MDTextView : MonoBehaviour
{
	public float width = 4;
	public float height = 4;
	public Color boundsColor = Color.blue;
	
	void Start ()
	{

	}

	/// <summary>
	/// Checks only horizontal containment: with width 4 at x = 1, the text must lie between -1 and
	/// 3.
	/// </summary>
	private bool IsTextInRect(Bounds textBounds)
	{
		float left = textBounds.center.x - textBounds.extents.x;
		float right = textBounds.center.x + textBounds.extents.x;
		
		return left >= -width/2+this.transform.position.x && right <= width/2 + this.transform.position.x;
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = boundsColor;
		Gizmos.DrawLine(Pos(-width/2,-height/2),Pos(width/2,-height/2));
		Gizmos.DrawLine(Pos(-width/2,height/2),Pos(width/2,height/2));
		
		Gizmos.DrawLine(Pos(-width/2,-height/2),Pos(-width/2,height/2));
		Gizmos.DrawLine(Pos(width/2,-height/2),Pos(width/2,height/2));
		
		
		Gizmos.DrawLine(Pos(-width/2,0),Pos(width/2,0));
		Gizmos.DrawLine(Pos(0,-height/2),Pos(0,height/2));	
	}
	
	private Vector3 Pos(float x,float y)
	{
		return this.transform.position + x*Vector3.right + y*Vector3.up;
	}
}
