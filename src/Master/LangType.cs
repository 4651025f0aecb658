using UnityEngine.Scripting;

namespace Master
{
    /// <summary>
    /// 言語
    /// </summary>
    [Preserve]
    public enum LangType
    {
        // 日本語
        Ja = 0,
        // 英語
        En = 1,
        // 中国語(簡略)
        Ch = 2,
        // 中国語(繁体)
        Zh = 3,
    }
}
