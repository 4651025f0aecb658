// Stand-in for Scrmizu's InfiniteScrollRect, plain .NET, no engine: shows one item per data, no virtualisation.
using System.Collections.Generic;
using UnityEngine;

namespace Scrmizu
{
    /// <summary>An item of the list: it shows the data it is given and hides when not in use.</summary>
    public interface IInfiniteScrollItem
    {
        void UpdateItemData(object data);
        void Hide();
    }

    /// <summary>
    /// For each added data an item copied from itemBase (a template; keep it inactive) is placed
    /// under content (or this object) and given the data; cleared items are hidden and reused.
    /// </summary>
    public class InfiniteScrollRect : MonoBehaviour
    {
        public GameObject itemBase;
        public RectTransform content;

        List<IInfiniteScrollItem> items_;
        List<object> itemDatas_;

        public void AddItemData(object data)
        {
            items_ ??= new List<IInfiniteScrollItem>();
            itemDatas_ ??= new List<object>();
            int index = itemDatas_.Count;
            itemDatas_.Add(data);
            if (index == items_.Count)
            {
                var go = Instantiate(itemBase, content != null ? (Transform)content : transform);
                go.name = itemBase.name + ":" + index;
                items_.Add(go.GetComponent<IInfiniteScrollItem>());
            }
            var item = items_[index];
            ((Component)item).gameObject.SetActive(true);
            item.UpdateItemData(data);
        }

        public void ClearItemData()
        {
            if (itemDatas_ == null) return;
            for (int i = 0; i < itemDatas_.Count; i++) items_[i].Hide();
            itemDatas_.Clear();
        }
    }
}
