// The scenes the launcher's cases run in: c0-loader (LoadScenes), the pre-built case scene that autoscene runs
// (its hall, light show, player, music, tips and trigger audio nodes, no art) and the VR case menu VRMainPage.
using UnityEngine;
using UnityEngine.UI;

public static class CaseScene
{
    // c0-loader. The case's and the hotel's scenes come in the bundles of their downloaded folders
    // (Windows/<name>/<name>.unity3d); here their set-ups stand under the names the loader is given.
    public static void LoaderScene()
    {
        string sceneName = PlayerPrefs.GetString("scenename", string.Empty);
        string hotelName = PlayerPrefs.GetString("hotelname", string.Empty);
        if (sceneName.Length > 0) EngineHost.RegisterScene(sceneName, SetUp);
        // a hotel's scene holds its hall's art only
        if (hotelName.Length > 0) EngineHost.RegisterScene(hotelName, () => { });
        new GameObject("Loader").AddComponent<LoadScenes>();
    }

    // A case scene: BaseScene (SceneInfo: the hotel it stands in, its light show), MakeScene (the truss lights that show
    // plays on, the lamps lit with the lights on or off), the three directional lights, and GamePlay (autoscene, the
    // player with its tour, the music, the trigger audio and the canvas with the first-run tips).
    public static void SetUp()
    {
        HotelPrefab();
        SceneInfo info = new GameObject("BaseScene").AddComponent<SceneInfo>();
        info.hotelName = "prefab_hotel_01";
        info.trussLightTweenName = "hotel_01_truss";
        // the case's colours for the hotel's colour lights and the images on its LED screens (no video)
        info.colorLight1Color = new Color(1f, 0.4f, 0.7f, 1f);
        info.colorLight2Color = new Color(0.3f, 0.5f, 1f, 1f);
        info.ledLeftImage = new Material(Shader.Find("Unlit/Texture")) { name = "led_left" };
        info.ledRightImage = new Material(Shader.Find("Unlit/Texture")) { name = "led_right" };
        info.ledMovieName = string.Empty;
        GameObject make = new GameObject("MakeScene");
        foreach (string anchor in new[] { "lefttrusslightAnchor", "righttrusslightAnchor" })
        {
            GameObject beam = Player.Child(Player.Child(Player.Child(make, anchor), "truss01"), "beamlight");
            BeamLight(beam, "p_beamlight_001");
            BeamLight(beam, "p_beamlight_002");
        }
        Player.Child(make, "LampsOn").tag = "lighton";
        Player.Child(make, "LampsOff").tag = "lightoff";
        foreach (string name in new[] { "Directional light01", "Directional light02", "Directional light03" })
        {
            new GameObject(name).AddComponent<Light>();
        }

        GameObject gameplay = new GameObject("GamePlay");
        gameplay.SetActive(false);
        gameplay.AddComponent<autoscene>();
        gameplay.AddComponent<ReadTriggerInfo>();
        GameObject player = Player.Child(gameplay, "Player");
        player.tag = "Player";
        MovePath path = player.AddComponent<MovePath>();
        GameObject fps = Player.Child(player, "FPSController");
        fps.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        fps.AddComponent<TriggerEvent>();
        // its character collider and kinematic body, which meet the trigger zones that ReadTriggerInfo builds
        fps.AddComponent<CapsuleCollider>();
        fps.AddComponent<Rigidbody>().isKinematic = true;
        GameObject eye = Player.Child(Player.Child(fps, "FirstPersonCharacter"), "Main Camera");
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>();
        path.m_CameraFade = eye.AddComponent<VRCameraFade>();
        foreach (string name in new[] { "LightOnMusic", "LightOffMusic" })
        {
            Player.Child(gameplay, name).AddComponent<AudioSource>().loop = true;
        }
        Player.Child(gameplay, "TriggerAudio").AddComponent<AudioSource>();
        GameObject canvas = Player.Child(gameplay, "Canvas");
        canvas.AddComponent<Canvas>();
        GameObject play = Player.Child(canvas, "PlayerAudio");
        play.AddComponent<Button>();
        Player.Child(play, "Text").AddComponent<Text>();
        GameObject tips = Player.Child(canvas, "TipGroup");
        tips.AddComponent<CanvasRenderer>();
        tips.SetActive(false);
        foreach (string name in new[] { "TipMove", "TipRotate", "TipAuto" })
        {
            GameObject tip = Player.Child(tips, name);
            tip.AddComponent<CanvasRenderer>();
            Player.Child(tip, "Text").AddComponent<CanvasRenderer>();
        }
        gameplay.SetActive(true);
    }

