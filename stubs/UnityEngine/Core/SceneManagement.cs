// Stand-in for UnityEngine.SceneManagement: scenes made by host-registered builders, and the Prefab asset builder (plain .NET, no engine).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;
        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
    }

    /// <summary>One scene's state. Asset holds prefabs (never run); a Building scene's objects wait for their Awake.</summary>
    internal sealed class SceneData
    {
        private static int nextHandle_;
        internal readonly string Name;
        internal readonly int Handle = ++nextHandle_;
        internal int BuildIndex = -1;
        internal bool Asset, Building, Loaded, Unloaded;

        internal SceneData(string name) { Name = name; }

        internal bool InWorld => !Asset && !Unloaded;
        internal bool Live => InWorld && !Building;

        internal List<GameObject> Roots()
        {
            var roots = new List<GameObject>();
            foreach (var g in GameObject.All)
            {
                if (!g.IsDestroyed && g.transform.parent_ == null && g.sceneData_ == this) roots.Add(g);
            }
            return roots;
        }
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data_;

        internal Scene(SceneData data) { data_ = data; }

        public string name => data_?.Name;
        public int handle => data_?.Handle ?? 0;

        public bool IsValid() => data_ != null && data_.InWorld;
        public GameObject[] GetRootGameObjects() => IsValid() ? data_.Roots().ToArray() : Array.Empty<GameObject>();

        public bool Equals(Scene other) => data_ == other.data_;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.data_ == b.data_;
        public static bool operator !=(Scene a, Scene b) => a.data_ != b.data_;
    }

    /// <summary>
    /// Scenes are built in code by builders the host registers by name. Loads take effect at the next frame start:
    /// the builder runs, its objects wait, then they get Awake/OnEnable in [DefaultExecutionOrder] order.
    /// </summary>
    public static class SceneManager
    {
        private sealed class Pending
        {
            internal string Name;
            internal LoadSceneMode Mode;
            internal SceneData Unload;
            internal AsyncOperation Operation;
        }

        private static readonly Dictionary<string, Action> builders_ = new();
        private static readonly List<string> buildOrder_ = new();
        private static readonly List<Pending> pending_ = new();
        private static readonly List<SceneData> loaded_ = new();
        private static SceneData active_;
        private static SceneData loading_;

        internal static readonly SceneData Assets = new SceneData("") { Asset = true };
        internal static readonly SceneData DontDestroy = new SceneData("DontDestroyOnLoad") { Loaded = true };

        static SceneManager()
        {
            active_ = new SceneData("") { Loaded = true };
            loaded_.Add(active_);
        }

        /// <summary>Where a new root object goes: the asset store inside Prefab.Build, else the loading or active scene.</summary>
        internal static SceneData TargetScene => Prefab.Building ? Assets : loading_ ?? active_;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host: the builder that creates the named scene's objects (its build index is the registration order).</summary>
        public static void RegisterBuilder(string name, Action build)
        {
            if (!builders_.ContainsKey(name)) buildOrder_.Add(name);
            builders_[name] = build;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var s in loaded_) if (s.Name == name) return new Scene(s);
            return default;
        }

        private static bool known(string sceneName)
        {
            if (sceneName != null && builders_.ContainsKey(sceneName)) return true;
            Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (known(sceneName)) pending_.Add(new Pending { Name = sceneName, Mode = mode });
        }

        public static void LoadScene(string sceneName, LoadSceneParameters parameters) => LoadScene(sceneName, parameters.loadSceneMode);

        /// <summary>Null (and an error) for an unregistered name, as the engine does for a scene not in the build.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!known(sceneName)) return null;
            var op = new AsyncOperation();
            pending_.Add(new Pending { Name = sceneName, Mode = mode, Operation = op });
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters)
            => LoadSceneAsync(sceneName, parameters.loadSceneMode);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Unlike Unity, which refuses to unload the last loaded scene, this accepts it, and
            // unload then makes a fresh empty scene the active one.
            if (!scene.IsValid() || !loaded_.Contains(scene.data_))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            var op = new AsyncOperation();
            pending_.Add(new Pending { Unload = scene.data_, Operation = op });
            return op;
        }

        /// <summary>Called by the player loop at the start of each frame.</summary>
        internal static void runPending()
        {
            if (pending_.Count == 0) return;
            var ops = pending_.ToArray();
            pending_.Clear();
            foreach (var op in ops)
            {
                if (op.Unload == null && op.Operation != null && !op.Operation.allowSceneActivation)
                {
                    op.Operation.progress = 0.9f;
                    pending_.Add(op);
                    continue;
                }
                if (op.Unload != null) unload(op.Unload);
                else load(op.Name, op.Mode);
                op.Operation?.SetDone();
            }
        }

        private static void unload(SceneData scene)
        {
            if (scene.Unloaded) return;
            foreach (var root in scene.Roots()) Lifecycle.DestroyNow(root);
            scene.Unloaded = true;
            loaded_.Remove(scene);
            if (active_ == scene)
            {
                active_ = loaded_.FirstOrDefault() ?? new SceneData("") { Loaded = true };
                if (loaded_.Count == 0) loaded_.Add(active_);
            }
        }

        private static void load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in loaded_.ToArray()) unload(s);
                loaded_.Clear();
            }
            var scene = new SceneData(name) { BuildIndex = buildOrder_.IndexOf(name), Building = true };
            loaded_.Add(scene);
            if (mode == LoadSceneMode.Single) active_ = scene;
            var outer = loading_;
            loading_ = scene;
            try
            {
                builders_[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                loading_ = outer;
                scene.Building = false;
                scene.Loaded = true;
            }
            var components = new List<Component>();
            foreach (var root in scene.Roots())
            {
                foreach (var g in root.descendants(false)) components.AddRange(g.components_);
            }
            foreach (var c in components.OrderBy(c => Lifecycle.Of(c.GetType()).Order))
            {
                if (!c.IsDestroyed && !c.awakened_ && c.gameObject_.IsLiveActive) Lifecycle.Awaken(c);
            }
            sceneLoaded?.Invoke(new Scene(scene), mode);
        }
    }
}

namespace UnityEngine
{
    /// <summary>Host: builds prefab assets. Objects made inside fill are assets: never awakened or ticked, not found by Find*.</summary>
    public static class Prefab
    {
        private static int depth_;

        internal static bool Building => depth_ > 0;

        public static GameObject Build(string name, Action<GameObject> fill)
        {
            depth_++;
            try
            {
                var go = new GameObject(name);
                fill?.Invoke(go);
                return go;
            }
            finally
            {
                depth_--;
            }
        }
    }
}
