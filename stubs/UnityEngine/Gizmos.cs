// Stand-in for Unity's UnityEngine.Gizmos (engine not available here).

namespace UnityEngine
{
    // Editor-only drawing: there is no editor view here, so lines are not drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
