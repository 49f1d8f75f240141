// Stand-in for Unity's UnityEngine.Animation (engine not available here).

namespace UnityEngine
{
    // Plays animation clips by name. The clips are art, which is not shipped, so it holds none and
    // a clip asked for is not found.
    public sealed class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            return false;
        }

        public void CrossFade(string animation)
        {
        }
    }
}
