/*
 * Loads images through AsyncImageDownload in three stages: a server cover into an Image, which
 * must also leave a file in the persistent image cache; the same URL into two RawImages after the
 * server's copy has been replaced, one allowed to use the cache and one not; and a local PNG into
 * an Image. Each stage waits up to 3000 frames for the target's sprite or texture to be set.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Online
{
    // Covers from the server into images, through the image cache (ImageCache/<url hash>, which the launcher reads again);
    // a local picture (the 2D hall preview) straight from its file.
    public class AsyncImageDownloadTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;

        public AsyncImageDownloadTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
        }

        [Fact]
        public void LoadsCoversThroughTheCache()
        {
            string url = "http://diy.meldelix.example/files/cover.png";
            Image image = new GameObject("img").AddComponent<Image>();
            AsyncImageDownload.Instance.SetAsyncImage(url, image);
            Assert.True(EngineHost.RunUntil(() => image.sprite != null, 3000));
            int size = image.sprite.texture.width;
            Assert.True(File.Exists(Application.persistentDataPath + "/ImageCache/" + url.GetHashCode()));

            // The new server file is three pixels wider than the first download, so width tells
            // the two loads apart: a first cover 4 wide gives 4 from the cache and 7 from a fresh
            // fetch.
            File.WriteAllBytes(m_Server.Store + "/files/cover.png", new Texture2D(size + 3, 2).EncodeToPNG());
            RawImage cached = new GameObject("raw").AddComponent<RawImage>();
            RawImage fresh = new GameObject("raw").AddComponent<RawImage>();
            AsyncImageDownload.Instance.SetAsyncImage(url, cached, true);
            AsyncImageDownload.Instance.SetAsyncImage(url, fresh, false);
            Assert.True(EngineHost.RunUntil(() => cached.texture != null && fresh.texture != null, 3000));
            Assert.Equal(size, cached.texture.width);
            Assert.Equal(size + 3, fresh.texture.width);

            string local = Application.persistentDataPath + "/hall2d.png";
            File.WriteAllBytes(local, new Texture2D(5, 2).EncodeToPNG());
            Image preview = new GameObject("preview").AddComponent<Image>();
            AsyncImageDownload.Instance.SetAsyncLocalImage(local, preview);
            Assert.True(EngineHost.RunUntil(() => preview.sprite != null, 3000));
            Assert.Equal(5, preview.sprite.texture.width);
        }
    }
}
