using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using Xunit;

namespace Tests.Online
{
    // The server stand-in on a free loopback port, with a copy of the seed store; the product's hosts mapped to it.
    public sealed class ServerFixture : IDisposable
    {
        public readonly StubServer Server;
        public readonly string Store;
        public readonly string Token;

        public ServerFixture()
        {
            // A fresh copy of the seed store per fixture, so records written by tests never reach
            // the seed or another fixture.
            Store = Path.Combine(Path.GetTempPath(), "wedding-tests", "store-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(TestHost.Root, "stubs", "Server", "store"), Store);
            // Port 0 lets the server take any free port.
            Server = StubServer.Start(0, Store);
            // Requests to these hosts reach the local server while the fixture lives. Dispose
            // removes the mapping.
            EngineHost.MapHost("diy.meldelix.example", "127.0.0.1:" + Server.Port);
            EngineHost.MapHost("upload.qiniup.com", "127.0.0.1:" + Server.Port);
            EngineHost.MapHost("www.voiceguide.example", "127.0.0.1:" + Server.Port);
            EngineHost.MapHost("case3d.example", "127.0.0.1:" + Server.Port);
            using (WebClient web = new WebClient())
            {
                NameValueCollection form = new NameValueCollection { { "account", "demo" }, { "password", "demo" } };
                // The token is fetched once per fixture, straight from the server, without the
                // program's code.
                string reply = Encoding.UTF8.GetString(web.UploadValues(Server.BaseUrl + "/api/material/client/v1/authorization", form));
                Token = (string)LitJson.JsonMapper.ToObject(reply)["data"]["token"];
            }
        }

        // A fresh engine (new persistent folder, so an empty download cache), signed in as the store's editor (the player's sign-in).
        public void Begin()
        {
            TestHost.Init();
            // a new run of the program: no upload left busy by an earlier test
            typeof(AsyncThingUpload).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Assert.True(Player.SignIn("editor", "demo", "demo"));
        }

        public void Dispose()
        {
            Server.Stop();
            EngineHost.MapHost("diy.meldelix.example", null);
            EngineHost.MapHost("upload.qiniup.com", null);
            EngineHost.MapHost("www.voiceguide.example", null);
            EngineHost.MapHost("case3d.example", null);
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            // Recursive copy: files first, then each subfolder.
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        // Writes a store record (kind is a store folder such as "halls" or "categories/thing").
        public void Put(string kind, int id, string json)
        {
            Directory.CreateDirectory(Path.Combine(Store, kind));
            File.WriteAllText(Path.Combine(Store, kind, id + ".json"), json);
        }
    }

    public class CoroutineHost : MonoBehaviour
    {
    }

    public static class Co
    {
        // Runs a coroutine of the program's code on the frame loop until it ends.
        public static void Run(IEnumerator routine, int maxFrames = 3000)
        {
            bool done = false;
            CoroutineHost host = new GameObject("co").AddComponent<CoroutineHost>();
            // Wrap yields the whole routine, nested ones included, before setting done.
            host.StartCoroutine(Wrap(routine, () => done = true));
            // Fails the test after maxFrames frames, 3000 by default.
            Assert.True(EngineHost.RunUntil(() => done, maxFrames), "coroutine did not end");
            // Destroying the host also stops the coroutine if it is still running.
            UnityEngine.Object.Destroy(host.gameObject);
        }

        static IEnumerator Wrap(IEnumerator routine, Action done)
        {
            yield return routine;
            done();
        }
    }

}
