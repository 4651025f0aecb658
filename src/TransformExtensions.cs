/*
 * Setters for a Transform's position, scale and local Euler angles. The single-axis ones read the
 * current Vector3, change one component and write it back, so the other two keep their current
 * values. GetFigureId forwards to AppUtil.
 */
using UnityEngine;

/// <summary>
/// Transform の一軸だけ変える拡張メソッド
/// </summary>
public static class TransformExtensions
{
    public static void SetPosition(this Transform t, Vector3 position)
    {
        t.position = position;
    }

    public static void SetPositionY(this Transform t, float y)
    {
        // Vector3 is a struct, so t.position.y = y would not compile; the copy is changed and
        // assigned back.
        var p = t.position;
        p.y = y;
        t.position = p;
    }

    public static void SetLocalPosition(this Transform t, Vector3 position)
    {
        t.localPosition = position;
    }

    public static void SetLocalPositionY(this Transform t, float y)
    {
        var p = t.localPosition;
        p.y = y;
        t.localPosition = p;
    }

    public static void SetLocalScale(this Transform t, Vector3 scale)
    {
        t.localScale = scale;
    }

    public static void SetLocalScaleX(this Transform t, float x)
    {
        var s = t.localScale;
        s.x = x;
        t.localScale = s;
    }

    public static void SetLocalScaleZ(this Transform t, float z)
    {
        var s = t.localScale;
        s.z = z;
        t.localScale = s;
    }

    /// <summary>
    /// ローカルのオイラー角 X (度) だけを変える
    /// </summary>
    public static void SetLocalRotationX(this Transform t, float deg)
    {
        // The other two angles are whatever Unity derives from the stored rotation, for example
        // (180, 0, 180) instead of (0, 180, 0), not necessarily the values last assigned.
        var e = t.localEulerAngles;
        e.x = deg;
        t.localEulerAngles = e;
    }

    public static void SetLocalRotationY(this Transform t, float deg)
    {
        var e = t.localEulerAngles;
        e.y = deg;
        t.localEulerAngles = e;
    }

    public static void SetLocalRotationZ(this Transform t, float deg)
    {
        var e = t.localEulerAngles;
        e.z = deg;
        t.localEulerAngles = e;
    }

    public static int GetFigureId(this Transform t)
    {
        return AppUtil.GetFigureId(t);
    }
}
