/*
 * Thin async wrappers over Addressables for callers awaiting UniTask: loads by label or address,
 * instantiation, and a static Release that undoes either an Addressables instance or a plain
 * object.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Addressables 経由のアセット読み込みと生成 (ProjectInstaller でシングルトンとしてバインド)
/// </summary>
public class TdAddressableAssets
{
    /// <summary>
    /// ラベルの付いたアセットをまとめて読み込む
    /// </summary>
    public async UniTask LoadByLabel<T>(string label)
    {
        // No per-asset callback is passed and the loaded list is discarded; only completion is
        // awaited.
        await Addressables.LoadAssetsAsync<T>(label, null);
    }

    public async UniTask<T> Load<T>(string address)
    {
        return await Addressables.LoadAssetAsync<T>(address);
    }

    /// <summary>
    /// アドレスのプレハブを複製する
    /// </summary>
    public async UniTask<GameObject> Create(string address)
    {
        return await Addressables.InstantiateAsync(address);
    }

    /// <summary>
    /// アドレスのプレハブを複製し、その T を返す
    /// </summary>
    public async UniTask<T> Create<T>(string address) where T : Component
    {
        var obj = await Create(address);
        var component = obj.GetComponent<T>();
        if (component == null)
        {
            // The new instance is released before throwing, so a missing component does not leave
            // it in the scene.
            Release(obj);
            throw new System.InvalidOperationException($"{address} has no {typeof(T).Name}");
        }
        return component;
    }

    /// <summary>
    /// Create で作ったものを破棄する
    /// </summary>
    public static void Release(GameObject obj)
    {
        // ReleaseInstance returns false for objects Addressables did not instantiate, and those
        // are destroyed directly.
        if (!Addressables.ReleaseInstance(obj))
        {
            Object.Destroy(obj);
        }
    }
}
