// Stand-in for UnityEngine.Events (UnityEvent, UnityAction): runtime listeners only (plain .NET, no engine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Only runtime listeners exist here: there is no RemoveListener and there are no persistent
    /// calls set in the Inspector, both of which Unity's UnityEvent has.
    /// </summary>
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> calls_ = new List<Delegate>();

        internal void Add(Delegate call) { if (call != null) calls_.Add(call); }

        /// <summary>Listeners added or removed while invoking take effect from the next Invoke.</summary>
        internal Delegate[] Calls() => calls_.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction c in Calls()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> c in Calls()) c(arg0, arg1); }
    }
}
