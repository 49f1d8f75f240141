// Stand-in for Unity's UnityEngine.Rect (engine not available here).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float yMin
        {
            // Read-only here; Unity's yMin can also be set.
            get { return Math.Min(y, y + height); }
        }
    }
}
