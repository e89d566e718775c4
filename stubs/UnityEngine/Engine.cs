// Stand-in for Unity's player loop: the one class the example and the tests call to run frames.
// Lifecycle as Unity's: Awake, OnEnable/OnDisable, Start before the first Update, Update, coroutines,
// FixedUpdate, LateUpdate, end of frame (WaitForEndOfFrame, then Destroy). A frame is 1/30 s of game time.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> enabledCalled = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();
        static int suspended;

        /// <summary>Called once each frame after the coroutines (tweens, scene loads, network events).</summary>
        public static event Action FrameHooks;
        /// <summary>Exceptions thrown by the game's scripts, logged as Unity does and kept here.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Counts the resets, so that stand-ins holding per-run state can tell a new run.</summary>
        public static int Generation { get; private set; }

        /// <summary>Starts a fresh player: the objects of the last run are destroyed, time is zero, prefs are read from GAME_DATA_DIR.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); timedDestroys.Clear();
            awoken.Clear(); enabledCalled.Clear(); started.Clear(); Errors.Clear();
            while (mainThread.TryDequeue(out _)) { }
            FrameHooks = null;
            Generation++;
            suspended = 0;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            PlayerPrefs.Load();
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>Runs an action on the main thread at the next frame (for threads such as the network's).</summary>
        public static void Post(Action action) { mainThread.Enqueue(action); }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance(FrameTime);
            while (mainThread.TryDequeue(out Action a)) Guard(a);
            foreach (Behaviour b in Live())
            {
                if (started.Contains(b) || !b.isActiveAndEnabled) continue;
                started.Add(b);
                object r = Call(b, "Start");
                if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            foreach (Behaviour b in Live()) if (b.isActiveAndEnabled && started.Contains(b)) Call(b, "Update");
            StepCoroutines(false);
            Guard(() => FrameHooks?.Invoke());
            // FixedUpdate runs once per frame here, after Update and the coroutines, whereas Unity
            // runs it before Update, at its own fixed step, zero or more times per frame.
            foreach (Behaviour b in Live()) if (b.isActiveAndEnabled && started.Contains(b)) Call(b, "FixedUpdate");
            foreach (Behaviour b in Live()) if (b.isActiveAndEnabled && started.Contains(b)) Call(b, "LateUpdate");
            StepCoroutines(true);
            foreach (var pair in timedDestroys.ToList())
                if (pair.Key <= Time.time) { timedDestroys.Remove(pair); destroyQueue.Add(pair.Value); }
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            objects.RemoveAll(o => o.destroyed);
            Input.EndFrame();
        }

        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        static List<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is Behaviour b && !b.destroyed) list.Add(b);
            return list;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Suspend() { suspended++; }
        internal static void Resume()
        {
            if (--suspended > 0) return;
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy) Wake(go);
        }

        static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is Behaviour b) || c.destroyed) continue;
                if (awoken.Add(b)) Call(b, "Awake");
                if (b.enabled && go.activeInHierarchy && enabledCalled.Add(b)) Call(b, "OnEnable");
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (suspended == 0 && c.gameObject.activeInHierarchy) Wake(c.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            var tree = new List<GameObject>();
            Tree(go, tree);
            foreach (GameObject g in tree)
            {
                if (active)
                {
                    if (suspended == 0 && g.activeInHierarchy) Wake(g);
                }
                else
                {
                    foreach (Component c in g.components.ToList())
                        if (c is Behaviour b) Disable(b, true);
                }
            }
        }

        static void Tree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.transform.children.ToList()) Tree(t.gameObject, into);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!b.gameObject.activeInHierarchy || suspended > 0) return;
            if (value) Wake(b.gameObject);
            else Disable(b, false);
        }

        static void Disable(Behaviour b, bool deactivated)
        {
            if (enabledCalled.Remove(b)) Call(b, "OnDisable");
            if (deactivated && b is MonoBehaviour mb) StopCoroutines(mb, null);
        }

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
        internal static void QueueDestroyAt(Object o, float at) { timedDestroys.Add(new KeyValuePair<float, Object>(at, o)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var tree = new List<GameObject>();
                Tree(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList()) if (c is Behaviour b) Disable(b, true);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList())
                    {
                        if (c is Behaviour b && awoken.Contains(b)) Call(b, "OnDestroy");
                        Forget(c);
                    }
                foreach (GameObject g in tree) g.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b)
                {
                    Disable(b, true);
                    if (awoken.Contains(b)) Call(b, "OnDestroy");
                }
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b) { awoken.Remove(b); enabledCalled.Remove(b); started.Remove(b); }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, object which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner != owner) continue;
                if (which == null || ReferenceEquals(which, co.routine) || which is string s && co.routine.GetType().Name.Contains("<" + s + ">"))
                    co.done = true;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                if ((co.waiting is WaitForEndOfFrame) != endOfFrame) continue;
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waiting)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-4f;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                default: return true;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                co.waiting = y;
                if (y is WaitForSeconds w) { co.resumeAt = Time.time + w.seconds; return; }
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                if (y is CustomYieldInstruction c && !c.keepWaiting) continue;
                return;
            }
        }

        // ---- messages ----

        static object Call(Behaviour b, string message)
        {
            Type t = b.GetType();
            if (!messages.TryGetValue((t, message), out MethodInfo m))
            {
                m = null;
                for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                    m = k.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(t, message)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
