// Stand-in for Unity's UnityEngine.AudioClip (engine not available here).

namespace UnityEngine
{
    // A sound asset (sounds are not shipped).
    public sealed class AudioClip : Object
    {
    }
}
