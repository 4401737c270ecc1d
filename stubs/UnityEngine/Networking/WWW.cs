// Stand-in for UnityEngine.WWW (Unity engine); written for this project, no Unity code.
// Runs over the UnityWebRequest stand-in; a coroutine that yields it waits until it is done.
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest m_Request;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Request = new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData));
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers) m_Request.SetRequestHeader(h.Key, h.Value);
            if (postData != null && (headers == null || !headers.ContainsKey("Content-Type"))) m_Request.uploadHandler.contentType = "application/x-www-form-urlencoded";
            m_Request.SendWebRequest();
        }

        public override bool keepWaiting { get { return !m_Request.isDone; } }
        public string url { get { return m_Request.url; } }
        public bool isDone { get { return m_Request.isDone; } }
        public float progress { get { return m_Request.downloadProgress; } }
        // null when it worked; for an HTTP error status the status ("404 Not Found")
        public string error
        {
            get
            {
                if (!m_Request.isDone) return null;
                if (m_Request.isHttpError) return m_Request.error.Substring("HTTP/1.1 ".Length);
                return m_Request.error;
            }
        }
        public byte[] bytes { get { return m_Request.isDone ? m_Request.downloadHandler.data ?? new byte[0] : new byte[0]; } }
        public string text { get { return m_Request.isDone ? m_Request.downloadHandler.text ?? "" : ""; } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
        // a blank clip named after the file (audio is not decoded)
        public AudioClip GetAudioClip() { return GetAudioClip(true, false, AudioType.UNKNOWN); }
        /// <summary>
        /// threeD and audioType go unused here; Unity's WWW reads audioType to choose how to decode
        /// the downloaded bytes.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            AudioClip clip = AudioClip.Create(Placeholders.AssetName(url), 0, 1, 44100, stream);
            clip.name = Placeholders.AssetName(url);
            return clip;
        }

        public void Dispose() { m_Request.Dispose(); }
    }
}
