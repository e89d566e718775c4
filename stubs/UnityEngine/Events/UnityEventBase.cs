// Stand-in for UnityEngine.Events.UnityEventBase: persistent listeners (those an Inspector sets; the scene
// code adds them with AddPersistentListener) run first, then the listeners added at run time.
// Instantiate copies the persistent ones, pointed at the copies of their target objects, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        internal class PersistentCall
        {
            public Object target;     // the listener's object when it is a Unity object, remapped by Instantiate
            public Delegate call;
            public bool fixedArgument;
            public object argument;

            internal Delegate Bound()
            {
                if (!(call.Target is Object)) return call;
                if (target == null) return null;  // destroyed: Unity skips the call
                return ReferenceEquals(target, call.Target) ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method);
            }
        }

        List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> calls = new List<Delegate>();

        public int GetPersistentEventCount() { return persistentCalls.Count; }
        public void RemoveAllListeners() { calls.Clear(); }

        /// <summary>Adds a listener as the scene file held it (what the Inspector sets).</summary>
        public void AddPersistentListener(UnityAction call) { AddPersistent(call, false, null); }
        /// <summary>A persistent listener with the argument the Inspector gave it.</summary>
        public void AddPersistentListener<A>(UnityAction<A> call, A argument) { AddPersistent(call, true, argument); }

        protected void AddPersistent(Delegate call, bool fixedArgument, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = call.Target as Object, call = call, fixedArgument = fixedArgument, argument = argument });
        }
        protected void AddCall(Delegate call) { if (call != null) calls.Add(call); }
        protected void RemoveCall(Delegate call) { calls.RemoveAll(c => c.Equals(call)); }

        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall p in persistentCalls.ToArray())
            {
                Delegate d = p.Bound();
                if (d == null) continue;
                Call(d, p.fixedArgument ? new[] { p.argument } : d is UnityAction ? null : args);
            }
            foreach (Delegate d in calls.ToArray()) Call(d, args);
        }

        static void Call(Delegate d, object[] args)
        {
            try { d.DynamicInvoke(args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
