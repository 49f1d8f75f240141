/*
 * Detects whether a camera's position, rotation or field of view has changed since the last
 * reported change; the constructor takes a snapshot that each Check call compares against.
 */
using UnityEngine;

/// <summary>
/// 该类 用于检查摄像机3D摄像机变化
/// </summary>
public class Camera3DChecker
{
    public Vector3 v3_LastCamera3DPos;
    public Vector3 v3_LastCamera3DRotation;//旋转
    public float f_LastCameraFOV;//视野
    public Camera targetCamera;


    public Camera3DChecker(Camera targetCamera)
    {
        this.targetCamera = targetCamera;
        v3_LastCamera3DPos = targetCamera.transform.position;
        v3_LastCamera3DRotation = targetCamera.transform.eulerAngles;
        f_LastCameraFOV = targetCamera.fieldOfView;
    }

    public bool Check()
    {
        bool changed = false;
        // 0.0004 is a squared distance, so the position must move more than 0.02 units; the chain
        // stops at the first test that passes.
        if (Vector3.SqrMagnitude(v3_LastCamera3DPos - targetCamera.transform.position) > 0.0004f)
        {
            changed = true;
        }
        else if (Vector3.SqrMagnitude(v3_LastCamera3DRotation - targetCamera.transform.eulerAngles) > 0.0004f)
        {
            changed = true;
        }
        else if (Mathf.Abs(f_LastCameraFOV - targetCamera.fieldOfView) > 0.02f)
        {
            changed = true;
        }
        // The snapshot is refreshed only here, so moves below the tolerance add up over calls
        // until one exceeds it.
        if (changed)
        {
            v3_LastCamera3DPos = targetCamera.transform.position;
            v3_LastCamera3DRotation = targetCamera.transform.eulerAngles;
            f_LastCameraFOV = targetCamera.fieldOfView;
        }
        return changed;
    }
}
