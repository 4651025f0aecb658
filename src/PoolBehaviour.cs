/*
 * used_ lists objects handed out and free_ stacks released ones for reuse. CreateOrReuse takes
 * from free_ or copies Template, then moves the object, activates it and records it in used_.
 * Release and ReleaseAll send objects back under the pool, inactive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Template の複製を使い回すプール。解放したオブジェクトは非アクティブにしてプールの下に戻す
/// </summary>
public class PoolBehaviour : MonoBehaviour
{
    /// <summary>
    /// 複製の元 (シーン上の非アクティブなオブジェクトかプレハブ)
    /// </summary>
    public GameObject Template;

    private readonly List<GameObject> used_ = new List<GameObject>();
    private readonly Stack<GameObject> free_ = new Stack<GameObject>();

    /// <summary>
    /// 空きがあれば再利用し、無ければ Template を複製する。parent が null ならプールの下に置く
    /// </summary>
    public GameObject CreateOrReuse(GameObject parent)
    {
        GameObject obj = null;
        // Unity's == reports destroyed objects as null, so pooled objects destroyed meanwhile are
        // popped and dropped.
        while (obj == null && free_.Count > 0)
        {
            obj = free_.Pop();
        }
        if (obj == null)
        {
            obj = Instantiate(Template);
        }

        // worldPositionStays false keeps the object's local position, rotation and scale under its
        // new parent.
        obj.transform.SetParent(parent != null ? parent.transform : transform, false);
        // 並び順はレイアウトに効くので、取り出した順に末尾へ
        obj.transform.SetAsLastSibling();
        obj.SetActive(true);
        used_.Add(obj);
        return obj;
    }

    public void Release(GameObject obj)
    {
        // Remove is false for objects not handed out, so a second release or a foreign object is
        // ignored.
        if (obj == null || !used_.Remove(obj))
        {
            return;
        }
        obj.SetActive(false);
        obj.transform.SetParent(transform, false);
        free_.Push(obj);
    }

    public void ReleaseAll()
    {
        // Copied to an array because Release removes entries from used_ during the loop.
        foreach (var obj in used_.ToArray())
        {
            Release(obj);
        }
        // 外から破棄されたものは捨てる
        used_.Clear();
    }
}
