// Stand-in for UnityEngine's Application, Screen, Debug, Resources, ScriptableObject, JsonUtility and Profiler (plain .NET, no engine).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static string persistentDataPath { get; set; } = "";
        /// <summary>Set by the host.</summary>
        public static string temporaryCachePath { get; set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always true here, while Unity returns false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static string version { get; set; } = "1.0";

        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>The host stops running frames once this is set.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Asks the host to stop, after OnApplicationQuit on every live component.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (var o in Object.findAll(typeof(Component), false))
            {
                var c = (Component)o;
                if (c.awakened_) Lifecycle.Call(c, c.messages_.OnApplicationQuit);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed defaults until SetResolution, not read from any display as in Unity.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>Every log line with its type; the host prints them.</summary>
        public static event Action<string, LogType> Logged;

        private static void write(object message, LogType type) => Logged?.Invoke(message?.ToString() ?? "Null", type);

        public static void Log(object message) => write(message, LogType.Log);
        /// <summary>
        /// The context object is ignored here, while Unity's editor uses it to highlight that
        /// object.
        /// </summary>
        public static void Log(object message, Object context) => write(message, LogType.Log);
        public static void LogFormat(string format, params object[] args) => write(string.Format(format, args), LogType.Log);
        public static void LogWarning(object message) => write(message, LogType.Warning);
        public static void LogWarning(object message, Object context) => write(message, LogType.Warning);
        public static void LogError(object message) => write(message, LogType.Error);
        public static void LogError(object message, Object context) => write(message, LogType.Error);
        public static void LogAssertion(object message) => write(message, LogType.Assert);
        public static void LogException(Exception exception) => write(exception, LogType.Exception);
        public static void LogException(Exception exception, Object context) => write(exception, LogType.Exception);

        // Nothing is drawn here: there is no renderer or scene view.
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets_ = new();

        /// <summary>Host: makes an asset loadable by its Resources path.</summary>
        public static void Register(string path, Object asset) => assets_[path] = asset;

        public static T Load<T>(string path) where T : Object => assets_.TryGetValue(path, out var o) ? o as T : null;

        /// <summary>All objects of a type, prefab assets and inactive objects included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var o in Object.findAll(typeof(T), true)) found.Add((T)o);
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> All = new();
        internal bool enabledCalled_;

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)ObjectCloner.NewInstance(type);
            so.start();
            return so;
        }

        /// <summary>Registers the instance and runs its Awake and OnEnable messages.</summary>
        private void start()
        {
            All.Add(this);
            Lifecycle.Call(this, Lifecycle.noArgs(GetType(), "Awake"));
            enabledCalled_ = true;
            Lifecycle.Call(this, Lifecycle.noArgs(GetType(), "OnEnable"));
        }

        internal override Object CloneObject()
        {
            var copy = (ScriptableObject)base.CloneObject();
            copy.enabledCalled_ = false;
            copy.start();
            return copy;
        }
    }

    /// <summary>JSON of public and [SerializeField] fields (not properties), as the engine's serializer writes them.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options_ = new()
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { serializedFieldsOnly } },
        };

        private static readonly JsonSerializerOptions pretty_ = new(options_) { WriteIndented = true };

        private static void serializedFieldsOnly(JsonTypeInfo info)
        {
            // Only object contracts are trimmed, so dictionaries still serialize here, which
            // Unity's JsonUtility does not, and nested classes need no [Serializable] attribute
            // here, unlike Unity.
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            for (var t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            }
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
            => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty_ : options_);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options_);
        public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, options_);
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        // Samples only mark code for the engine's profiler, which does not exist here.
        public static void BeginSample(string name) { }
        public static void BeginSample(string name, Object targetObject) { }
        public static void EndSample() { }
    }
}
