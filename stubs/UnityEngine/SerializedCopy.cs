// Part of the Unity engine stand-in (engine not available here): the field copy that Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Copies a component's fields as Unity's serializer would: in the game's classes the public and
    // [SerializeField] fields of types Unity saves (not [NonSerialized], static or readonly); in the
    // engine's own components every field. Engine objects found in the copied tree are replaced by
    // their copies; arrays, lists and [Serializable] classes are copied, not shared.
    internal static class SerializedCopy
    {
        private const int maxDepth = 7;

        internal static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineType || IsSaved(f))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                    }
                }
            }
        }

        private static bool IsSaved(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
            {
                return false;
            }
            return IsSavedType(f.FieldType);
        }

        private static bool IsSavedType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSavedType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                // Here a list whose elements are lists or arrays counts as saved and is copied.
                // Unity's serializer skips nested lists and arrays, so its Instantiate does not
                // copy such fields.
                return IsSavedType(t.GetGenericArguments()[0]);
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy here. Unity's serializer cannot keep null in
            // array, list or [Serializable] class fields, and gives the copy an empty array, an
            // empty list or a new instance.
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            if (depth >= maxDepth)
            {
                return null;
            }
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    array.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                }
                return array;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (t.IsValueType)
            {
                return value;
            }
            object instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, instance, t, map, depth + 1);
            return instance;
        }
    }
}
