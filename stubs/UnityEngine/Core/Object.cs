// Stand-in for UnityEngine's Object: names, ids, fake null, Instantiate, Destroy, FindObjectsOfType (plain .NET, no engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61,
    }

    public class Object
    {
        private static int nextId_;
        /// <summary>
        /// Every id here is positive and counts up from 1, while Unity gives objects created at
        /// runtime negative instance ids.
        /// </summary>
        private int id_ = ++nextId_;
        internal string name_ = "";
        internal bool IsDestroyed;
        internal bool destroyQueued_;

        public string name
        {
            get => this is Component c && c.gameObject_ != null ? c.gameObject_.name_ : name_;
            set { if (this is Component c && c.gameObject_ != null) c.gameObject_.name_ = value; else name_ = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => id_;
        public override int GetHashCode() => id_;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsDestroyed;
        public override string ToString() => IsDestroyed ? "null" : $"{name} ({GetType().FullName})";

        private static bool isNull(Object o) => (object)o == null || o.IsDestroyed;

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = isNull(a), bn = isNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object exists) => !isNull(exists);

        /// <summary>Instantiate of an Object that is neither GameObject nor Component: a memberwise copy.</summary>
        internal virtual Object CloneObject()
        {
            // This is a shallow copy, so arrays, lists and other reference fields stay shared with
            // the original, while Unity's Instantiate of a ScriptableObject copies its serialized
            // data into separate instances.
            var copy = (Object)MemberwiseClone();
            copy.id_ = ++nextId_;
            copy.destroyQueued_ = false;
            copy.name_ = name_ + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original) => instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)instantiate(original, parent, true, position, rotation);

        private static Object instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (isNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneObject();
            var map = ObjectCloner.CloneHierarchy(source);
            var root = (GameObject)map[source];
            root.name_ = source.name_ + "(Clone)";
            var t = root.transform;
            if (parent != null) t.setParentRaw(parent, false);
            else root.sceneData_ = SceneManager.TargetScene;
            if (placed) { t.position = position; t.rotation = rotation; }
            else if (parent == null) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
            if (root.IsLiveActive) Lifecycle.Activate(root);
            return map[original];
        }

        /// <summary>Destroys at the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (isNull(obj)) return;
            if (t > 0f) EngineLoop.timedDestroys_.Add((obj, Time.time + t));
            else if (!obj.destroyQueued_) { obj.destroyQueued_ = true; EngineLoop.pendingDestroys_.Add(obj); }
        }

        public static void DestroyImmediate(Object obj) => Lifecycle.DestroyNow(obj);

        /// <summary>Moves a root object (or a component's root object) into the scene kept across loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (isNull(go) || go.rootScene.Asset) return;
            if (go.transform.parent_ != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            bool was = go.IsLiveActive;
            go.sceneData_ = SceneManager.DontDestroy;
            Lifecycle.Transition(go, was);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in findAll(typeof(T), false)) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var o in findAll(typeof(T), false)) found.Add((T)o);
            return found.ToArray();
        }

        /// <summary>Objects of a type: live, active ones in loaded scenes, or with `all` also assets and inactive ones.</summary>
        internal static IEnumerable<Object> findAll(Type type, bool all)
        {
            foreach (var g in GameObject.All.ToArray())
            {
                if (g.IsDestroyed || (!all && (!g.InWorld || !g.activeInHierarchy))) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components_.ToArray())
                {
                    if (!c.IsDestroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
            foreach (var so in ScriptableObject.All.ToArray())
            {
                if (!so.IsDestroyed && type.IsInstanceOfType(so)) yield return so;
            }
        }
    }

    /// <summary>
    /// Copies a GameObject hierarchy the way the engine's serializer does: every component gets a fresh instance of
    /// its type whose serialized fields (public or [SerializeField], and all non-readonly fields of the stand-ins
    /// themselves) are copied; references to objects of the copied hierarchy are re-pointed to their copies; arrays,
    /// List&lt;T&gt; and [Serializable] classes are copied by value; other references (delegates, dictionaries,
    /// subjects...) keep the fresh instance's own value.
    /// </summary>
    internal static class ObjectCloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> plans_ = new();
        private static readonly Assembly stubs_ = typeof(Object).Assembly;

        internal static object NewInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
        }

        internal static Dictionary<Object, Object> CloneHierarchy(GameObject source)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            copyTree(source, null, map, pairs);
            foreach (var (src, dst) in pairs)
            {
                dst.hideFlags = src.hideFlags;
                if (src is Behaviour sb) ((Behaviour)dst).enabled_ = sb.enabled_;
                if (src is Transform st)
                {
                    var dt = (Transform)dst;
                    dt.localPosition_ = st.localPosition_;
                    dt.localRotation_ = st.localRotation_;
                    dt.localScale_ = st.localScale_;
                }
                copyFields(src, dst, map, 0);
            }
            return map;
        }

        private static void copyTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name_, SceneManager.Assets);
            g.activeSelf_ = s.activeSelf_;
            g.tag = s.tag;
            g.layer = s.layer;
            g.hideFlags = s.hideFlags;
            map[s] = g;
            foreach (var c in s.components_)
            {
                if (c.IsDestroyed) continue;
                Component copy;
                if (c is Transform)
                {
                    copy = c.GetType() == typeof(Transform) ? g.transform : g.replaceTransform(c.GetType());
                }
                else
                {
                    copy = (Component)NewInstance(c.GetType());
                    g.attach(copy);
                }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            if (parent != null) g.transform.setParentRaw(parent, false);
            foreach (var child in s.transform.children_.ToArray()) copyTree(child.gameObject_, g.transform, map, pairs);
        }

        private static bool isEngineBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject);

        private static FieldInfo[] plan(Type t)
        {
            if (plans_.TryGetValue(t, out var fields)) return fields;
            var list = new List<FieldInfo>();
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                if (t.Assembly == stubs_ || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
            }
            return plans_[t] = list.ToArray();
        }

        private static void copyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); !isEngineBase(t); t = t.BaseType)
            {
                foreach (var f in plan(t))
                {
                    if (tryClone(f.GetValue(src), map, depth, out var v)) f.SetValue(dst, v);
                }
            }
        }

        private static bool tryClone(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // A null field stays null in the copy, while Unity's serializer gives a null field of
            // a [Serializable] class type a new instance.
            if (value == null) return true;
            if (value is Object o)
            {
                if (map.TryGetValue(o, out var copy)) result = copy;
                return true;
            }
            var type = value.GetType();
            if (type.IsValueType || value is string) return true;
            if (depth > 8) return false;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    var e = array.GetValue(i);
                    copy.SetValue(tryClone(e, map, depth + 1, out var c) ? c : e, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)value) copy.Add(tryClone(e, map, depth + 1, out var c) ? c : e);
                result = copy;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                result = NewInstance(type);
                copyFields(value, result, map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
