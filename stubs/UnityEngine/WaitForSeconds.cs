// Stand-in for Unity's UnityEngine.WaitForSeconds (engine not available here).

namespace UnityEngine
{
    // Yielded by a coroutine: it resumes once this many seconds of game time (Time.time) have passed.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
