// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityEngine.WWW, on HttpClient. A URL
// whose host ends in ".example" (the game's own servers) goes to the GAME_SERVER base address, or
// fails as offline when that is not set. A request completes on the frame after it was sent.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        readonly string _url;

        /// <summary>Seconds; 0 means the default (30).</summary>
        public int timeout { get; set; }
        public Result result { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url) { _url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            WebRequests.Send(_url, timeout, r =>
            {
                result = r.Result;
                responseCode = r.Code;
                error = r.Error;
                downloadHandler.text = r.Text;
                op.isDone = true;
            });
            return op;
        }

        /// <summary>
        /// An empty body: unlike Unity, where Dispose aborts a request still in progress and frees
        /// it, nothing is cancelled or released, and the pending reply still arrives.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>The requests in flight; Engine completes them once a frame.</summary>
    public static class WebRequests
    {
        internal sealed class Reply
        {
            public UnityWebRequest.Result Result;
            public long Code;
            public string Error;
            public string Text = string.Empty;
        }

        sealed class Pending
        {
            public int Frame;
            public Task<Reply> Task;
            public Action<Reply> Done;
        }

        static readonly HttpClient _client = new HttpClient();
        static readonly List<Pending> _pending = new List<Pending>();

        /// <summary>Where the URL goes: a host ending in ".example" to GAME_SERVER; null when offline.</summary>
        public static string Route(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { return null; }
            if (!uri.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase)) { return url; }
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server)) { return null; }
            return server.TrimEnd('/') + uri.PathAndQuery;
        }

        internal static void Send(string url, int timeout, Action<Reply> done)
        {
            _pending.Add(new Pending { Frame = Engine.FrameCount, Task = Fetch(Route(url), timeout), Done = done });
        }

        static async Task<Reply> Fetch(string url, int timeout)
        {
            if (url == null) { return new Reply { Result = UnityWebRequest.Result.ConnectionError, Error = "Cannot resolve destination host" }; }
            // A timeout of 0 gives 30 seconds here, while Unity applies no timeout at all when it
            // is 0.
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30)))
            {
                try
                {
                    using (HttpResponseMessage response = await _client.GetAsync(url, cts.Token).ConfigureAwait(false))
                    {
                        var reply = new Reply { Code = (long)response.StatusCode };
                        reply.Text = Encoding.UTF8.GetString(await response.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false));
                        if (response.IsSuccessStatusCode) { reply.Result = UnityWebRequest.Result.Success; }
                        else
                        {
                            reply.Result = UnityWebRequest.Result.ProtocolError;
                            reply.Error = "HTTP/1.1 " + reply.Code + " " + response.ReasonPhrase;
                        }
                        return reply;
                    }
                }
                catch (OperationCanceledException) { return new Reply { Result = UnityWebRequest.Result.ConnectionError, Error = "Request timeout" }; }
                catch (Exception e) { return new Reply { Result = UnityWebRequest.Result.ConnectionError, Error = e.Message }; }
            }
        }

        /// <summary>Completes the requests sent before this frame (waiting for their answers).</summary>
        internal static void Poll(int frame)
        {
            foreach (Pending p in _pending.ToArray())
            {
                if (p.Frame >= frame) { continue; }
                _pending.Remove(p);
                // Unlike Unity, which never holds up the main loop for a request, this blocks
                // until the reply or its timeout, so the frame after sending can stall for up to
                // the whole timeout.
                p.Done(p.Task.GetAwaiter().GetResult());
            }
        }

        internal static void Clear() { _pending.Clear(); }
    }
}

namespace UnityEngine
{
    /// <summary>The old request class: yielded until done; texture is a blank texture on success.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly string _url;
        bool _done;

        public string error { get; private set; }
        /// <summary>
        /// The texture is a blank object named after the URL; Unity would decode the downloaded
        /// image bytes into it.
        /// </summary>
        public Texture2D texture { get { return _done && error == null ? new Texture2D { name = _url } : null; } }
        public override bool keepWaiting { get { return !_done; } }

        public WWW(string url)
        {
            _url = url;
            Networking.WebRequests.Send(url, 0, r =>
            {
                error = r.Result == Networking.UnityWebRequest.Result.Success ? null : r.Error;
                _done = true;
            });
        }
    }
}
