/*
 * Drives one lit scene at run time: it reads per-scene XML settings and material tables, then
 * switches the whole scene between a lit and a dark state and runs the HUD, first-run tips and an
 * automatic camera path. Start builds a WedConfig, resolves the scene name and document folder,
 * and parses settings and materials into that config. It then locates lights, tagged objects and
 * music, and calls GameInit, which positions the player, applies fog, prepares UI, tips and the
 * move path, and picks the first light state. Update and OnGUI read shared flags such as
 * isLightOn, isShowTips and m_MovePathState to route input to the light, tips and path methods.
 * The move path component reports back through OnMovePathBegin and OnMovePathEnd, which take
 * player control away and give it back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using UnityStandardAssets.CrossPlatformInput;

using Wed3D;

public class autoscene : MonoBehaviour
{
    /// <summary>
    /// Settings XML supplied from outside before the scene starts. When it is set,
    /// loadSettingsFromXml parses it instead of any Resources lookup and logs it as settings.txt.
    /// </summary>
    public static TextAsset SceneSettingsAsset = null;
    /// <summary>
    /// Materials XML supplied from outside. When it is set, loadMatsFromXml parses it instead of
    /// the Resources file and logs it as materials.txt.
    /// </summary>
    public static TextAsset SceneMatsAsset = null;
    /// <summary>
    /// Used to build Resources paths and to pick defaults by name prefix. AppInit fills it with the
    /// active scene name only when nothing was assigned beforehand.
    /// </summary>
    public static string SceneName = null;
    /// <summary>
    /// Only computed and logged in this file. AppInit derives it from dataPath when it is left
    /// null.
    /// </summary>
    public static string DocumentDir = null;

    /// <summary>
    /// Light for the lit state: LightOn enables it and LightOff disables it. Start finds it by
    /// object name when it is unassigned.
    /// </summary>
    public GameObject light01 = null;
    /// <summary>
    /// Static light for the dark state, enabled by LightOff only while isLightAnim is false.
    /// </summary>
    public GameObject light02 = null;
    /// <summary>
    /// Animated light for the dark state. Update pulses its intensity and colour and rotates it
    /// whenever the scene is dark and isLightAnim is true.
    /// </summary>
    public GameObject light03 = null;
    /// <summary>
    /// PlayMusic plays this source in the dark state and lightOnMusic in the lit state. LoadMusic
    /// replaces each clip with a streamed file.
    /// </summary>
    public AudioSource lightOffMusic = null;
    public AudioSource lightOnMusic = null;
    /// <summary>
    /// GameInit overwrites this with the component on the player root, so an inspector value only
    /// survives when no Player-tagged object is found.
    /// </summary>
    public VRCameraFade m_CameraFade = null;

    /// <summary>
    /// Panorama mode: slows the animated light's rotation to 4%, hides the OnGUI buttons and forces
    /// the dark state at start.
    /// </summary>
    public bool forVRPano = false;
    /// <summary>
    /// Both LightOffAtStart and isOnlyLightOff make GameInit start dark. isOnlyLightOff also
    /// replaces the light buttons with the auto-camera button.
    /// </summary>
    public bool LightOffAtStart = false;
    public bool isOnlyLightOff = false;
    public bool forFlashWedding = true;

    /// <summary>
    /// Objects shown only in the lit or only in the dark state. LightOn and LightOff flip their
    /// active flags.
    /// </summary>
    private GameObject[] lightonObjs;
    private GameObject[] lightoffObjs;
    /// <summary>
    /// isLightAnim chooses which dark-state light is used. It starts true, so the first dark state
    /// uses the animated light03.
    /// </summary>
    private bool isLightOn = false;
    private bool isLightAnim = true;

    private WedConfig theConfig = null;
    private SceneInfo gSceneInfo = null;
    private GameObject playerRoot = null;
    private Transform playerController = null;
    private bool m_IsPlayerMoving = false;

    private Texture2D guitexBack;
    private Texture2D guitexLightOn;
    private Texture2D guitexLightOff;
    private Texture2D guitexLightRotate;
    private Texture2D guitexAutoCamera;
    private GUIStyle guiStyle;
    /// <summary>
    /// HUD opacity from 0 to 1, eased by OnGUI. It starts at 0, so the buttons fade in after the
    /// scene loads.
    /// </summary>
    private float hudHideAlpha = 0f;

    /// <summary>
    /// In tipsStep, 0 means no tips. Steps 1, 4 and 7 show a card and wait for NextTips, the other
    /// steps fade on their own in UpdateTips, and step 10 fades the whole group and closes it.
    /// </summary>
    private bool isShowTips = false;
    private int tipsStep = 0;
    /// <summary>
    /// Alpha for the current tips fade, stepped by twice deltaTime, so each fade takes about half a
    /// second.
    /// </summary>
    private float tipsAlpha;
    private GameObject tipsGroup = null;
    private CanvasRenderer crMove = null;
    private CanvasRenderer crMoveChild = null;
    private CanvasRenderer crRotate = null;
    private CanvasRenderer crRotateChild = null;
    private CanvasRenderer crAuto = null;
    private CanvasRenderer crAutoChild = null;

    public bool isUseMovePath = true;
    public bool autoMovePathAtStart = true;
    private MovePath m_MovePath = null;
    /// <summary>
    /// Controller's local pose, saved when path playback begins and restored when it ends.
    /// </summary>
    private Vector3 savePlayerPosition;
    private Quaternion savePlayerRotate;
    /// <summary>
    /// 0 is idle, 1 is play requested, 2 is playing (set by OnMovePathBegin) and 3 is stop
    /// requested; OnMovePathEnd sets it back to 0. Any value above 0 hides the HUD and makes
    /// GameExit restore player input.
    /// </summary>
    private int m_MovePathState = 0;
    /// <summary>
    /// Seconds without input, counted by CheckMovePath. Auto playback starts once this exceeds
    /// m_MovePathWaitForTime, which InitMovePath reloads from the movepath_wait preference with a
    /// default of 8.
    /// </summary>
    private float m_MovePathWaitTime = 0.0f;
    private float m_MovePathWaitForTime = 8.0f;

    /// <summary>
    /// Order matters. AppInit must set SceneName before the XML loaders build their paths, and the
    /// settings must be parsed before LoadMusic and GameInit read theConfig. ApplyMaterial(true,
    /// true) is the only call that loads materials, so it must follow loadMatsFromXml. The lit
    /// material values are applied here even when GameInit then chooses the dark state.
    /// </summary>
    private void Start()
    {
	    theConfig = new WedConfig();
        AppInit();

        loadSettingsFromXml();
        loadMatsFromXml();
        ApplyMaterial(true, true);

        // FindGameObjectsWithTag returns only active objects, so tagged objects must be active at
        // this point. Afterwards they are toggled through these arrays even while inactive.
        lightonObjs = GameObject.FindGameObjectsWithTag("lighton");
	    lightoffObjs = GameObject.FindGameObjectsWithTag("lightoff");

        // Inspector references win; otherwise lights and music are looked up by object name. Every
        // later use checks these for null, so any that stay null are skipped.
        if (light01 == null)
        {
            light01 = GameObject.Find("Directional light01");
        }
        if (light02 == null)
	    {
            light02 = GameObject.Find("Directional light02");
        }
        if (light03 == null)
	    {
            light03 = GameObject.Find("Directional light03");
	    }
        if (lightOffMusic == null)
        {
            GameObject tmpMusicObj0 = GameObject.Find("LightOffMusic");
            if (tmpMusicObj0 != null)
            {
                lightOffMusic = tmpMusicObj0.GetComponent<AudioSource>();
            }
        }
        if (lightOnMusic == null)
        {
            GameObject tmpMusicObj1 = GameObject.Find("LightOnMusic");
            if (tmpMusicObj1 != null)
            {
                lightOnMusic = tmpMusicObj1.GetComponent<AudioSource>();
            }
        }
        // Must run after the music sources are resolved, since it only streams into sources that
        // exist.
        LoadMusic();

        GameInit();
        Debug.Log("platform: " + Application.platform);

        // Reached only after all of the setup above has run.
        SDK.ActivateButton0("loaded");
    }

    // Update is called once per frame
    private void Update()
    {
	    // lamp anim
        if (light03 != null && !isLightOn && isLightAnim)
        {
            float deltaTime = Time.deltaTime;
            // In panorama mode only the rotation is slowed: a rotateSpeed of 50 drops from 50 to 2
            // degrees per second. Intensity and colour follow Time.time and are not slowed.
            if (forVRPano == true)
            {
                deltaTime = Time.deltaTime*0.04f;
            }
            lightProperty lp = theConfig.lightProperty;
            Transform trans = light03.transform;
		    // PingPong over the range keeps intensity between rotateIntensityMin and
		    // rotateIntensityMax. With 0.5 and 2.0 it climbs from 0.5 to 2.0 over 1.5 seconds and
		    // then falls back.
		    trans.GetComponent<Light>().intensity = Mathf.PingPong(Time.time, lp.rotateIntensityMax - lp.rotateIntensityMin) + lp.rotateIntensityMin;
            // Each channel ping-pongs from 0 up to its color_max component at its own rate, so the
            // hue keeps drifting.
            trans.GetComponent<Light>().color = new Color(Mathf.PingPong(Time.time * 0.15f, lp.color_max.r), Mathf.PingPong(Time.time * 0.2f, lp.color_max.g), Mathf.PingPong(Time.time * 0.25f, lp.color_max.b));
            // A world-space yaw, plus pitch and roll about the light's own axes at four times that
            // rate.
            trans.Rotate(Vector3.up * lp.rotateSpeed * deltaTime, Space.World);
            trans.Rotate(Vector3.right * lp.rotateSpeed * 4 * deltaTime, Space.Self);
            trans.Rotate(Vector3.forward * lp.rotateSpeed * 4 * deltaTime, Space.Self);
        }
        // RuntimePlatform values are compared by ordinal here, so this covers every platform whose
        // enum value is at most WindowsEditor. Other platforms get no keyboard or press handling
        // from this block.
        if (Application.platform <= RuntimePlatform.WindowsEditor)  // pc only
        {
	        // Fire2 or the pressLight flag toggles the light. O toggles the dark-state animation
	        // and is read only while the scene is dark.
	        if (isLightOn) {
                if (Input.GetButtonUp("Fire2") || HtcInput.pressLight)
                {
                    LightOff();
                }
            } else {
                if (Input.GetButtonUp("Fire2") || HtcInput.pressLight)
                {
                    LightOn();
                }
                if (Input.GetKeyUp(KeyCode.O))
                {
                    LightAnim();
                }
            }
            if (Input.GetKeyUp(KeyCode.R) || HtcInput.pressReset)
            {
                ResetPlayer(false);
            }
    	    if (Input.GetButtonUp("Cancel") || HtcInput.pressBack)
    	    {
                GameExit();
            }
        	// Space advances the tips only while they are showing.
        	if (isShowTips && Input.GetKeyUp(KeyCode.Space))    // next
        	{
                NextTips();
            }
            if (isUseMovePath && m_MovePath)
            {
                if (Input.GetKeyUp(KeyCode.P))
                {
                    MovePathToPlay(!m_MovePath.IsPlaying);
                }
            }

		    // Runs after every press flag above has been read in this frame.
		    HtcInput.ClearAllPress();
        }

        // Runs on every platform, before the tips and path logic, because CheckMovePath and OnGUI
        // both read this frame's value.
        m_IsPlayerMoving = CheckPlayerMoving();
	    // tips
	    if (isShowTips)
	    {
            UpdateTips();
        }
        // CheckMovePath
        if (isUseMovePath)
        {
            CheckMovePath();
        }
    }

    private void OnGUI()
	{
        // The HUD fades out while the player moves, tips show or a path is active, and fades back
        // in otherwise. OnGUI can run several times per frame, and each call steps alpha by that
        // frame's deltaTime, so a fade can finish in well under a second.
        float dt = Time.deltaTime;
        bool bHideGUI = false;
        if (m_IsPlayerMoving || isShowTips || m_MovePathState > 0)
        {
            if (hudHideAlpha > 0.01f)    // fade out
            {
                hudHideAlpha -= dt;
                if (hudHideAlpha < 0f)
                {
                    hudHideAlpha = 0f;
                }
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, hudHideAlpha);
            }
            else
            {
                // Once alpha is at or below 0.01 the buttons are not drawn at all, so they cannot
                // be clicked while hidden.
                bHideGUI = true;
            }
        }
        else
        {
            if (hudHideAlpha < 0.99f)    // fade in
            {
                hudHideAlpha += dt;
                if (hudHideAlpha > 1.0f)
                {
                    hudHideAlpha = 1.0f;
                }
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, hudHideAlpha);
            }
        }

        // Panorama mode draws no HUD.
        if (!forVRPano)
        {
            if (!bHideGUI)  // don't hide hud now ?
            {
                if (!isOnlyLightOff)
                {
                    if (isLightOn)
                    {
                        // Each rect is centred on a point at 84% of the width and 20% of the
                        // height by subtracting half of the 256-pixel size. On a 1920x1080 screen
                        // the top-left corner is (1484.8, 88), and the animation button below
                        // starts 160 pixels lower.
                        if (GUI.Button(new Rect(Screen.width*0.84f-128, Screen.height*0.20f-128, 256, 256), guitexLightOff, guiStyle))
                        {
                            LightOff();
                        }
                    }
                    else
                    {
                        if (GUI.Button(new Rect(Screen.width*0.84f-128, Screen.height*0.20f-128, 256, 256), guitexLightOn, guiStyle))
                        {
                            LightOn();
                        }
                        if (GUI.Button(new Rect(Screen.width*0.84f-128, Screen.height*0.20f+32, 256, 256), guitexLightRotate, guiStyle))
                        {
                            LightAnim();
                        }
                    }
                }
                else
                {
                    // With isOnlyLightOff, the light buttons are replaced by a 120-pixel
                    // auto-camera button that toggles path playback.
                    if (isUseMovePath && m_MovePath != null)
                    {
                        if (GUI.Button(new Rect(Screen.width*0.84f-60, Screen.height*0.20f-60, 120, 120), guitexAutoCamera, guiStyle))
                        {
                            MovePathToPlay(!m_MovePath.IsPlaying);
                        }
                    }
                }
                // Back button, mirrored at 16% of the width. It is drawn whenever the HUD is
                // visible outside panorama mode.
                if (GUI.Button(new Rect(Screen.width*0.16f-60, Screen.height*0.20f-60, 120, 120), guitexBack, guiStyle))
	            {
                    GameExit();
                }
            }
        }
    }

    /// <summary>
    /// Drops the last five characters of dataPath, then everything from the last slash, and appends
    /// /Documents. A dataPath of /a/b/Game/Data becomes /a/b/Game, then /a/b/Documents. Neither
    /// value is recomputed when it was set before Start.
    /// </summary>
    private void AppInit()
    {
        if (DocumentDir == null)
        {
            string gameDir = Application.dataPath.Substring(0, Application.dataPath.Length-5);
            DocumentDir = gameDir.Substring(0, gameDir.LastIndexOf('/')) + "/Documents";
        }
        if (SceneName == null)
        {
            SceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }
        
        Debug.Log("-- scene name: " + SceneName + " | path: " + DocumentDir);
    }
    
    /// <summary>
    /// Runs after the config is loaded. Without a Player-tagged object, the player, scene info and
    /// camera fade stay unset, and InitPlayerPosition, ResetPlayer and InitMovePath do nothing.
    /// </summary>
    private void GameInit()
    {
        // find player
	    GameObject firstPersonObj = GameObject.FindGameObjectWithTag("Player");
        if(firstPersonObj)
    	{
            playerRoot = firstPersonObj;
            // The controller is the FPSController child, unless that child is inactive; then the
            // FPSController PC child is used.
            playerController = firstPersonObj.transform.Find("FPSController");
            if (!playerController.gameObject.activeSelf)
            {
                playerController = firstPersonObj.transform.Find("FPSController PC");
            }
            GameObject baseObj = GameObject.Find("BaseScene");
            if (baseObj)
            {
                gSceneInfo = baseObj.GetComponent<SceneInfo>();
            }
            m_CameraFade = playerRoot.GetComponent<VRCameraFade>();
	
	        // The root goes to the configured pose, then the controller is put back at local (0,
	        // 1, 0) with no rotation.
	        InitPlayerPosition();
            ResetPlayer(false);
    	}
	
        // The camera hierarchy is walked only when bloom is enabled in the settings. A missing
        // link in that path throws, and the exception is logged instead of stopping GameInit.
        if (playerController && theConfig.fxBloomOpt.enable)
        {
            try
            {
                Transform mainCamera = playerController.transform.Find("FirstPersonCharacter");
                if (mainCamera && mainCamera.gameObject.activeSelf)   
                {
                    Transform tmpCam = mainCamera.transform.Find("Main Camera");
                    if (!tmpCam.gameObject.activeSelf)
                    {
                        Transform htcVive = mainCamera.transform.Find("htc vive");
                        Transform CameraRig = htcVive.transform.Find("[CameraRig]");
                        Transform CameraHead = CameraRig.transform.Find("Camera (head)");
                        tmpCam = CameraHead.transform.Find("Camera (eye)");
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log("Camera FX error: " + ex.Message);
            }
        }
        // fog
        FogProperty fp = theConfig.fogProperty;
        // Fog settings are applied only when enabled. Any mode string other than Linear or
        // ExponentialSquared, an empty one included, gives Exponential.
        if (fp.enable == true)
        {
            RenderSettings.fog = true;
            RenderSettings.fogColor = fp.fogColor;
            if (fp.fogMode == "Linear")
            {
                RenderSettings.fogMode = FogMode.Linear;
            }
            else if (fp.fogMode == "ExponentialSquared")
            {
                RenderSettings.fogMode = FogMode.ExponentialSquared;
            }
            else
            {
                RenderSettings.fogMode = FogMode.Exponential;
            }
            RenderSettings.fogDensity = fp.fogDensity;
            RenderSettings.fogStartDistance = fp.fogStart;
            RenderSettings.fogEndDistance = fp.fogEnd;
        }
        // UI, tips and the move path are prepared before the first light switch, because LightOn
        // and LightOff read isShowTips to decide whether to start music.
        InitUI();
        
        InitTips();

        InitMovePath();
	    // Panorama mode or either dark-start flag begins in the dark state; otherwise the scene
	    // starts lit.
	    if (forVRPano || LightOffAtStart || isOnlyLightOff)
	    {
            LightOff();
        }
	    else
	    {
            LightOn();
        }
    }
    /// <summary>
    /// Rotation uses only the configured y angle, since the settings parser forces x and z to 0.
    /// </summary>
    private void InitPlayerPosition()
	{
        if (playerRoot)
    	{
            playerRoot.transform.position = theConfig.playerProperty.pos;
    	    playerRoot.transform.rotation = Quaternion.Euler(theConfig.playerProperty.rot);
        }
    }
    /// <summary>
    /// bZero puts the controller at the root's origin, which is used when a path takes over;
    /// otherwise it sits 1 unit above the origin. Rotation is cleared in both cases.
    /// </summary>
    private void ResetPlayer(bool bZero)
    {
        if (playerController)
        {
            if (bZero)
            {
                playerController.localPosition = Vector3.zero;
            }
            else
            {
                playerController.localPosition = new Vector3(0f, 1.0f, 0f);
            }
            playerController.localRotation = Quaternion.identity;
        }
    }
    /// <summary>
    /// Textures load from Resources/ui; a missing texture leaves its field null.
    /// </summary>
    private void InitUI()
	{
        guiStyle = new GUIStyle();
        guitexBack = Resources.Load("ui/back", typeof(Texture2D)) as Texture2D;
        guitexLightOn = Resources.Load("ui/lighton", typeof(Texture2D)) as Texture2D;
        guitexLightOff = Resources.Load("ui/lightoff", typeof(Texture2D)) as Texture2D;
        guitexLightRotate = Resources.Load("ui/anim", typeof(Texture2D)) as Texture2D;
        guitexAutoCamera = Resources.Load("ui/autocamera", typeof(Texture2D)) as Texture2D;
    }
	
	/// <summary>
	/// Reports movement when any of the four axes exceeds 0.01 in either direction, so mouse look
	/// also counts as moving and hides the HUD.
	/// </summary>
	private bool CheckPlayerMoving()
	{
        bool result = false;
        float moveH = Math.Abs(CrossPlatformInputManager.GetAxis("Horizontal"));
	    float moveV = Math.Abs(CrossPlatformInputManager.GetAxis("Vertical"));
	    float mouseX = Math.Abs(CrossPlatformInputManager.GetAxis("Mouse X"));
	    float mouseY = Math.Abs(CrossPlatformInputManager.GetAxis("Mouse Y"));
	    if (moveH > 0.01f || moveV > 0.01f || mouseX > 0.01f || mouseY > 0.01f)
	    {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// If a path state is active, player movement and the on-screen stick canvas are restored
    /// before the back signal is sent.
    /// </summary>
    private void GameExit()
	{
	    // recover player
        if (m_MovePathState > 0)
        {
            HtcInput.DisablePlayerMove = false;
            GameObject playerInputObj = GameObject.Find("MobileSingleStickControl");
            if (playerInputObj)
            {
                Canvas tmpCanvas = playerInputObj.GetComponent<Canvas>();
                if (tmpCanvas)
                {
                    tmpCanvas.enabled = true;
                }
            }
        }
        SDK.ActivateButton0("back");
    }

	/// <summary>
	/// Tips are considered only on platforms whose enum ordinal is at least WindowsEditor, and only
	/// the first time. The tipsdone preference is written as 1 as soon as tips are chosen, even if
	/// the tip group later turns out to be missing.
	/// </summary>
	private void InitTips()
	{
        isShowTips = false;
        tipsStep = 0;
        tipsAlpha = 1.0f;
        if(Application.platform >= RuntimePlatform.WindowsEditor)
        {
            int tipdone = PlayerPrefs.GetInt("tipsdone", 0);
            if (tipdone == 0)
            {
                isShowTips = true;
                PlayerPrefs.SetInt("tipsdone", 1);
            }
        }
	    if (isShowTips)
	    {
            // The move card stays visible, while the rotate and auto cards and their first
            // children start fully transparent, ready to fade in later.
            Transform tmpGroup = transform.Find("Canvas/TipGroup");
            if (tmpGroup)
            {
                tipsGroup = tmpGroup.gameObject;
                tipsGroup.SetActive(true);
                tipsStep = 1;

                Transform tMove = tmpGroup.Find("TipMove");
                Transform tRotate = tmpGroup.Find("TipRotate");
                Transform tAuto = tmpGroup.Find("TipAuto");
                if (tMove)
                {
                    crMove = tMove.gameObject.GetComponent<CanvasRenderer>();
                    Transform tmpChild = tMove.GetChild(0);
                    if (tmpChild)
                    {
                        crMoveChild = tmpChild.gameObject.GetComponent<CanvasRenderer>();
                    }
                }
                if (tRotate)
                {
                    crRotate = tRotate.gameObject.GetComponent<CanvasRenderer>();
                    Transform tmpChild = tRotate.GetChild(0);
                    if (tmpChild)
                    {
                        crRotateChild = tmpChild.gameObject.GetComponent<CanvasRenderer>();
                        crRotateChild.SetColor(new Color(1, 1, 1, 0.0f));
                        crRotate.SetColor(new Color(1, 1, 1, 0.0f));
                    }
                }
                if (tAuto)
                {
                    crAuto = tAuto.gameObject.GetComponent<CanvasRenderer>();
                    Transform tmpChild = tAuto.GetChild(0);
                    if (tmpChild)
                    {
                        crAutoChild = tmpChild.gameObject.GetComponent<CanvasRenderer>();
                        crAutoChild.SetColor(new Color(1, 1, 1, 0.0f));
                        crAuto.SetColor(new Color(1, 1, 1, 0.0f));
                    }
                }
            }
            else
            {
                // Without a tip group under this object there are no tips, so input and music
                // behave as if the tips were done.
                isShowTips = false;
            }
        }
    }
	
	/// <summary>
	/// LightOn and LightOff skip music while tips show, so the music for the current light state
	/// starts here.
	/// </summary>
	private void CloseTips()
	{
        isShowTips = false;
        if (tipsGroup)
        {
            tipsGroup.gameObject.SetActive(false);
        }
        PlayMusic(isLightOn);
	}
	
	/// <summary>
	/// Steps 2, 5 and 8 fade out the current card. Steps 3 and 6 then count alpha down for another
	/// half second without drawing, and steps 4 and 7 fade in the next card and wait. Step 10 fades
	/// the group, then closes it. With deltaTime at 1/60, alpha moves about 0.033 per frame, so a
	/// fade takes about 30 frames.
	/// </summary>
	private void UpdateTips()
	{
	    float dt = Time.deltaTime * 2.0f;
	    if (isShowTips)
        {
		    if (tipsStep == 2)  // move
		    {
			    if (tipsAlpha > 0.01f)
			    {
				    tipsAlpha -= dt;
				    if(tipsAlpha < 0f)
				    {
					    tipsAlpha = 0f;
				    }
				    if (crMove && crMoveChild)
				    {
					    crMove.SetColor(new Color(1, 1, 1, tipsAlpha));
					    crMoveChild.SetColor(new Color(1, 1, 1, tipsAlpha));
				    }
			    }
			    else
			    {
				    tipsStep = 3;
				    tipsAlpha = 1.0f;
			    }
            }
            else if (tipsStep == 3)  // fade to rotate
            {
                if (tipsAlpha > 0.01f)
                {
                    tipsAlpha -= dt;
				    if (tipsAlpha < 0f)
				    {
					    tipsAlpha = 0f;
				    }
                }
                else
                {
                    tipsStep = 4;
                    tipsAlpha = 0.0f;
                }
		    }
		    else if (tipsStep == 4)  // fade in
		    {
			    if (tipsAlpha < 0.99f)
			    {
				    tipsAlpha += dt;
				    if (tipsAlpha > 1.0f)
				    {
					    tipsAlpha = 1.0f;
				    }
				    if (crRotate && crRotateChild)
				    {
					    crRotate.SetColor(new Color(1, 1, 1, tipsAlpha));
					    crRotateChild.SetColor(new Color(1, 1, 1, tipsAlpha));
				    }
			    }
		    }
		    else if (tipsStep == 5)  // rotate
		    {
			    if (tipsAlpha > 0.01f)
			    {
				    tipsAlpha -= dt;
				    if(tipsAlpha < 0f)
				    {
					    tipsAlpha = 0f;
				    }
				    if (crRotate && crRotateChild)
				    {
					    crRotate.SetColor(new Color(1, 1, 1, tipsAlpha));
					    crRotateChild.SetColor(new Color(1, 1, 1, tipsAlpha));
				    }
			    }
			    else
			    {
				    tipsStep = 6;
				    tipsAlpha = 1.0f;
			    }
            }
            else if (tipsStep == 6)  // fade to auto
            {
                if (tipsAlpha > 0.01f)
                {
                    tipsAlpha -= dt;
				    if (tipsAlpha < 0f)
				    {
					    tipsAlpha = 0f;
				    }
                }
                else
                {
                    tipsStep = 7;
                    tipsAlpha = 0.0f;
                }
            }
            else if (tipsStep == 7)  // fade in
            {
			    if (tipsAlpha < 0.99f)
			    {
				    tipsAlpha += dt;
				    if (tipsAlpha > 1.0f)
				    {
					    tipsAlpha = 1.0f;
				    }
				    if (crAuto && crAutoChild)
				    {
					    crAuto.SetColor(new Color(1, 1, 1, tipsAlpha));
					    crAutoChild.SetColor(new Color(1, 1, 1, tipsAlpha));
				    }
			    }
            }
            else if (tipsStep == 8)  // auto
		    {
                if (tipsAlpha > 0.01f)
			    {
				    tipsAlpha -= dt;
				    if(tipsAlpha < 0f)
				    {
					    tipsAlpha = 0f;
				    }
				    if (crAuto && crAutoChild)
				    {
					    crAuto.SetColor(new Color(1, 1, 1, tipsAlpha));
					    crAutoChild.SetColor(new Color(1, 1, 1, tipsAlpha));
				    }
			    }
			    else
			    {
				    tipsStep = 10;
				    tipsAlpha = 1.0f;
			    }
            }
		    else if (tipsStep == 10)    // fade out
		    {
			    if (tipsAlpha > 0.01f)
			    {
				    tipsAlpha -= dt;
				    if (tipsAlpha < 0f)
				    {
					    tipsAlpha = 0f;
				    }
                    // The group fade relies on a CanvasRenderer on the tip group object itself.
                    CanvasRenderer crGroup = tipsGroup.GetComponent<CanvasRenderer>();
					crGroup.SetColor(new Color(1, 1, 1, tipsAlpha));
			    }
			    else
			    {
				    CloseTips();
			    }
		    }
	    }
    }
    // tips click
    public void NextTips()
    {
        if (tipsStep == 1)
	    {
		    tipsStep = 2;
		    tipsAlpha = 1.0f;
	    }
        else if (tipsStep == 4)
	    {
		    tipsStep = 5;
		    tipsAlpha = 1.0f;
	    }
        else if (tipsStep == 7)
	    {
		    tipsStep = 8;
		    tipsAlpha = 1.0f;
	    }
        else if (tipsStep == 0)
	    {
		    CloseTips();
	    }
    }
    
    /// <summary>
    /// The path is used only when the player root carries a MovePath. The name passed on comes from
    /// SceneInfo with prefab_ removed, or else from scene-name prefixes, and it stays empty when no
    /// prefix matches.
    /// </summary>
    private void InitMovePath()
    {
        if (isUseMovePath && playerRoot)
        {
            m_MovePath = playerRoot.GetComponent<MovePath>();
            if (m_MovePath)
            {
                string hotelName = string.Empty;
                TextAsset tmpMovePath = null;
                if (gSceneInfo)
                {
                    hotelName = gSceneInfo.hotelName.Replace("prefab_", string.Empty);

                    tmpMovePath = gSceneInfo.movePath;
                }
                else
                {
                    // IndexOf(...) == 0 is a starts-with test, so a name beginning with c3-
                    // matches but one merely containing it does not.
                    if (SceneName.IndexOf("c3-") == 0 || 
                        SceneName.IndexOf("c6-") == 0 || 
                        SceneName.IndexOf("c7-") == 0 || 
                        SceneName.IndexOf("c9-") == 0)
                    {
                        hotelName = "hotel_01";
                    }
                    else if (SceneName.IndexOf("c10-") == 0 || 
                        SceneName.IndexOf("c11-") == 0 || 
                        SceneName.IndexOf("c12-") == 0 || 
                        SceneName.IndexOf("c14-") == 0 || 
                        SceneName.IndexOf("c15-") == 0 || 
                        SceneName.IndexOf("c16-") == 0 ||
                        SceneName.IndexOf("c18-") == 0 ||
                        SceneName.IndexOf("c19-") == 0)
                    {
                        hotelName = "hotel_01";
                    }
                    else if (SceneName.IndexOf("c22-") == 0 ||
                        SceneName.IndexOf("c25-") == 0 ||
                        SceneName.IndexOf("c26-") == 0 ||
                        SceneName.IndexOf("c27-") == 0)
                    {
                        hotelName = "hotel_01";
                    }
                    else if (SceneName.IndexOf("c4-") == 0)
                    {
                        hotelName = "hotel_01_led";
                    }
                    else if (SceneName.IndexOf("c5-") == 0)
                    {
                        hotelName = "hotel_02_led";
                    }
                    else if (SceneName.IndexOf("c8-") == 0)
                    {
                        hotelName = "hotel_03";
                    }
                    else if (SceneName.IndexOf("c23-") == 0)
                    {
                        hotelName = "hotel_04_led";
                    }
                }

                // The player root is the object the path moves. The begin and end handlers keep
                // m_MovePathState in step with playback.
                m_MovePath.InitMoveObject(playerRoot.transform);

                m_MovePath.OnPlayBegin += OnMovePathBegin;
                m_MovePath.OnPlayEnd += OnMovePathEnd;
                m_MovePath.InitMovePath(SceneName, hotelName, tmpMovePath);

                // Playback speed and idle wait come from preferences, with defaults of 0.6 and 8
                // seconds.
                float speed = PlayerPrefs.GetFloat("movepath_speed", 0.6f);
                m_MovePath.SetPlaySpeed(speed);
                m_MovePathWaitForTime = PlayerPrefs.GetFloat("movepath_wait", 8.0f);

                m_MovePath.InitVoicePlay(SceneName, string.Empty);
            }
            m_MovePathState = 0;
            m_MovePathWaitTime = 0.0f;
        }
    }
    
    /// <summary>
    /// Saves the controller pose and zeroes it and the main camera's rotation, so the path drives
    /// the view from the root. It then blocks player movement, hides the on-screen stick and marks
    /// the path as playing.
    /// </summary>
    private void OnMovePathBegin()
    {
        savePlayerPosition = playerController.localPosition;
        savePlayerRotate = playerController.localRotation;
        ResetPlayer(true);
        Camera.main.gameObject.transform.localRotation = Quaternion.identity;

        HtcInput.DisablePlayerMove = true;
        GameObject playerInputObj = GameObject.Find("MobileSingleStickControl");
        if (playerInputObj)
        {
            Canvas tmpCanvas = playerInputObj.GetComponent<Canvas>();
            if (tmpCanvas)
            {
                tmpCanvas.enabled = false;
            }
        }

        m_MovePathState = 2;
    }
    /// <summary>
    /// The path moved the root, so the root is first reset to its configured pose, then the
    /// controller gets back the pose saved at the start. The idle timer restarts from 0.
    /// </summary>
    private void OnMovePathEnd()
    {
        InitPlayerPosition();
        playerController.localPosition = savePlayerPosition;
        playerController.localRotation = savePlayerRotate;

        HtcInput.DisablePlayerMove = false;
        GameObject playerInputObj = GameObject.Find("MobileSingleStickControl");
        if (playerInputObj)
        {
            Canvas tmpCanvas = playerInputObj.GetComponent<Canvas>();
            if (tmpCanvas)
            {
                tmpCanvas.enabled = true;
            }
        }
        m_MovePathState = 0;
        m_MovePathWaitTime = 0.0f;
    }
    /// <summary>
    /// The state changes only when PlayMovePath returns true, so a refused request leaves it
    /// unchanged.
    /// </summary>
    private void MovePathToPlay(bool bPlay)
    {
        if (m_MovePath && m_MovePath.PlayMovePath(bPlay))
        {
            if (true == bPlay)
            {
                m_MovePathState = 1;
            }
            else
            {
                m_MovePathState = 3;
            }
        }
    }
    
    /// <summary>
    /// Auto start: while the path is idle, autoMovePathAtStart is set and no tips show, each still
    /// frame adds deltaTime, and after more than m_MovePathWaitForTime (8 s by default) playback
    /// starts. Any movement zeroes the timer and clears autoMovePathAtStart, so auto start happens
    /// only if the player never moves first.
    /// </summary>
    private void CheckMovePath()
    {
        bool bCanDetectMove = false;
        if (m_MovePathState == 0 && autoMovePathAtStart == true && isShowTips == false)
        {
            bCanDetectMove = true;
        }
        if (bCanDetectMove)
        {
            if (m_IsPlayerMoving)
            {
                m_MovePathWaitTime = 0.0f;
                autoMovePathAtStart = false;
            }
            else
            {
                m_MovePathWaitTime += Time.deltaTime;
            }
            if (m_MovePathWaitTime > m_MovePathWaitForTime)
            {
                m_MovePathWaitTime = 0.0f;
                MovePathToPlay(true);
            }
        }
        else if (m_MovePathState == 2)
        {
            // During playback, any movement or a left-click release stops it and turns off later
            // auto starts.
            if (m_IsPlayerMoving || Input.GetMouseButtonUp(0))
            {
                MovePathToPlay(false);
                autoMovePathAtStart = false;
            }
        }
    }
    
    /// <summary>
    /// Lit state: publishes the flag, switches the ambient colours and tagged objects, leaves only
    /// light01 on, stops the beams if the animation was active, applies lit material values and
    /// starts the lit music unless tips are showing. isLightAnim keeps its value, so the next
    /// LightOff returns to the same dark light.
    /// </summary>
    private void LightOn()
    {
	    Debug.Log("light on");
	    isLightOn = true;

        HBLightSwitchItem.g_isLightOn = isLightOn;

        RenderSettings.ambientSkyColor = theConfig.renderProperty.ambientSkyColor.color_on;
        RenderSettings.ambientEquatorColor = theConfig.renderProperty.ambientEquatorColor.color_on;
        RenderSettings.ambientGroundColor = theConfig.renderProperty.ambientGroundColor.color_on;
	
	    for (int i = 0; i < lightoffObjs.Length; i++){
            lightoffObjs[i].gameObject.SetActive(false);
        }

	    for (int i = 0; i < lightonObjs.Length; i++){
            lightonObjs[i].gameObject.SetActive(true);
        }
	    if (light01 != null)
	    {
		    light01.GetComponent<Light>().enabled = true;
	    }
	    if (light02 != null)
	    {
		    light02.GetComponent<Light>().enabled = false;
	    }
	    if (light03 != null)
	    {
		    light03.GetComponent<Light>().enabled = false;
	    }
        if (isLightAnim)
        {
            BeamLightPlay(false);
        }

        ApplyMaterial(true);
        
	    if (!isShowTips)
	    {
            PlayMusic(true);
        }
    }

    /// <summary>
    /// Dark state: enables light02 or light03 depending on isLightAnim, and plays the beams only
    /// with the animated light.
    /// </summary>
    private void LightOff()
    {
	    Debug.Log("light off");
	    isLightOn = false;

        HBLightSwitchItem.g_isLightOn = isLightOn;

        RenderSettings.ambientSkyColor = theConfig.renderProperty.ambientSkyColor.color_off;
        RenderSettings.ambientEquatorColor = theConfig.renderProperty.ambientEquatorColor.color_off;
        RenderSettings.ambientGroundColor = theConfig.renderProperty.ambientGroundColor.color_off;
	
	    for (int i = 0; i < lightoffObjs.Length; i++){
            lightoffObjs[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < lightonObjs.Length; i++){
            lightonObjs[i].gameObject.SetActive(false);
        }

	    if (light01 != null)
	    {
		    light01.GetComponent<Light>().enabled = false;
	    }
	    if (light02 != null && !isLightAnim)
	    {
		    light02.GetComponent<Light>().enabled = true;
	    }
	    if (light03 != null && isLightAnim)
	    {
		    light03.GetComponent<Light>().enabled = true;
        }
        if (isLightAnim)
        {
            BeamLightPlay(true);
        }

        ApplyMaterial(false);

	    if (!isShowTips)
	    {
            PlayMusic(false);
        }
    }
    /// <summary>
    /// Stops the other state's source before starting this one. A source that is already playing is
    /// not restarted, and a disable flag from the settings prevents playback.
    /// </summary>
    private void PlayMusic(bool lightOn)
    {
        if (lightOn)
        {
            if (lightOffMusic != null && lightOffMusic.isPlaying)
            {
                lightOffMusic.Stop();
            }
            if (lightOnMusic != null && !lightOnMusic.isPlaying && !theConfig.musicLighton.disable)
            {
                lightOnMusic.Play();
            }
        }
        else
        {
            if (lightOnMusic != null && lightOnMusic.isPlaying)
            {
                lightOnMusic.Stop();
            }
            if (lightOffMusic != null && !lightOffMusic.isPlaying && !theConfig.musicLightoff.disable)
            {
                lightOffMusic.Play();
            }
        }
    }

    /// <summary>
    /// Works only in the dark state: swaps between the static light02 and the animated light03 and
    /// starts or stops the beams to match. Update uses the new flag from the next frame.
    /// </summary>
    private void LightAnim()
    {
	    if (!isLightOn)
	    {
		    isLightAnim = !isLightAnim;
		    if (light02 != null)
		    {
			    light02.GetComponent<Light>().enabled = !isLightAnim;
		    }
		    if (light03 != null)
		    {
			    light03.GetComponent<Light>().enabled = isLightAnim;
            }
            BeamLightPlay(isLightAnim);
    	}
    }

    /// <summary>
    /// The beams are every LightManger under the MakeScene object; without that object nothing
    /// happens.
    /// </summary>
    private void BeamLightPlay(bool bPlay)
    {
        GameObject beamGroup = GameObject.Find("MakeScene");
        if (beamGroup)
        {
            LightManger[] tmpLists = beamGroup.GetComponentsInChildren<LightManger>();
            foreach (LightManger tblm in tmpLists)
            {
                if (bPlay)
                {
                    tblm.OnPlayClick();
                }
                else
                {
                    tblm.OnStopClick();
                }
            }
        }
    }
    
    /// <summary>
    /// When the settings give no dark-state track, some scene prefixes default to Summer. Each
    /// enabled, named track streams from StreamingAssets/audio, as .ogg on platforms up to
    /// WindowsEditor in the enum and as .mp3 elsewhere; a lit track named theme becomes
    /// .../audio/theme.ogg on those platforms.
    /// </summary>
    private void LoadMusic()
    {
        if (theConfig.musicLightoff.name.Length < 1)
        {
            if (SceneName.IndexOf("c20-") == 0 ||
                SceneName.IndexOf("c21-") == 0 ||
                SceneName.IndexOf("c24-") == 0 ||
                SceneName.IndexOf("c27-") == 0 ||
                SceneName.IndexOf("c28-") == 0)
            {
                theConfig.musicLightoff.name = "Summer";
            }
            else if (SceneName.IndexOf("c84-") == 0 ||
                SceneName.IndexOf("c88-") == 0 ||
                SceneName.IndexOf("c90-") == 0 ||
                SceneName.IndexOf("c91-") == 0 ||
                SceneName.IndexOf("c92-") == 0)
            {
                theConfig.musicLightoff.name = "Summer";
            }
        }

        // Skipped when the source is missing, the track is disabled or no name is set.
        if (lightOnMusic != null && !theConfig.musicLighton.disable && theConfig.musicLighton.name.Length > 0)
        {
            // With the clip cleared first, the source stays silent until the download assigns the
            // new clip.
            lightOnMusic.clip = null;
            string tmpPath = Application.streamingAssetsPath + "/audio/" + theConfig.musicLighton.name;
            if (Application.platform <= RuntimePlatform.WindowsEditor)  // pc only
            {
                tmpPath += ".ogg";
            }
            else
            {
                tmpPath += ".mp3";
            }
            StartCoroutine(MusicLightOnStartStream(tmpPath));
        }
        if (lightOffMusic != null && !theConfig.musicLightoff.disable && theConfig.musicLightoff.name.Length > 0)
        {
            lightOffMusic.clip = null;
            string tmpPath = Application.streamingAssetsPath + "/audio/" + theConfig.musicLightoff.name;
            if (Application.platform <= RuntimePlatform.WindowsEditor)  // pc only
            {
                tmpPath += ".ogg";
            }
            else
            {
                tmpPath += ".mp3";
            }
            StartCoroutine(MusicLightOffStartStream(tmpPath));
        }
    }
    /// <summary>
    /// Waits for the download and only logs on error. On success the clip is set, and it plays only
    /// if the scene is lit at that moment, since the state may have changed while loading.
    /// </summary>
    protected IEnumerator MusicLightOnStartStream(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("file open failed: " + url);
        }
        else if (www.isDone && lightOnMusic != null)
        {
            lightOnMusic.clip = www.GetAudioClip();
            if (isLightOn)
            {
                lightOnMusic.Play();
            }
        }
    }
    /// <summary>
    /// Same as the lit-state stream, but playback starts only if the scene is dark when the clip
    /// arrives.
    /// </summary>
    protected IEnumerator MusicLightOffStartStream(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("file open failed: " + url);
        }
        else if (www.isDone && lightOffMusic != null)
        {
            lightOffMusic.clip = www.GetAudioClip();
            if (!isLightOn)
            {
                lightOffMusic.Play();
            }
        }
    }
	
    /// <summary>
    /// Writes every listed colour and float of each material, using the on or off value. Materials
    /// are looked up only when isFirst is set, so an entry whose material failed to load then is
    /// skipped on every later switch.
    /// </summary>
    private void ApplyMaterial(bool isOn, bool isFirst = false)
    {
        foreach (MatProperty currItem in theConfig.matList)
        {
            if (isFirst && currItem.m_mat == null)
            {
                currItem.m_mat = LoadMat(currItem.name);
            }

            if (currItem.m_mat != null)
            {
                if (isOn)
                {
                    foreach (ColorProperty cp in currItem.colorList)
                    {
                        currItem.m_mat.SetColor(cp.name, cp.color_on);
                    }
                    foreach (FloatProperty fp in currItem.floatList)
                    {
                        currItem.m_mat.SetFloat(fp.name, fp.value_on);
                    }
                }
                else
                {
                    foreach (ColorProperty cp in currItem.colorList)
                    {
                        currItem.m_mat.SetColor(cp.name, cp.color_off);
                    }
                    foreach (FloatProperty fp in currItem.floatList)
                    {
                        currItem.m_mat.SetFloat(fp.name, fp.value_off);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lookup order is the externally supplied asset, then Resources
    /// Variants/&lt;scene&gt;/settings, then Configure/settings; the path string only feeds the
    /// logs. Values absent from the XML keep whatever WedConfig starts with.
    /// </summary>
    private void loadSettingsFromXml()
    {
        Debug.Log("-- to load settings xml");

        string myFilePath = "Variants/" + SceneName + "/settings";
        TextAsset xmlTextAsset = SceneSettingsAsset;
        if (xmlTextAsset == null)
        {
            xmlTextAsset = (TextAsset)Resources.Load(myFilePath, typeof(TextAsset));
            if (xmlTextAsset == null)
            {
                myFilePath = "Configure/settings";
                xmlTextAsset = (TextAsset)Resources.Load(myFilePath, typeof(TextAsset));
            }
        }
        else
        {
            myFilePath = "settings.txt";
        }
        if (xmlTextAsset != null)
        {
            Debug.Log("-- to parse file: " + myFilePath);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlTextAsset.text);
            // Only direct children of the wed3d root are read, and unknown group and item names
            // are ignored.
            XmlNodeList nodes = xmlDoc.SelectSingleNode("wed3d").SelectNodes("*");
            // type node begin
            foreach(XmlElement groupElement in nodes)
            {
                if (groupElement.Name == "player")
                {
                    // item node begin
                    foreach(XmlElement itemElement in groupElement.SelectNodes("*"))
                    {
                        if (itemElement.Name == "pos")
                        {
                            try
                            {
                                // Parsed with the invariant culture, so a dot is the decimal
                                // separator everywhere. The order is x, z, y: if z fails, x is
                                // already stored and y keeps its previous value.
                                theConfig.playerProperty.pos.x = float.Parse(itemElement.GetAttribute("x"), CultureInfo.InvariantCulture);
                                theConfig.playerProperty.pos.z = float.Parse(itemElement.GetAttribute("z"), CultureInfo.InvariantCulture);
                                theConfig.playerProperty.pos.y = float.Parse(itemElement.GetAttribute("y"), CultureInfo.InvariantCulture);
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.Message);
                            }
                        }
                        else if (itemElement.Name == "rot")
                        {
                            // Only yaw is read; pitch and roll are forced to 0. There is no try
                            // block here, so a missing y (GetAttribute gives an empty string)
                            // throws out of the parser and the remaining groups are not read.
                            theConfig.playerProperty.rot.y = float.Parse(itemElement.GetAttribute("y"), CultureInfo.InvariantCulture);
                            theConfig.playerProperty.rot.x = 0.0f;
                            theConfig.playerProperty.rot.z = 0.0f;
                        }
                    }
                    // item node end
                }
                else if (groupElement.Name == "render")
                {
                    // item node begin
                    foreach(XmlElement itemElement in groupElement.SelectNodes("*"))
                    {
                        if (itemElement.Name == "AmbientSkyColor")
                        {
                            // Ambient colours are given as 0-255 per channel and divided by 255,
                            // so r_on=128 gives about 0.502; alpha is always 1. These entries have
                            // no try block, so a bad value ends parsing.
                            theConfig.renderProperty.ambientSkyColor.color_on.r = float.Parse(itemElement.GetAttribute("r_on"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientSkyColor.color_on.g = float.Parse(itemElement.GetAttribute("g_on"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientSkyColor.color_on.b = float.Parse(itemElement.GetAttribute("b_on"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientSkyColor.color_on.a = 1.0f;
                            theConfig.renderProperty.ambientSkyColor.color_off.r = float.Parse(itemElement.GetAttribute("r_off"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientSkyColor.color_off.g = float.Parse(itemElement.GetAttribute("g_off"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientSkyColor.color_off.b = float.Parse(itemElement.GetAttribute("b_off"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientSkyColor.color_off.a = 1.0f;
                        }
                        else if (itemElement.Name == "AmbientEquatorColor")
                        {
                            theConfig.renderProperty.ambientEquatorColor.color_on.r = float.Parse(itemElement.GetAttribute("r_on"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientEquatorColor.color_on.g = float.Parse(itemElement.GetAttribute("g_on"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientEquatorColor.color_on.b = float.Parse(itemElement.GetAttribute("b_on"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientEquatorColor.color_on.a = 1.0f;
                            theConfig.renderProperty.ambientEquatorColor.color_off.r = float.Parse(itemElement.GetAttribute("r_off"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientEquatorColor.color_off.g = float.Parse(itemElement.GetAttribute("g_off"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientEquatorColor.color_off.b = float.Parse(itemElement.GetAttribute("b_off"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientEquatorColor.color_off.a = 1.0f;
                        }
                        else if (itemElement.Name == "AmbientGroundColor")
                        {
                            theConfig.renderProperty.ambientGroundColor.color_on.r = float.Parse(itemElement.GetAttribute("r_on"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientGroundColor.color_on.g = float.Parse(itemElement.GetAttribute("g_on"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientGroundColor.color_on.b = float.Parse(itemElement.GetAttribute("b_on"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientGroundColor.color_on.a = 1.0f;
                            theConfig.renderProperty.ambientGroundColor.color_off.r = float.Parse(itemElement.GetAttribute("r_off"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientGroundColor.color_off.g = float.Parse(itemElement.GetAttribute("g_off"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientGroundColor.color_off.b = float.Parse(itemElement.GetAttribute("b_off"), CultureInfo.InvariantCulture) / 255f;
                            theConfig.renderProperty.ambientGroundColor.color_off.a = 1.0f;
                        }
                        else if (itemElement.Name == "fog")
                        {
                            try
                            {
                                // Fields are set in order inside one try, so a failure keeps the
                                // ones already parsed. A start of 12.5 fails int.Parse, leaving
                                // enable, colour, mode and density set and start and end
                                // unchanged; start and end are parsed with the current culture.
                                theConfig.fogProperty.enable = bool.Parse(itemElement.GetAttribute("enable"));
                                theConfig.fogProperty.fogColor.r = float.Parse(itemElement.GetAttribute("c_r"), CultureInfo.InvariantCulture) / 255f;
                                theConfig.fogProperty.fogColor.g = float.Parse(itemElement.GetAttribute("c_g"), CultureInfo.InvariantCulture) / 255f;
                                theConfig.fogProperty.fogColor.b = float.Parse(itemElement.GetAttribute("c_b"), CultureInfo.InvariantCulture) / 255f;
                                theConfig.fogProperty.fogColor.a = 1.0f;
                                theConfig.fogProperty.fogMode = itemElement.GetAttribute("mode");
                                theConfig.fogProperty.fogDensity = float.Parse(itemElement.GetAttribute("density"), CultureInfo.InvariantCulture);
                                theConfig.fogProperty.fogStart = int.Parse(itemElement.GetAttribute("start"));
                                theConfig.fogProperty.fogEnd= int.Parse(itemElement.GetAttribute("end"));
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.Message);
                            }
                        }
                    }
                    // item node end
                }
                else if (groupElement.Name == "light")
                {
                    // item node begin
                    foreach(XmlElement itemElement in groupElement.SelectNodes("*"))
                    {
                        if (itemElement.Name == "rotate")
                        {
                            try
                            {
                                // These feed Update's animation directly. The colour maxima are
                                // taken as given rather than divided by 255, and each one bounds
                                // its channel's ping-pong.
                                theConfig.lightProperty.rotateIntensityMin = float.Parse(itemElement.GetAttribute("int_min"), CultureInfo.InvariantCulture);
                                theConfig.lightProperty.rotateIntensityMax = float.Parse(itemElement.GetAttribute("int_max"), CultureInfo.InvariantCulture);
                                theConfig.lightProperty.rotateSpeed = float.Parse(itemElement.GetAttribute("speed"), CultureInfo.InvariantCulture);
                                theConfig.lightProperty.color_max.r = float.Parse(itemElement.GetAttribute("r_max"), CultureInfo.InvariantCulture);
                                theConfig.lightProperty.color_max.g = float.Parse(itemElement.GetAttribute("g_max"), CultureInfo.InvariantCulture);
                                theConfig.lightProperty.color_max.b = float.Parse(itemElement.GetAttribute("b_max"), CultureInfo.InvariantCulture);
                                theConfig.lightProperty.color_max.a = 1.0f;
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.Message);
                            }
                        }
                    }
                    // item node end
                }
                else if (groupElement.Name == "music")
                {
                    // item node begin
                    foreach (XmlElement itemElement in groupElement.SelectNodes("*"))
                    {
                        if (itemElement.Name == "lighton")
                        {
                            try
                            {
                                // The name is stored before disable is parsed, so a missing
                                // disable attribute keeps the new name but leaves the flag
                                // unchanged.
                                theConfig.musicLighton.name = itemElement.GetAttribute("name");
                                theConfig.musicLighton.disable = bool.Parse(itemElement.GetAttribute("disable"));
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.Message);
                            }
                        }
                        else if (itemElement.Name == "lightoff")
                        {
                            try
                            {
                                theConfig.musicLightoff.name = itemElement.GetAttribute("name");
                                theConfig.musicLightoff.disable = bool.Parse(itemElement.GetAttribute("disable"));
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.Message);
                            }
                        }
                    }
                    // item node end
                }
                else if (groupElement.Name == "camerafx")
                {
                    // item node begin
                    foreach (XmlElement itemElement in groupElement.SelectNodes("*"))
                    {
                        // BloomOptimized
                        if (itemElement.Name == "BloomOptimized")
                        {
                            try
                            {
                                // In this file only enable is read later, to decide whether
                                // GameInit looks up the camera.
                                theConfig.fxBloomOpt.enable = bool.Parse(itemElement.GetAttribute("enable"));
                                theConfig.fxBloomOpt.threshold = float.Parse(itemElement.GetAttribute("threshold"), CultureInfo.InvariantCulture);
                                theConfig.fxBloomOpt.intensity = float.Parse(itemElement.GetAttribute("intensity"), CultureInfo.InvariantCulture);
                                theConfig.fxBloomOpt.blurSize = float.Parse(itemElement.GetAttribute("blurSize"), CultureInfo.InvariantCulture);
                                theConfig.fxBloomOpt.blurIterations = int.Parse(itemElement.GetAttribute("blurIterations"));
                            }
                            catch (System.Exception e)
                            {
                                Debug.Log(e.Message);
                            }
                        }
                    }
                    // item node end
                }
            }
        }
        else
        {
            Debug.Log("warning -- can't find xml file: " + myFilePath);
        }
    }

    /// <summary>
    /// There is no Configure fallback here. Without an asset or a Resources file, the material list
    /// stays empty and ApplyMaterial does nothing.
    /// </summary>
    private void loadMatsFromXml()
    {
        Debug.Log ("-- to load materials xml");

        string myFilePath = "Variants/" + SceneName + "/materials";
        TextAsset xmlTextAsset = SceneMatsAsset;
        if (xmlTextAsset == null)
        {
            xmlTextAsset = (TextAsset)Resources.Load (myFilePath, typeof(TextAsset));
        }
        else
        {
            myFilePath = "materials.txt";
        }
        if (xmlTextAsset != null)
	    {
            Debug.Log("-- to parse file: " + myFilePath);
            XmlDocument xmlDoc = new XmlDocument ();
            xmlDoc.LoadXml (xmlTextAsset.text);
            XmlNodeList nodes = xmlDoc.SelectSingleNode("wed3d").SelectNodes("*");
            // type node begin
            foreach(XmlElement groupElement in nodes)
            {
                if (groupElement.Name == "mat")
                {
                    // Each mat element adds one entry in document order, duplicates included.
                    // ApplyMaterial later resolves its name under Resources/Materials.
                    MatProperty tmpMatProperty = new MatProperty();
                    tmpMatProperty.name = groupElement.GetAttribute("name");
                    // item node begin
                    foreach (XmlElement itemElement in groupElement.SelectNodes("*"))
                    {
                        if (itemElement.Name == "item")
                        {
                            // Items whose type is neither color nor float are skipped.
                            string tagType = itemElement.GetAttribute("type");
                            if ("color" == tagType)
                            {
                                ColorProperty tmpColorProp = new ColorProperty();
                                tmpColorProp.name = itemElement.GetAttribute("name");
                                // All channels, alpha included, are 0-255 and divided by 255, so
                                // a_on=255 gives full opacity. There is no try block, so one bad
                                // value ends the whole parse.
                                tmpColorProp.color_on.r = float.Parse(itemElement.GetAttribute("r_on"), CultureInfo.InvariantCulture) / 255f;
                                tmpColorProp.color_on.g = float.Parse(itemElement.GetAttribute("g_on"), CultureInfo.InvariantCulture) / 255f;
                                tmpColorProp.color_on.b = float.Parse(itemElement.GetAttribute("b_on"), CultureInfo.InvariantCulture) / 255f;
                                tmpColorProp.color_on.a = float.Parse(itemElement.GetAttribute("a_on"), CultureInfo.InvariantCulture) / 255f;
                                tmpColorProp.color_off.r = float.Parse(itemElement.GetAttribute("r_off"), CultureInfo.InvariantCulture) / 255f;
                                tmpColorProp.color_off.g = float.Parse(itemElement.GetAttribute("g_off"), CultureInfo.InvariantCulture) / 255f;
                                tmpColorProp.color_off.b = float.Parse(itemElement.GetAttribute("b_off"), CultureInfo.InvariantCulture) / 255f;
                                tmpColorProp.color_off.a = float.Parse(itemElement.GetAttribute("a_off"), CultureInfo.InvariantCulture) / 255f;
                                tmpMatProperty.colorList.Add(tmpColorProp);
                            }
                            else if ("float" == tagType)
                            {
                                FloatProperty tmpFloatProp = new FloatProperty();
                                tmpFloatProp.name = itemElement.GetAttribute("name");
                                // Float values are stored exactly as given, with no scaling.
                                tmpFloatProp.value_on = float.Parse(itemElement.GetAttribute("v_on"), CultureInfo.InvariantCulture);
                                tmpFloatProp.value_off = float.Parse(itemElement.GetAttribute("v_off"), CultureInfo.InvariantCulture);
                                tmpMatProperty.floatList.Add(tmpFloatProp);
                            }
                        }
                    }
                    // item node end
                    theConfig.matList.Add(tmpMatProperty);
                }
            }
        }
        else
        {
            Debug.Log("warning -- can't find xml file: " + myFilePath);
        }
    }
    /// <summary>
    /// Returns null and logs a warning when the material is not found.
    /// </summary>
    private Material LoadMat(string resName)
    {
	    string matPath = "Materials/" + resName;
        Material tmpMat = Resources.Load (matPath, typeof(Material)) as Material;

        if (tmpMat == null)
        {
            Debug.Log("warning -- can't find mat: " + resName);
        }
        return tmpMat;
    }
}
