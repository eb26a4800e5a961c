// Stand-in for UnityEngine.Networking (UnityWebRequest, its async operation, upload and download handlers):
// real HTTP through one shared HttpClient, started by SendWebRequest and collected by the frame loop. With the
// setting GAME_SERVER (e.g. http://127.0.0.1:5080), requests for hosts ending in ".game-backend.example" go there,
// path and query kept. A DownloadHandlerAssetBundle download gives an empty bundle (engine bundles are not written).
// While Application.internetReachability is NotReachable (the device offline) a request ends in a network error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends each request once through the shared HttpClient; status, headers, error and download
    /// handler are filled only when the frame loop calls Complete. Unlike Unity, progress jumps
    /// from 0 to 1, and redirectLimit, chunkedTransfer and useHttpContinue are stored but never
    /// read by Send.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        public const string BackendHostSuffix = ".game-backend.example";

        private static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseCookies = false })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        private readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> m_ResponseHeaders;
        private UnityWebRequestAsyncOperation m_Operation;

        public UnityWebRequest() : this(null, kHttpVerbGET) { }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public UnityWebRequest(Uri uri) : this(uri.AbsoluteUri) { }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }

        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }

        public static UnityWebRequest Post(string uri, string postData)
        {
            // The body is sent as plain UTF-8 bytes, while Unity escapes this overload's postData
            // before encoding it.
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(),
                new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
            r.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return r;
        }

        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? "")); }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }

        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace("+", " ")); }

        public string url { get; set; }

        public Uri uri
        {
            get { return new Uri(url); }
            set { url = value.AbsoluteUri; }
        }

        public string method { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public int timeout { get; set; }

        public bool chunkedTransfer { get; set; }

        /// <summary>
        /// Unity follows at most this many redirects, but Send never passes the value on, so
        /// HttpClientHandler's own redirect defaults apply.
        /// </summary>
        public int redirectLimit { get; set; } = 32;

        public bool useHttpContinue { get; set; } = true;

        public bool disposeDownloadHandlerOnDispose { get; set; } = true;

        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public bool isDone { get; private set; }

        public bool isNetworkError { get; private set; }

        public bool isHttpError { get { return responseCode >= 400; } }

        public bool isModifiable { get { return m_Operation == null; } }

        public long responseCode { get; private set; }

        public string error { get; private set; }

        /// <summary>
        /// Reads 0 until Complete and 1 after it, where Unity reports the fraction received while
        /// data arrives.
        /// </summary>
        public float downloadProgress { get { return isDone ? 1f : 0f; } }

        public float uploadProgress { get { return isDone ? 1f : 0f; } }

        public ulong downloadedBytes { get; private set; }

        public ulong uploadedBytes { get; private set; }

        public void SetRequestHeader(string name, string value)
        {
            if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot modify headers");
            m_RequestHeaders[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            string v;
            return m_RequestHeaders.TryGetValue(name, out v) ? v : "";
        }

        public string GetResponseHeader(string name)
        {
            string v;
            return m_ResponseHeaders != null && m_ResponseHeaders.TryGetValue(name, out v) ? v : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return m_ResponseHeaders == null ? null : new Dictionary<string, string>(m_ResponseHeaders);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            m_Operation = new UnityWebRequestAsyncOperation(this);
            var bundle = downloadHandler as DownloadHandlerAssetBundle;
            if (bundle != null) m_Operation.m_Task = Task.FromResult(new Reply { Status = 200, Body = new byte[0] });
            else m_Operation.m_Task = Send();
            return m_Operation;
        }

        

        public void Abort()
        {
            if (m_Operation == null || isDone) return;
            m_Operation.m_Aborted = true;
            m_Operation.m_Cancel.Cancel();
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
        }

        // ---- transport ----

        internal class Reply
        {
            public int Status;
            public byte[] Body;
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string Error;
        }

        internal static Uri Redirect(Uri target)
        {
            var server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server) || !target.Host.EndsWith(BackendHostSuffix, StringComparison.OrdinalIgnoreCase))
                return target;
            return new Uri(server.TrimEnd('/') + target.PathAndQuery);
        }

        private Task<Reply> Send()
        {
            Uri target;
            if (Application.internetReachability == NetworkReachability.NotReachable)
                return Task.FromResult(new Reply { Error = "Cannot resolve destination host (no connection)" });
            if (!Uri.TryCreate(url, UriKind.Absolute, out target))
                return Task.FromResult(new Reply { Error = "Cannot resolve destination host" });
            target = Redirect(target);
            var request = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), target);
            var body = uploadHandler != null ? uploadHandler.data : null;
            if (body != null)
            {
                request.Content = new ByteArrayContent(body);
                var ct = uploadHandler.contentType;
                if (!string.IsNullOrEmpty(ct)) request.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
            }
            foreach (var h in m_RequestHeaders)
            {
                if (request.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                if (request.Content == null) continue;     // a content header without a body is not sent
                request.Content.Headers.Remove(h.Key);
                request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            var cancel = m_Operation.m_Cancel;
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            return Task.Run(async () =>
            {
                var reply = new Reply();
                try
                {
                    using (var response = await s_Client.SendAsync(request, cancel.Token).ConfigureAwait(false))
                    {
                        reply.Status = (int)response.StatusCode;
                        reply.Body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        foreach (var h in response.Headers.Concat(response.Content.Headers))
                            reply.Headers[h.Key] = string.Join(", ", h.Value);
                    }
                }
                catch (OperationCanceledException)
                {
                    reply.Error = timeout > 0 && !m_Operation.m_Aborted ? "Request timeout" : "Request aborted";
                }
                catch (Exception e)
                {
                    reply.Error = "Cannot connect to destination host (" + e.GetBaseException().Message + ")";
                }
                return reply;
            });
        }

        internal void Complete(Reply reply)
        {
            isDone = true;
            if (reply.Error != null)
            {
                isNetworkError = true;
                error = reply.Error;
                responseCode = 0;
                return;
            }
            responseCode = reply.Status;
            m_ResponseHeaders = reply.Headers;
            downloadedBytes = (ulong)(reply.Body == null ? 0 : reply.Body.Length);
            uploadedBytes = (ulong)(uploadHandler != null && uploadHandler.data != null ? uploadHandler.data.Length : 0);
            // The reason text is the HttpStatusCode member name, so 404 gives "HTTP/1.1 404
            // NotFound" and a code with no member gives "Error", while Unity writes the phrase
            // with spaces, as in "Not Found".
            if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + ReasonPhrase((int)responseCode);
            if (downloadHandler != null) downloadHandler.Receive(reply.Body ?? new byte[0], this);
        }

        private static string ReasonPhrase(int code)
        {
            var name = Enum.GetName(typeof(System.Net.HttpStatusCode), code);
            return name ?? "Error";
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        // Longest real time a frame waits for an answer that is still on its way.
        public static TimeSpan MaxWait = TimeSpan.FromSeconds(30);

        internal Task<UnityWebRequest.Reply> m_Task;
        internal readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        internal bool m_Aborted;
        private readonly DateTime m_Started = DateTime.UtcNow;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
            Track();
        }

        public UnityWebRequest webRequest { get; private set; }

        // The answer is collected on the first frame after sending: the frame waits for it (up to MaxWait), so a
        // run of frames is deterministic whatever the network's speed.
        internal override void Poll()
        {
            if (m_Task == null) return;
            if (!m_Task.IsCompleted)
            {
                var left = MaxWait - (DateTime.UtcNow - m_Started);
                if (left > TimeSpan.Zero) m_Task.Wait(left);
                if (!m_Task.IsCompleted)
                {
                    m_Cancel.Cancel();
                    return;
                }
            }
            webRequest.Complete(m_Task.Result);
            Finish();
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }

        public string contentType { get; set; }

        /// <summary>
        /// Always 1 here, where Unity's upload handler reports how much of the body has been sent.
        /// </summary>
        public float progress { get { return 1f; } }

        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler : IDisposable
    {
        private byte[] m_Data;

        public bool isDone { get; private set; }

        public byte[] data { get { return GetData(); } }

        public string text { get { return GetText(); } }

        protected virtual byte[] GetData() { return m_Data; }

        protected virtual string GetText()
        {
            var d = GetData();
            return d == null ? null : Encoding.UTF8.GetString(d);
        }

        internal virtual void Receive(byte[] body, UnityWebRequest request)
        {
            m_Data = body;
            isDone = true;
        }

        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) { return www.downloadHandler.text; }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private readonly string m_Url;

        /// <summary>
        /// The crc and version arguments are dropped, so no CRC check or cache versioning happens,
        /// unlike Unity.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { m_Url = url; }

        public DownloadHandlerAssetBundle(string url, uint version, uint crc) { m_Url = url; }

        public AssetBundle assetBundle { get; private set; }

        internal override void Receive(byte[] body, UnityWebRequest request)
        {
            base.Receive(body, request);
            var name = m_Url ?? request.url ?? "bundle";
            int slash = Math.Max(name.LastIndexOf('/'), name.LastIndexOf('\\'));
            assetBundle = AssetBundle.Empty(slash >= 0 ? name.Substring(slash + 1) : name);
        }

        protected override string GetText() { throw new NotSupportedException("Raw text access is not supported for asset bundles"); }

        public static AssetBundle GetContent(UnityWebRequest www) { return ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle; }
    }
}
