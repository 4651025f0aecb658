/*
 * A singleton kept across scene loads that makes copies of resources by name. PreloadResource
 * holds registered template objects, and Create copies one of those if it is there, otherwise asks
 * Addressables to instantiate the name as an address. AssetBundleResource only holds a lookup
 * delegate set from outside, with FileInfo as its result.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// 常駐リソースの管理。ResourceCacheRegister が登録したプリロード済みオブジェクトか、Addressables から生成する
/// </summary>
public class ResourceCache : MonoSingleton<ResourceCache>
{
    public class FileInfo
    {
        public string Path;
        public int Hash;
        public bool UseWww;
        public int Position;
        public int Size;
    }

    public static class AssetBundleResource
    {
        /// <summary>
        /// アセットバンドル名からパック内の位置を引く (DependencyResolver が設定する)
        /// </summary>
        public static Func<string, FileInfo> LocalPathFromFile { get; set; }
    }

    public static class PreloadResource
    {
        /// <summary>
        /// Registering a name again replaces the entry; the earlier object stays parented under
        /// ResourceCache.
        /// </summary>
        private static readonly Dictionary<string, GameObject> resources_ = new Dictionary<string, GameObject>();

        /// <summary>
        /// obj を複製元として登録する。元の親から外して非アクティブで ResourceCache の下に置く
        /// </summary>
        public static void Register(string name, GameObject obj)
        {
            obj.SetActive(false);
            // Uses Instance, so Init must have run first or this throws NullReferenceException;
            // worldPositionStays false keeps the object's local transform values.
            obj.transform.SetParent(Instance.transform, false);
            resources_[name] = obj;
        }

        internal static GameObject Find(string name)
        {
            // A template destroyed after registration counts as missing, so Create falls back to
            // Addressables.
            return resources_.TryGetValue(name, out var obj) && obj != null ? obj : null;
        }
    }

    /// <summary>
    /// シーンに無ければ ResourceCache を作り、シーンをまたいで残す
    /// </summary>
    public static void Init()
    {
        // HasInstance relies on Awake having set Instance, which is why a second call returns
        // here.
        if (HasInstance)
        {
            return;
        }
        var obj = new GameObject(nameof(ResourceCache));
        // DontDestroyOnLoad on this root object keeps it through scene loads.
        DontDestroyOnLoad(obj);
        // AddComponent on an active object runs Awake at once, so Instance is set before Init
        // returns.
        obj.AddComponent<ResourceCache>();
    }

    /// <summary>
    /// プラットフォームごとのリソースのディレクトリ名
    /// </summary>
    public static string PlatformDir()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                return "OSX";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            default:
                // Other platforms lose "Player" and "Editor" from their enum name, so LinuxPlayer
                // gives "Linux" and Android stays "Android".
                return Application.platform.ToString().Replace("Player", "").Replace("Editor", "");
        }
    }

    /// <summary>
    /// name のリソースを複製する。プリロード済みならその複製 (非アクティブのまま)、無ければ Addressables から
    /// </summary>
    public static async UniTask<T> Create<T>(string name) where T : UnityEngine.Object
    {
        var template = PreloadResource.Find(name);
        // Instantiate copies the template's inactive state and puts the copy at the scene root,
        // not under ResourceCache.
        var obj = template != null ? Instantiate(template) : await Addressables.InstantiateAsync(name);
        if (obj is T asObject)
        {
            return asObject;
        }
        // Asking for GameObject returns it directly; for a component type a missing component
        // gives null rather than an exception.
        return obj.GetComponent<T>();
    }
}
