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
        { "demo", "main" },
        { "viewer", "c0-loader" },
        { "launcher", "MainPage" },
    };

    // programs that talk to the product's server: they get the server stand-in
    private static readonly HashSet<string> NeedServer = new HashSet<string> { "editor", "demo", "viewer" };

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
        // the demo build: the editor's scene with FindUIObject.isDemoVersion on
        if (program == "demo") EngineHost.RegisterScene("main", EditorScene.SetUpDemo);
        StubServer server = NeedServer.Contains(program) ? StartServer(root, run) : null;
        if (program == "viewer") ViewerPrefs();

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
        EngineHost.RegisterScene("c0-loader", ViewerScene);
        EngineHost.RegisterScene("MainPage", LauncherScene);
        // where the viewer's "back" and "loaderror" lead: the launcher's menu scenes (VRMainPage is not written) and "first"
        EngineHost.RegisterScene("first", Quit);
        EngineHost.RegisterScene("VRMainPage", Quit);
    }

    private static void Quit()
    {
        Application.Quit();
    }

    // The viewer as the launcher starts it (MainPage.startLoader's PlayerPrefs), on the server stand-in's case 1.
    private static void ViewerPrefs()
    {
        PlayerPrefs.SetInt("selectvr", 0);
        PlayerPrefs.SetString("scenename", "case1");
        PlayerPrefs.SetString("docpath", "file:///" + Application.persistentDataPath);
        PlayerPrefs.SetString("hotelname", string.Empty);
        PlayerPrefs.SetString("diycaseid", "1");
        PlayerPrefs.Save();
        SDK.MenuSceneName = "VRMainPage";
    }

    // c0-loader: the loading canvas and the walk-through (GamePlay: diyScene, the player with its camera, the maps, music).
    public static void ViewerScene()
    {
        GameObject loader = new GameObject("Loader");
        GameObject group = Child(loader, "LoadingGroup");
        GameObject gameplay = new GameObject("GamePlay");
        diyScene walk = gameplay.AddComponent<diyScene>();
        walk.enabled = false;
        GameObject player = Child(gameplay, "Player");
        player.tag = "Player";
        MovePath path = player.AddComponent<MovePath>();
        GameObject fps = Child(player, "FPSController");
        fps.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        fps.AddComponent<camerarotate>();
        GameObject eye = Child(fps, "Camera");
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>();
        path.m_CameraFade = eye.AddComponent<VRCameraFade>();
        GameObject canvas = Child(gameplay, "Canvas");
        ViewerMaps(canvas);
        // the first-run tips that diyScene.InitTips finds (each tip and its text fade by their CanvasRenderer)
        GameObject tips = Child(canvas, "TipGroup");
        tips.AddComponent<CanvasRenderer>();
        tips.SetActive(false);
        foreach (string name in new[] { "TipMove", "TipRotate", "TipAuto" })
        {
            GameObject tip = Child(tips, name);
            tip.AddComponent<CanvasRenderer>();
            Child(tip, "Text").AddComponent<CanvasRenderer>();
        }
        // background music, looped as the scene sets it
        walk.lightOnMusic = Child(gameplay, "LightOnMusic").AddComponent<AudioSource>();
        walk.lightOffMusic = Child(gameplay, "LightOffMusic").AddComponent<AudioSource>();
        walk.lightOnMusic.loop = walk.lightOffMusic.loop = true;

        GameObject host = new GameObject("LoadDiyScene");
        host.SetActive(false);
        LoadDiyScene load = host.AddComponent<LoadDiyScene>();
        load.loader = loader;
        load.gameplay = gameplay;
        load.loadingGroup = group;
        load.loadingTitle = Child(group, "Title").AddComponent<UnityEngine.UI.Text>();
        load.loadingText = Child(group, "Text").AddComponent<UnityEngine.UI.Text>();
        load.errorText = Child(group, "Error").AddComponent<UnityEngine.UI.Text>();
        load.loadingProgress = Child(group, "Progress").AddComponent<UnityEngine.UI.Slider>();
        load.alertDialog = Child(loader, "Alert");
        host.SetActive(true);
    }

    // The small and large map of a layout hall (what diyScene.InitMinimap finds), the player icon on the small one,
    // and the map marks MipHallLayout loads.
    private static void ViewerMaps(GameObject canvas)
    {
        canvas.AddComponent<RectTransform>();
        GameObject small = Child(canvas, "SmallMap"), large = Child(canvas, "Largemap");
        large.AddComponent<UnityEngine.UI.Button>();
        Child(large, "HallName").AddComponent<UnityEngine.UI.Text>();
        GameObject info = Child(large, "HallInfo");
        foreach (string name in new[] { "InfoArea", "InfoTables", "InfoHeight", "InfoPillars" }) Child(info, name).AddComponent<UnityEngine.UI.Text>();
        Child(small, "SwitchCase").AddComponent<UnityEngine.UI.Button>();
        Child(small, "AutoMove").AddComponent<UnityEngine.UI.Button>();
        GameObject back = Child(small, "BackNode");
        Child(back, "HallName").AddComponent<UnityEngine.UI.Text>();
        foreach (GameObject map in new[] { large, back })
        {
            RectTransform area = Rect(map, "MipArea", new Vector2(300, 200));
            area.gameObject.AddComponent<UnityEngine.UI.Button>();
            RectTransform root = Rect(area.gameObject, "MipRoot", Vector2.zero);
            Rect(root.gameObject, "UILineRoot", Vector2.zero);
            root.gameObject.AddComponent<MipHallLayout>().mipAreaRect = area;
        }
        PlayerIcon icon = Rect(small, "PlayerIcon", Vector2.zero).gameObject.AddComponent<PlayerIcon>();
        icon.canvsNode = (RectTransform)canvas.transform;
        icon.mipHallLayout = back.transform.Find("MipArea/MipRoot").GetComponent<MipHallLayout>();
        foreach (string mark in new[] { "MipPillar", "MipTable" })
        {
            GameObject prefab = EngineHost.CreatePrefab(mark);
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<UnityEngine.UI.Image>();
            EngineHost.RegisterResource("UI/" + mark, prefab);
        }
    }

    // MainPage: the launcher's canvas with the children Start finds by name and the panels the scene assigns.
    private static void LauncherScene()
    {
        RegisterLauncherPrefabs();
        GameObject canvas = new GameObject("MainPage");
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        MainPage page = canvas.AddComponent<MainPage>();
        GameObject top = Child(canvas, "Top");
        Child(Child(top, "FullScreen"), "Text").AddComponent<UnityEngine.UI.Text>();
        Child(Child(top, "Logout"), "Text").AddComponent<UnityEngine.UI.Text>();
        Child(top, "Manage");
        Child(top, "OnlineMode");
        Child(top, "UserName").AddComponent<UnityEngine.UI.Text>();
        GameObject tabs = Child(canvas, "TabGroup");
        Child(Child(tabs, "CaseTab"), "Background");
        Child(Child(tabs, "HotelTab"), "Background");
        Child(canvas, "Loading");
        Child(Child(canvas, "Bottom"), "Dropdown").AddComponent<UnityEngine.UI.Dropdown>().options.AddRange(new[]
            { new UnityEngine.UI.Dropdown.OptionData("HTC Vive"), new UnityEngine.UI.Dropdown.OptionData("Oculus"), new UnityEngine.UI.Dropdown.OptionData("无") });
        Child(canvas, "Arrow-L");
        Child(canvas, "Arrow-R");
        GameObject content = Child(canvas, "Content");
        Child(content, "ErrorInfo").AddComponent<UnityEngine.UI.Text>();
        page.listViewTrans = Rect(content, "ListView", new Vector2(2100, 1000));
        page.listPanelTrans = Rect(page.listViewTrans.gameObject, "ListPanel", Vector2.zero);
        page.pagePanelTrans = Rect(canvas, "PagePanel", Vector2.zero);
        page.hotelPanelTrans = Rect(content, "HotelPanel", Vector2.zero);
        page.hotelLeftTrans = Rect(Child(Child(page.hotelPanelTrans.gameObject, "Left"), "Viewport"), "Content", Vector2.zero);
        page.hotelRightTrans = Rect(Child(Child(page.hotelPanelTrans.gameObject, "Right"), "Viewport"), "Content", Vector2.zero);
        canvas.SetActive(true);
    }

    // The launcher's prefabs, with the children MainPage finds in them.
    private static void RegisterLauncherPrefabs()
    {
        GameObject dot = EngineHost.CreatePrefab("DotItem");
        dot.AddComponent<UnityEngine.UI.RawImage>();
        EngineHost.RegisterResource("DotItem", dot);
        GameObject item = EngineHost.CreatePrefab("CaseItem");
        item.AddComponent<RectTransform>();
        Child(item, "Title").AddComponent<UnityEngine.UI.Text>();
        Child(item, "SubTitle").AddComponent<UnityEngine.UI.Text>();
        Child(item, "RawImage").AddComponent<UnityEngine.UI.RawImage>();
        GameObject button = Child(item, "Button");
        button.AddComponent<UnityEngine.UI.Image>();
        button.AddComponent<UnityEngine.UI.Button>();
        Child(button, "Text").AddComponent<UnityEngine.UI.Text>();
        GameObject hide = Child(item, "Hide");
        hide.AddComponent<UnityEngine.UI.Button>();
        Child(hide, "open");
        Child(hide, "close");
        hide.SetActive(false);
        Child(item, "Slider").AddComponent<UnityEngine.UI.Slider>();
        Child(item, "CoverMask");
        Child(item, "InfoGroup").SetActive(false);
        EngineHost.RegisterResource("CaseItem", item);
        GameObject bar = EngineHost.CreatePrefab("HotelBar");
        Rect(bar, "Title", Vector2.zero).gameObject.AddComponent<UnityEngine.UI.Text>();
        bar.AddComponent<RectTransform>().sizeDelta = new Vector2(0, 80);
        EngineHost.RegisterResource("HotelBar", bar);
        GameObject box = EngineHost.CreatePrefab("SelectBox");
        box.AddComponent<RectTransform>().sizeDelta = new Vector2(0, 300);
        box.AddComponent<UnityEngine.UI.Button>();
        Child(box, "Background").SetActive(false);
        EngineHost.RegisterResource("SelectBox", box);
    }

    private static RectTransform Rect(GameObject parent, string name, Vector2 size)
    {
        RectTransform rt = Child(parent, name).AddComponent<RectTransform>();
        rt.sizeDelta = size;
        return rt;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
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
