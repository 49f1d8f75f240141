// Stand-in for Unity's UnityEngine.WaitForEndOfFrame (engine not available here).

namespace UnityEngine
{
    // Yielded by a coroutine: it resumes at the end of the frame, after every LateUpdate.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
