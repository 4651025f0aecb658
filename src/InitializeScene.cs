/*
 * Drives startup as a coroutine on an object that survives scene loads. It applies configuration,
 * shows the title selector and waits until it is unlocked, then downloads the initial pack and CFS
 * data. After that it switches the game file system, loads game data, loads and unloads the listed
 * scenes, and finally loads GameScene. The title selector's Locked flag is the handshake between
 * the two objects, and the static TitleSelectorEnabled flag lets that wait be skipped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitializeScene : MonoBehaviour
{
    public static bool TitleSelectorEnabled = true;
    
    public InitializeDownloadPanel DownloadPanel;
    public InitializeTitleSelector TitleSelector;

    IEnumerator Start()
    {
        // Kept alive across the scene load so the coroutine can finish; it is destroyed right
        // after GameScene is requested.
        DontDestroyOnLoad(gameObject);
        DependencyResolver.ResolveConfig();
        QuabetroSetting.Apply();

        if (!PrefsFormatter.Initialized)
        {
            // Waits one frame when prefs are not yet initialized.
            yield return 0;
        }

        // Until the tables are loaded the debug menu holds the boot entries (data reset, disable).
        InitializeDebugMenu.Init();

        if (TitleSelectorEnabled)
        {
            TitleSelector.Open();
            while (TitleSelector.Locked)
            {
                yield return null;
            }
        }
        else
        {
            TitleSelector.Unlock();
        }

        yield return DependencyResolver.ResolveConfigCoroutine();

        DownloadPanel.CfsProgressCallback = cfsProgressCallback;
        yield return DownloadPanel.DownloadInitialPack();
        yield return DownloadPanel.DownloadCfs();
        if (CommandLineParser.DownloadOnly)
        {
            // --download-only: the downloads were all that was asked for.
            Application.Quit();
            yield break;
        }

        Game.G.FileSystem = RogueFileSystem.Instance; // 初期データはネットにあるためここで切り替える

        Game.G.LoadAll();
        GameDebugMenuListener.Init();
        
        MonoSingleton<DebugMenu>.Instance.Show(GameSetting.DebugMenuEnabled);
        
        // Runs before the scene switch, so the listed scenes are loaded and gone again before
        // GameScene starts.
        yield return preloadAssets();
        SceneManager.LoadScene("GameScene");
        Destroy(gameObject);
    }

    /// <summary>
    /// Loads each listed scene additively, waits for it, then unloads it before moving to the next.
    /// </summary>
    IEnumerator preloadAssets()
    {
        string[] scenes =
        {
            "SampleStage",
        };

        foreach (var sceneName in scenes)
        {
            var param = new LoadSceneParameters(LoadSceneMode.Additive);
            yield return SceneManager.LoadSceneAsync(sceneName, param);

            var loadedScene = SceneManager.GetSceneByName(sceneName);
            // The unload is skipped if no valid scene is found under that name after loading.
            if (loadedScene.IsValid())
            {
                yield return SceneManager.UnloadSceneAsync(loadedScene);
            }
        }
    }

    void cfsProgressCallback(string type, int progress)
    {
        Debug.Log($"Downloading {type}: {progress}");
    }
}
