/*
 * Manages one pack type on local storage. It derives the pack's directory, its file names and two
 * mark files, and it builds a CfsDownloader limited to those files. A '.version' mark beside the
 * directory records the pack format version, and a '.finish' mark is written when a download
 * completes. IsDownloaded and CreateDownloader both validate the version first and delete outdated
 * content, so an outdated pack reads as not downloaded.
 */
using System.IO;
using System.Linq;
using Cfs;
using UnityEngine;

public class PackDownloadHelper
{
    /// <summary>
    /// Values start at 0 in declaration order, which is the order callers get from Enum.GetValues.
    /// </summary>
    public enum PackageType
    {
        Initialpack = 0,
        AdditionalJp,
        AdditionalUs,
        AdditionalZh,
        AdditionalCh,
    }

    private CfsDownloader downloader_;
    private PackageType type_;
    string platform_;
    string downloadDir_;
    string versionMarkPath_;
    string finishMarkPath_;
    string[] files_;
    public string[] Files => files_;

    public PackDownloadHelper(PackageType type)
    {
        type_ = type;
        platform_ = ResourceCache.PlatformDir().ToLowerInvariant();
        // For example, AdditionalJp is stored in persistentDataPath/additionaljp-<title>, with
        // additionaljp-<title>.version and additionaljp-<title>.finish beside that directory.
        downloadDir_ = Path.Combine(UnityEngine.Application.persistentDataPath, type_.ToString().ToLowerInvariant() + "-" + GameSetting.CfsTitle);
        versionMarkPath_ = downloadDir_ + ".version";
        finishMarkPath_ = downloadDir_ + ".finish";
        files_ = GetFileList(type_, platform_, GameSetting.CfsTitle);
    }

    /// <summary>
    /// Maps a language to its additional pack. Any other language throws ArgumentException.
    /// </summary>
    public static PackageType AdditionalPackageTypeFromLang(Master.LangType lang)
    {
        switch (lang)
        {
            case Master.LangType.Ja:
                return PackageType.AdditionalJp;
            case Master.LangType.En:
                return PackageType.AdditionalUs;
            case Master.LangType.Zh:
                return PackageType.AdditionalZh;
            case Master.LangType.Ch:
                return PackageType.AdditionalCh;
            default:
                throw new System.ArgumentException();
        }
    }
    /// <summary>
    /// Names follow platform-title-suffix.tp. Every additional pack also lists the shared
    /// additional_all.tp, so that name appears in several packs. The initial pack pairs
    /// common-title-all.tp with the platform's all.tp. For example, platform p and title t give
    /// p-t-additional_us.tp.
    /// </summary>
    private static string[] GetFileList( PackageType type, string platform, string title)
    {
        var stem = platform + "-" + title + "-";
        switch (type)
        {
            case PackageType.Initialpack:
                var files = new System.Collections.Generic.List<string>();

                files.Add("common-" + GameSetting.CfsTitle + "-" + "all" + ".tp");
                files.Add(stem + "all.tp");
                
                return files.ToArray();
            case PackageType.AdditionalJp:
                return new []{ 
                    stem + "additional_jp.tp",
                    stem + "additional_all.tp",
                };
            case PackageType.AdditionalUs:
                return new []{ 
                    stem + "additional_us.tp",
                    stem + "additional_all.tp",
                };
            case PackageType.AdditionalCh:
                return new []{ 
                    stem + "additional_ch.tp",
                    stem + "additional_all.tp",
                };   
            case PackageType.AdditionalZh:
                return new []{ 
                    stem + "additional_zh.tp",
                    stem + "additional_all.tp",
                };
        }    
        // Reached only for a value outside the declared enum members.
        throw new System.Exception();
    }
    
    /// <summary>
    /// Every pack type uses the same tag, CfsTag plus "-initialpack". The filter limits the
    /// download to this pack's file names, and finish writes the completion mark.
    /// </summary>
    public CfsDownloader CreateDownloader()
    {
        validateVersionMark();
        var param = new CfsDownloader.DownloadParam
        {
            LocalRoot = downloadDir_,
            Tag = GameSetting.CfsTag + "-initialpack",
            BaseUrl = GameSetting.CfsUrl,
            FilenameFilter = f => files_.Contains(f),
            FinishCallback = finish,
            Downloader = MonoSingleton<Downloader>.Instance,
            CacheTagFile = true,
        };
        return new CfsDownloader(param);
    }

    void finish()
    { 
        File.WriteAllText(finishMarkPath_, "");
    }

    /// <summary>
    /// Not a pure read: validating first may delete an outdated pack and write the version mark,
    /// and only then is the finish mark checked.
    /// </summary>
    public bool IsDownloaded
    {
        get
        {
            validateVersionMark();
            return File.Exists(finishMarkPath_);
        }
    }

    /// <summary>
    /// Removes the directory and both marks, so IsDownloaded returns false afterwards.
    /// </summary>
    public void DeletePack()
    {
        if (Directory.Exists(downloadDir_))
        {
            Directory.Delete(downloadDir_, true);
        }

        if (File.Exists(finishMarkPath_))
        {
            File.Delete(finishMarkPath_);
        }
        if (File.Exists(versionMarkPath_))
        {
            File.Delete(versionMarkPath_);
        }
    }

    /// <summary>
    /// A mark that cannot be parsed counts as version 0. For example, with InitialPackVersion 4, a
    /// mark of "3" deletes the directory and the finish mark and then writes "4". A mark of 4 or
    /// more returns with nothing changed. A missing mark only writes the current version.
    /// </summary>
    private void validateVersionMark()
    {
        // check version
        if (File.Exists(versionMarkPath_))
        {
            int version = 0;
            if (int.TryParse(File.ReadAllText(versionMarkPath_), out var i))
            {
                version = i;
            }
            if (version >= InitializeDownloadPanel.InitialPackVersion)
                return;
            // need to update
            if (Directory.Exists(downloadDir_))
            {
                Directory.Delete(downloadDir_, true);
            }
            if (File.Exists(finishMarkPath_))
            {
                File.Delete(finishMarkPath_);
            }
        }

        File.WriteAllText(versionMarkPath_, InitializeDownloadPanel.InitialPackVersion.ToString());
    }
}
