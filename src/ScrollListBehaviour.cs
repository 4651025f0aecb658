/*
 * Shows a long list in a ScrollRect by creating objects only for rows near the view. SetItems
 * stores data entries with their order as Index, which fixes each item's row and column. Every
 * Update, redraw asks the owner to create objects for items inside the visible band widened by
 * ItemExtent and to delete those outside it, then resize fits the content height to all rows. The
 * Owner object must carry an IScrollListOwner component, which creates and destroys the item
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UnityEngine.UI.ScrollRectとScrollbarを制御
/// 慣性移動は正常動作するとして処理していない
/// Item数が増えてくると、処理が重くなる
/// </summary>
public class ScrollListBehaviour : MonoBehaviour
{
    public GameObject Owner;                // Create/DeleteItem関数を実装している親
    public ScrollRect ScrollRect;           // UnityEngine.UI.ScrollRect
    public GameObject EmptyText;

    public int MarginTop = 0;              // Content内の上端から、最初のアイテムまでのスペース
    public int MarginBottom = 0;           // Content内の下端から、最後のアイテムまでのスペース
    public int MarginLeft = 0;             // Content内の左端から、最初のアイテムまでのスペース(カラム0)
    public int MarginRight = 0;            // Content内の右端から、最後のアイテムまでのスペース(カラム-1)
    public int Margin = 0;                 // アイテム間のマージン
    public int ItemHeight = 200;
    /// <summary>
    /// Pixels added above and below the visible band before deciding which rows get objects.
    /// </summary>
    public int ItemExtent = 0;             // スクロールエリアがItemHeightの何分の1大きく切り替わるか
    /// <summary>
    /// Divisor for row and line counts, so it must be at least 1.
    /// </summary>
    public int ColumnNum = 1;              // カラム数
    public int ItemWidth = 200;            // カラムを使う場合の幅
    public int ColumnMargin = 0;           // カラムを使う場合のカラム間のマージン
    
    public IList<ScrollItem> Items => items_;
   
    public List<ScrollItem> items_ = new();   // Itemリスト
    IScrollListOwner listOwner_;              // 親
    /// <summary>
    /// Lets resize skip writing sizeDelta while the computed height is unchanged.
    /// </summary>
    float cachedContentHeight_ = 0.0f;        // 以前のContent高さ

    // UnityEngine.UI.ScrollRectの親
    public interface IScrollListOwner
    {
        GameObject CreateItem(ScrollItem item);     // CloneしたItemにDataを設定し、返す
        void DeleteItem(ScrollItem item);           // 削除する
    }

    // 表示アイテム
    public class ScrollItem
    {
        public int Index;      // アイテムが追加された順番
        public object Data;    // アイテムデータ
        public GameObject Obj; // Scroll内に直接Cloneして配置される
    }

    // Awake.
    public void Awake()
    {
        if (Owner != null)
            listOwner_ = Owner.GetComponent<IScrollListOwner>();
    }

    // 毎フレームの更新
    public void Update()
    {
        redraw();   // Content内アイテムの更新
        resize();   // Content高さの更新
    }

    // UIが再表示された.
    public void RedrawAll()
    {
        // Rebuilds at once instead of waiting for the next Update.
        clearAllItems();
        redraw();
        resize();
    }

    // アイテムをリストに登録する.
    public void SetItems(IEnumerable<object> items)
    {
        // Old objects are released first; otherwise they would stay in the content with no item
        // pointing at them. New objects appear on the next redraw.
        clearAllItems();

        int index = 0;
        items_.Clear();
        foreach (var i in items)
            items_.Add(new ScrollItem() { Index = index++, Data = i });
    }

    // Indexに対応するItemPositionを返す
    public Vector2 GetItemPosition(int index)
    {
        // 行
        int row = index / ColumnNum;
        // Example: MarginTop 10, Margin 5, ItemHeight 200, ColumnNum 2, index 3 gives row 1, y =
        // -10 - 205 - 100 = -315; with MarginLeft 0, ItemWidth 200, ColumnMargin 10, column 1
        // gives x = 210 + 100 = 310.
        int y = -MarginTop - row * (Margin + ItemHeight) - ItemHeight / 2;

        // アイテムの左右位置を確定する
        float x;
        // With one column, redraw anchors items at the top center, so x is an offset from the
        // middle.
        if (ColumnNum <= 1)
        {
            // カラム表記でない場合
            x = MarginLeft;
        }
        else
        {
            // カラム表示の場合
            int column = index % ColumnNum;
            x = MarginLeft + (column * (ColumnMargin + ItemWidth)) + ItemWidth / 2;
        }
        return new(x, y);
    }

    // ScrollRect内のアイテムを調整する
    void redraw()
    {
        // Scroll領域の変更を確認する
        RectTransform scrollRect = ScrollRect.GetComponent<RectTransform>();
        Rect rect = scrollRect.rect;

        // 使うリストに必要な範囲
        float listRangeMinY = ScrollRect.content.offsetMax.y - ItemExtent;
        // Example: offsetMax.y 500, view height 400, ItemExtent 100, MarginTop 0, Margin +
        // ItemHeight 200 give rows 2 to 5; with two columns indices 4 to 9 get objects.
        float listRangeMaxY = ScrollRect.content.offsetMax.y + rect.height + ItemExtent;

        int minRow = Mathf.FloorToInt(1.0f * (listRangeMinY - MarginTop) / (Margin + ItemHeight));
        int maxRow = Mathf.CeilToInt(1.0f * (listRangeMaxY - MarginTop) / (Margin + ItemHeight)); ;
        int minIndex = minRow * ColumnNum;
        int maxIndex = maxRow * ColumnNum;
        foreach (var item in items_)
        {
            // An object is positioned only when created and kept while its item stays in range.
            if (item.Index >= minIndex && item.Index < maxIndex)
            {
                // 表示されるはずのアイテム
                if (item.Obj == null)
                {
                    // キャッシュが無いため、作成する
                    item.Obj = listOwner_.CreateItem(item);
                    // false keeps the object's local layout values instead of preserving its world
                    // position.
                    item.Obj.transform.SetParent(ScrollRect.content.transform, false);
                    RectTransform itemRect = item.Obj.GetComponent<RectTransform>();

                    // 行の決定
                    int row = item.Index / ColumnNum;
                    int y = -MarginTop - row * (Margin + ItemHeight) - ItemHeight / 2;

                    // アイテムの左右位置を確定する
                    float x = 0;
                    if (ColumnNum <= 1)
                    {
                        // カラム表記でない場合
                        itemRect.anchorMax = new Vector2(0.5f, 1);
                        itemRect.anchorMin = new Vector2(0.5f, 1);
                        x = MarginLeft;
                    }
                    else
                    {
                        // カラム表示の場合
                        int column = item.Index % ColumnNum;
                        itemRect.anchorMax = new Vector2(0, 1f);
                        itemRect.anchorMin = new Vector2(0, 1f);
                        x = MarginLeft + (column * (ColumnMargin + ItemWidth)) + ItemWidth/2;
                    }

                    itemRect.anchoredPosition = new Vector2(x, y);
                    item.Obj.SetActive(true);
                }
            }
            else
            {
                // 表示されないはずのアイテム
                if(item.Obj!=null)
                {
                    // Itemを開放する
                    listOwner_.DeleteItem(item);
                    // Cleared so the item is created again if it scrolls back into range.
                    item.Obj = null;
                }
            }
        }

        // The empty message shows only when no items are stored at all.
        if (EmptyText != null)
            EmptyText.SetActive(items_.Count <= 0);
    }

    // ScrollRectのSize(Height)を、Contentが入るSizeにする.
    void resize()
    {
        // Scroll領域の変更を確認する
        RectTransform scrollRect = ScrollRect.GetComponent<RectTransform>();
        Rect rect = scrollRect.rect;

        // 全Cloneサイズ
        int lineNum = Mathf.CeilToInt(1.0f * items_.Count / ColumnNum);
        // Example: 5 items in 2 columns make 3 lines; MarginTop 10, MarginBottom 10, ItemHeight
        // 200, Margin 5 give 20 + 615 - 5 = 630, the last gap being dropped.
        float height = MarginTop + MarginBottom + lineNum * (ItemHeight + Margin) - Margin;

        // 可視領域よりも小さくしない
        if (height < rect.height)
            height = rect.height;

        // 前回サイズから更新があるか.
        if (cachedContentHeight_ == height)
            return; // 変更ない

        // Content変更するので、キャッシュする
        cachedContentHeight_ = height;

        // ScrollRect内に表示されているCloneアイテムの座標を調整
        ScrollRect.content.sizeDelta = new Vector2(ScrollRect.content.sizeDelta.x, height);
    }

    // ScrollList内が持っているアイテムを全部削除する
    public void clearAllItems()
    {
        // Releases objects only; items_ keeps its data, so the next redraw recreates the visible
        // ones.
        foreach (var item in items_)
        {
            if (item.Obj != null)
            {
                // Itemを開放する
                listOwner_.DeleteItem(item);
                item.Obj = null;
            }
        }
    }
}
