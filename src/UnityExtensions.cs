/// <summary>
/// UnityEngine.Object の補助
/// </summary>
public static class UnityExtensions
{
    /// <summary>
    /// Passes delay, in seconds, unchanged to Unity's own Destroy.
    /// </summary>
    public static void Destroy(UnityEngine.Object obj, float delay)
    {
        UnityEngine.Object.Destroy(obj, delay);
    }
}
