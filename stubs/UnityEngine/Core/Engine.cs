// Stand-in for the Unity engine's player loop. Not a Unity API: the entry the start and the tests use to
// run frames, send application messages and reset everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private sealed class PendingInvoke { public MonoBehaviour target; public string method; public float due; }
        private sealed class PendingDestroy { public Object target; public float due; }

        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> _invokes = new List<PendingInvoke>();
        private static readonly List<PendingDestroy> _destroys = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Once a frame, after LateUpdate (tweens, the ad network's frame counting).</summary>
        public static event Action AfterLateUpdate;
        /// <summary>Raised by Reset: stand-ins clear their static state.</summary>
        public static event Action OnReset;
        /// <summary>Exceptions thrown by game code; logged as Unity does, and kept for the tests.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static IEnumerable<GameObject> Roots() { return _roots.ToArray(); }

        /// <summary>Destroys everything and starts afresh: time 0, timeScale 1, PlayerPrefs from dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in _roots.ToArray()) DestroyNow(go);
            _roots.Clear(); _behaviours.Clear(); _coroutines.Clear(); _invokes.Clear(); _destroys.Clear();
            Exceptions.Clear();
            Time.Reset();
            Application.persistentDataPath = dataPath;
            Application.targetFrameRate = -1;
            PlayerPrefs.Load();
            OnReset?.Invoke();
        }

        /// <summary>Runs one frame of the given seconds.</summary>
        public static void Step(float seconds)
        {
            Time.Advance(seconds);
            for (int pass = 0; pass < 10; pass++)
            {
                var toStart = _behaviours.Where(b => b.awoken && !b.started && b.isActiveAndEnabled).ToList();
                if (toStart.Count == 0) break;
                foreach (MonoBehaviour b in toStart)
                {
                    if (b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
            if (AfterLateUpdate != null)
                foreach (Action a in AfterLateUpdate.GetInvocationList())
                    try { a(); } catch (Exception e) { Report(e); }
            RunCoroutines(true);
            RunDestroys();
        }

        /// <summary>Sends a message to every behaviour active in the hierarchy (OnApplicationPause, ...).</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) Call(b, message, args);
        }

        /// <summary>Calls the method on every behaviour of an active GameObject that has it (trigger messages).</summary>
        public static void SendMessage(GameObject go, string method, params object[] args)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Call(b, method, args);
        }

        // ---- registration and life cycle ----

        internal static void AddRoot(GameObject go) { _roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }
        internal static void Register(MonoBehaviour b) { _behaviours.Add(b); }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Awake(b);
            foreach (Transform child in go.transform.children.ToArray()) AwakeHierarchy(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive) AwakeHierarchy(go);
            else if (!now && wasActive)
            {
                var inside = new HashSet<MonoBehaviour>(go.GetComponentsInChildren<MonoBehaviour>(true));
                foreach (Coroutine c in _coroutines) if (inside.Contains(c.owner)) c.done = true;
            }
        }

        // ---- invokes and coroutines ----

        internal static void AddInvoke(MonoBehaviour b, string method, float delay)
        {
            _invokes.Add(new PendingInvoke { target = b, method = method, due = Time.time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour b, string method)
        {
            _invokes.RemoveAll(i => i.target == (object)b && (method == null || i.method == method));
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke i in _invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                _invokes.Remove(i);
                if (!i.target.destroyed) Call(i.target, i.method);
            }
        }

        internal static void StartCoroutine(Coroutine c)
        {
            if (!c.owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + c.owner.name + "' is inactive!");
                c.done = true;
                return;
            }
            _coroutines.Add(c);
            Resume(c);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || c.lastFrame == Time.frameCount) continue;
                bool ready;
                if (c.waitingOn is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (c.waitingOn is WaitForSeconds) ready = Time.time >= c.resumeAt;
                else if (c.waitingOn is Coroutine inner) ready = inner.done;
                else ready = true;
                if (ready) Resume(c);
            }
            _coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        private static void Resume(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; return; }
            c.waitingOn = c.routine.Current;
            if (c.waitingOn is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj == null) return;
            _destroys.Add(new PendingDestroy { target = obj, due = Time.time + delay });
        }

        private static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = _destroys.Where(d => d.due <= Time.time).ToList();
                if (due.Count == 0) break;
                foreach (PendingDestroy d in due) { _destroys.Remove(d); DestroyNow(d.target); }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                Transform t = go.transform;
                if (t.parent != null) t.parent.children.Remove(t); else _roots.Remove(go);
                DestroyHierarchy(go);
            }
            else if (obj is Transform) DestroyNow(((Transform)obj).gameObject);
            else if (obj is Component c)
            {
                c.gameObject.RemoveComponent(c);
                DestroyComponent(c);
            }
            else { obj.OnObjectDestroying(); obj.destroyed = true; }
        }

        private static void DestroyHierarchy(GameObject go)
        {
            // As in Unity, every OnDestroy of the hierarchy runs while its components still exist.
            MonoBehaviour[] all = go.GetComponentsInChildren<MonoBehaviour>(true);
            foreach (MonoBehaviour b in all) if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
            foreach (Component c in go.GetComponentsInChildren<Component>(true)) c.OnObjectDestroying();
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c, false);
            go.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool single = true)
        {
            if (single && c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
            if (single) c.OnObjectDestroying();
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                _behaviours.Remove(mb);
                _invokes.RemoveAll(i => i.target == (object)mb);
                foreach (Coroutine co in _coroutines) if (co.owner == (object)mb) co.done = true;
            }
        }

        // ---- messages ----

        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] actual = ps.Length == 0 ? null : ps.Select((p, i) => i < args.Length ? args[i] : p.DefaultValue).ToArray();
            try { return m.Invoke(b, actual); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return _methods[(type, name)] = found;
        }

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.ToString());
        }
    }
}
