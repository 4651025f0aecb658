/*
 * Prepares the file layer at startup. It loads the initial pack and any language packs already
 * downloaded, then downloads the CFS file set, skipping files the packs already hold with a
 * matching hash. Finally it installs the combined file systems into RogueFileSystem. The expected
 * order is DownloadInitialPack first, which sets the static packFs_, then DownloadCfs, whose
 * filter reads packFs_ and which ends by calling InitializeFileSystem. Progress reaches
 * CfsProgressCallback as a label and a whole percent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using Game;
using Battle;
using Cfs;
using UniRx;

public class InitializeDownloadPanel : MonoBehaviour
{
    /// <summary>
    /// Pack format version. PackDownloadHelper deletes any pack whose version mark is lower than
    /// this value.
    /// </summary>
    public static int InitialPackVersion = 4;
    public static bool UseEmbededFile = false;
    public static bool UseEmbededFileAsStreamingAsset = false;

    public Action<string, int> CfsProgressCallback = null;

    /// <summary>
    /// Static so the static InitializeFileSystem can read it. DownloadCfs sets cfs_, and
    /// downloadInitialPackCfs sets packFs_.
    /// </summary>
    private static Cfs.Cfs cfs_;
    private PackFileSystem[] packs_;

    private string initialPackDir_;
    private Cfs.Cfs initialPackCfs_;
    private static UnionFileSystem packFs_;
    /// <summary>
    /// Last whole percent sent; both progress callbacks share it.
    /// </summary>
    private int prevProgress_;
    private bool additionalPackDownloaded_;

    /// <summary>
    /// Builds the list in this order: the pack file systems (embedded) or the CFS store first, then
    /// the files of every pack type whose finish mark exists. The list is then handed to
    /// RogueFileSystem.Init.
    /// </summary>
    public static IEnumerator InitializeFileSystem()
    {
        var fs = new List<IFileSystem>();

        // packedfile
        if (UseEmbededFile)
        {
            foreach (var pfs in packFs_.FileSystems)
            {
                fs.Add(pfs);
            }
        }
        else
        {
            // cfsfilesystem
            fs.Add(new CfsFileSystem(cfs_));
        }
        // Each downloaded pack type is run through its downloader again so that its Cfs can map
        // pack names to local paths.
        var types = Enum.GetValues(typeof(PackDownloadHelper.PackageType)) as PackDownloadHelper.PackageType[];
        foreach (var type in types)
        {
            var helper = new PackDownloadHelper(type);
            if (helper.IsDownloaded)
            {
                var m = Marker.D("ダウンロード済み {0} を読み込みます");
                m = m.Format(type.ToString());
                Debug.Log(m.Text);
                var downloader = helper.CreateDownloader();
                yield return downloader.Run();
                foreach (var f in helper.Files)
                {
                    var path = downloader.Cfs.LocalPathFromFile(f);
                    
                    // Every language pack has its own copy of additional_all.tp; one of them is enough.
                    var pfs = new PackFileSystem(path);
                    // Deduplicates by file name alone, so the first pack added with a given name
                    // wins. For example, if both the Jp and Us packs are downloaded,
                    // additional_all.tp from AdditionalJp is kept and the Us copy is skipped. The
                    // PackFileSystem is still built, and its header parsed, before this check.
                    if (!fs.Exists(p => p is PackFileSystem added && Path.GetFileName(added.FilePath) == Path.GetFileName(path)))
                    {
                        Debug.Log("Add " + path + " to filesystem");
                        fs.Add(pfs);
                    }
                } 
            }
        }

        RogueFileSystem.Init(fs.ToArray());
    }

    public IEnumerator DownloadCfs()
    {
        if (UseEmbededFile)
        {
            Debug.LogWarning("Use obb files, not download");
        }
        else
        {
            var packHelper = new PackDownloadHelper(PackDownloadHelper.AdditionalPackageTypeFromLang(GameSetting.Lang));
            additionalPackDownloaded_ = packHelper.IsDownloaded;

            // The remote tag joins the CFS tag, the title and the lower-case platform directory,
            // so each platform fetches its own file set. Files are stored under
            // persistentDataPath/cfs.
            var param = new CfsDownloader.DownloadParam
            {
                LocalRoot = Path.Combine(Application.persistentDataPath, "cfs"),
                Tag = GameSetting.CfsTag + "-" + GameSetting.CfsTitle + "-" + ResourceCache.PlatformDir().ToLowerInvariant(),
                BaseUrl = GameSetting.CfsUrl,
                DownloadFilter = cfsDownloadFilter,
                Downloader = MonoSingleton<Downloader>.Instance
            };
            var downloader = new CfsDownloader(param);
            yield return downloader.Run(cfsProgress);
            cfs_ = downloader.Cfs;
        }

        yield return InitializeFileSystem();
    }

    /// <summary>
    /// Returns true for a file that must be downloaded. A file is skipped when the pack file
    /// systems hold the same name with an equal hash. This needs packFs_, so downloadInitialPackCfs
    /// must have run first.
    /// </summary>
    private bool cfsDownloadFilter(Cfs.FileInfo f)
    {
        // check if cached
        var info = packFs_.GetFileInfo(f.Filename);
        var preLoadedAsAdditional = false;
        var cached = (info != null && info.Hash == f.OrigHash) || preLoadedAsAdditional;
        return !cached;
        
    }
    
    private void cfsProgress(float progress)
    {
        // Truncates to a whole percent, so 0.257 gives 25. The callback fires only when that value
        // changes, and CfsProgressCallback must be set or the call throws NullReferenceException.
        int percent = (int)(progress * 100.0);
        if (percent != prevProgress_)
        {
            CfsProgressCallback("files", percent);
            prevProgress_ = percent;
        }
    }

    /// <summary>
    /// Picks the embedded path or the CFS path from the static UseEmbededFile flag.
    /// </summary>
    public IEnumerator DownloadInitialPack()
    {
        if (UseEmbededFile)
        {
            yield return downloadInitialPackEmbeded();
        }
        else
        {
            yield return downloadInitialPackCfs();
        }
    }
    
    /// <summary>
    /// Walks the pack types in enum order. The initial pack always runs through its downloader, and
    /// its files are added. Every other type is added only if its finish mark already exists. The
    /// collected list becomes both packs_ and the static packFs_.
    /// </summary>
    private IEnumerator downloadInitialPackCfs()
    {
        var fsList = new List<PackFileSystem>();
        var packs = Enum.GetValues(typeof(PackDownloadHelper.PackageType)) as PackDownloadHelper.PackageType[];
        foreach (var pack in packs)
        {
            if (pack == PackDownloadHelper.PackageType.Initialpack)
            {
                initialPackDir_ = Path.Combine(Application.persistentDataPath, "initialpack-" + GameSetting.CfsTitle);
                var helper = new PackDownloadHelper(PackDownloadHelper.PackageType.Initialpack);
                var downloader = helper.CreateDownloader();
                yield return downloader.Run(initialpackProgress);
                initialPackCfs_ = downloader.Cfs;
                foreach (var f in helper.Files)
                {
                    fsList.Add(new PackFileSystem(initialPackCfs_.LocalPathFromFile(f)));
                }
            }
            else
            {
                var helper = new PackDownloadHelper(pack);
                if (helper.IsDownloaded)
                {
                    var m = Marker.D("ダウンロード済み {0} を読み込みます");
                    m = m.Format(pack.ToString());
                    Debug.Log(m.Text);
                    var downloader = helper.CreateDownloader();
                    yield return downloader.Run();
                    foreach (var f in helper.Files)
                    {
                        var path = downloader.Cfs.LocalPathFromFile(f);
                        Debug.Log("Add " + path + " to filesystem");
                        fsList.Add(new PackFileSystem(path));
                    }
                }
            }
        }

        packs_ = fsList.ToArray();
        packFs_ = new UnionFileSystem(packs_);
    }

    private void initialpackProgress(float progress)
    {
        int percent = (int) (progress * 100.0);
        if (percent != prevProgress_)
        {
            CfsProgressCallback("initialpack", percent);
            prevProgress_ = percent;
        }
    }

    private IEnumerator downloadInitialPackEmbeded()
    {
        throw new Exception("OBB is enable for only windows or android!");
        yield break;
    }
}
