// Stand-in for Unity's UnityEngine.GameObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live object of the scene (placeholder assets from Resources are not in it).
        private static readonly List<GameObject> sceneObjects = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        private bool selfActive = true;
        internal bool keptOnLoad;
        // Placeholder prefabs loaded from Resources: not part of the scene, never run.
        internal bool isAsset;
        // Set while Instantiate builds a copy, so nothing runs before its fields are copied.
        internal bool building;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Transform t = new Transform();
            t.Attach(this);
            components.Add(t);
            if (!asset)
            {
                sceneObjects.Add(this);
            }
        }

        // Makes this object and its children part of a prefab asset: out of the scene, never run.
        internal void JoinAsset()
        {
            isAsset = true;
            sceneObjects.Remove(this);
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.JoinAsset();
            }
        }

        internal static List<GameObject> SceneObjects()
        {
            return new List<GameObject>(sceneObjects);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return selfActive && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        // Unity 4's obsolete flag: reads as active in the hierarchy, writes like SetActive.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value)
            {
                return;
            }
            selfActive = value;
            SyncTree();
        }

        public void SetActiveRecursively(bool state)
        {
            SetSelfActiveInTree(state);
            SyncTree();
        }

        private void SetSelfActiveInTree(bool state)
        {
            selfActive = state;
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.SetSelfActiveInTree(state);
            }
        }

        // Brings every behaviour of this object and its children in line with their active state.
        internal void SyncTree()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.SyncState();
                }
            }
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.SyncTree();
            }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first two required types are read, although Unity's RequireComponent
                // can name a third type, which this stub never adds.
                foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = NewComponent(componentType);
            c.Attach(this);
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.SyncState();
            }
            return c;
        }

        private static Component NewComponent(Type componentType)
        {
            try
            {
                return (Component)Activator.CreateInstance(componentType, true);
            }
            catch (MissingMethodException)
            {
                return (Component)RuntimeHelpers.GetUninitializedObject(componentType);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.CallMessage(methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
                foreach (GameObject go in sceneObjects)
                {
                    if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy)
                    {
                        Transform t = go.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in sceneObjects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// An unmatched tag always gives null here, even a tag that is not defined, unlike Unity,
        /// which throws for a tag missing from its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in sceneObjects)
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Every primitive type gets the same cube mesh and a BoxCollider, unlike Unity, which
        /// gives a sphere a sphere mesh and SphereCollider, a capsule a CapsuleCollider, and a
        /// plane or quad a MeshCollider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            MeshFilter filter = go.AddComponent<MeshFilter>();
            filter.sharedMesh = Mesh.Cube();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider>();
            return go;
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.DestroyNow();
            }
            Transform t = transform;
            foreach (Component c in components.ToArray())
            {
                if (!ReferenceEquals(c, t))
                {
                    c.DestroyNow();
                }
            }
            t.Detach();
            sceneObjects.Remove(this);
            t.destroyed = true;
            destroyed = true;
        }

        // Instantiate: copies this object, its children and their components; references that point
        // inside the copied tree are pointed at the copies. 'place' positions the root before anything runs.
        internal GameObject CloneTree(Action<GameObject> place)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyObjects(map, null);
            root.name = name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    SerializedCopy.CopyFields(from, pair.Value, from.GetType(), map, 0);
                    if (from is Behaviour)
                    {
                        ((Behaviour)pair.Value).enabled = ((Behaviour)from).enabled;
                    }
                }
            }
            root.transform.position = transform.position;
            root.transform.rotation = transform.rotation;
            root.transform.localScale = transform.localScale;
            if (place != null)
            {
                place(root);
            }
            root.EndBuilding();
            root.SyncTree();
            return root;
        }

        private GameObject CopyObjects(Dictionary<Object, Object> map, Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.building = true;
            copy.tag = tag;
            copy.layer = layer;
            copy.selfActive = selfActive;
            map[this] = copy;
            map[transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
                copy.transform.localPosition = transform.localPosition;
                copy.transform.localRotation = transform.localRotation;
                copy.transform.localScale = transform.localScale;
            }
            foreach (Component c in components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = NewComponent(c.GetType());
                cc.Attach(copy);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.CopyObjects(map, copy.transform);
            }
            return copy;
        }

        private void EndBuilding()
        {
            building = false;
            foreach (Transform child in transform.ChildList())
            {
                child.gameObject.EndBuilding();
            }
        }

        // Scene change: ends every root object that was not kept with DontDestroyOnLoad.
        internal static void DestroySceneObjects(bool all)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.destroyed && go.transform.parent == null && (all || !go.keptOnLoad))
                {
                    go.DestroyNow();
                }
            }
        }
    }
}
