// Stand-in for Unity's UnityEngine.Ray (engine not available here).
using System;

namespace UnityEngine
{
    // A half-line from origin along direction (kept at length 1).
    [Serializable]
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
        }
    }
}
