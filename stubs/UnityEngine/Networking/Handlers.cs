// Stand-in for UnityEngine.Networking's DownloadHandler, DownloadHandlerBuffer, DownloadHandlerFile, UploadHandler and
// UploadHandlerRaw (Unity engine); written for this project, no Unity code. Data arrives on the request's worker thread.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        volatile bool m_Done;
        public bool isDone { get { return m_Done; } }
        public byte[] data { get { return GetData(); } }
        public string text
        {
            get
            {
                byte[] d = GetData();
                if (d == null) return null;
                int skip = d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(d, skip, d.Length - skip);
            }
        }
        protected virtual byte[] GetData() { return null; }
        public virtual void Dispose() { }

        internal virtual void Begin(long contentLength) { }
        internal abstract void Receive(byte[] buffer, int count);
        internal virtual void Complete(bool succeeded) { m_Done = true; }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        readonly MemoryStream m_Stream = new MemoryStream();
        protected override byte[] GetData() { lock (m_Stream) return m_Stream.ToArray(); }
        internal override void Receive(byte[] buffer, int count) { lock (m_Stream) m_Stream.Write(buffer, 0, count); }
    }

    // Writes what arrives to a file (created, with its folder, when the response starts); removeFileOnAbort deletes the file
    // it created when the request is aborted or fails.
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        /// <summary>
        /// Reading data or text on this handler gives null here, since GetData is not overridden,
        /// unlike Unity's DownloadHandlerFile, which throws NotSupportedException for raw data
        /// access.
        /// </summary>
        readonly string m_Path;
        FileStream m_File;
        bool m_Created;
        public DownloadHandlerFile(string path) { m_Path = path; }
        public bool removeFileOnAbort { get; set; }

        internal override void Begin(long contentLength)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(m_Path));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            m_File = new FileStream(m_Path, FileMode.Create, FileAccess.Write);
            m_Created = true;
        }
        internal override void Receive(byte[] buffer, int count) { m_File.Write(buffer, 0, count); }
        internal override void Complete(bool succeeded)
        {
            if (m_File != null) { m_File.Dispose(); m_File = null; }
            if (!succeeded && removeFileOnAbort && m_Created) File.Delete(m_Path);
            base.Complete(succeeded);
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }
}
