/*
 * Downloads one URL to a local path in the calling thread, usually a worker started on Down, while
 * other threads poll the volatile flags and sizes and may call Stop. An existing file is reported
 * done at once, with both sizes set to its length, unless overwriting is asked for. Data is
 * streamed in 64 KB chunks. A stop ends the loop between chunks and a failure is logged; either
 * way the partial file is deleted.
 */
using System;
using System.IO;
using System.Net;

/// <summary>
/// 单个文件的 HTTP 下载：Down 在线程中运行，ToDownload 阻塞下载；提供总大小、已下载大小和停止
/// 停止或失败时删除未下完的文件；不覆盖时已存在的文件视为已下载
/// </summary>
public class DownFile
{
    private string m_LocalPath;
    private string m_Url;
    private bool m_IsOverwrite;
    private long m_TotalSize;
    private long m_DownloadSize;
    private volatile bool m_IsStop;
    private volatile bool m_IsDone;
    private volatile bool m_IsFailed;

    public DownFile(string localPath, string url) : this(localPath, url, false)
    {
    }

    public DownFile(string localPath, string url, bool isOverwrite)
    {
        m_LocalPath = localPath;
        m_Url = url;
        m_IsOverwrite = isOverwrite;
    }

    /// <summary>
    /// 线程入口
    /// </summary>
    public void Down()
    {
        ToDownload();
    }

    public void ToDownload()
    {
        // Done and failed are reset so the same instance can run again. A stopped run ends with
        // both false.
        m_IsDone = false;
        m_IsFailed = false;
        if (!m_IsOverwrite && File.Exists(m_LocalPath))
        {
            m_TotalSize = m_DownloadSize = new FileInfo(m_LocalPath).Length;
            m_IsDone = true;
            return;
        }
        try
        {
            string dir = Path.GetDirectoryName(m_LocalPath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_Url);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (FileStream fs = new FileStream(m_LocalPath, FileMode.Create, FileAccess.Write))
            {
                // ContentLength is -1 when the server sends no length, and TotalSize then reports
                // -1.
                m_TotalSize = response.ContentLength;
                byte[] buffer = new byte[64 * 1024];
                int size;
                // Stop is checked before each read, so a Read already in progress finishes before
                // the loop exits.
                while (!m_IsStop && (size = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fs.Write(buffer, 0, size);
                    m_DownloadSize += size;
                }
            }
            // The using blocks have already closed the file here, so it can be deleted.
            if (m_IsStop)
            {
                File.Delete(m_LocalPath);
                return;
            }
            m_IsDone = true;
        }
        catch (Exception e)
        {
            HBLog.Warning("download failed: " + m_Url + " | " + e.Message);
            m_IsFailed = true;
            if (File.Exists(m_LocalPath))
            {
                File.Delete(m_LocalPath);
            }
        }
    }

    public bool IsDone()
    {
        return m_IsDone;
    }

    public bool IsFailed()
    {
        return m_IsFailed;
    }

    public long TotalSize()
    {
        return m_TotalSize;
    }

    public long DownloadSize()
    {
        return m_DownloadSize;
    }

    public void Stop()
    {
        m_IsStop = true;
    }
}
