// Stand-in for the engine's own program (host): the builder of the "Initialize" scene.
using System;
using System.Reflection;
using CodeStage.AdvancedFPSCounter;
using Scrmizu;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// "Initialize": InitializeScene with its download panel, title selector and server selector; the debug canvas
    /// (DebugMenu, the Logger window, the FPS counter), which DebugMenu keeps across scenes; an EventSystem.
    /// </summary>
    static void buildInitialize()
    {
        var scene = new GameObject("InitializeScene").AddComponent<InitializeScene>();
        var canvas = ui(scene.gameObject, "Canvas", typeof(Canvas));
        scene.DownloadPanel = ui(canvas, "DownloadPanel", typeof(InitializeDownloadPanel)).GetComponent<InitializeDownloadPanel>();

        var title = ui(canvas, "TitleSelector").AddComponent<InitializeTitleSelector>();
        scene.TitleSelector = title;
        title.CommitHash = ui(title.gameObject, "CommitId", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        title.AutoStartToggle = ui(title.gameObject, "AutoStartToggle", typeof(Toggle)).GetComponent<Toggle>();
        button(title.gameObject, "StartButton", title.OnStartButtonClick);
        button(title.gameObject, "SelectServerButton", title.OnSelectServerButtonClick);

        // A sibling of the title, not a child: it must be awake (and hide itself) before the title opens it.
        var server = ui(canvas, "ServerSelector").AddComponent<InitializeServerSelector>();
        title.ServerSelector = server;
        server.ScrollList = server.gameObject.AddComponent<ScrollListBehaviour>();
        server.ScrollList.Owner = server.gameObject;
        server.ScrollList.ItemHeight = 40;
        server.ScrollList.ScrollRect = scrollView(server.gameObject);
        server.ItemPool = pool(server.gameObject, "ItemPool", "Item", item =>
        {
            item.AddComponent<Image>();
            listen(item, server, nameof(InitializeServerSelector.OnItemClick), item);
            ui(item, "Text", typeof(TextMeshProUGUI));
        });
        button(server.gameObject, "CloseButton", server.OnCloseButtonClick);

        buildDebugCanvas();

        var eventSystem = new GameObject("EventSystem", typeof(EventSystem), typeof(InputSystemUIInputModule));
        UnityEngine.Object.DontDestroyOnLoad(eventSystem);
    }

    static void buildDebugCanvas()
    {
        var root = new GameObject("DebugCanvas", typeof(RectTransform), typeof(Canvas));
        var menu = ui(root, "DebugMenu").AddComponent<DebugMenu>();
        menu.CanvasGroup = menu.gameObject.AddComponent<CanvasGroup>();
        menu.ShowButton = button(menu.gameObject, "ShowButton", menu.OnShowButtonClick);
        menu.MenuPanel = ui(menu.gameObject, "MenuPanel");
        menu.TitleText = ui(menu.MenuPanel, "TitleText", typeof(Text)).GetComponent<Text>();
        menu.BackButton = button(menu.MenuPanel, "BackButton", menu.OnBackButtonClick);
        button(menu.MenuPanel, "HideButton", menu.OnHideButtonClick);
        var scroll = scrollView(menu.MenuPanel);
        menu.Content = scroll.content.gameObject;
        menu.Scrollbar = ui(scroll.gameObject, "Scrollbar", typeof(Scrollbar)).GetComponent<Scrollbar>();

        menu.ButtonPool = pool(menu.MenuPanel, "ButtonPool", "Button", item =>
        {
            listen(item, menu, nameof(DebugMenu.OnButtonClick), item);
            ui(item, "Text", typeof(TextMeshProUGUI));
        });
        menu.SeparatorPool = pool(menu.MenuPanel, "SeparatorPool", "Separator", item => ui(item, "Text", typeof(Text)));
        menu.ValueBoxPool = pool(menu.MenuPanel, "ValueBoxPool", "ValueBox", item =>
        {
            ui(item, "TitleText", typeof(Text));
            listen(ui(item, "Value"), menu, nameof(DebugMenu.OnEndEditValue), item, typeof(InputField));
            // The arrow's id is the step: "Down:-1", "Up:1".
            foreach (var arrow in new[] { "Down:-1", "Up:1" })
            {
                var a = ui(item, arrow);
                listen(a, menu, nameof(DebugMenu.OnArrowClick), a);
            }
        });
        menu.SelectBoxPool = pool(menu.MenuPanel, "SelectBoxPool", "SelectBox", item =>
        {
            ui(item, "TitleText", typeof(Text));
            listen(ui(item, "ValueText", typeof(Text)), menu, nameof(DebugMenu.OnSelectBoxTextClick), item);
        });

        var logger = ui(root, "Logger").AddComponent<Logger>();
        var logScroll = ui(logger.gameObject, "Scroll View").AddComponent<InfiniteScrollRect>();
        logger.InfiniteScrollRect = logScroll;
        logScroll.content = ui(logScroll.gameObject, "Content").GetComponent<RectTransform>();
        var line = ui(logScroll.gameObject, "LoggerContent");
        line.SetActive(false);
        line.AddComponent<LoggerContent>().Content = ui(line, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        logScroll.itemBase = line;
        button(logger.gameObject, "ClearButton", logger.Clear);
        button(logger.gameObject, "CloseButton", logger.Toggle);

        ui(root, "AFPSCounter", typeof(AFPSCounter));
    }

    /// <summary>
    /// A UI child (RectTransform) with the given components.
    /// </summary>
    static GameObject ui(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name, typeof(RectTransform));
        foreach (var type in components) child.AddComponent(type);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static GameObject button(GameObject parent, string name, UnityAction onClick)
    {
        var go = ui(parent, name, typeof(Button));
        go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// "Scroll View" with a ScrollRect and its "Content".
    /// </summary>
    static ScrollRect scrollView(GameObject parent)
    {
        var scroll = ui(parent, "Scroll View").AddComponent<ScrollRect>();
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(600, 600);
        // Content hangs from the top edge and grows downwards, as a scroll list's does.
        var content = ui(scroll.gameObject, "Content").GetComponent<RectTransform>();
        content.anchorMin = new Vector2(0, 1);
        content.anchorMax = Vector2.one;
        content.pivot = new Vector2(0.5f, 1);
        content.sizeDelta = Vector2.zero;
        scroll.content = content;
        return scroll;
    }

    /// <summary>
    /// A PoolBehaviour with its Template: an inactive child made by fill.
    /// </summary>
    static PoolBehaviour pool(GameObject parent, string name, string template, Action<GameObject> fill)
    {
        var pool = ui(parent, name).AddComponent<PoolBehaviour>();
        pool.Template = ui(pool.gameObject, template);
        pool.Template.SetActive(false);
        fill(pool.Template);
        return pool;
    }

    /// <summary>
    /// A Button (or the given Selectable) on go whose event calls target's public method with argument.
    /// </summary>
    static void listen(GameObject go, Component target, string method, GameObject argument, Type control = null)
    {
        if (go.GetComponent<Selectable>() == null) go.AddComponent(control ?? typeof(Button));
        var call = go.AddComponent<PersistentCall>();
        call.Target = target;
        call.Method = method;
        call.Argument = argument;
    }
}

/// <summary>
/// A listener as the engine's inspector stores it (a persistent call, which Instantiate copies, unlike listeners
/// added in code): on Awake it makes this object's Button click or InputField end-edit call Target's public method
/// Method with Argument.
/// </summary>
public class PersistentCall : MonoBehaviour
{
    public Component Target;
    public string Method;
    public GameObject Argument;

    void Awake()
    {
        UnityAction call = () => Target.GetType().GetMethod(Method).Invoke(Target, BindingFlags.DoNotWrapExceptions, null, new object[] { Argument }, null);
        if (GetComponent<Button>() is { } button) button.onClick.AddListener(call);
        else if (GetComponent<InputField>() is { } field) field.onEndEdit.AddListener(_ => call());
    }
}
