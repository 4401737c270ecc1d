/*
 * Downloads a list of URLs to local files, at most four at a time. Files are queued with AddFile,
 * then StartDownloadAsync is called, and then the caller must call Update every frame. Each Update
 * recounts finished items, finishes newly completed requests, starts new requests in list order up
 * to the limit, and recomputes downloadProgresss as the mean progress per file. IsDone is true
 * before start, after ToCancel, or once every item is finished; ToCancel aborts the requests still
 * running.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine.Networking;

/// <summary>
/// 文件下载队列：把多个 URL 下载到本地文件（目录自动创建），由调用者每帧 Update 推进
/// </summary>
public class DownloadFileQueue
{
    private const int MaxDownloading = 4; // 同时下载的文件数

    private class DownloadFileItem
    {
        public string localPath;
        public string url;
        public UnityWebRequest request;
        public bool isFinished;
    }

    private string m_Tag;
    private List<DownloadFileItem> m_FileList = new List<DownloadFileItem>();
    /// <summary>
    /// Index of the next item without a request; every item before it has been started.
    /// </summary>
    private int m_NextIndex;
    private int m_DoneNum;
    private bool m_IsStarted;
    private bool m_IsCanceled;

    public float downloadProgresss;

    public DownloadFileQueue(string tag)
    {
        m_Tag = tag;
    }

    public void AddFile(string localPath, string url)
    {
        // 同一本地文件只下载一次
        foreach (DownloadFileItem elm in m_FileList)
        {
            if (elm.localPath == localPath)
                return;
        }
        DownloadFileItem item = new DownloadFileItem();
        item.localPath = localPath;
        item.url = url;
        m_FileList.Add(item);
    }

    public int GetFileNum()
    {
        return m_FileList.Count;
    }

    /// <summary>
    /// 未开始、已取消或全部结束（成功或失败）
    /// </summary>
    public bool IsDone
    {
        get
        {
            return !m_IsStarted || m_IsCanceled || m_DoneNum >= m_FileList.Count;
        }
    }

    public void StartDownloadAsync()
    {
        HBLog.Debug("--> download queue " + m_Tag + ": " + m_FileList.Count + " files");
        m_IsStarted = true;
        Update();
    }

    public void Update()
    {
        if (!m_IsStarted || m_IsCanceled)
            return;

        float progress = 0;
        int downloading = 0;
        // m_DoneNum is rebuilt on each call, so IsDone only becomes true after an Update has seen
        // every item finished. Items not yet started count as neither done nor downloading.
        m_DoneNum = 0;
        foreach (DownloadFileItem item in m_FileList)
        {
            if (item.request == null)
                continue;
            // Because isFinished is tested first, a request already finished and disposed is never
            // read again, and FinishFile runs once per item.
            if (item.isFinished || item.request.isDone)
            {
                if (!item.isFinished)
                    FinishFile(item);
                m_DoneNum++;
                progress += 1;
            }
            else
            {
                downloading++;
                progress += item.request.downloadProgress;
            }
        }

        while (downloading < MaxDownloading && m_NextIndex < m_FileList.Count)
        {
            DownloadFileItem item = m_FileList[m_NextIndex++];
            DownloadHandlerFile handler = new DownloadHandlerFile(item.localPath);
            handler.removeFileOnAbort = true;
            item.request = new UnityWebRequest(item.url, UnityWebRequest.kHttpVerbGET, handler, null);
            item.request.SendWebRequest();
            downloading++;
        }

        // Example: with 4 files, one done and one at 0.5, progress is (1 + 0.5) / 4 = 0.375.
        // Requests started in this call add 0. An empty list reports 1.
        downloadProgresss = m_FileList.Count > 0 ? progress / m_FileList.Count : 1f;
    }

    private void FinishFile(DownloadFileItem item)
    {
        item.isFinished = true;
        if (item.request.isNetworkError || item.request.isHttpError)
        {
            HBLog.Warning("download failed (" + m_Tag + "): " + item.url + " | " + item.request.error);
            // 服务器返回错误时文件中是错误信息，不留在缓存中，下次检查时重新下载（网络错误时未下完的文件已删除）
            if (item.request.isHttpError && File.Exists(item.localPath))
                File.Delete(item.localPath);
        }
        item.request.Dispose();
    }

    public void ToCancel()
    {
        m_IsCanceled = true;
        foreach (DownloadFileItem item in m_FileList)
        {
            // removeFileOnAbort, set when each request was created, makes an aborted download
            // delete its partial file. After this, Update returns at once, so no further requests
            // start.
            if (item.request != null && !item.isFinished && !item.request.isDone)
                item.request.Abort();
        }
    }
}
