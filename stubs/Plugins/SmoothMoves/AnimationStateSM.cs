// Stand-in for SmoothMoves' AnimationStateSM (the plug-in is not available here): one named animation of a BoneAnimation.
namespace SmoothMoves
{
    public class AnimationStateSM
    {
        public string name = string.Empty;
        public float fps = 30f;
    }
}
