using UnityEngine;

/// <summary>
/// シーンに1つだけ置く MonoBehaviour。Awake で Instance になる
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    public static bool HasInstance => Instance != null;

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
