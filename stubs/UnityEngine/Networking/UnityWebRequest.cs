// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine); written for this project, no Unity code.
// Real HTTP through System.Net on a worker thread (so through the host map, see HostMap.cs); file:// URLs read the file.
// A coroutine that yields SendWebRequest() waits until the request is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT";

        static readonly object s_Lock = new object();
        static int s_InFlight;

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        volatile bool m_Done, m_Aborted;
        bool m_Sent;
        volatile float m_DownloadProgress, m_UploadProgress;
        string m_Error;
        bool m_NetworkError;
        long m_ResponseCode;
        HttpWebRequest m_Http;
        UnityWebRequestAsyncOperation m_Operation;

        static UnityWebRequest()
        {
            // While requests are in flight a frame waits (at most 10 ms) for one to finish, so frames keep pace with the network.
            EngineHost.FrameStarted += delegate
            {
                lock (s_Lock) { if (s_InFlight > 0) Monitor.Wait(s_Lock, 10); }
            };
        }

        public UnityWebRequest() : this(null, kHttpVerbGET, null, null) { }
        public UnityWebRequest(string url) : this(url, kHttpVerbGET, null, null) { }
        public UnityWebRequest(string url, string method) : this(url, method, null, null) { }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Head(string uri) { return new UnityWebRequest(uri, kHttpVerbHEAD); }
        // The string is URL-encoded and sent as an application/x-www-form-urlencoded body.
        public static UnityWebRequest Post(string uri, string postData)
        {
            UploadHandler upload = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? "")));
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UploadHandler upload = new UploadHandlerRaw(formData.data);
            upload.contentType = formData.headers["Content-Type"];
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }
        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(bodyData ?? "")));
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }   // seconds, 0 = none
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get { return m_Done; } }
        public bool isNetworkError { get { return m_Done && m_NetworkError; } }
        public bool isHttpError { get { return m_Done && !m_NetworkError && m_ResponseCode >= 400; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public long responseCode { get { return m_ResponseCode; } }
        public float downloadProgress { get { return m_Done ? 1f : m_DownloadProgress; } }
        public float uploadProgress { get { return m_Done ? 1f : m_UploadProgress; } }

        /// <summary>
        /// Nothing here stops a header being set after SendWebRequest, whereas Unity throws
        /// InvalidOperationException once the request has been sent.
        /// </summary>
        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }
        public string GetResponseHeader(string name) { string v; return m_ResponseHeaders.TryGetValue(name, out v) ? v : null; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be modified");
            m_Sent = true;
            m_Operation = new UnityWebRequestAsyncOperation(this);
            lock (s_Lock) s_InFlight++;
            Thread worker = new Thread(Run);
            worker.IsBackground = true;
            worker.Name = "UnityWebRequest";
            worker.Start();
            return m_Operation;
        }
        // The older name (Unity 5.x-2017.1).
        public AsyncOperation Send() { return SendWebRequest(); }

        public void Abort()
        {
            if (m_Done || m_Aborted) return;
            m_Aborted = true;
            HttpWebRequest http = m_Http;
            if (http != null) http.Abort();
        }

        public void Dispose()
        {
            // Only the download handler is disposed, and only once the request has finished; the
            // upload handler is never disposed here, whereas Unity by default disposes both
            // handlers with the request.
            if (m_Sent && !m_Done) Abort();
            if (downloadHandler != null && m_Done) downloadHandler.Dispose();
        }

        void Run()
        {
            DownloadHandler handler = downloadHandler;
            try
            {
                Uri uri;
                if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri)) Fail("Unsupported URL: " + url);
                // "file:///" + a POSIX path ("file:////tmp/x") names that path, as on the product's desktop systems, not a share
                else if (uri.IsFile) ReadFile(uri.Host.Length > 0 ? "/" + uri.Host + Uri.UnescapeDataString(uri.AbsolutePath) : uri.LocalPath, handler);
                else Exchange(uri, handler);
            }
            catch (WebException e)
            {
                Fail(m_Aborted || e.Status == WebExceptionStatus.RequestCanceled ? "Request aborted"
                    : e.Status == WebExceptionStatus.Timeout ? "Request timeout"
                    : e.Status == WebExceptionStatus.NameResolutionFailure ? "Cannot resolve destination host"
                    : e.Status == WebExceptionStatus.ConnectFailure ? "Cannot connect to destination host" : e.Message);
            }
            catch (Exception e)
            {
                Fail(m_Aborted ? "Request aborted" : e.Message);
            }
            if (handler != null) handler.Complete(!m_NetworkError);
            lock (s_Lock)
            {
                m_Done = true;
                s_InFlight--;
                Monitor.PulseAll(s_Lock);
            }
        }

        void Fail(string message) { m_NetworkError = true; m_Error = message; }

        void ReadFile(string path, DownloadHandler handler)
        {
            if (!File.Exists(path)) { Fail("Cannot connect to destination host"); return; }
            byte[] bytes = File.ReadAllBytes(path);
            if (handler != null) { handler.Begin(bytes.Length); handler.Receive(bytes, bytes.Length); }
        }

        void Exchange(Uri uri, DownloadHandler handler)
        {
            HttpWebRequest http = (HttpWebRequest)WebRequest.Create(uri);
            m_Http = http;
            if (m_Aborted) http.Abort();
            http.Method = method ?? kHttpVerbGET;
            // These limits apply to connecting and to each single read or write, so a transfer
            // that keeps moving can outlast the timeout; Unity aborts once that many seconds have
            // passed in total.
            if (timeout > 0) { http.Timeout = timeout * 1000; http.ReadWriteTimeout = timeout * 1000; }
            foreach (KeyValuePair<string, string> h in m_Headers)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) http.ContentType = h.Value;
                else if (string.Equals(h.Key, "Accept", StringComparison.OrdinalIgnoreCase)) http.Accept = h.Value;
                else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase)) http.UserAgent = h.Value;
                else http.Headers[h.Key] = h.Value;
            }
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            if (body != null)
            {
                if (http.ContentType == null && uploadHandler.contentType != null) http.ContentType = uploadHandler.contentType;
                http.ContentLength = body.Length;
                using (Stream s = http.GetRequestStream())
                {
                    for (int pos = 0; pos < body.Length; pos += 65536)
                    {
                        s.Write(body, pos, Math.Min(65536, body.Length - pos));
                        m_UploadProgress = (float)Math.Min(body.Length, pos + 65536) / body.Length;
                    }
                }
            }
            HttpWebResponse response;
            try { response = (HttpWebResponse)http.GetResponse(); }
            catch (WebException e)
            {
                // an HTTP error status still has a response, whose body the caller reads
                if (e.Response == null) throw;
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            {
                m_ResponseCode = (long)response.StatusCode;
                foreach (string key in response.Headers.AllKeys) m_ResponseHeaders[key] = response.Headers[key];
                if (m_ResponseCode >= 400) m_Error = "HTTP/1.1 " + m_ResponseCode + " " + response.StatusDescription;
                long length = response.ContentLength;
                if (handler != null) handler.Begin(length);
                if (http.Method == kHttpVerbHEAD) return;
                using (Stream s = response.GetResponseStream())
                {
                    byte[] buffer = new byte[65536];
                    long received = 0;
                    int n;
                    while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (m_Aborted) throw new WebException("aborted", WebExceptionStatus.RequestCanceled);
                        if (handler != null) handler.Receive(buffer, n);
                        received += n;
                        if (length > 0) m_DownloadProgress = (float)received / length;
                    }
                }
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; private set; }
        public override bool isDone { get { return webRequest.isDone; } }
        public override float progress { get { return webRequest.downloadProgress; } }
    }
}

namespace UnityEngine.Experimental.Networking
{
    // The same class under its Unity 5.x namespace (MainPage uses it with Send()).
    public class UnityWebRequest : UnityEngine.Networking.UnityWebRequest
    {
        public UnityWebRequest(string url, string method, UnityEngine.Networking.DownloadHandler downloadHandler, UnityEngine.Networking.UploadHandler uploadHandler)
            : base(url, method, downloadHandler, uploadHandler) { }
        public new static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new UnityEngine.Networking.DownloadHandlerBuffer(), null); }
    }
}
