// Stand-in for Unity's Addressables: a registry of assets by address and label that the host fills; every load completes at once.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    /// <summary>
    /// The finished result of a load: Result and Status, or OperationException when it failed
    /// (Task is then faulted with it). Awaitable directly or through Task.
    /// </summary>
    public readonly struct AsyncOperationHandle<TObject>
    {
        sealed class Operation
        {
            public TObject Result;
            public Exception Error;
            public bool Released;
            public Task<TObject> Task;
        }

        readonly Operation op_;

        internal AsyncOperationHandle(TObject result, Exception error)
        {
            op_ = new Operation
            {
                Result = result,
                Error = error,
                Task = error == null ? System.Threading.Tasks.Task.FromResult(result) : System.Threading.Tasks.Task.FromException<TObject>(error),
            };
        }

        public TObject Result => op_ != null ? op_.Result : default;
        public AsyncOperationStatus Status => op_ == null ? AsyncOperationStatus.None
            : op_.Error == null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
        public Task<TObject> Task => op_?.Task;
        public bool IsValid() => op_ != null && !op_.Released;
        internal void MarkReleased() => op_.Released = true;
        public TaskAwaiter<TObject> GetAwaiter() => op_.Task.GetAwaiter();

    }
}

namespace UnityEngine.AddressableAssets
{
    public class InvalidKeyException : Exception
    {
        public InvalidKeyException(object key, Type type)
            : base("No asset registered for key '" + key + "' of type " + type.Name)
        {
            Key = key;
            Type = type;
        }

        public object Key { get; }
        public Type Type { get; }
    }

    public static class Addressables
    {
        sealed class Entry
        {
            public string Address;
            public UnityEngine.Object Asset;
            public string[] Labels;
        }

        static readonly List<Entry> entries_ = new List<Entry>(); // registration order
        static readonly HashSet<GameObject> instances_ = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);

        /// <summary>Host: makes the asset (or prefab) loadable by its address and by each label; replaces an earlier one at that address.</summary>
        public static void Register(string address, UnityEngine.Object asset, params string[] labels)
        {
            var entry = entries_.Find(e => e.Address == address);
            if (entry == null) entries_.Add(entry = new Entry { Address = address });
            entry.Asset = asset;
            entry.Labels = labels ?? Array.Empty<string>();
        }

        /// <summary>The asset at that address (or else the first one with that label) when it is a TObject.</summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            foreach (var entry in matches(key))
            {
                if (entry.Asset is TObject asset) return new AsyncOperationHandle<TObject>(asset, null);
            }
            return failed<TObject>(key, typeof(TObject));
        }

        /// <summary>Every TObject registered under that label (or address), in registration order, each passed to callback.</summary>
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback)
        {
            var found = new List<TObject>();
            foreach (var entry in matches(key))
            {
                if (entry.Asset is TObject asset) found.Add(asset);
            }
            if (found.Count == 0) return failed<IList<TObject>>(key, typeof(TObject));
            if (callback != null) foreach (var asset in found) callback(asset);
            return new AsyncOperationHandle<IList<TObject>>(found, null);
        }

        /// <summary>A live copy of the prefab at that address, under parent (local placement kept unless instantiateInWorldSpace).</summary>
        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null, bool instantiateInWorldSpace = false)
        {
            var prefab = LoadAssetAsync<GameObject>(key);
            if (prefab.Status != AsyncOperationStatus.Succeeded) return prefab;
            var instance = UnityEngine.Object.Instantiate(prefab.Result);
            if (parent != null) instance.transform.SetParent(parent, instantiateInWorldSpace);
            instances_.Add(instance);
            return new AsyncOperationHandle<GameObject>(instance, null);
        }

        /// <summary>Destroys an object made by InstantiateAsync and returns true; false for any other object.</summary>
        public static bool ReleaseInstance(GameObject instance)
        {
            if (instance is null || !instances_.Remove(instance)) return false;
            UnityEngine.Object.Destroy(instance);
            return true;
        }

        /// <summary>Ends the handle (IsValid turns false); registered assets stay with the host.</summary>
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle)
        {
            if (handle.IsValid()) handle.MarkReleased();
        }

        static IEnumerable<Entry> matches(object key)
        {
            var name = key as string;
            foreach (var e in entries_) if (e.Address == name) yield return e;
            foreach (var e in entries_) if (e.Address != name && Array.IndexOf(e.Labels, name) >= 0) yield return e;
        }

        static AsyncOperationHandle<T> failed<T>(object key, Type type)
        {
            var error = new InvalidKeyException(key, type);
            Debug.LogError(error.Message);
            return new AsyncOperationHandle<T>(default, error);
        }
    }
}
