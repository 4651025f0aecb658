/*
 * Finds the FigureBase on the object or its nearest ancestor and returns its FigureId, or 0 when
 * no ancestor has one.
 */
using UnityEngine;

public static class AppUtil
{
    /// <summary>
    /// そのオブジェクトが属するフィギュアの FigureId。フィギュアに属さなければ 0 (フィギュアIDは1から)
    /// </summary>
    public static int GetFigureId(GameObject obj)
    {
        var figure = obj.GetComponentInParent<FigureBase>();
        return figure != null ? figure.FigureId : 0;
    }

    public static int GetFigureId(Transform transform)
    {
        return GetFigureId(transform.gameObject);
    }
}
