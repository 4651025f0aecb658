/*
 * Small helpers over Unity objects: lookup by name and by an id in the name, activation and layer
 * changes, get-or-add of a component, and loop-based first-match searches. FindByName and SetLayer
 * share the two recursive walkers at the end, which visit children through Transform enumeration,
 * so inactive children are included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject などの拡張メソッド
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// 子孫 (非アクティブを含む) から名前で探し、その T を返す。無ければ null
    /// </summary>
    public static T FindByName<T>(this GameObject obj, string name) where T : Component
    {
        // The search starts at obj's children, so obj itself is never matched even if its name
        // equals name; a found object without T also gives null.
        var found = findDescendant(obj.transform, name);
        return found != null ? found.GetComponent<T>() : null;
    }

    /// <summary>
    /// 名前の ':' 以降の整数 ("Button:3" なら 3、":-1" なら -1)
    /// </summary>
    public static int GetId(this GameObject obj)
    {
        var name = obj.name;
        // Takes the text after the last ':'; "A:B:7" gives 7, a name with no ':' such as "12" is
        // parsed whole, and "Button" or "Button:" make int.Parse throw FormatException.
        return int.Parse(name.Substring(name.LastIndexOf(':') + 1));
    }

    /// <summary>
    /// 状態が変わるときだけ SetActive する
    /// </summary>
    public static void SetActiveEx(this GameObject obj, bool active)
    {
        // Compares activeSelf, not activeInHierarchy, so a child already marked active under an
        // inactive parent counts as unchanged.
        if (obj.activeSelf != active)
        {
            obj.SetActive(active);
        }
    }

    public static void SetLayer(this GameObject obj, string layer, bool recursive = false)
    {
        // With recursive false only obj changes; with true every descendant gets the same layer
        // too.
        setLayer(obj.transform, LayerMask.NameToLayer(layer), recursive);
    }

    /// <summary>
    /// 既にあればそれを、無ければ追加して返す
    /// </summary>
    public static T AddComponentSingle<T>(this GameObject obj) where T : Component
    {
        var component = obj.GetComponent<T>();
        // The != check uses Unity's overloaded operator; a ?? here would bypass it and could
        // return a destroyed component.
        return component != null ? component : obj.AddComponent<T>();
    }

    public static void Destroy(this GameObject obj)
    {
        // Unity destroys the object at the end of the current frame, so it can still be read until
        // then.
        UnityEngine.Object.Destroy(obj);
    }

    /// <summary>
    /// 破棄済みも null とみなす
    /// </summary>
    public static bool IsNull(this UnityEngine.Object obj)
    {
        // Being an extension method, this works on a plain null reference too, and Unity's == also
        // reports destroyed objects as null.
        return obj == null;
    }

    /// <summary>
    /// Returns default(T) (null for classes, 0 for int) when nothing matches, which cannot be told
    /// apart from a matching default element.
    /// </summary>
    public static T FirstOrDefaultFast<T>(this T[] array, Func<T, bool> predicate)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (predicate(array[i])) return array[i];
        }
        return default;
    }

    public static T FirstOrDefaultFast<T>(this IList<T> list, Func<T, bool> predicate)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (predicate(list[i])) return list[i];
        }
        return default;
    }

    /// <summary>
    /// As an extension it can be called on a null string and gives true instead of throwing.
    /// </summary>
    public static bool IsNullOrEmpty(this string s)
    {
        return string.IsNullOrEmpty(s);
    }

    /// <summary>
    /// Pre-order depth-first: for children A and B where B is named "X" and a grandchild under A is
    /// also named "X", the grandchild under A is returned.
    /// </summary>
    private static Transform findDescendant(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name) return child;
            var found = findDescendant(child, name);
            if (found != null) return found;
        }
        return null;
    }

    private static void setLayer(Transform t, int layer, bool recursive)
    {
        t.gameObject.layer = layer;
        if (!recursive) return;
        foreach (Transform child in t)
        {
            setLayer(child, layer, true);
        }
    }
}
