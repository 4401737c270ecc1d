// The start: does the Unity host's part and no more. It sets up the engine stand-in (paths,
// screen), registers a set-up for each scene that the code loads by name, loads the first scene
// of the chosen program, runs frames until Application.Quit() or the frame limit, and prints the log.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    // program name -> first scene it loads
    private static readonly Dictionary<string, string> Programs = new Dictionary<string, string>
    {
        { "editor", "main" },
    };

    // programs that talk to the product's server: they get the server stand-in
    private static readonly HashSet<string> NeedServer = new HashSet<string> { "editor" };

    // the hosts that the code names, all sent to the server stand-in
    private static readonly string[] Hosts = { "diy.meldelix.example", "upload.qiniup.com", "case3d.example", "www.voiceguide.example" };

    public static int Main(string[] args)
    {
        string program = args.Length > 0 ? args[0] : "editor";
        int frames = args.Length > 1 ? int.Parse(args[1]) : 600;
        string firstScene;
        if (!Programs.TryGetValue(program, out firstScene))
        {
            Console.Error.WriteLine("usage: Player.exe [" + string.Join("|", Programs.Keys) + "] [frames]");
            return 2;
        }

        string root = FindRoot();
        string run = Path.Combine(root, "run");
        EngineHost.Init(Path.Combine(root, "src", "Assets"), Path.Combine(run, "persistent"),
            Path.Combine(root, "src", "Assets", "StreamingAssets"), 1920, 1080);
        RegisterScenes();
        StubServer server = NeedServer.Contains(program) ? StartServer(root, run) : null;

        Debug.Log("player: " + program + ", scene " + firstScene);
        SceneManager.LoadScene(firstScene);
        EngineHost.RunUntil(() => EngineHost.QuitRequested, frames);
        Debug.Log("player: " + (EngineHost.QuitRequested ? "quit" : "stopped") + " after " + Time.frameCount + " frames");
        if (server != null) server.Stop();
        return 0;
    }

    // The set-ups of the scenes: each creates only the root objects that the code finds by name
    // or that the scene would assign, adds the scene's entry component and hands over.
    private static void RegisterScenes()
    {
        EngineHost.RegisterScene("main", EditorScene.SetUp);
    }

    // The server stand-in on a free loopback port, its store a copy of the seed store made once under run/store
    // (so what a run saves is there in the next); the named hosts mapped to it.
    private static StubServer StartServer(string root, string run)
    {
        string store = Path.Combine(run, "store");
        if (!Directory.Exists(store)) CopyDir(Path.Combine(root, "stubs", "Server", "store"), store);
        StubServer server = StubServer.Start(0, store);
        foreach (string host in Hosts) EngineHost.MapHost(host, "127.0.0.1:" + server.Port);
        Debug.Log("player: server stand-in on " + server.BaseUrl + ", store " + store);
        return server;
    }

    private static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
    }

    private static string FindRoot()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "WeddingDesigner.sln")))
        {
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        }
        return dir ?? Directory.GetCurrentDirectory();
    }
}
