// Stand-in for Unity's UnityEngine.Component (engine not available here).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        // Unity 4's obsolete flag on components: that of the object.
        public bool active
        {
            get { return owner.active; }
            set { owner.active = value; }
        }

        public Renderer renderer
        {
            get { return owner.renderer; }
        }

        public Collider collider
        {
            get { return owner.collider; }
        }

        public Camera camera
        {
            get { return owner.camera; }
        }

        public Animation animation
        {
            get { return owner.animation; }
        }

        public AudioSource audio
        {
            get { return owner.GetComponent<AudioSource>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return owner.GetComponent<ParticleSystem>(); }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            owner.SendMessage(methodName, options);
        }

        // Destroying a component takes it off its object; destroying a Transform ends the object.
        internal override void DestroyNow()
        {
            if (owner != null)
            {
                owner.components.Remove(this);
            }
            destroyed = true;
        }
    }
}
