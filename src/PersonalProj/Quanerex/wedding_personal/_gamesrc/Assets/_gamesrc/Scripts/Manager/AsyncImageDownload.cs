/*
 * A lazily created singleton, on a GameObject kept across scene loads, runs the loading
 * coroutines. Each public entry checks its arguments and starts LoadImage, which reads from the
 * cache file or the URL through WWW and stores freshly downloaded bytes when caching is on. It
 * then hands the texture to a callback that sets a Sprite on an Image or the texture on a
 * RawImage. On a load error, only a warning is logged and the target keeps its old picture.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 异步下载图片（封面、二维码），缓存到 persistentDataPath/ImageCache/（文件名为 url 的哈希值），再显示到 Image 或 RawImage 上
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload _instance = null;

    public static AsyncImageDownload Instance
    {
        get
        {
            if (_instance == null)
            {
                CreateSingleton();
            }
            return _instance;
        }
    }

    public static AsyncImageDownload CreateSingleton()
    {
        if (_instance == null)
        {
            GameObject obj = new GameObject("AsyncImageDownload");
            DontDestroyOnLoad(obj);
            _instance = obj.AddComponent<AsyncImageDownload>();
        }
        return _instance;
    }

    private string ImageCachePath
    {
        get { return Application.persistentDataPath + "/ImageCache/"; }
    }

    public void SetAsyncImage(string url, Image image)
    {
        if (string.IsNullOrEmpty(url) || image == null)
            return;
        LoadToImage(url, image, true);
    }

    /// <summary>
    /// isCache：先找本地缓存，下载后存入缓存
    /// </summary>
    public void SetAsyncImage(string url, RawImage image, bool isCache)
    {
        if (string.IsNullOrEmpty(url) || image == null)
            return;
        StartCoroutine(LoadImage(url, isCache, delegate (Texture2D texture)
        {
            if (image != null)
                image.texture = texture;
        }));
    }

    /// <summary>
    /// 本地图片（如刚截取的户型图），不缓存
    /// </summary>
    public void SetAsyncLocalImage(string path, Image image)
    {
        if (string.IsNullOrEmpty(path) || image == null)
            return;
        LoadToImage(new Uri(Path.GetFullPath(path)).AbsoluteUri, image, false);
    }

    private void LoadToImage(string url, Image image, bool isCache)
    {
        StartCoroutine(LoadImage(url, isCache, delegate (Texture2D texture)
        {
            // The null check uses Unity's destroyed-object comparison, so a target destroyed
            // during the download is skipped.
            if (image != null)
                image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }));
    }

    private IEnumerator LoadImage(string url, bool isCache, Action<Texture2D> onLoaded)
    {
        string cacheFile = ImageCachePath + url.GetHashCode();
        // With caching off, the cache file is neither read nor written.
        bool fromCache = isCache && File.Exists(cacheFile);
        WWW www = new WWW(fromCache ? new Uri(cacheFile).AbsoluteUri : url);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            HBLog.Warning("load image failed: " + url + " | " + www.error);
            yield break;
        }
        // Only a fresh download is written, so a cache hit never rewrites its file.
        if (isCache && !fromCache)
        {
            if (!Directory.Exists(ImageCachePath))
            {
                Directory.CreateDirectory(ImageCachePath);
            }
            File.WriteAllBytes(cacheFile, www.bytes);
        }
        onLoaded(www.texture);
    }
}
