/*
 * Tilts this object's local rotation with the device accelerometer. The smoothed reading, minus a
 * rest offset, is scaled into the X and Y Euler angles. When BanGameData.b_UseTouchOrGravity is
 * true, the rotation is reset to identity every frame instead.
 */
using System;
using UnityEngine;

public class BanCameraGravity : MonoBehaviour
{
    private Vector3 curAcceleration = Vector3.zero;
    public bool b_FixDown;

    public float f_AngleX = 25f;

    public float f_AngleY = 5f;

    public bool b_EnableX = true;

    public bool b_EnableY = true;

    private float sensitive = 0.07f;

    public float f_MinAngleY = -8.583056f;

    private void Update()
    {
        if (!BanGameData.b_UseTouchOrGravity)
        {
            // In the OSX editor no reading is taken. curAcceleration is private and is only
            // written in the other branch, so here it stays zero and the angles come from the
            // offset alone.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                this.curAcceleration.x = Mathf.Clamp(this.curAcceleration.x, -1f, 1f);
                this.curAcceleration.y = Mathf.Clamp(this.curAcceleration.y, -1f, 1f);
                this.Func();
            }
            else
            {
                // Moves 7% of the way toward the new reading each frame, so the amount of
                // smoothing depends on frame rate.
                this.curAcceleration = Vector3.Lerp(this.curAcceleration, Input.acceleration, this.sensitive);
                this.Func();
            }
        }
        else
        {
            base.transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// An acceleration equal to this offset gives zero angles. The z component plays no part in the
    /// angles.
    /// </summary>
    private static Vector3 v3_Offset = new Vector3(0f, -0.8f, -0.5f);

    private void Func()
    {
        Vector3 vector = this.curAcceleration;
        Vector3 vector2 = vector - BanCameraGravity.v3_Offset;
        if (this.b_EnableX)
        {
            Vector3 localEulerAngles = base.transform.localEulerAngles;
            // The X angle uses f_AngleY. For example, acceleration y = -0.4 gives vector2.y = 0.4
            // and an X angle of -0.4 × 5 = -2 degrees. With b_FixDown set, the result is not
            // allowed below f_MinAngleY.
            localEulerAngles.x = -vector2.y * this.f_AngleY;
            if (this.b_FixDown && localEulerAngles.x < this.f_MinAngleY)
            {
                localEulerAngles.x = this.f_MinAngleY;
            }
            base.transform.localEulerAngles = localEulerAngles;
        }
        if (this.b_EnableY)
        {
            Vector3 localEulerAngles2 = base.transform.localEulerAngles;
            // The Y angle uses f_AngleX. For example, acceleration x = 0.2 gives 0.2 × 25 = 5
            // degrees.
            localEulerAngles2.y = vector2.x * this.f_AngleX;
            base.transform.localEulerAngles = localEulerAngles2;
        }
    }
}
