/*
 * During play, when a ResourceCache instance exists, registers each child object by name for
 * preloading, then destroys this holder.
 */
using System;
using UnityEngine;

public class ResourceCacheRegister : MonoBehaviour
{
    void Awake()
    {
        // In edit mode or without the cache, the children stay untouched.
        if (!Application.isPlaying || !MonoSingleton<ResourceCache>.HasInstance) return;
        try
        {
            while (transform.childCount > 0)
            {
                var obj = transform.GetChild(0).gameObject;
                ResourceCache.PreloadResource.Register(obj.name, obj);
            }
            Destroy(gameObject);
        }
        catch (Exception ex) {
            Debug.LogException(ex);
        }
    }
}
