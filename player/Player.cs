// The start: does the Unity host's part and no more. It sets up the engine stand-in (paths,
// screen), registers a set-up for each scene that the code loads by name, loads the first scene
// of the chosen program, runs frames until Application.Quit() or the frame limit, and prints the log.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public static class Player
{
    // program name -> first scene it loads
    private static readonly Dictionary<string, string> Programs = new Dictionary<string, string>
    {
        { "editor", "main" },
        { "demo", "main" },
        { "viewer", "diy-loader" },
        { "launcher", "MainPage" },
        { "launcher-online", "MainPage" },
    };

    // programs that talk to the product's server: they get the server stand-in
    private static readonly HashSet<string> NeedServer = new HashSet<string> { "editor", "demo", "viewer", "launcher", "launcher-online" };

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
        // the launcher's online build lists the server's cases and hotels (MainPage.offline false, as that build sets it)
        if (program.StartsWith("launcher")) MainPage.offline = program != "launcher-online";
        if ((program == "editor" || program.StartsWith("launcher")) && args.Length > 2 && !SignIn(program, args[2], args.Length > 3 ? args[3] : string.Empty))
        {
            server.Stop();
            return 1;
        }

        Debug.Log("player: " + program + ", scene " + firstScene);
        SceneManager.LoadScene(firstScene);
        EngineHost.RunUntil(() => EngineHost.QuitRequested, frames);
        Debug.Log("player: " + (EngineHost.QuitRequested ? "quit" : "stopped") + " after " + Time.frameCount + " frames");
        if (server != null) server.Stop();
        return 0;
    }

    // The set-ups of the scenes: each creates only the root objects that the code finds by name
    // or that the scene would assign, adds the scene's entry component and hands over.
    public static void RegisterScenes()
    {
        EngineHost.RegisterScene("main", EditorScene.SetUp);
        EngineHost.RegisterScene("diy-loader", ViewerScene);
        EngineHost.RegisterScene("MainPage", LauncherScene);
        HallScene.Register();
        EngineHost.RegisterScene("c0-loader", CaseScene.LoaderScene);
        EngineHost.RegisterScene("VRMainPage", CaseScene.VRMenuScene);
        // where the DIY viewer's "back" and "loaderror" lead: the DIY app's first scene, not in this build
        EngineHost.RegisterScene("first", Quit);
    }

    private static void Quit()
    {
        Application.Quit();
    }

    // The DIY viewer (LoadDiyScene) as the DIY app starts it, on the server stand-in's case 1.
    private static void ViewerPrefs()
    {
        PlayerPrefs.SetInt("selectvr", 0);
        PlayerPrefs.SetString("scenename", "case1");
        PlayerPrefs.SetString("docpath", "file:///" + Application.persistentDataPath);
        PlayerPrefs.SetString("hotelname", string.Empty);
        PlayerPrefs.SetString("diycaseid", "1");
        PlayerPrefs.Save();
        SDK.MenuSceneName = "first";
    }

    // The sign-in stand-in (the product's sign-in is outside this code): the user name and password sign in through the
    // server's sign-in route. The editor hands the answer to MySettings (name, thing editing, tokens); the launcher keeps
    // what its sign-in scene leaves in PlayerPrefs (the account, its company's name and its hotel right). No user: a guest.
    public static bool SignIn(string program, string user, string password)
    {
        WWWForm form = new WWWForm();
        form.AddField("account", user);
        form.AddField("password", password);
        UnityWebRequest www = UnityWebRequest.Post(MyGlobal.API_LoginUrl + Utility.GetHttpExtraInfo(true), form);
        www.SetRequestHeader("Halo-App", "client");
        www.SendWebRequest();
        EngineHost.RunUntil(() => www.isDone, 600);
        LitJson.JsonData json = www.isNetworkError ? null : LitJson.JsonMapper.ToObject(www.downloadHandler.text);
        if (json == null || (int)json["iRet"] != 1)
        {
            Debug.LogError("player: sign-in refused: " + (json == null ? www.error : (string)json["info"]));
            return false;
        }
        LitJson.JsonData data = json["data"];
        if (program.StartsWith("launcher"))
        {
            PlayerPrefs.SetString("username", (string)data["name"]);
            PlayerPrefs.SetString("companyname", (string)data["nick"]);
            PlayerPrefs.SetInt("hotelauth", (int)data["hotel"]);
            PlayerPrefs.Save();
            Debug.Log("player: signed in as " + (string)data["nick"]);
            return true;
        }
        MySettings.SetUser((string)data["nick"], (int)data["public"] == 1);
        MySettings.token = (string)data["token"];
        MySettings.uptoken = (string)data["uptoken"];
        Debug.Log("player: signed in as " + MySettings.UserName);
        return true;
    }

    // diy-loader: the loading canvas and the walk-through (GamePlay: diyScene, the player with its camera, the maps, music).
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

        ViewerLights();
        // the style templates that Hall3D builds a layout hall from, as the editor's scene holds them
        EditorScene.HouseStyle();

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

    // The case's light things (ThingManager.CreateLight), as the editor's scene has them: a collider and the light,
    // the light it gives the hall, its icon.
    private static void ViewerLights()
    {
        foreach (string name in new[] { "ThingPointLight", "ThingSpotLight" })
        {
            GameObject prefab = EngineHost.CreatePrefab(name);
            prefab.AddComponent<SphereCollider>();
            Light light = prefab.AddComponent<Light>(), hall = Child(prefab, "LightHall").AddComponent<Light>();
            Child(prefab, "LightIcon");
            if (name == "ThingSpotLight") light.type = hall.type = LightType.Spot;
            EngineHost.RegisterResource("Prefabs/" + name, prefab);
        }
    }

    // MainPage: the launcher's canvas with the children Start finds by name, the panels the scene assigns,
    // and the buttons the scene wires to MainPage's handlers.
    public static void LauncherScene()
    {
        RegisterLauncherPrefabs();
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        GameObject canvas = new GameObject("MainPage");
        canvas.SetActive(false);
        // the top bar (the tabs at its left, the buttons at its right) above the case list, the arrows beside it, the
        // page dots under it
        canvas.AddComponent<Canvas>();
        MainPage page = canvas.AddComponent<MainPage>();
        GameObject top = Place(Rect(canvas, "Top", Vector2.zero), new Vector2(0, 1), Vector2.one, new Vector2(0, -30), new Vector2(0, 60));
        Child(Place(Button(top, "FullScreen", page.SwitchFullScreen), new Vector2(1, 0.5f), new Vector2(1, 0.5f), new Vector2(-70, 0), new Vector2(120, 50)), "Text").AddComponent<UnityEngine.UI.Text>();
        Child(Place(Button(top, "Logout", page.Logout), new Vector2(1, 0.5f), new Vector2(1, 0.5f), new Vector2(-200, 0), new Vector2(120, 50)), "Text").AddComponent<UnityEngine.UI.Text>();
        Place(Button(top, "Manage", page.SwitchManage), new Vector2(1, 0.5f), new Vector2(1, 0.5f), new Vector2(-330, 0), new Vector2(120, 50));
        Child(top, "OnlineMode");
        Child(top, "UserName").AddComponent<UnityEngine.UI.Text>();
        GameObject tabs = Place(Rect(canvas, "TabGroup", Vector2.zero), new Vector2(0, 1), new Vector2(0, 1), new Vector2(150, -30), new Vector2(280, 50));
        Child(Place(Button(tabs, "CaseTab", () => page.SwitchToHotel(false)), new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(70, 0), new Vector2(130, 44)), "Background");
        Child(Place(Button(tabs, "HotelTab", () => page.SwitchToHotel(true)), new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(210, 0), new Vector2(130, 44)), "Background");
        Child(canvas, "Loading");
        Child(Child(canvas, "Bottom"), "Dropdown").AddComponent<UnityEngine.UI.Dropdown>().options.AddRange(new[]
            { new UnityEngine.UI.Dropdown.OptionData("HTC Vive"), new UnityEngine.UI.Dropdown.OptionData("Oculus"), new UnityEngine.UI.Dropdown.OptionData("无") });
        Place(Button(canvas, "Arrow-L", page.PagePrevious), new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(50, 0), new Vector2(80, 160));
        Place(Button(canvas, "Arrow-R", page.PageNext), new Vector2(1, 0.5f), new Vector2(1, 0.5f), new Vector2(-50, 0), new Vector2(80, 160));
        GameObject content = Child(canvas, "Content");
        Child(content, "ErrorInfo").AddComponent<UnityEngine.UI.Text>();
        page.listViewTrans = Rect(content, "ListView", new Vector2(1720, 960));
        // the pages over the whole list view; a hotel's halls on the left, its cases on the right in two columns
        page.listPanelTrans = Rect(page.listViewTrans.gameObject, "ListPanel", Vector2.zero);
        Place(page.listPanelTrans.gameObject, Vector2.zero, Vector2.one, Vector2.zero, Vector2.zero);
        page.pagePanelTrans = Rect(canvas, "PagePanel", Vector2.zero);
        Place(page.pagePanelTrans.gameObject, new Vector2(0.5f, 0), new Vector2(0.5f, 0), new Vector2(0, 30), new Vector2(400, 30));
        page.hotelPanelTrans = Rect(content, "HotelPanel", new Vector2(1720, 960));
        GameObject left = Place(Rect(page.hotelPanelTrans.gameObject, "Left", Vector2.zero), Vector2.zero, new Vector2(0, 1), new Vector2(180, 0), new Vector2(360, 0));
        GameObject right = Place(Rect(page.hotelPanelTrans.gameObject, "Right", Vector2.zero), new Vector2(1, 0), Vector2.one, new Vector2(-680, 0), new Vector2(1360, 0));
        page.hotelLeftTrans = Rect(Place(Rect(left, "Viewport", Vector2.zero), Vector2.zero, Vector2.one, Vector2.zero, Vector2.zero), "Content", Vector2.zero);
        page.hotelRightTrans = Rect(Place(Rect(right, "Viewport", Vector2.zero), Vector2.zero, Vector2.one, Vector2.zero, Vector2.zero), "Content", Vector2.zero);
        foreach (RectTransform scroll in new[] { page.hotelLeftTrans, page.hotelRightTrans })
        {
            Place(scroll.gameObject, new Vector2(0, 1), Vector2.one, Vector2.zero, Vector2.zero).GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
        }
        canvas.SetActive(true);
    }

    // a node between the anchors min and max of its parent, at pos from them, of size
    private static GameObject Place(Component node, Vector2 min, Vector2 max, Vector2 pos, Vector2 size)
    {
        return Place(node.gameObject, min, max, pos, size);
    }
    private static GameObject Place(GameObject node, Vector2 min, Vector2 max, Vector2 pos, Vector2 size)
    {
        RectTransform rt = node.GetComponent<RectTransform>();
        rt.anchorMin = min;
        rt.anchorMax = max;
        rt.anchoredPosition = pos;
        rt.sizeDelta = size;
        return node;
    }

    private static GameObject Button(GameObject parent, string name, UnityEngine.Events.UnityAction click)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<UnityEngine.UI.Image>();
        go.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(click);
        return go;
    }

    // The launcher's prefabs, with the children MainPage finds in them.
    private static void RegisterLauncherPrefabs()
    {
        GameObject dot = EngineHost.CreatePrefab("DotItem");
        dot.AddComponent<UnityEngine.UI.RawImage>().rectTransform.sizeDelta = new Vector2(16, 16);
        EngineHost.RegisterResource("DotItem", dot);
        GameObject item = EngineHost.CreatePrefab("CaseItem");
        item.AddComponent<RectTransform>();
        Child(item, "Title").AddComponent<UnityEngine.UI.Text>();
        Child(item, "SubTitle").AddComponent<UnityEngine.UI.Text>();
        Child(item, "RawImage").AddComponent<UnityEngine.UI.RawImage>();
        // 下载/进入 in the lower middle of the item, Hide in its top right corner
        GameObject button = Child(item, "Button");
        Place(button.AddComponent<UnityEngine.UI.Image>(), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0, -100), new Vector2(240, 80));
        button.AddComponent<UnityEngine.UI.Button>();
        Child(button, "Text").AddComponent<UnityEngine.UI.Text>();
        GameObject hide = Child(item, "Hide");
        Place(hide.AddComponent<UnityEngine.UI.Image>(), Vector2.one, Vector2.one, new Vector2(-50, -50), new Vector2(80, 80));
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
        // the box across the hotel's column (the list places it down the column)
        Place(box.AddComponent<RectTransform>(), new Vector2(0, 1), Vector2.one, Vector2.zero, new Vector2(0, 300)).GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
        box.AddComponent<UnityEngine.UI.Image>();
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

    internal static GameObject Child(GameObject parent, string name)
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
