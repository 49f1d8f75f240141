// Stand-in for Unity's UnityEngine.LineRenderer (engine not available here).

namespace UnityEngine
{
    // A line through a list of points, coloured from start to end.
    public sealed class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];
        private Color startColor = Color.white;
        private Color endColor = Color.white;

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }
}