    // The hotel SceneInfo puts under BaseScene (Prefabs/hotel/prefab_hotel_01): its anchors hold the colour lights
    // (particles) and the left and right LED screens, each with its video and its image (shown instead of the video).
    private static void HotelPrefab()
    {
        GameObject hotel = EngineHost.CreatePrefab("prefab_hotel_01");
        GameObject anchor = Player.Child(hotel, "anchor");
        GameObject colorLights = Player.Child(anchor, "colorlightAnchors");
        for (int i = 1; i <= 8; i++)
        {
            Player.Child(colorLights, "colorlight0" + i).AddComponent<ParticleSystem>();
        }
        GameObject leds = Player.Child(anchor, "ledAnchors");
        foreach (string name in new[] { "leftledAnchor", "rightledAnchor" })
        {
            GameObject screen = Player.Child(Player.Child(Player.Child(leds, name), "prefab_hotel_led_01"), "mesh_hotel_led_01");
            Player.Child(screen, "VideoManager");
            GameObject image = Player.Child(screen, "ImageManager");
            image.AddComponent<MeshRenderer>();
            image.SetActive(false);
        }
        EngineHost.RegisterResource("Prefabs/hotel/prefab_hotel_01", hotel);
    }

    // A moving-head light as LightAnimation finds it: holder, tube, head lamp, beam particles and cone, lens flare.
    private static void BeamLight(GameObject parent, string name)
    {
        GameObject tube = Player.Child(Player.Child(Player.Child(parent, name), "spotlightHodler"), "spotlightTube");
        tube.AddComponent<rotate>();
        GameObject spot = Player.Child(tube, "spotlight02");
        Player.Child(spot, "flare").AddComponent<LensFlare>();
        Player.Child(spot, "ceiling_light02").AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Halo/Lamp"));
        GameObject beam = Player.Child(spot, "spotlight");
        Player.Child(beam, "Particle_glow").AddComponent<ParticleSystem>();
        Player.Child(beam, "mesh_fx_glow_01_4m").AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("FX/Glow"));
    }

    // VRMainPage: SteamVR's camera rig (the right controller takes a controller the host connected, with its model's
    // tip for the laser; without one nothing is pressed and there is no laser), the case ring that VRPageMove builds from what MainPage published, picked by head look or by the controller's laser.
    public static void VRMenuScene()
    {
        GameObject rig = new GameObject("[CameraRig]");
        GameObject head = Player.Child(rig, "Camera (head)");
        head.tag = "MainCamera";
        head.AddComponent<Camera>();
        GameObject hand = Player.Child(rig, "Controller (right)");
        hand.AddComponent<SteamVR_TrackedObject>().index = SteamVR_TrackedObject.EIndex.None;

        GameObject menu = new GameObject("VRPageMove");
        menu.AddComponent<VRPageMove>();
        GameObject input = new GameObject("VRInput");
        input.SetActive(false);
        HeadLookSelect look = input.AddComponent<HeadLookSelect>();
        look.camerTran = head.transform;
        look.root = menu.transform;
        input.AddComponent<HandDirectionController>().trackGameObject = hand;
        input.SetActive(true);
        GameObject laser = new GameObject("Laser", typeof(LineRenderer), typeof(AudioSource));
        laser.AddComponent<RaySelectCase>().tra = hand.transform;
    }
}
