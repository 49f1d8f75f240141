// Stand-in for Unity's UnityEngine.AsyncOperation (engine not available here).

namespace UnityEngine
{
    // A load in progress; a coroutine that yields it goes on once it is done.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
