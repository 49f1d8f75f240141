// Stand-in for Unity's UnityEngine.YieldInstruction (engine not available here).

namespace UnityEngine
{
    // What a coroutine may yield to wait: WaitForSeconds, WaitForEndOfFrame or another Coroutine.
    public class YieldInstruction
    {
    }
}
