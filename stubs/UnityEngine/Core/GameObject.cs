// Stand-in for UnityEngine's GameObject: components, active state, tags, Find, CreatePrimitive, SendMessage (plain .NET, no engine).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        /// <summary>Every GameObject not yet destroyed (assets included), in creation order.</summary>
        internal static readonly List<GameObject> All = new();

        internal readonly List<Component> components_ = new();
        internal SceneData sceneData_;
        internal bool activeSelf_ = true;
        private Transform transform_;
        private string tag_ = "Untagged";

        /// <summary>Raised once when the object is really destroyed.</summary>
        internal event Action Destroyed;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, SceneManager.TargetScene) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components) AddComponent(type);
        }

        internal GameObject(string name, SceneData scene)
        {
            name_ = name;
            sceneData_ = scene;
            transform_ = new Transform();
            attach(transform_);
            All.Add(this);
        }

        public Transform transform => transform_;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored as the layer here, while Unity accepts only layers 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag { get => tag_; set => tag_ = value; }
        public bool activeSelf => activeSelf_;

        public bool activeInHierarchy
            => !IsDestroyed && activeSelf_ && (transform_.parent_ == null || transform_.parent_.gameObject_.activeInHierarchy);

        public Scene scene => rootScene.Asset ? default : new Scene(rootScene);

        internal SceneData rootScene => transform_.root.gameObject_.sceneData_;

        /// <summary>In a loaded (or loading) scene, not an asset and not destroyed.</summary>
        internal bool InWorld => !IsDestroyed && rootScene.InWorld;

        /// <summary>Active in a scene that runs: such objects are awakened and ticked.</summary>
        internal bool IsLiveActive => activeInHierarchy && rootScene.Live;

        internal void raiseDestroyed()
        {
            var handler = Destroyed;
            Destroyed = null;
            handler?.Invoke();
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value || IsDestroyed) return;
            bool was = IsLiveActive;
            activeSelf_ = value;
            Lifecycle.Transition(this, was);
        }

        /// <summary>
        /// A tag that is not defined simply gives false in this stub, while Unity reports an error
        /// for it.
        /// </summary>
        public bool CompareTag(string tag) => tag_ == tag;

        internal void attach(Component c)
        {
            c.gameObject_ = this;
            components_.Add(c);
        }

        /// <summary>Swaps the plain Transform for a subclass (RectTransform), keeping its place and links.</summary>
        internal Transform replaceTransform(Type type)
        {
            var old = transform_;
            var t = (Transform)ObjectCloner.NewInstance(type);
            t.gameObject_ = this;
            t.localPosition_ = old.localPosition_;
            t.localRotation_ = old.localRotation_;
            t.localScale_ = old.localScale_;
            t.parent_ = old.parent_;
            if (t.parent_ != null) t.parent_.children_[t.parent_.children_.IndexOf(old)] = t;
            t.children_ = old.children_;
            foreach (var child in t.children_) child.parent_ = t;
            t.awakened_ = old.awakened_;
            components_[components_.IndexOf(old)] = t;
            transform_ = t;
            old.IsDestroyed = true;
            return t;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (IsDestroyed) throw new InvalidOperationException($"Cannot add a component to the destroyed object '{name_}'.");
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError($"AddComponent: '{componentType}' is not a concrete Component type.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return componentType.IsInstanceOfType(transform_) ? transform_ : replaceTransform(componentType);
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null) AddComponent(required);
                }
            }
            var c = (Component)ObjectCloner.NewInstance(componentType);
            attach(c);
            if (IsLiveActive) Lifecycle.Awaken(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components_) if (c is T t && !c.IsDestroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components_) if (type.IsInstanceOfType(c) && !c.IsDestroyed) return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in components_) if (c is T t && !c.IsDestroyed) found.Add(t);
            return found.ToArray();
        }

        /// <summary>This object and its descendants, depth first; inactive ones (and their subtrees) only when asked.</summary>
        internal List<GameObject> descendants(bool includeInactive)
        {
            var list = new List<GameObject>();
            if (includeInactive || activeInHierarchy) add(this, includeInactive, list);
            return list;
        }

        private static void add(GameObject g, bool includeInactive, List<GameObject> list)
        {
            list.Add(g);
            foreach (var child in g.transform_.children_)
            {
                if (includeInactive || child.gameObject_.activeSelf_) add(child.gameObject_, includeInactive, list);
            }
        }

        internal List<GameObject> ancestors(bool includeInactive)
        {
            var list = new List<GameObject>();
            for (var t = transform_; t != null; t = t.parent_)
            {
                if (includeInactive || t.gameObject_.activeInHierarchy) list.Add(t.gameObject_);
            }
            return list;
        }

        private static T first<T>(List<GameObject> objects)
        {
            foreach (var g in objects)
            {
                var c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        private static T[] every<T>(List<GameObject> objects)
        {
            var found = new List<T>();
            foreach (var g in objects) found.AddRange(g.GetComponents<T>());
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => first<T>(descendants(includeInactive));
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => every<T>(descendants(includeInactive));
        public T GetComponentInParent<T>(bool includeInactive = false) => first<T>(ancestors(includeInactive));
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => every<T>(ancestors(includeInactive));

        /// <summary>An active object in a loaded scene by name, or by path ("A/B", "/Root/B") when it holds '/'.</summary>
        public static GameObject Find(string name)
        {
            foreach (var g in All.ToArray())
            {
                if (g.InWorld && g.activeInHierarchy && matchPath(g, name)) return g;
            }
            return null;
        }

        private static bool matchPath(GameObject g, string path)
        {
            var parts = path.Split('/');
            bool rooted = path.StartsWith("/");
            var t = g.transform_;
            for (int i = parts.Length - 1; i >= (rooted ? 1 : 0); i--)
            {
                if (t == null || t.gameObject_.name_ != parts[i]) return false;
                t = t.parent_;
            }
            return !rooted || t == null;
        }

        /// <summary>A primitive: a placeholder box mesh with the engine primitive's bounds, a renderer and its collider.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            var half = 0.5f * (type switch
            {
                PrimitiveType.Plane => new Vector3(10f, 0f, 10f),
                PrimitiveType.Quad => new Vector3(1f, 1f, 0f),
                PrimitiveType.Capsule or PrimitiveType.Cylinder => new Vector3(1f, 2f, 1f),
                _ => Vector3.one,
            });
            var corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
            }
            var mesh = new Mesh { name = type.ToString(), vertices = corners };
            mesh.triangles = new[] { 0, 2, 1, 2, 3, 1, 4, 5, 6, 6, 5, 7, 0, 1, 4, 4, 1, 5, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 5, 3, 7 };
            mesh.RecalculateNormals();
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                default: go.AddComponent<MeshCollider>().sharedMesh = mesh; break;
            }
            return go;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        /// <summary>Calls the named method (private too) on every enabled component of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            int receivers = Lifecycle.Send(this, methodName, value);
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }
    }
}
