using System;
using System.Reflection;
using UnityEngine;

namespace Launch
{
    /// <summary>
    /// What a scene or prefab file gives a component besides its class: the objects its inspector
    /// fields point at. A field the file sets and the code leaves empty gets a child object named
    /// after the field (with the field's component when it names one); a prefab asset the file
    /// points at directly is a blank asset.
    /// </summary>
    public static class Inspector
    {
        /// <summary>
        /// Entries of an inspector list the code indexes (heads, gem colours …).
        /// </summary>
        public const int LIST_LENGTH = 6;

        /// <summary>
        /// A prefab asset the scene file points at (not loaded by path).
        /// </summary>
        public static GameObject Asset(string name)
        {
            return (GameObject)Resources.Load("Launch/" + name);
        }

        public static T Asset<T>(string name) where T : Component
        {
            GameObject prefab = Asset(name);
            T c = prefab.GetComponent<T>();
            return c != null ? c : prefab.AddComponent<T>();
        }

        /// <summary>
        /// An empty child object.
        /// </summary>
        public static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// Every empty GameObject, Transform or component field the inspector shows (public or
        /// [SerializeField]) and every empty array or List of them gets child objects; a component
        /// made so gets its own fields filled in turn (a button its title), down to DEPTH levels.
        /// </summary>
        public static void Fill(Component target)
        {
            Fill(target, DEPTH);
        }

        /// <summary>
        /// Levels of components below a filled one whose fields are filled too.
        /// </summary>
        public const int DEPTH = 2;

        private static void Fill(Component target, int depth)
        {
            foreach (FieldInfo f in InspectorFields(target))
            {
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    Array list = f.GetValue(target) as Array;
                    if (list != null && list.Length > 0)
                    {
                        continue;
                    }
                    list = Array.CreateInstance(t.GetElementType(), LIST_LENGTH);
                    for (int i = 0; i < list.Length; i++)
                    {
                        list.SetValue(Make(target, f.Name + i, t.GetElementType(), depth), i);
                    }
                    f.SetValue(target, list);
                }
                else if (IsList(t))
                {
                    System.Collections.IList list = f.GetValue(target) as System.Collections.IList;
                    if (list != null && list.Count > 0)
                    {
                        continue;
                    }
                    list = (System.Collections.IList)Activator.CreateInstance(t);
                    for (int i = 0; i < LIST_LENGTH; i++)
                    {
                        list.Add(Make(target, f.Name + i, t.GetGenericArguments()[0], depth));
                    }
                    f.SetValue(target, list);
                }
                else if (IsNull(f.GetValue(target)))
                {
                    f.SetValue(target, Make(target, f.Name, t, depth));
                }
            }
        }

        /// <summary>
        /// Only the GameObject fields and lists: prefab_* ones get a prefab asset, the others a child.
        /// </summary>
        public static void FillObjects(Component target)
        {
            foreach (FieldInfo f in InspectorFields(target))
            {
                if (f.FieldType == typeof(GameObject) && IsNull(f.GetValue(target)))
                {
                    f.SetValue(target, f.Name.StartsWith("prefab_", StringComparison.Ordinal) ? Asset(f.Name) : Child(target.gameObject, f.Name));
                }
                else if (f.FieldType == typeof(GameObject[]) && f.GetValue(target) == null)
                {
                    GameObject[] list = new GameObject[LIST_LENGTH];
                    for (int i = 0; i < list.Length; i++)
                    {
                        list[i] = f.Name.StartsWith("prefab_", StringComparison.Ordinal) ? Asset(f.Name + i) : Child(target.gameObject, f.Name + i);
                    }
                    f.SetValue(target, list);
                }
            }
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>);
        }

        private static bool IsNull(object value)
        {
            UnityEngine.Object o = value as UnityEngine.Object;
            return value == null || (!ReferenceEquals(o, null) && o == null);
        }

        private static object Make(Component owner, string name, Type type, int depth)
        {
            GameObject go = Child(owner.gameObject, name);
            if (type == typeof(GameObject))
            {
                return go;
            }
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            Component made = go.AddComponent(type);
            if (depth > 0)
            {
                Fill(made, depth - 1);
            }
            return made;
        }

        private static System.Collections.Generic.IEnumerable<FieldInfo> InspectorFields(Component target)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false))
                    {
                        continue;
                    }
                    Type e = f.FieldType.IsArray ? f.FieldType.GetElementType() : IsList(f.FieldType) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
                    if (e == typeof(GameObject) || e == typeof(Transform) || (typeof(Component).IsAssignableFrom(e) && !e.IsAbstract && e.Assembly == typeof(InstanceOnce).Assembly))
                    {
                        yield return f;
                    }
                }
            }
        }
    }
}
