/*
 * Path shapes: straight, right curve or left curve, with Straight as zero.
 */
using UnityEngine.Scripting;

namespace Master
{
    [Preserve]
    public enum CurveType
    {
        // まっすぐ
        Straight = 0,
        // 右カーブ
        RightCurve = 1,
        // 左カーブ
        LeftCurve = 2,
    }
}
