// Stand-in for the Cfs downloader: fetches a tagged bucket over HTTP into a local root (coroutine).
//
// Server layout (this stand-in's own; content/ writes it):
//   <BaseUrl>buckets/<Tag>/manifest.txt   UTF-8 lines "<path>\t<size>\t<md5 hex>" ('/' separates folders)
//   <BaseUrl>buckets/<Tag>/files/<path>   the file's bytes
// Local layout: <LocalRoot>/<path>. With CacheTagFile the manifest is also kept as
// <LocalRoot>/.cfs-<Tag>.txt and is used when the server cannot be reached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Cfs
{
    /// <summary>The component the game hands to a download (MonoSingleton&lt;Downloader&gt;); it needs no members.</summary>
    public class Downloader : MonoBehaviour { }

    public class CfsDownloader
    {
        public class DownloadParam
        {
            public string LocalRoot;
            public string Tag;
            /// <summary>Base URL ending with '/'.</summary>
            public string BaseUrl;
            /// <summary>False skips the file (checked after FilenameFilter).</summary>
            public Func<FileInfo, bool> DownloadFilter;
            /// <summary>False skips the file with that path.</summary>
            public Func<string, bool> FilenameFilter;
            public System.Action FinishCallback;
            public Downloader Downloader;
            public bool CacheTagFile;
        }

        readonly DownloadParam param_;

        /// <summary>The downloaded bucket; set when Run has finished.</summary>
        public Cfs Cfs { get; private set; }

        public CfsDownloader(DownloadParam param)
        {
            param_ = param;
        }

        /// <summary>
        /// Fetches the manifest, then every file that passes both filters and is not already
        /// present locally with the same size and MD5. Reports progress 0..1 by bytes, then calls
        /// FinishCallback. An HTTP failure or a file that does not match its entry logs an error
        /// and throws, which stops the coroutine.
        /// </summary>
        public IEnumerator Run(Action<float> progress = null)
        {
            var p = param_;
            var bucketUrl = p.BaseUrl + "buckets/" + Uri.EscapeDataString(p.Tag) + "/";
            var tagFile = System.IO.Path.Combine(p.LocalRoot, ".cfs-" + p.Tag + ".txt");

            string manifest;
            var manifestUrl = bucketUrl + "manifest.txt";
            using (var req = UnityWebRequest.Get(manifestUrl))
            {
                yield return req.SendWebRequest();
                if (!req.isNetworkError && !req.isHttpError) manifest = req.downloadHandler.text;
                else if (p.CacheTagFile && System.IO.File.Exists(tagFile))
                {
                    Debug.LogWarning("Cfs: can't download the manifest of " + p.Tag + " (" + req.error + "), using the cached one");
                    manifest = System.IO.File.ReadAllText(tagFile);
                }
                else throw fail("Cfs: can't download the manifest of " + p.Tag + " from " + manifestUrl + ", err=" + req.error);
            }

            System.IO.Directory.CreateDirectory(p.LocalRoot);
            var cfs = new Cfs(p.LocalRoot, Bucket.Parse(p.Tag, manifest));
            var todo = new List<FileInfo>();
            foreach (var f in cfs.Bucket.Files.Values)
            {
                if (p.FilenameFilter != null && !p.FilenameFilter(f.Filename)) continue;
                if (p.DownloadFilter != null && !p.DownloadFilter(f)) continue;
                if (!cfs.CheckLocal(f)) todo.Add(f);
            }

            long total = todo.Sum(f => (long)f.OrigSize);
            long done = 0;
            for (int i = 0; i < todo.Count; i++)
            {
                var f = todo[i];
                var url = bucketUrl + "files/" + string.Join("/", f.Filename.Split('/').Select(Uri.EscapeDataString));
                using (var req = UnityWebRequest.Get(url))
                {
                    yield return req.SendWebRequest();
                    if (req.isNetworkError || req.isHttpError) throw fail("Cfs: can't download " + url + ", err=" + req.error);
                    var data = req.downloadHandler.data;
                    if (data.Length != f.OrigSize || Hash128.OfBytes(data) != f.OrigHash)
                        throw fail("Cfs: " + url + " does not match its manifest entry (size " + data.Length + ", expected " + f.OrigSize + ")");
                    var local = cfs.LocalPathFromFile(f.Filename);
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(local));
                    System.IO.File.WriteAllBytes(local, data);
                    cfs.MarkPresent(f.Filename);
                }
                done += f.OrigSize;
                progress?.Invoke(total > 0 ? (float)done / total : (float)(i + 1) / todo.Count);
            }
            if (todo.Count == 0) progress?.Invoke(1f);

            if (p.CacheTagFile) System.IO.File.WriteAllText(tagFile, manifest);
            Cfs = cfs;
            p.FinishCallback?.Invoke();
        }

        static Exception fail(string message)
        {
            Debug.LogError(message);
            return new IOException(message);
        }
    }
}
