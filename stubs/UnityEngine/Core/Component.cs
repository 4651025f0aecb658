// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour, and the engine's message dispatch (plain .NET, no engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObject_;
        internal bool awakened_, started_;
        internal Lifecycle.Messages messages_;

        public GameObject gameObject => gameObject_;
        public Transform transform => gameObject_?.transform;
        public string tag { get => gameObject_.tag; set => gameObject_.tag = value; }

        public bool CompareTag(string tag) => gameObject_.CompareTag(tag);
        public T GetComponent<T>() => gameObject_.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject_.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject_.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject_.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject_.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject_.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject_.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject_.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject_.SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => gameObject_.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabled_ = true;
        /// <summary>OnEnable has run and OnDisable not since.</summary>
        internal bool enabledCalled_;

        public bool enabled
        {
            get => enabled_;
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (!awakened_ || IsDestroyed || gameObject_ == null || !gameObject_.IsLiveActive) return;
                if (value) Lifecycle.Enable(this);
                else Lifecycle.Disable(this);
            }
        }

        public bool isActiveAndEnabled => enabled_ && gameObject_ != null && gameObject_.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now, then on from the player loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (IsDestroyed || gameObject_ == null || !gameObject_.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines_.Add(co);
            EngineLoop.step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in EngineLoop.coroutines_) if (co.owner_ == this) co.done_ = true;
        }

        /// <summary>Calls the named method (private too) after `time` seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => EngineLoop.invokes_.Add((this, methodName, Time.time + time));
    }

    /// <summary>Finds engine messages by name and runs the lifecycle (awake, enable, disable, destroy).</summary>
    internal static class Lifecycle
    {
        internal sealed class Messages
        {
            internal MethodInfo Awake, Start, OnEnable, OnDisable, Update, FixedUpdate, LateUpdate, OnDestroy, OnApplicationQuit;
            internal int Order;
            internal bool Ticks => Update != null || FixedUpdate != null || LateUpdate != null;
        }

        private static readonly Dictionary<Type, Messages> messages_ = new();
        private static readonly Dictionary<(Type, string), List<MethodInfo>> byName_ = new();

        /// <summary>Instance methods of that name on the type and its bases, most derived first, private ones included.</summary>
        internal static List<MethodInfo> Methods(Type type, string name)
        {
            if (byName_.TryGetValue((type, name), out var list)) return list;
            list = new List<MethodInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(flags)) if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
            }
            return byName_[(type, name)] = list;
        }

        internal static MethodInfo noArgs(Type type, string name) => Methods(type, name).Find(m => m.GetParameters().Length == 0);

        internal static Messages Of(Type type)
        {
            if (messages_.TryGetValue(type, out var m)) return m;
            var order = (DefaultExecutionOrder)Attribute.GetCustomAttribute(type, typeof(DefaultExecutionOrder), true);
            return messages_[type] = new Messages
            {
                Awake = noArgs(type, "Awake"), Start = noArgs(type, "Start"), OnEnable = noArgs(type, "OnEnable"),
                OnDisable = noArgs(type, "OnDisable"), Update = noArgs(type, "Update"), FixedUpdate = noArgs(type, "FixedUpdate"),
                LateUpdate = noArgs(type, "LateUpdate"), OnDestroy = noArgs(type, "OnDestroy"),
                OnApplicationQuit = noArgs(type, "OnApplicationQuit"), Order = order?.order ?? 0,
            };
        }

        /// <summary>Calls a message; an exception in it is logged and the caller goes on.</summary>
        internal static object Call(object target, MethodInfo method, object[] args = null)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        /// <summary>SendMessage: the named method on each enabled component; returns how many received it.</summary>
        internal static int Send(GameObject go, string name, object value)
        {
            int receivers = 0;
            foreach (var c in go.components_.ToArray())
            {
                if (c.IsDestroyed || (c is Behaviour b && !b.enabled_)) continue;
                MethodInfo noArg = null, oneArg = null;
                foreach (var m in Methods(c.GetType(), name))
                {
                    var ps = m.GetParameters();
                    if (ps.Length == 0) noArg ??= m;
                    else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) oneArg ??= m;
                }
                var method = value != null ? oneArg ?? noArg : noArg ?? oneArg;
                if (method == null) continue;
                receivers++;
                Call(c, method, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return receivers;
        }

        internal static void Awaken(Component c)
        {
            if (c.awakened_ || c.IsDestroyed) return;
            c.awakened_ = true;
            c.messages_ = Of(c.GetType());
            if (c.messages_.Ticks) EngineLoop.addTicking(c);
            EngineLoop.starting_.Add(c);
            Call(c, c.messages_.Awake);
            if (c is Behaviour b && b.enabled_ && !b.IsDestroyed && c.gameObject_.IsLiveActive) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.enabledCalled_) return;
            b.enabledCalled_ = true;
            Call(b, b.messages_.OnEnable);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enabledCalled_) return;
            b.enabledCalled_ = false;
            Call(b, b.messages_.OnDisable);
        }

        /// <summary>Calls when an object's live-active state may have changed (SetActive, SetParent, scene moves).</summary>
        internal static void Transition(GameObject go, bool wasLiveActive)
        {
            bool now = go.IsLiveActive;
            if (now == wasLiveActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        /// <summary>Awakes and enables the components of a newly live-active object and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components_.ToArray())
            {
                if (!go.IsLiveActive) return;
                if (c.IsDestroyed) continue;
                if (!c.awakened_) Awaken(c);
                else if (c is Behaviour b && b.enabled_) Enable(b);
            }
            foreach (var child in go.transform.children_.ToArray())
            {
                if (go.IsLiveActive && child.gameObject_.activeSelf_) Activate(child.gameObject_);
            }
        }

        /// <summary>Disables the components of an object leaving the live-active state, and stops its coroutines.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components_.ToArray())
            {
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var child in go.transform.children_.ToArray()) Deactivate(child.gameObject_);
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.IsDestroyed) return;
            switch (o)
            {
                case GameObject g:
                    Deactivate(g);
                    var parent = g.transform.parent_;
                    if (parent != null)
                    {
                        parent.children_.Remove(g.transform);
                        g.transform.parent_ = null;
                    }
                    destroyTree(g);
                    break;
                case Transform:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is Behaviour b) Disable(b);
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    if (c.awakened_) Call(c, c.messages_.OnDestroy);
                    c.IsDestroyed = true;
                    c.gameObject_?.components_.Remove(c);
                    break;
                case ScriptableObject so:
                    if (so.enabledCalled_) Call(so, noArgs(so.GetType(), "OnDisable"));
                    Call(so, noArgs(so.GetType(), "OnDestroy"));
                    so.IsDestroyed = true;
                    ScriptableObject.All.Remove(so);
                    break;
                default:
                    o.IsDestroyed = true;
                    break;
            }
        }

        private static void destroyTree(GameObject g)
        {
            foreach (var c in g.components_.ToArray())
            {
                if (!c.IsDestroyed && c.awakened_) Call(c, c.messages_.OnDestroy);
            }
            foreach (var child in g.transform.children_.ToArray()) destroyTree(child.gameObject_);
            foreach (var c in g.components_) c.IsDestroyed = true;
            g.IsDestroyed = true;
            g.raiseDestroyed();
        }
    }
}
