/*
 * Holds the inputs for a rotate-around tween: the position and rotation captured beforehand, the
 * pivot point, the angle and axis, and whether the object also turns about itself.
 */
using UnityEngine;

namespace ForMiniItween
{
    public class RotateAroundInfo
    {
        public Vector3 v3_OldPos;
        public Quaternion rotation_Old;
        public bool b_RotateSelf;
        public Vector3 v3_Point;
        public float f_Angle;
        public Vector3 v3_Axis;
        public RotateAroundInfo(Vector3 oldPos, Quaternion rotation, bool rotateSelf, Vector3 point, float angle, Vector3 axis)
        {
            v3_OldPos = oldPos;
            rotation_Old = rotation;
            b_RotateSelf = rotateSelf;
            v3_Point = point;
            f_Angle = angle;
            v3_Axis = axis;
        }
    }
}
