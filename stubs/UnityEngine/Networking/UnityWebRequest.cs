// Stand-in for UnityEngine.Networking's UnityWebRequest: real HTTP through one HttpClient, completed on the main
// thread at the start of a frame (plain .NET, no engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        private sealed class Outcome
        {
            public long Code;
            public string Status;
            public string Error;
            public byte[] Data;
        }

        private static readonly HttpClient client_ = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private static readonly List<UnityWebRequest> pending_ = new List<UnityWebRequest>();
        private static bool hooked_;

        private CancellationTokenSource cts_;
        private Task<Outcome> task_;
        private UnityWebRequestAsyncOperation operation_;
        private long received_, length_ = -1;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>Seconds; 0 = none.</summary>
        public int timeout { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation_ != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            operation_ = new UnityWebRequestAsyncOperation(this);
            cts_ = new CancellationTokenSource();
            if (timeout > 0) cts_.CancelAfter(TimeSpan.FromSeconds(timeout));
            var request = new HttpRequestMessage(new HttpMethod(method), url);
            task_ = fetch(request, cts_.Token);
            if (!hooked_)
            {
                hooked_ = true;
                EngineLoop.Phase += poll;
            }
            pending_.Add(this);
            return operation_;
        }

        /// <summary>Runs off the main thread; only counters are shared until the main thread takes the outcome.</summary>
        private async Task<Outcome> fetch(HttpRequestMessage request, CancellationToken token)
        {
            try
            {
                using (request)
                using (var response = await client_.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    Interlocked.Exchange(ref length_, response.Content.Headers.ContentLength ?? -1);
                    var body = new MemoryStream();
                    using (var stream = await response.Content.ReadAsStreamAsync(token))
                    {
                        var buffer = new byte[81920];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, token)) > 0)
                        {
                            body.Write(buffer, 0, n);
                            Interlocked.Add(ref received_, n);
                        }
                    }
                    return new Outcome
                    {
                        Code = (long)response.StatusCode,
                        Status = $"HTTP/{response.Version.Major}.{response.Version.Minor} {(int)response.StatusCode} {response.ReasonPhrase}",
                        Data = body.ToArray(),
                    };
                }
            }
            catch (OperationCanceledException)
            {
                return new Outcome { Error = "Request timeout" };
            }
            catch (Exception e)
            {
                // The outcome is read on the main thread, so no failure may escape as a faulted task.
                return new Outcome { Error = e is HttpRequestException { HttpRequestError: HttpRequestError.NameResolutionError }
                    ? "Cannot resolve destination host"
                    : e is HttpRequestException || e is IOException ? "Cannot connect to destination host" : e.Message };
            }
        }

        private static void poll(EnginePhase phase)
        {
            if (phase != EnginePhase.EarlyUpdate || pending_.Count == 0) return;
            // The host runs frames faster than real time; while requests are in flight a frame lasts at least the
            // engine's 1/60 s, so a request spans about as many frames as it would in the engine.
            Task.WaitAny(pending_.ConvertAll(r => (Task)r.task_).ToArray(), TimeSpan.FromSeconds(1 / 60.0));
            foreach (var r in pending_.ToArray())
            {
                if (!r.task_.IsCompleted) continue;
                pending_.Remove(r);
                r.complete(r.task_.Result);
            }
        }

        /// <summary>HTTP errors (>= 400) still hand the body to the download handler, as the engine does.</summary>
        private void complete(Outcome o)
        {
            responseCode = o.Code;
            if (o.Error != null)
            {
                result = Result.ConnectionError;
                error = o.Error;
            }
            else
            {
                result = o.Code >= 400 ? Result.ProtocolError : Result.Success;
                if (o.Code >= 400) error = o.Status;
                downloadHandler?.receive(o.Data);
            }
            isDone = true;
            operation_.SetDone();
        }

        /// <summary>Abandons a request still in flight; it then never completes.</summary>
        public void Dispose()
        {
            if (pending_.Remove(this)) cts_.Cancel();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; }
    }

    public abstract class DownloadHandler
    {
        public bool isDone { get; private set; }
        public byte[] data { get; private set; }
        /// <summary>
        /// This always decodes as UTF-8, while the engine takes the charset from the response's
        /// Content-Type and falls back to UTF-8 only when none is given.
        /// </summary>
        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        internal void receive(byte[] bytes)
        {
            data = bytes;
            isDone = true;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }
}
