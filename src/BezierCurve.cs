/*
 * Samples a Bézier curve with any number of control points using de Casteljau. RenderLine keeps
 * the last sampled points and draws them as one-second yellow debug segments.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 制御点 (2点なら直線、3点なら2次ベジェ) の曲線
/// </summary>
public static class BezierCurve
{
    /// <summary>
    /// 最後に RenderLine した点列 (線を描く仕組みは無いので点を残す)
    /// </summary>
    public static List<Vector3> LastLine { get; private set; } = new List<Vector3>();

    /// <summary>
    /// 最初の制御点から最後の制御点まで (両端を含む) count 個の点
    /// </summary>
    public static List<Vector3> GetPoints(List<Vector3> ctrl, int count)
    {
        var points = new List<Vector3>(count);
        for (int i = 0; i < count; i++)
        {
            // The parameter is spread evenly over 0..1. For count 5, t is 0, 0.25, 0.5, 0.75 and
            // 1. For count 1, only t 0 is used, giving the first control point. Count 0 gives an
            // empty list.
            points.Add(evaluate(ctrl, count > 1 ? (float)i / (count - 1) : 0f));
        }
        return points;
    }

    public static void RenderLine(GameObject obj, List<Vector3> ctrl, int count)
    {
        LastLine = GetPoints(ctrl, count);
        for (int i = 1; i < LastLine.Count; i++)
        {
            Debug.DrawLine(LastLine[i - 1], LastLine[i], Color.yellow, 1f);
        }
    }

    // de Casteljau
    private static Vector3 evaluate(List<Vector3> ctrl, float t)
    {
        // The copy leaves ctrl untouched. Each pass reduces the active points by one until only
        // work[0] holds the curve point, so ctrl needs at least one point.
        var work = new List<Vector3>(ctrl);
        for (int n = work.Count - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                work[i] = Vector3.Lerp(work[i], work[i + 1], t);
            }
        }
        return work[0];
    }
}
