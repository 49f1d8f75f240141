// Stand-in for Unity's UnityEngine.Matrix4x4 (engine not available here).
using System;

namespace UnityEngine
{
    // A 4x4 transform matrix acting on column vectors; mRC is row R, column C.
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        // Scales by s, then rotates by q, then moves by pos.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 right = q * new Vector3(s.x, 0f, 0f);
            Vector3 up = q * new Vector3(0f, s.y, 0f);
            Vector3 forward = q * new Vector3(0f, 0f, s.z);
            Matrix4x4 m = new Matrix4x4();
            m.m00 = right.x;
            m.m10 = right.y;
            m.m20 = right.z;
            m.m01 = up.x;
            m.m11 = up.y;
            m.m21 = up.z;
            m.m02 = forward.x;
            m.m12 = forward.y;
            m.m22 = forward.z;
            m.m03 = pos.x;
            m.m13 = pos.y;
            m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        // The point moved by the matrix, its last row taken as (0, 0, 0, 1).
        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return new Vector3(
                m00 * p.x + m01 * p.y + m02 * p.z + m03,
                m10 * p.x + m11 * p.y + m12 * p.z + m13,
                m20 * p.x + m21 * p.y + m22 * p.z + m23);
        }

        /// <summary>
        /// Unity's Matrix4x4 indexer throws IndexOutOfRangeException when its combined index falls
        /// outside 0 to 15, but this row*4+col switch never throws and reads m33 for any sum
        /// outside 0 to 14.
        /// </summary>
        float Get(int row, int col)
        {
            switch (row * 4 + col)
            {
                case 0: return m00;
                case 1: return m01;
                case 2: return m02;
                case 3: return m03;
                case 4: return m10;
                case 5: return m11;
                case 6: return m12;
                case 7: return m13;
                case 8: return m20;
                case 9: return m21;
                case 10: return m22;
                case 11: return m23;
                case 12: return m30;
                case 13: return m31;
                case 14: return m32;
                default: return m33;
            }
        }

        /// <summary>
        /// In the same way, any row*4+col outside 0 to 14 writes m33 here, where Unity's indexer
        /// setter throws IndexOutOfRangeException.
        /// </summary>
        void Set(int row, int col, float v)
        {
            switch (row * 4 + col)
            {
                case 0: m00 = v; break;
                case 1: m01 = v; break;
                case 2: m02 = v; break;
                case 3: m03 = v; break;
                case 4: m10 = v; break;
                case 5: m11 = v; break;
                case 6: m12 = v; break;
                case 7: m13 = v; break;
                case 8: m20 = v; break;
                case 9: m21 = v; break;
                case 10: m22 = v; break;
                case 11: m23 = v; break;
                case 12: m30 = v; break;
                case 13: m31 = v; break;
                case 14: m32 = v; break;
                default: m33 = v; break;
            }
        }

        // lhs applied after rhs.
        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
        {
            Matrix4x4 r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    float sum = 0f;
                    for (int k = 0; k < 4; k++)
                    {
                        sum += lhs.Get(i, k) * rhs.Get(k, j);
                    }
                    r.Set(i, j, sum);
                }
            }
            return r;
        }
    }
}
