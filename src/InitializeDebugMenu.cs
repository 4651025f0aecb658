/*
 * Builds the boot-time debug menu with two entries, each bound by method name to an instance of
 * this class. One entry wipes persisted data and quits; the other hides the menu and turns it off
 * in the settings.
 */
using System.IO;
using UnityEngine;

public class InitializeDebugMenu
{
    public static void Init()
    {
        var root = new DebugMenu.Item();
        root.Children.Add(new DebugMenu.Item { Name = "初期化して起動", Action = nameof(StartWithInitialize) });
        root.Children.Add(new DebugMenu.Item { Name = "デバッグメニューの無効化", Action = nameof(DisableDebugMenu) });

        DebugMenu.Open(root, new InitializeDebugMenu(), true);
    }

    public void StartWithInitialize()
    {
        // Removes all persisted data before quitting, so the next launch starts empty.
        Directory.Delete(Application.persistentDataPath, recursive: true);

        Application.Quit();
    }

    public void DataClear()
    {
        Directory.Delete(Application.temporaryCachePath, recursive: true);

        Application.Quit();
    }

    public void DisableDebugMenu()
    {
        GameSetting.DebugMenuEnabled = false;
        MonoSingleton<DebugMenu>.Instance.gameObject.SetActive(false);
    }
}
