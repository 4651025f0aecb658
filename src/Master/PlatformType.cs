using UnityEngine.Scripting;


namespace Master
{
    /// <summary>
    /// プラットフォーム
    /// </summary>
    [Preserve]
    public enum PlatformType
    {
        // Nintendo Switch
        Switch = 0,
        // steam
        Steam = 1,
        // Microsoft Stor
        Wsa = 2,
        // Play Station4
        Ps4 = 3,
        // Android
        Android = 5,
        // iOS
        Ios = 6,
    }
}
