// Stand-in for UnityEngine.Events.UnityEvent and UnityEvent<T0>.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { InvokeAll(null); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        /// <summary>A persistent listener that gets the event's own argument.</summary>
        public void AddPersistentListener(UnityAction<T0> call) { AddPersistent(call, false, null); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }
}
