using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using Cfs;
using JetBrains.Annotations;
using UnityEngine.Serialization;
using FileInfo = ResourceCache.FileInfo;
#if UNITY_STANDALONE_WIN && !UNITY_EDITOR
using System.Runtime.InteropServices;
#endif

public static class DependencyResolver
{
    public static string CfsFixedFile => GameSetting.CfsTitle + "-cfs-fixed.txt";

    public static void ResolveConfig()
    {
        getCommitId();
        CommandLineParser.Parse();
        if (CommandLineParser.WindowPos != -1)
        {
            Screen.SetResolution(360, 540, false);
        }

        CommandLineParser.Process();
        Configure.UserConfigFilename = "ConfigQuabetro.txt";
        Configure.Init();

        RSG.Promise.UnhandledException += OnUnhandledException;

        ResourceCache.Init();
        ResourceCache.AssetBundleResource.LocalPathFromFile = LocalPathFromFile;
        Application.targetFrameRate = 60;
        Debug.Log($"Application.targetFrameRate {Application.targetFrameRate}");
    }

    public static IEnumerator ResolveConfigCoroutine()
    {
        GameSetting.CfsTag = PrefsFormatter.GetString("CfsTag.2", GameSetting.CfsTag);
        if (string.IsNullOrEmpty(GameSetting.CfsTag))
        {
            yield return UpdateCfsFixedTag();
        }
    }

    private static void OnUnhandledException(object sender, RSG.ExceptionEventArgs args)
    {
        if (args != null)
        {
            Debug.LogException(args.Exception);
        }
    }

    private static string localPathFromFile(string path)
    {
        throw new Exception("MUST FIX");
    }

    public static ResourceCache.FileInfo LocalPathFromFile(string path)
    {
        // compatible
        path = path.Replace(".ab", "").TrimEnd() + ".ab";
        var fileInfo = RogueFileSystem.Instance.GetFileInfo($"{ResourceCache.PlatformDir()}/{path}");
        if (fileInfo == null)
        {
            throw new FileNotFoundException("file " + path + " not found");
        }

        return new FileInfo
        {
            Path = fileInfo.PackFilePath,
            Hash = 0,
            UseWww = false,
            Position = fileInfo.Position,
            Size = fileInfo.Size
        };
    }



    public static IEnumerator UpdateCfsFixedTag()
    {
        string tagList = null;
        if (GameSetting.CommitId != "")
        {
            var url = GameSetting.CfsUrl + "res/" + CfsFixedFile;
            using (var req = new UnityWebRequest(url))
            {
                var buf = new DownloadHandlerBuffer();
                req.downloadHandler = buf;
                yield return req.SendWebRequest();
                if (req.isNetworkError || req.isHttpError)
                {
                    Debug.LogError("Can't download " + CfsFixedFile + ", err=" + req.error);
                }
                else
                {
                    tagList = buf.text;
                }
            }
        }

        if (!string.IsNullOrEmpty(tagList))
        {
            try
            {
                var lines = tagList.Trim().Split('\n').Select(line => line.Trim()).ToArray();
                var dict = new System.Collections.Generic.Dictionary<string, string>();
                foreach (var line in lines)
                {
                    var kv = line.Split(' ');
                    if (kv.Length > 1 && !dict.ContainsKey(kv[0]))
                    {
                        dict.Add(kv[0], kv[1]);
                    }
                }

                if (dict.TryGetValue(GameSetting.CommitId, out var tag))
                {
                    GameSetting.CfsTag = tag;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        if (string.IsNullOrEmpty(GameSetting.CfsTag))
        {
            GameSetting.CfsTag = GameSetting.CfsTitle + "-master";
        }
    }

    public static void getCommitId()
    {
#if UNITY_STANDALONE_WIN && !UNITY_EDITOR
            IntPtr pszCommitId = IntPtr.Zero;
            try
            {
                WindowsPlugin.getCommitId(out pszCommitId);
                var commitId = Marshal.PtrToStringAnsi(pszCommitId);
                if (!string.IsNullOrEmpty(commitId))
                {
                    GameSetting.CommitId = commitId;
                }
            }
            finally
            {
                if (pszCommitId != IntPtr.Zero)
                {
                    WindowsPlugin.releaseString(pszCommitId);
                    pszCommitId = IntPtr.Zero;
                }
            }
#endif
    }
}
