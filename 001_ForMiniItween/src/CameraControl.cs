/*
 * Turns this object around its own up axis by horizontal mouse drags that begin above Manager's
 * separation line and below the top of the screen, and copies the 3D camera's rotation onto the
 * focus head.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public GameObject go_SeperateLine;
	public Camera camera_3D;
	float f_LastPosX;
	bool b_InRotate;
	public bool b_DrawGizmos = true;
    public float f_RotateSpeed = 3;
    public Color color_Gizmos = Color.yellow;
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Input.mousePosition.y > Manager.St_Self.f_SeperateLine)
            {
                if (Input.mousePosition.y < Screen.height)
                {
                    b_InRotate = true;
                    f_LastPosX = Input.mousePosition.x;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (Input.mousePosition.y > Manager.St_Self.f_SeperateLine)
            {
                if (Input.mousePosition.y < Screen.height && b_InRotate == true)
                    {
                    // Each frame it rotates by the pixel movement times f_RotateSpeed degrees,
                    // e.g. 10 px at speed 3 gives 30; dragging below the line pauses the rotation
                    // without ending the drag.
                    transform.Rotate(Vector3.up, (Input.mousePosition.x - f_LastPosX) * f_RotateSpeed);
                    Focus.Instance.go_FocusHead.transform.rotation = camera_3D.transform.rotation;
                    f_LastPosX = Input.mousePosition.x;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            b_InRotate = false;
        }
    }
}
