/*
 * Shows a pooled scroll list of server choices fetched as a text file, with a default entry first,
 * and stores the chosen tag in prefs. Init starts the download and fills hostList_. The scroll
 * list then calls back to create, recycle and click items. A click updates currentTag_, redraws so
 * the red highlight moves, and saves. Tags are stored in prefs with a CfsTitle prefix that is
 * stripped again when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using RSG;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class InitializeServerSelector : MonoBehaviour, ScrollListBehaviour.IScrollListOwner
{
    public PoolBehaviour ItemPool;
    public ScrollListBehaviour ScrollList;

    private string currentTag_;

    void Awake()
    {
        this.transform.localPosition = Vector3.zero;
        this.gameObject.SetActive(false);
    }

    public void Init()
    {
        this.gameObject.SetActive(true);

        // The stored value has the form title-tag. Stripping the prefix makes it comparable with
        // the bare tags from the host list; for example, title "td" with stored "td-dev" gives
        // "dev".
        currentTag_ = PrefsFormatter.GetString("CfsTag.2", GameSetting.CfsTag)
            .Replace(GameSetting.CfsTitle + "-", "");

        RSG.PromiseEx.StartWWW(GameSetting.HostListUrl + "host_list_" + GameSetting.CfsTitle + ".txt")
            .WithScreenLock()
            .Done(www =>
            {
                if (www.error != null)
                {
                    // Thrown before Clear, so on a failed download the list keeps its previous
                    // entries.
                    throw new Exception("cant get host_list_" + GameSetting.CfsTitle + ".txt " + www.error);
                }

                hostList_.Clear();
                // The default entry has an empty tag, which OnItemClick saves as an empty string.
                hostList_.Add(new Item { Name = Game.Marker.D("(デフォルト)").Text, CfsTag = "" });

                // Each line is "name,tag"; blank lines and lines without a comma are skipped, and
                // a trailing carriage return is trimmed off.
                var lines = www.text.Split('\n').Select(s => s.Trim().Split(',')).Where(s => s.Length > 1);
                foreach (var line in lines)
                {
                    hostList_.Add(new Item { Name = line[0], CfsTag = line[1] });
                }

                ScrollList.SetItems(hostList_);
            });
    }

    #region IScrollListOwner

    public GameObject CreateItem(ScrollListBehaviour.ScrollItem item)
    {
        var g = ItemPool.CreateOrReuse(null);

        var data = (Item)item.Data;

        // Only entries whose tag equals currentTag_ are drawn red; with nothing stored, that is
        // the default entry.
        var isSelected = data.CfsTag == currentTag_;

        g.name = "Item:" + item.Index;
        g.FindByName<TextMeshProUGUI>("Text").text = data.Name;
        g.GetComponent<Image>().color = isSelected ? Color.red : Color.white;

        return g;
    }

    public void DeleteItem(ScrollListBehaviour.ScrollItem item)
    {
        ItemPool.Release(item.Obj);
    }

    public void OnItemClick(GameObject target)
    {
        // The object's id is read as an index into hostList_.
        var id = target.GetId();
        var data = hostList_[id];

        currentTag_ = data.CfsTag;
        ScrollList.RedrawAll();

        // An empty tag is stored as an empty string rather than as a bare title prefix.
        if (string.IsNullOrEmpty(data.CfsTag))
        {
            PrefsFormatter.SetString("CfsTag.2", "");
        }
        else
        {
            PrefsFormatter.SetString("CfsTag.2", GameSetting.CfsTitle + "-" + data.CfsTag);
        }

        // Flushed on each click, just as the title selector does after saving.
        PlayerSlot.Flush();
    }

    public void OnCloseButtonClick()
    {
        this.gameObject.SetActive(false);
    }

    #endregion

    public class Item
    {
        public string Name;
        public string CfsTag;
    }

    private List<Item> hostList_ = new List<Item>();
}
