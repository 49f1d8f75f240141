// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The game's scripts. Their Awake, OnEnable, Start, Update, LateUpdate, OnDestroy and OnApplicationQuit
    // are found by name (public or private) and called as Unity calls them; see EngineHost.Frame for the order.
    public class MonoBehaviour : Behaviour
    {
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

        private bool listed;
        private bool awoken;
        private bool onEnableCalled;
        private bool started;

        private class PendingInvoke
        {
            public MonoBehaviour target;
            public string methodName;
            public float due;
            public float repeatRate;
        }

        // Runs and counts in the frame only while its object is in the scene and active.
        internal bool IsLive
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                GameObject go = gameObject;
                return !ReferenceEquals(go, null) && !go.destroyed && !go.isAsset && !go.building && go.activeInHierarchy;
            }
        }

        // Called when the behaviour is added, enabled or disabled, or its object changes active state.
        internal void SyncState()
        {
            // OnDisable is never called here, while Unity calls it when an enabled behaviour is
            // disabled, deactivated or destroyed.
            if (!IsLive)
            {
                onEnableCalled = false;
                Coroutine.StopAll(this);
                return;
            }
            if (!listed)
            {
                listed = true;
                behaviours.Add(this);
            }
            if (!awoken)
            {
                awoken = true;
                CallMessage("Awake", null);
                if (!IsLive)
                {
                    return;
                }
            }
            if (!enabled)
            {
                onEnableCalled = false;
            }
            else if (!onEnableCalled)
            {
                onEnableCalled = true;
                CallMessage("OnEnable", null);
            }
        }

        internal override void DestroyNow()
        {
            if (awoken)
            {
                CallMessage("OnDestroy", null);
            }
            Coroutine.StopAll(this);
            invokes.RemoveAll(delegate(PendingInvoke p) { return ReferenceEquals(p.target, this); });
            behaviours.Remove(this);
            base.DestroyNow();
        }

        // Frame steps, called by EngineHost.Frame.
        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && mb.enabled && mb.IsLive)
                {
                    mb.started = true;
                    object result;
                    mb.TryCall("Start", null, out result);
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null && mb.IsLive)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        internal static void RunUpdates(string methodName)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabled && mb.IsLive)
                {
                    mb.CallMessage(methodName, null);
                }
            }
        }

        internal static void RunInvokes()
        {
            foreach (PendingInvoke p in invokes.ToArray())
            {
                while (invokes.Contains(p) && p.due <= Time.time && !p.target.destroyed)
                {
                    if (p.repeatRate > 0f)
                    {
                        p.due += p.repeatRate;
                    }
                    else
                    {
                        invokes.Remove(p);
                    }
                    if (!p.target.CallMessage(p.methodName, null))
                    {
                        Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.methodName + " couldn't be called.");
                    }
                }
            }
        }

        internal static void RunApplicationQuit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.IsLive)
                {
                    mb.CallMessage("OnApplicationQuit", null);
                }
            }
        }

        internal static void ClearAll()
        {
            behaviours.Clear();
            invokes.Clear();
        }

        // Calls the named method (any visibility, declared by the game's class or its bases) with no
        // argument, or with 'value' when it takes one. False when the class has no such method.
        internal bool CallMessage(string methodName, object value)
        {
            object result;
            return TryCall(methodName, value, out result);
        }

        private bool TryCall(string methodName, object value, out object result)
        {
            result = null;
            MethodInfo method = null;
            foreach (MethodInfo m in FindMethods(GetType(), methodName))
            {
                int n = m.GetParameters().Length;
                if (method == null || (n == 1) == (value != null))
                {
                    method = m;
                }
            }
            if (method == null)
            {
                return false;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            try
            {
                result = method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            return true;
        }

        private static MethodInfo[] FindMethods(Type type, string methodName)
        {
            string key = type.AssemblyQualifiedName + ":" + methodName;
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        list.Add(m);
                    }
                }
                if (list.Count > 0)
                {
                    break;
                }
            }
            found = list.ToArray();
            methodCache[key] = found;
            return found;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        // Runs the named method (any visibility); when it returns an IEnumerator, that runs as a coroutine.
        public Coroutine StartCoroutine(string methodName)
        {
            object result;
            if (!IsLive)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            if (!TryCall(methodName, null, out result))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = result as IEnumerator;
            return routine == null ? null : Coroutine.Start(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0f);
        }

        /// <summary>
        /// Here a repeatRate of zero or less runs once, like Invoke, while Unity throws for a rate
        /// not above 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PendingInvoke p = new PendingInvoke();
            p.target = this;
            p.methodName = methodName;
            p.due = Time.time + time;
            p.repeatRate = repeatRate;
            invokes.Add(p);
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(delegate(PendingInvoke p) { return ReferenceEquals(p.target, this) && p.methodName == methodName; });
        }

        public bool IsInvoking(string methodName)
        {
            return invokes.Exists(delegate(PendingInvoke p) { return ReferenceEquals(p.target, this) && p.methodName == methodName; });
        }
    }
}
