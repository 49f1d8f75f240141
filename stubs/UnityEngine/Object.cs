// Stand-in for Unity's UnityEngine.Object (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // Objects handed to Destroy(obj, t), destroyed at the end of the frame in which their time comes.
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = ReferenceEquals(a, null) || a.destroyed;
            bool bGone = ReferenceEquals(b, null) || b.destroyed;
            // Two distinct destroyed objects compare equal here, while Unity equates a destroyed
            // object only with null or with itself.
            if (aGone || bGone)
            {
                return aGone && bGone;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return objectName + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        // Unity 4's older name for Destroy.
        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            obj.DestroyNow();
        }

        // Runs the destroys whose time has come (end of frame). 'all' runs every one (reset).
        internal static void RunPendingDestroys(bool all)
        {
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            for (int i = pendingDestroys.Count - 1; i >= 0; i--)
            {
                if (all || pendingDestroys[i].Value <= Time.time)
                {
                    due.Insert(0, pendingDestroys[i]);
                    pendingDestroys.RemoveAt(i);
                }
            }
            foreach (KeyValuePair<Object, float> d in due)
            {
                if (!d.Key.destroyed)
                {
                    d.Key.DestroyNow();
                }
            }
        }

        // What destroying means for each kind of object; plain assets are just marked.
        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        /// <summary>
        /// There is no null check here, so a null original fails with a NullReferenceException in
        /// CloneAsset, while Unity throws an ArgumentException.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            if (go != null)
            {
                return go.CloneTree(null);
            }
            Component c = original as Component;
            if (c != null)
            {
                GameObject copy = c.gameObject.CloneTree(null);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            return original.CloneAsset();
        }

        // A copy of an asset (material, mesh ...) for Instantiate.
        internal virtual Object CloneAsset()
        {
            Object clone = (Object)MemberwiseClone();
            clone.destroyed = false;
            clone.objectName = objectName + "(Clone)";
            return clone;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject go = original as GameObject;
            Component c = original as Component;
            if (c != null)
            {
                go = c.gameObject;
            }
            if (go == null)
            {
                return Instantiate(original);
            }
            GameObject copy = go.CloneTree(delegate(GameObject root)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            });
            if (c != null)
            {
                return copy.components[go.components.IndexOf(c)];
            }
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component c = target as Component;
            if (c != null)
            {
                go = c.gameObject;
            }
            if (go != null)
            {
                // A child marks its root here, while Unity accepts only root objects and warns for
                // a child.
                go.transform.root.gameObject.keptOnLoad = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Component c = go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        // Every active object of the scene that is of the type (or carries a component of it).
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    // Only the first match per object is found here, through GetComponent, while
                    // Unity returns every matching component, so an object carrying two gives two.
                    Object o = type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
                    if (o != null)
                    {
                        found.Add(o);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
