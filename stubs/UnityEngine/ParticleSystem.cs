// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here).

namespace UnityEngine
{
    // Emits (in the model, nothing is drawn) from when it is added until emission is turned off;
    // its particles live startLifetime seconds, so it stays alive that long after.
    public sealed class ParticleSystem : Component
    {
        private bool emitting = true;
        private float stoppedAt;

        public float emissionRate = 10f;
        public float gravityModifier;
        public float startLifetime = 5f;
        public float startSize = 1f;
        public float startSpeed = 5f;

        public bool enableEmission
        {
            get { return emitting; }
            set
            {
                if (emitting && !value)
                {
                    stoppedAt = Time.time;
                }
                emitting = value;
            }
        }

        public bool IsAlive(bool withChildren)
        {
            if (emitting || Time.time < stoppedAt + startLifetime)
            {
                return true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem child in gameObject.GetComponentsInChildren<ParticleSystem>(true))
                {
                    if (!ReferenceEquals(child, this) && child.IsAlive(false))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
