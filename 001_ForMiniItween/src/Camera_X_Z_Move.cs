/*
 * Drags MoveCamera across its local X/Z plane while exactly one touch is down. The press point is
 * stored, and each later frame moves the camera by the offset from that point, scaled by MoveSheep
 * and frame time, so holding the finger still away from the start keeps it gliding. Reset tweens
 * it back to its start position over one second.
 */
using UnityEngine;

public class Camera_X_Z_Move : MonoBehaviour 
{
	public GameObject MoveCamera;
	[System.NonSerialized]
	public Vector2 Touch_O;
	[System.NonSerialized]
	public Vector2 NowMove;
	[System.NonSerialized]
	public Vector3 V3_NewPos;

	public float MoveRange = 5f;
	public float MoveSheep = 1f;

	public bool X_invert = false;
	public bool Y_invert = false;

	[System.NonSerialized]
	public Vector3 Default_Pos;

	// Use this for initialization
	void Start () {
		Default_Pos = MoveCamera.transform.position;
	}

	public void Reset()
	{
		MiniItween.MoveTo(MoveCamera,Default_Pos,1f,true);
	}

	// Update is called once per frame
	void Update () {
		if(Input.touchCount == 1)
		{
			if(Input.GetKeyDown(KeyCode.Space))
			{
				Reset();
			}
			if(Input.GetMouseButtonDown(0))
			{
				Touch_O = Input.mousePosition;
				// Stops any running MiniItween move on the camera so that a Reset tween does not
				// compete with the drag.
				MiniItween.DeleteType(MoveCamera,MiniItween.Type.Move);
			}
			else if(Input.GetMouseButton(0))
			{
				
				float PlusX;
				if(X_invert)
					PlusX = -1;
				else
				   PlusX = 1;
				
				float PlusY;
				if(Y_invert)
					PlusY = -1;
				else
					PlusY = 1;
				
				// The offset is measured from the press point, not from the last frame. Dragging
				// 100 px right with MoveSheep 1 at 60 fps moves X by about 1.67 each frame.
				NowMove = (Vector2)Input.mousePosition - Touch_O;
				NowMove *= MoveSheep;
				V3_NewPos.x = MoveCamera.transform.localPosition.x + NowMove.x  * PlusX * Time.deltaTime;
				  
				// If a step would leave the square of side MoveRange around the local origin, that
				// axis keeps its old value for the frame. MoveRange 5 allows -2.5 to 2.5.
				if(V3_NewPos.x > MoveRange * 0.5f || V3_NewPos.x < -MoveRange * 0.5f)
				{
					V3_NewPos.x = MoveCamera.transform.localPosition.x;
				}
				V3_NewPos.y = MoveCamera.transform.localPosition.y;
				
				// Vertical screen drag drives local Z.
				V3_NewPos.z = MoveCamera.transform.localPosition.z + NowMove.y  * PlusY * Time.deltaTime;
				
				if(V3_NewPos.z > MoveRange * 0.5f || V3_NewPos.z < -MoveRange * 0.5f)
				{
					V3_NewPos.z = MoveCamera.transform.localPosition.z;
				}
				MoveCamera.transform.localPosition = V3_NewPos;
			}
			else if(Input.GetMouseButtonUp(0))
			{
				
			}
		}
	}
}
