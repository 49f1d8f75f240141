// Stand-in for Unity's UnityEngine.AudioSource (engine not available here).

namespace UnityEngine
{
    // Holds the clip and volume; there is no audio device, so Play and Stop make no sound.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
