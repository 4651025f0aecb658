/*
 * Builds an in-game debug menu as a stack of pages, each a list of buttons, numeric value boxes
 * and choice boxes taken from object pools. Callers pass a flat list of ViewItems, a tree of Item
 * nodes whose actions are public methods on a listener found by reflection, or slash-separated
 * paths parsed into MenuNodes. Each of these ends in the private open, which stacks the page and
 * redraws it. UI callbacks find the clicked item by its index, and Close pops back to the previous
 * page with its scroll and selection. Chosen titles are stored per page title in prefs, and Update
 * runs shortcut keys and keeps controller focus in view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Reflection;
using UnityEngine.InputSystem.UI;
using UnityEngine.InputSystem;
using RSG;
using TMPro;

public class DebugMenu : MonoSingleton<DebugMenu>
{
    /// <summary>
    /// Node of a menu tree: Action names a public method on the listener, Shortcut holds a KeyCode
    /// name such as F5 or Alpha3, and a non-empty Children list makes the node a submenu.
    /// </summary>
    public class Item
    {
        public string Name;
        public string Action;
        public string Shortcut;
        public List<Item> Children = new List<Item>();
    }

    /// <summary>
    /// Keys polled each frame in Update; a pressed key's enum name is compared with Item.Shortcut.
    /// </summary>
    public static KeyCode[] ShortcutKeys = {
        KeyCode.F1,
        KeyCode.F2,
        KeyCode.F3,
        KeyCode.F4,
        KeyCode.F5,
        KeyCode.F6,
        KeyCode.F7,
        KeyCode.F8,
        KeyCode.F9,
        KeyCode.F10,
        KeyCode.F11,
        KeyCode.F12,
        KeyCode.Alpha1,
        KeyCode.Alpha2,
        KeyCode.Alpha3,
        KeyCode.Alpha4,
        KeyCode.Alpha5,
        KeyCode.Alpha6,
        KeyCode.Alpha7,
        KeyCode.Alpha8,
        KeyCode.Alpha9,
        KeyCode.Alpha0
    };
    public static bool EnableShortcutKey = true;
    /// <summary>
    /// True when the menu was shown with a controller button; pages then select their first button,
    /// and Update nudges the content to follow focus.
    /// </summary>
    public static bool ByController = false;
    /// <summary>
    /// Most history entries kept per page title by HistoryInfo.Save.
    /// </summary>
    public static int HistoryNum = 10;

    public enum ItemType
    {
        Button,
        ValueBox,
        SelectBox,
    }

    /// <summary>
    /// State of one page on the stack.
    /// </summary>
    public class Option
    {
        /// <summary>
        /// Also the key under which this page's history is stored.
        /// </summary>
        public string Title;
        public List<ViewItem> Items;
        public int HistoryCount;

        /// <summary>
        /// Set by open to the scroll value and selection as they were just before this page covered
        /// the one beneath, so Close can restore that lower page from this popped one.
        /// </summary>
        public float Scrollvalue;

        public GameObject SelectedObject;

        public Option()
        {

        }

        public Option(string title, IEnumerable<ViewItem> items, int historyCount = 0)
        {
            Title = title;
            Items = items.ToList();
            HistoryCount = historyCount;
        }
    }

    /// <summary>
    /// Marked Serializable so JsonUtility writes it inside the History array.
    /// </summary>
    [Serializable]
    public class HistoryItem
    {
        public string Title;

        /// <summary>
        /// Seconds since the Unix epoch in UTC, used to rank entries.
        /// </summary>
        public int LastUpdate;
    }

    public class HistoryInfo
    {
        public HistoryItem[] History = new HistoryItem[0];
        /// <summary>
        /// Reads the history stored under "DebugMenu." plus the key; an empty value or JSON that
        /// fails to parse gives an empty history instead of an error.
        /// </summary>
        public static HistoryInfo Load(string key)
        {
            string jsonData = PrefsFormatter.GetString("DebugMenu." + key);
            if (string.IsNullOrEmpty(jsonData))
            {
                return new HistoryInfo();
            }
            else
            {
                try
                {
                    return JsonUtility.FromJson<HistoryInfo>(jsonData);
                }
                catch (Exception)
                {
                    return new HistoryInfo();
                }
            }
        }

        /// <summary>
        /// Example with HistoryNum 10 and 10 stored titles: a new title keeps the 9 newest by
        /// LastUpdate and is put in front, giving 10 again; a title already stored only gets its
        /// time refreshed and keeps its place.
        /// </summary>
        public static void Save(string key, string selectedTitle)
        {
            var info = Load(key);
            var time = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

            var found = info.History.FirstOrDefault(i => i.Title == selectedTitle);
            if(found != null)
            {
                found.LastUpdate = time;
            }
            else 
            {
                info.History = info.History.OrderByDescending(i => i.LastUpdate).Take(DebugMenu.HistoryNum - 1).ToArray();
                info.History = new HistoryItem[] { new HistoryItem() { Title = selectedTitle, LastUpdate = time } }.Concat(info.History).ToArray();
            }

            var jsonData = JsonUtility.ToJson(info);
            PrefsFormatter.SetString("DebugMenu." + key, jsonData);
            PlayerSlot.Flush();
        }

        public static void Clear(string key)
        {
            // An empty string is what Load treats as having no history.
            PrefsFormatter.SetString("DebugMenu." + key, string.Empty);
        }
    }

    public GameObject ShowButton;
    public GameObject MenuPanel;
    public GameObject BackButton;
    public Text TitleText;
    public GameObject Content;
    public PoolBehaviour ButtonPool;
    public PoolBehaviour SeparatorPool;
    public PoolBehaviour ValueBoxPool;
    public PoolBehaviour SelectBoxPool;
    public Button LastFocusButton;
    public Scrollbar Scrollbar;
    /// <summary>
    /// Pages opened so far; the top one is shown, and Back appears only while more than one is
    /// stacked.
    /// </summary>
    Stack<Option> menuStack_ = new Stack<Option>();

    Option option_;

    public CanvasGroup CanvasGroup;

    /// <summary>
    /// One row of a page; Index is its position in the page, set by open and used by the UI
    /// callbacks to find it again, while Value, Min and Max serve value boxes and StringValue with
    /// StringChoices serve select boxes.
    /// </summary>
    public class ViewItem
    {
        public int Index;

        public string Title;

        public ItemType Type = ItemType.Button;

        public Action<ViewItem> OnClick;

        public bool KeepOpen;

        public bool Silent;

        public int Value;

        public int Max;

        public int Min;

        public string StringValue;

        public string[] StringChoices;

        public ViewItem()
        {

        }

        public ViewItem(string title, Action<ViewItem> onClick, bool keepOpen = false, bool silent = false)
        {
            Title = title;
            OnClick = onClick;
            KeepOpen = keepOpen;
            Silent = silent;
        }

        public static ViewItem Button(string title, Action<ViewItem> onClick, bool keepOpen = false)
        {
            return new ViewItem()
            {
                Title = title,
                OnClick = onClick,
                KeepOpen = keepOpen,
            };
        }

        /// <summary>
        /// Value boxes call OnClick after every change, passing the item with its clamped Value.
        /// </summary>
        public static ViewItem ValueBox(string title, int val, int min, int max, Action<ViewItem> onClick)
        {
            return new ViewItem()
            {
                Type = ItemType.ValueBox,
                Title = title,
                OnClick = onClick,
                KeepOpen = true,
                Value = val,
                Min = min,
                Max = max
            };
        }
        
        public static ViewItem SelectBox(string title, string val, string[] choices, Action<ViewItem> onClick)
        {
            return new ViewItem()
            {
                Type = ItemType.SelectBox,
                Title = title,
                OnClick = onClick,
                KeepOpen = true,
                StringValue = val,
                StringChoices = choices
            };
        }
    }
    ///////////////////////////////////////////////////////////////////////////////////////////////
    
    /// <summary>
    /// デバッグメニューの表示/非表示
    /// </summary>
    /// <param name="enabled"></param>
    public void Show(bool enabled)
     {
        gameObject.SetActive(enabled);
    }


    /// <summary>
    /// キャンバスの表示/非表示
    /// </summary>
    /// <remarks>
    /// 情報欄の右の方とか見たいときに使う
    /// </remarks>
    public void ShowToggle() {
        // Only an alpha of exactly 1 counts as shown; any other alpha is set back to 1.
        var isShow = (CanvasGroup.alpha == 1.0f);
        CanvasGroup.alpha = isShow ? 0 : 1;
    }

    /// <summary>
    /// Opens a page; with back set, opt is the page already on top of the stack and is redrawn
    /// without being pushed again.
    /// </summary>
    void open(Option opt, bool back = false)
    {
        if (!back)
        {
            menuStack_.Push(opt);
        }
        else
        {
            menuStack_.Peek().Scrollvalue = Scrollbar.value;
        }
        option_ = opt;
        // Before the scrollbar is reset, its value and the current selection still belong to the
        // page being left, so they are kept on the new page for Close to restore.
        option_.Scrollvalue = Scrollbar.value;

        // A new page starts scrolled to the top, which is a scrollbar value of 1.
        Scrollbar.value = back ? opt.Scrollvalue : 1;
        option_.SelectedObject = EventSystem.current?.currentSelectedGameObject;

        TitleText.text = opt.Title;

        // Indices must be set before redraw, which names rows by them, and the click handlers look
        // items up by them.
        for (int i = 0; i < option_.Items.Count; i++)
        {
            option_.Items[i].Index = i;
        }

        redraw();
    }

    void redraw()
    {
        // Every row goes back to its pool first, so reused rows can carry state from an earlier
        // page.
        ButtonPool.ReleaseAll();
        SeparatorPool.ReleaseAll();
        ValueBoxPool.ReleaseAll();
        SelectBoxPool.ReleaseAll();

        if (menuStack_.Count > 1)
        {
            BackButton.SetActive(true);
        }
        else
        {
            BackButton.SetActive(false);
        }

        bool first = true;
        // HistoryCount only switches this section on; its rows are the page's items whose titles
        // are in stored history, in page order, and they are drawn as buttons whatever the item's
        // type.
        if (option_.HistoryCount > 0)
        {

            var info = HistoryInfo.Load(option_.Title);

            var headerSeparator = SeparatorPool.CreateOrReuse(Content);
            headerSeparator.FindByName<Text>("Text").text = Game.Marker.D("ヒストリー").Text;

            foreach (var item in option_.Items)
            {
                if (info.History.Any(h => h.Title == item.Title))
                {
                    // A history row carries the same Index as the item's own row below, so
                    // clicking either runs the same item.
                    var m = ButtonPool.CreateOrReuse(Content);
                    m.name = "Button:" + item.Index;
                    var label = m.FindByName<TextMeshProUGUI>("Text");
                    label.text = item.Title;
                    label.color = new Color(0.0f, 0.0f, 0.3f);

                    // Only the first button built on the page, whether a history row or not, takes
                    // controller focus.
                    if (first)
                    {
                        first = false;
                        if (DebugMenu.ByController)
                        {
                            LastFocusButton = m.GetComponent<Button>();
                            LastFocusButton.Select();
                        }
                    }
                }
            }

            var itemSeparator = SeparatorPool.CreateOrReuse(Content);
            itemSeparator.FindByName<Text>("Text").text = Game.Marker.D("メニュー").Text;
        }

        foreach (var item in option_.Items)
        {
            switch (item.Type)
            {
                case ItemType.Button:
                    var m = ButtonPool.CreateOrReuse(Content);
                    m.name = "Button:" + item.Index;
                    m.FindByName<TextMeshProUGUI>("Text").text = item.Title;
                    // A pooled button may have been a history row, so the template's colour is set back.
                    m.FindByName<TextMeshProUGUI>("Text").color = ButtonPool.Template.FindByName<TextMeshProUGUI>("Text").color;
                    if (first)
                    {
                        first = false;
                        if (DebugMenu.ByController)
                        {
                            LastFocusButton = m.GetComponent<Button>();
                            LastFocusButton.Select();
                        }
                    }
                    break;

                // Value and select boxes show the item's current values; their arrows, edits and
                // taps go to the handlers below.
                case ItemType.ValueBox:
                    {
                        var v = ValueBoxPool.CreateOrReuse(Content);
                        v.name = "ValueBox:" + item.Index;
                        v.FindByName<Text>("TitleText").text = item.Title;
                        v.FindByName<InputField>("Value").text = item.Value.ToString();
                    }
                    break;

                case ItemType.SelectBox:
                    {
                        var v = SelectBoxPool.CreateOrReuse(Content);
                        v.name = "SelectBox:" + item.Index;
                        v.FindByName<Text>("TitleText").text = item.Title;
                        v.FindByName<Text>("ValueText").text = item.StringValue;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Finds the item by the clicked row's id, which must match the Index that open gave it, and
    /// saves history under the page title before OnClick runs.
    /// </summary>
    public void OnButtonClick(GameObject target)
    {
        var index = target.GetId();
        var item = option_.Items[index];

        if (option_.HistoryCount > 0)
        {
            HistoryInfo.Save(option_.Title, item.Title);
        }
        item.OnClick(item);
        
        // In mouse or touch mode the selection is cleared so the clicked button does not stay
        // selected; in controller mode focus stays for navigation.
        if (!DebugMenu.ByController)
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
    }

    /// <summary>
    /// The row is the arrow's parent, and the arrow's own id is added as the step. Example: Value
    /// 9, Min 0, Max 10 and step 2 give 11, which is clamped to 10 and written to the field before
    /// OnClick.
    /// </summary>
    public void OnArrowClick(GameObject target)
    {
        var index = target.transform.parent.gameObject.GetId();
        var item = option_.Items[index];

        if (item.Type != ItemType.ValueBox)
        {
            throw new Exception("invalid ItemType");
        }

        int sign = target.GetId();

        item.Value = Mathf.Clamp(item.Value + sign, item.Min, item.Max);
        target.transform.parent.gameObject.FindByName<InputField>("Value").text = item.Value.ToString();
        item.OnClick(item);
    }

    /// <summary>
    /// Text that does not parse as an int leaves Value unchanged, and the result is then clamped
    /// and written back. Example with Min 0, Max 10 and old Value 4: "25" gives 10, and "abc" keeps
    /// 4.
    /// </summary>
    public void OnEndEditValue(GameObject target)
    {
        var index = target.GetId();
        var item = option_.Items[index];
        if (item.Type != ItemType.ValueBox)
        {
            throw new Exception("invalid ItemType");
        }

        var field = target.FindByName<InputField>("Value");
        int val = 0;
        if (int.TryParse(field.text, out val))
        {
            item.Value = val;
        }
        item.Value = Mathf.Clamp(item.Value, item.Min, item.Max);
        field.text = item.Value.ToString();
        item.OnClick(item);
    }

    /// <summary>
    /// Opens a choice page listing StringChoices; the picked index sets Value and StringValue,
    /// updates the label and calls OnClick.
    /// </summary>
    public void OnSelectBoxTextClick(GameObject target)
    {
        var index = target.GetId();
        var item = option_.Items[index];
        if (item.Type != ItemType.SelectBox)
        {
            throw new Exception("invalid ItemType");
        }

        DebugMenu.OpenAndSelect(item.Title, item.StringChoices).Then((n) => {
            item.Value = n;
            item.StringValue = item.StringChoices[n];
            target.FindByName<Text>("ValueText").text = item.StringValue;
            item.OnClick(item);
        });

    }

    /// <summary>
    /// Mouse or touch entry point; ByController decides whether pages move focus to their first
    /// button.
    /// </summary>
    public void OnShowButtonClick()
    {
        if (!GameSetting.DebugMenuEnabled)
        {
            return;
        }
        ByController = false;
        show();
    }

    public void OnShowButtonClickByButton()
    {
        if (!GameSetting.DebugMenuEnabled)
        {
            return;
        }
        ByController = true;
        show();
    }

    /// <summary>
    /// Controller mode needs a row named Button:0 under the content, which redraw makes only when
    /// the first item is a button or has a history row.
    /// </summary>
    void show()
    {
        MenuPanel.SetActive(true);

        if (ByController)
        {
            LastFocusButton = MenuPanel.transform.Find("Scroll View/Content/Button:0").gameObject.GetComponent<Button>();
            LastFocusButton.Select();
        }
        ShowButton.SetActive(false);
    }

    public void OnHideButtonClick()
    {
        Hide();
    }

    public void Hide()
    {
        MenuPanel.SetActive(false);
        ShowButton.SetActive(true);
    }

    public void OnBackButtonClick()
    {
        Close();
    }

    protected override void Awake()
    {
        // DontDestroyOnLoad applies to root objects, so the whole hierarchy root is kept across
        // scene loads.
        DontDestroyOnLoad(gameObject.transform.root.gameObject);
        base.Awake();
    }

    /// <summary>
    /// Starts with this object active and the panel hidden, leaving only the show button.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitUntil(() => gameObject != null);
        gameObject.SetActive(true);
        MenuPanel.SetActive(false);
    }

    public void OnDebugMenuClick(string name)
    {
        Debug.Log(name);
    }

    /// <summary>
    /// Opens a flat page; unlike the Option constructor, this overload turns history on by default.
    /// </summary>
    public static void Open(string title, IEnumerable<ViewItem> items, int historyCount = 3)
    {
        MonoSingleton<DebugMenu>.Instance.open(new Option()
        {
            Title = title,
            Items = items.ToList(),
            HistoryCount = historyCount,
        });
    }

    Item debugMenu_;
    object listener_;

    /// <summary>
    /// With clear, earlier pages are dropped, so the tree becomes the only page and no Back button
    /// shows.
    /// </summary>
    public static void Open(Item menu, object listener, bool clear = false)
    {
        if (clear)
        {
            MonoSingleton<DebugMenu>.Instance.menuStack_.Clear();
        }
        MonoSingleton<DebugMenu>.Instance.open(menu, listener);
    }

    public void CloseAll()
    {
        while (menuStack_.Count > 0)
        {
            Close(menuStack_.Count - 1);
        }
        OnHideButtonClick();
    }

    /// <summary>
    /// The popped page holds the scroll and selection recorded when it opened over the page
    /// beneath, and these are put back on that page once the scrollbar is active. If the stack was
    /// already empty the panel is hidden; popping the last page leaves the panel as it is.
    /// </summary>
    public void Close(int num = 1)
    {
        if (menuStack_.Count > 0)
        {
            float scrollValue = menuStack_.Peek().Scrollvalue;
            var selectedObject = menuStack_.Peek().SelectedObject;
            menuStack_.Pop();
            if (menuStack_.Count > 0)
            {
                open(menuStack_.Peek(), true);
                StartCoroutine(RestoreScrollView(scrollValue, selectedObject));
            }
        }
        else
        {
            OnHideButtonClick();
        }
    }

    /// <summary>
    /// Waits until the scrollbar is active and enabled, because the page may not be showing yet,
    /// then sets the value and, if one was recorded, the selection.
    /// </summary>
    private IEnumerator RestoreScrollView(float value, GameObject selectedObject)
    {
        yield return new WaitUntil(() => Scrollbar.isActiveAndEnabled);
        Scrollbar.value = value;
        if (selectedObject == null) yield break;
        EventSystem.current.SetSelectedGameObject(selectedObject);
    }


    /// <summary>
    /// Shows the choices as a page and resolves with the picked choice's index. More than 10
    /// choices turn history on, so 12 choices get a history section and 5 do not.
    /// </summary>
    public static IPromise<int> OpenAndSelect(string title, IEnumerable<string> items)
    {
        var deferred = new Promise<int>();

        var viewItems = items.Select(item => new ViewItem()
        {
            Title = item,
            OnClick = (i) =>
            {
                deferred.Resolve(i.Index);
                // The choice page closes once a choice is made, back to the page that asked.
                MonoSingleton<DebugMenu>.Instance.Close();
            }
        });

        Open(title, viewItems, items.Count() > 10 ? 3 : 0);
        return deferred;
    }

    /// <summary>
    /// Depth-first, pre-order walk that yields the given node first, then each subtree in child
    /// order.
    /// </summary>
    static IEnumerable<Item> flattenDebugMenuInfo(Item menu)
    {
        yield return menu;
        foreach (Item child in menu.Children)
        {
            foreach (var grandChild in flattenDebugMenuInfo(child))
            {
                yield return grandChild;
            }
        }
    }

    /// <summary>
    /// Example: Name "Reset" with Shortcut "Alpha3" becomes "Reset[3]", and with "F5" it becomes
    /// "Reset[F5]".
    /// </summary>
    string makeMenuName(Item menu, object listener)
    {
        string name = menu.Name;
        if (!string.IsNullOrEmpty(menu.Shortcut))
        {
            name += "[" + menu.Shortcut.Replace("Alpha", "") + "]";
        }
        if (!string.IsNullOrEmpty(menu.Action))
        {
            Type type = listener?.GetType();
            MethodInfo mi = type?.GetMethod(menu.Action);
            // Actions with no listener or no matching public method on it are marked as not
            // implemented.
            if (mi == null)
            {
                name += Game.Marker.D("(未実装)").Text;
            }
        }
        return name;
    }

    /// <summary>
    /// Builds a page for a tree node; root is the tree's top node and is remembered with the
    /// listener for shortcut keys, and its Name is the history key for every page of the tree.
    /// </summary>
    void open(Item node, object listener, Item root = null)
    {
        if (root == null)
        {
            root = node;
            debugMenu_ = node;
            listener_ = listener;
        }

        var items = new List<ViewItem>();

        // Only the top page lists history, as buttons followed by a "----" row that does nothing.
        if (node == root)
        {
            //履歴を一番上へ
            var info = HistoryInfo.Load(node.Name);
            foreach (var entry in info.History)
            {
                items.Add(ViewItem.Button(entry.Title, (item) =>
                {
                    // A history button runs every node in the tree that has that name and an
                    // action. The listener method is invoked with an empty argument array, so it
                    // must take no parameters.
                    foreach (var menu in flattenDebugMenuInfo(node))
                    {
                        if (menu.Name == item.Title && !string.IsNullOrEmpty(menu.Action))
                        {
                            Debug.Log(menu.Action);
                            if (listener != null)
                            {
                                Type type = listener.GetType();
                                MethodInfo mi = type.GetMethod(menu.Action);
                                if (mi != null)
                                {
                                    HistoryInfo.Save(root.Name, menu.Name);
                                    mi.Invoke(listener, new Type[]{ });
                                    disableStartTime = Time.time;
                                }
                            }
                        }
                    }
                }));
            }

            items.Add(ViewItem.Button("----", (_) => { }));
        }
        // Nodes with children open a subpage under the same root and listener; leaves record
        // history and then invoke their action, but only if the listener has a public method of
        // that name.
        foreach (var item in node.Children)
        {
            var menu = item;

            items.Add(ViewItem.Button(makeMenuName(menu, listener),
                (_) =>
                {
                    if (menu.Children.Count > 0)
                    {
                        open(menu, listener, root);
                    }
                    else
                    {
                        if (listener != null && !string.IsNullOrEmpty(menu.Action))
                        {
                            Type type = listener.GetType();
                            MethodInfo mi = type.GetMethod(menu.Action);
                            if (mi != null)
                            {
                                HistoryInfo.Save(root.Name, menu.Name);
                                mi.Invoke(listener, new Type[]{ });
                            }
                        }
                    }
                },
                true
            ));
        }

        // History count 0 turns off redraw's own history section, since this page builds its
        // history rows itself.
        Open(node.Name, items, 0);
    }

    /// <summary>
    /// Each string is a slash-separated path, and the callback receives the position in menus of
    /// the leaf picked.
    /// </summary>
    public static void OpenTree(Game.TextMarker title, IList<string> menus, Action<int> callback)
    {
        showTree(MenuNode.Parse(title.Text, menus), callback);
    }

    /// <summary>
    /// Folders open a subpage; leaves call the callback, and nothing here closes a page.
    /// </summary>
    static void showTree(MenuNode node, Action<int> callback) {
        var items = new List<ViewItem>();
        foreach (var item in node.Children) {
            var menu = item;
            items.Add(ViewItem.Button(menu.Name, (_) => {
                if (!menu.IsLeaf) {
                    showTree(menu, callback);
                } else {
                    callback(menu.Index);
                    return;
                }
            }, true));
        }
        Open(node.Name, items, 0);
    }
        
    /// <summary>
    /// Tree built from path strings; a node whose Children is null is a leaf.
    /// </summary>
    public class MenuNode
    {
        public int Index;
        public string Name;
        public List<MenuNode> Children;

        public bool IsLeaf
        {
            get
            {
                return Children == null;
            }
        }
        
        /// <summary>
        /// Example: "A/B", "A/C", "D" give folder A with leaves B (Index 0) and C (Index 1), plus
        /// leaf D (Index 2). A folder keeps the index of the first path that made it. The same path
        /// twice gives two leaves, and leaf "A" followed by "A/B" gives a separate folder A.
        /// </summary>
        public static MenuNode Parse(string title, IList<string> menus)
        {
            MenuNode root = new MenuNode { Name = title, Children = new List<MenuNode>() };
            int i = 0;
            foreach (string item in menus) {
                string[] split = item.Split('/');
                var parent = root;
                int j = 0;
                foreach (var name in split)
                {
                    var isLast = j == split.Length - 1;

                    // Only a folder is shared; a leaf of the same name stays a separate node.
                    var found = parent.Children.Find(c => c.Name == name && !c.IsLeaf);
                    if (found == null)
                    {
                        if (isLast)
                        {
                            parent.Children.Add(new MenuNode
                            {
                                Name = name,
                                Index = i
                            });
                        }
                        else
                        {
                            var c = new MenuNode
                            {
                                Name = name,
                                Index = i,
                                Children = new List<MenuNode>()
                            };
                            parent.Children.Add(c);
                            parent = c;
                        }
                    } else {
                        if (isLast) {
                            parent.Children.Add(new MenuNode
                            {
                                Name = name,
                                Index = i
                            });
                        }else 
                        {
                            parent = found;
                        }
                    }
                    j++;
                }
                i++;
            }

            return root;
        }
    }
    
    float disableStartTime = 0f;

    public void Update()
    {
        // Nothing runs while debug menus are disabled in settings.
        if (!GameSetting.DebugMenuEnabled)
        {
            return;
        }

        // Shortcuts work once a tree has been opened, whether or not the panel is showing, and
        // every node naming the pressed key runs.
        if (EnableShortcutKey && debugMenu_ != null)
        {
            foreach (var key in ShortcutKeys)
            {
                if (Input.GetKeyDown(key))
                {
                    var keyName = key.ToString();

                    foreach (var menu in flattenDebugMenuInfo(debugMenu_))
                    {
                        if (menu.Shortcut == keyName)
                        {
                            Debug.LogFormat(Game.Marker.D("ショートカット実行 {0}").Text, menu.Name);
                            Type type = listener_?.GetType();
                            MethodInfo mi = type?.GetMethod(menu.Action);
                            if (mi != null)
                            {
                                mi.Invoke(listener_, new Type[] {});
                            }
                        }
                    }
                }
            }
        }

        // In controller mode the content moves one step when focus changes: if the button's y plus
        // the content's y is above 300, the content moves down 50; below -300, it moves up 50.
        // Example: a button at -330 with the content at 0 moves the content to 50.
        if (MenuPanel.gameObject.activeInHierarchy && EventSystem.current && EventSystem.current.currentSelectedGameObject)
        {
            if (ByController)
            {
                if (LastFocusButton != EventSystem.current.currentSelectedGameObject.GetComponent<Button>())
                {
                    LastFocusButton = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();
                    if (LastFocusButton != null)
                    {
                        var currentScrollY = LastFocusButton.transform.localPosition.y + LastFocusButton.transform.parent.localPosition.y;

                        if (currentScrollY > 300)
                        {
                            LastFocusButton.transform.parent.localPosition = new Vector3(LastFocusButton.transform.parent.localPosition.x, LastFocusButton.transform.parent.localPosition.y - 50);
                        }
                        else if (currentScrollY < -300)
                        {
                            LastFocusButton.transform.parent.localPosition = new Vector3(LastFocusButton.transform.parent.localPosition.x, LastFocusButton.transform.parent.localPosition.y + 50);
                        }

                    }
                }
            }
        }
    }
}
