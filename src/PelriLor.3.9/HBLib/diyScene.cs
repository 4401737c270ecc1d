/*
 * Drives one interactive hall-viewing scene in Unity: it places the player at the hall camera
 * anchor, switches the hall between lit and unlit modes with matching music, and draws a small
 * IMGUI overlay of light, animation, auto-camera and back buttons. Start finds the hall, case-area
 * and grow-animation objects and runs GameInit. GameInit sets up, in order, the player, UI
 * textures, minimap, first-run tips, camera move path and grow animation, and then sets the light
 * state. Each frame, Update reads input, advances the tips state machine and counts toward an
 * automatic camera tour. While the player moves, tips show, the grow animation plays or the tour
 * is active, OnGUI fades the HUD out. SetMovePathName and SetMusicName only take effect when
 * called before Start, because Start consumes their values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class diyScene : MonoBehaviour
{
	/// <summary>
	/// Passed to the move path's voice setup in InitMovePath.
	/// </summary>
	public string diyCaseId = "";
	public bool LightOffAtStart;
	/// <summary>
	/// When set, the scene starts and stays unlit from the HUD's point of view: the light buttons
	/// are replaced by the auto-camera button.
	/// </summary>
	public bool isOnlyLightOff;
	private bool isLightOn;

	public bool isHallMatchMode;
	private SceneObject m_HallScene;
	private WeddingAreaCase m_CaseArea;
    /// <summary>
    /// Set only through SetMovePathName. It decides whether InitMinimap fills and wires the hall
    /// minimap or hides both map nodes, and whether InitTips may show tips.
    /// </summary>
    private bool m_IsHallLayoutMode;

	private GameObject playerRoot;
	private Transform playerController;

	private bool m_IsPlayerMoving;

	private Texture2D guitexBack;
	private Texture2D guitexLightOn;
	private Texture2D guitexLightOff;
	private Texture2D guitexLightRotate;
	private Texture2D guitexAutoCamera;

	GUIStyle guiStyle;
	/// <summary>
	/// HUD opacity used by OnGUI. It starts at 0, so the buttons fade in after the scene loads.
	/// </summary>
	private float hudHideAlpha = 0f;

	private bool isShowTips = false;
	/// <summary>
	/// Tips state: 0 none, 1/4/7 a tip waiting for NextTips, 2/5/8 a tip fading out, 3/6 a short
	/// pause, 4/7 also fading the next tip in, 10 the whole group fading before CloseTips.
	/// </summary>
	private int tipsStep = 0;
	private float tipsAlpha = 0f;
	private GameObject tipsGroup = null;
	private CanvasRenderer crMove = null;
	private CanvasRenderer crMoveChild = null;
	private CanvasRenderer crRotate = null;
	private CanvasRenderer crRotateChild = null;
	private CanvasRenderer crAuto = null;
	private CanvasRenderer crAutoChild = null;

	public string houseInfoName = "";
	public string houseInfoArea = "";
	public string houseInfoHeight = "";
	public string houseInfoTables = "";
	public string houseInfoPillars = "";

	public bool isUseMovePath = true;
	public bool autoMovePathAtStart = true;
	private MovePath m_MovePath;
	private Vector3 savePlayerPosition;
	private Quaternion savePlayerRotate;
	/// <summary>
	/// 0 idle, 1 play requested, 2 playing (set by the path's begin callback), 3 stop requested
	/// until the end callback returns it to 0.
	/// </summary>
	private int m_MovePathState = 0;
	private float m_MovePathWaitTime = 0f;
    /// <summary>
    /// Idle seconds before the automatic tour starts. InitMovePath overwrites it from the
    /// "movepath_wait" preference, which defaults to 8.
    /// </summary>
    private float m_MovePathWaitForTime = 8f;
    private string m_MovePathName = string.Empty;

    private MipHallLayout m_SmallMipLayout;
	private MipHallLayout m_LargeMipLayout;
	private GameObject m_smalNode;
	private GameObject m_largeNode;

	private CaseAniManageTime m_growAnimate;
	private bool isPlayGrowAnimate;
    private bool isLightAnim = true;

	void Awake ()
	{
		MyGlobal.gameMode = MyGlobal.GameMode.Game;
		Debug.Log ("---- screen size: " + Screen.width + " / " + Screen.height);
	}

	void Start ()
	{
        m_HallScene = GameObject.Find("WsHall").GetComponent<SceneObject>();
        m_CaseArea = GameObject.Find("WaCase").GetComponent<WeddingAreaCase>();
        m_growAnimate = GameObject.Find("GrowAnimate").GetComponent<CaseAniManageTime>();
		// Inspector-assigned sources are kept. Otherwise each source is looked up by object name,
		// and stays null if that object is absent.
		if (lightOffMusic == null) {
			GameObject objMusic = GameObject.Find ("LightOffMusic");
			if (objMusic != null) {
				lightOffMusic = objMusic.GetComponent<AudioSource> ();
			}
		}
		if (lightOnMusic == null) {
			GameObject objMusic = GameObject.Find ("LightOnMusic");
			if (objMusic != null) {
				lightOnMusic = objMusic.GetComponent<AudioSource> ();
			}
		}
        GameInit();
		Debug.Log ("platform: " + Application.platform);
		// Sent after GameInit, so the scene is fully set up before the host hears "loaded".
		SDK.ActivateButton0 ("loaded");
		// The music download starts here, so any SetMusicName call must come before Start to be
		// included.
		StartCoroutine (LoadMusic ());
	}
	
	void Update ()
	{
        // The cookie-light animation only advances while the hall is unlit and LightAnim has left
        // the animation enabled.
        if (!isLightOn && isLightAnim)
        {
            m_HallScene.CookieLightUpdate();
        }

		// Keyboard and HtcInput shortcuts are only polled on platforms whose enum value is at or
		// below WindowsEditor.
		if ((int)Application.platform <= (int)RuntimePlatform.WindowsEditor)
		{
			if (!isLightOn && Input.GetKeyUp (KeyCode.O)) {
                LightAnim();
			}
			if (Input.GetButtonUp ("Fire2") || HtcInput.pressLight) {
				SwitchLightOn (!isLightOn);
			}
			if (Input.GetKeyUp (KeyCode.R) || HtcInput.pressReset) {
				ResetPlayer (false);
			}
			if (Input.GetButtonUp ("Cancel") || HtcInput.pressBack) {
				GameExit ();
			}
			if (isShowTips && Input.GetKeyUp (KeyCode.Space)) {
				NextTips ();
			}
			if (isUseMovePath && m_MovePath && Input.GetKeyUp (KeyCode.P)) {
                MovePathToPlay(!m_MovePath.IsPlaying);
			}
			// Runs after every shortcut above, so each press flag is read in this frame before it
			// is cleared.
			HtcInput.ClearAllPress ();
		}

		// Stored for OnGUI and CheckMovePath, which both run after this within the frame.
		m_IsPlayerMoving = CheckPlayerMoving ();

		if (isShowTips) {
			UpdateTips ();
		}
		if (isUseMovePath) {
			CheckMovePath ();
		}
    }

	void OnGUI ()
	{
		float deltaTime = Time.deltaTime;
		bool doHideUI = false;
        // Any activity fades the HUD out by deltaTime per call. From full opacity this takes about
        // one second (about 60 steps of 0.016 s), and once alpha is under 0.01 the buttons are not
        // drawn at all.
        if (m_IsPlayerMoving || isShowTips || isPlayGrowAnimate || m_MovePathState > 0)
        {
            if (hudHideAlpha > 0.01f)
            {
                hudHideAlpha -= deltaTime;
                if (hudHideAlpha < 0f)
                {
                    hudHideAlpha = 0f;
                }
				GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, hudHideAlpha);
			} else {
				doHideUI = true;
			}
		} else {
			// With no activity the HUD fades back in at the same rate. Alpha is only written to
			// GUI.color while it is changing.
			if (hudHideAlpha < 0.99f) {
				hudHideAlpha += deltaTime;
				if (hudHideAlpha > 1f) {
					hudHideAlpha = 1f;
				}
				GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, hudHideAlpha);
			}
		}
		if (!doHideUI) {
            if (!isOnlyLightOff)
            {
				if (isLightOn) {
					// Button positions scale with the screen. On 1920x1080 the light button is a
					// 256-pixel square at (1472, 88).
					if (GUI.Button (new Rect (Screen.width * 0.8f - 64f, Screen.height * 0.2f - 128f, 256f, 256f), guitexLightOff, guiStyle)) {
						SwitchLightOn (false);
					}
				} else {
					if (GUI.Button (new Rect (Screen.width * 0.8f - 64f, Screen.height * 0.2f - 128f, 256f, 256f), guitexLightOn, guiStyle)) {
						SwitchLightOn (true);
					}
					// The light-animation toggle sits 160 pixels below the light button, and only
					// while the hall is unlit.
					if (GUI.Button (new Rect (Screen.width * 0.8f - 64f, Screen.height * 0.2f + 32f, 256f, 256f), guitexLightRotate, guiStyle)) {
						LightAnim ();
					}
				}
            }
            else
            {
                // The auto-camera button is hidden in hall layout mode, where the minimap's
                // AutoMove button does the same job.
                if (!m_IsHallLayoutMode && isUseMovePath && m_MovePath != null && GUI.Button (new Rect (Screen.width * 0.8f, Screen.height * 0.2f - 60f, 120f, 120f), guitexAutoCamera, guiStyle)) {
                    MovePathToPlay(!m_MovePath.IsPlaying);
                }
            }

            if (GUI.Button (new Rect (Screen.width * 0.2f - 120f, Screen.height * 0.2f - 60f, 120f, 120f), guitexBack, guiStyle)) {
                GameExit ();
			}
		}
	}

	void GameInit ()
	{
		// Without a "Player"-tagged object, the player-dependent steps are skipped and
		// InitMovePath later finds no root.
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		if (player) {
            playerRoot = player;
            playerController = player.transform.Find("FPSController");
            InitPlayerPosition();
            ResetPlayer(false);
        }
        InitUI();

		InitMinimap ();
		InitTips ();
		InitMovePath ();
		InitGrowAnimate ();

        // The light is set last. SwitchLightOn holds back music while tips are showing, so
        // InitTips must already have run; CloseTips then starts the music.
        if (LightOffAtStart || isOnlyLightOff)
        {
			SwitchLightOn (false);
		} else {
			SwitchLightOn (true);
		}
    }

	void InitPlayerPosition ()
	{
		if (playerRoot) {
			// The root is put on the ground under the hall camera anchor (y forced to 0) and given
			// the anchor's Euler rotation. The controller's own local offset comes from
			// ResetPlayer.
			AnchorObject camAnchor = m_CaseArea.GetArea (WeddingAreaType.Hall).cameraAnchor;
			Vector3 halPosition = camAnchor.position;
			halPosition.y = 0f;
			playerRoot.transform.position = halPosition;
			playerRoot.transform.rotation = Quaternion.Euler (camAnchor.rotation);
		}
	}

	void ResetPlayer (bool bZero)
	{
		if (playerController) {
			// A zero offset is used while the move path drives the root, so the camera follows the
			// path exactly. Otherwise the controller stands one unit above the root.
			if (bZero) {
				playerController.localPosition = Vector3.zero;
			} else {
				playerController.localPosition = new Vector3 (0, 1, 0);
			}
			playerController.localRotation = Quaternion.identity;
        }
    }

	void InitUI ()
	{
		guiStyle = new GUIStyle ();

		guitexBack = Resources.Load ("ui/back", typeof(Texture2D)) as Texture2D;
		guitexLightOn = Resources.Load ("ui/lighton", typeof(Texture2D)) as Texture2D;
		guitexLightOff = Resources.Load ("ui/lightoff", typeof(Texture2D)) as Texture2D;
		guitexLightRotate = Resources.Load ("ui/anim", typeof(Texture2D)) as Texture2D;
		guitexAutoCamera = Resources.Load ("ui/autocamera", typeof(Texture2D)) as Texture2D;
	}

	bool CheckPlayerMoving ()
	{
		bool isMoving = false;
		float moveH = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Horizontal");
		float moveV = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Vertical");
		float pressX = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Mouse X");
		float pressY = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Mouse Y");
		// Look input counts as movement as well. Any axis beyond 0.01 in either direction hides
		// the HUD and cancels or delays the camera tour.
		if (Math.Abs (moveH) > 0.01f || Math.Abs (moveV) > 0.01f || Math.Abs (pressX) > 0.01f || Math.Abs (pressY) > 0.01f) {
			isMoving = true;
		}
		return isMoving;
	}

	void GameExit ()
    {
		// A tour that was requested or playing has disabled movement and hidden the joystick
		// canvas, so both are restored before the host receives "back".
		if (m_MovePathState > 0) {
			HtcInput.DisablePlayerMove = false;
            GameObject joyStickPanel = GameObject.Find("MobileSingleStickControl");
			if (joyStickPanel) {
				Canvas cv = joyStickPanel.GetComponent<Canvas> ();
				if (cv) {
					cv.enabled = true;
				}
			}
		}
		SDK.ActivateButton0 ("back");
	}

	public void PauseGame ()
	{
        if (lightOffMusic != null && lightOffMusic.isPlaying)
        {
            lightOffMusic.Stop();
        }
        if (lightOnMusic != null && lightOnMusic.isPlaying)
        {
            lightOnMusic.Stop();
        }

		// Only a running tour (state 2) is stopped. Its end callback then restores the saved pose
		// and resets the state.
		if (m_MovePathState == 2) {
			MovePathToPlay (false);
		}

		HtcInput.DisablePlayerMove = true;
		playerController.gameObject.SetActive (false);
        GameObject joyStickPanel = GameObject.Find("MobileSingleStickControl");
		if (joyStickPanel) {
			Canvas cv = joyStickPanel.GetComponent<Canvas> ();
			if (cv) {
				cv.enabled = false;
			}
		}
	}

	public void ResumeGame ()
	{
        // The player is re-placed at the hall anchor, and the grow animation is replayed if there
        // is anything to grow.
        InitPlayerPosition();
        ResetPlayer(false);
		HtcInput.DisablePlayerMove = false;
		playerController.gameObject.SetActive (true);
        GameObject joyStickPanel = GameObject.Find("MobileSingleStickControl");
		if (joyStickPanel) {
			Canvas cv = joyStickPanel.GetComponent<Canvas> ();
			if (cv) {
				cv.enabled = true;
			}
		}
		
		InitGrowAnimate ();
	}

	void InitMinimap ()
	{
		m_smalNode = gameObject.transform.Find ("Canvas/SmallMap").gameObject;
		m_largeNode = gameObject.transform.Find ("Canvas/Largemap").gameObject;
        if (m_IsHallLayoutMode)
        {
			// The large map shows the house info fields with text labels and units; the small map
			// shows only the hall name.
			Text hallName = m_largeNode.transform.Find ("HallName").GetComponent<Text>();
			hallName.text = houseInfoName;
			Text hallArea = m_largeNode.transform.Find("HallInfo/InfoArea").GetComponent<Text>();
			hallArea.text = "面积：" + houseInfoArea + "㎡";
			Text hallTables =m_largeNode.transform.Find("HallInfo/InfoTables").GetComponent<Text>();
			hallTables.text = "桌数：" + houseInfoTables + "桌";
			Text hallHeight = m_largeNode.transform.Find("HallInfo/InfoHeight").GetComponent<Text>();
			hallHeight.text = "层高：" + houseInfoHeight + "m";
			Text hallPillars = m_largeNode.transform.Find("HallInfo/InfoPillars").GetComponent<Text>();
			hallPillars.text = "立柱：" + houseInfoPillars;

            Transform mipRootLarge = gameObject.transform.Find("Canvas/Largemap/MipArea/MipRoot");
            if (mipRootLarge)
            {
                m_LargeMipLayout = mipRootLarge.GetComponent<MipHallLayout>();
            }

            Text hallNameSmall = m_smalNode.transform.Find("BackNode/HallName").GetComponent<Text>();
			hallNameSmall.text = houseInfoName;

			Transform mipRootSmall = gameObject.transform.Find ("Canvas/SmallMap/BackNode/MipArea/MipRoot");
			if (mipRootSmall) {
				m_SmallMipLayout = mipRootSmall.GetComponent<MipHallLayout> ();
			}

			// Clicking the large map collapses it back to the small map, and clicking the small
			// map's mip area opens the large one. Each listener is removed before it is added, so
			// running InitMinimap again does not register it twice.
			Button btnSmall2Large = m_largeNode.GetComponent<Button> ();
			btnSmall2Large.onClick.RemoveListener (OnChangeSmallMipMap);
			btnSmall2Large.onClick.AddListener (OnChangeSmallMipMap);

			Button btnLarge2Small = m_SmallMipLayout.mipAreaRect.GetComponent<Button> ();
			btnLarge2Small.onClick.RemoveListener (OnChangeLargeMipMap);
			btnLarge2Small.onClick.AddListener (OnChangeLargeMipMap);

			Button btnSwitchCase = m_smalNode.transform.Find ("SwitchCase").GetComponent<Button> ();
			btnSwitchCase.onClick.RemoveListener (OnMipSwitchCase);
			btnSwitchCase.onClick.AddListener (OnMipSwitchCase);

			Button btnAutoMove = m_smalNode.transform.Find ("AutoMove").GetComponent<Button> ();
			btnAutoMove.onClick.RemoveListener (OnMipAutoMove);
			btnAutoMove.onClick.AddListener (OnMipAutoMove);

			// Layout mode always starts on the small map.
			OnChangeSmallMipMap ();
		} else {
			m_largeNode.SetActive (false);
			m_smalNode.SetActive (false);
		}
	}

	public void OnChangeSmallMipMap ()
	{
		// The small map shows its mip image with true and turns the right joystick image on. The
		// large map passes false and turns that image off.
		m_largeNode.SetActive (false);
		m_smalNode.SetActive (true);
		m_SmallMipLayout.ShowMipImage (true);

        GameObject handlePanel = GameObject.Find("MobileSingleStickControl/MobileJoystickRight");
		if (handlePanel) {
			Image imgHandle = handlePanel.GetComponent<Image> ();
			if (imgHandle) {
				imgHandle.enabled = true;
			}
		}
	}

	public void OnChangeLargeMipMap ()
	{
		m_largeNode.SetActive (true);
		m_smalNode.SetActive (false);
		m_LargeMipLayout.ShowMipImage (false);

        GameObject handlePanel = GameObject.Find("MobileSingleStickControl/MobileJoystickRight");
		if (handlePanel) {
			Image imgHandle = handlePanel.GetComponent<Image> ();
			if (imgHandle) {
				imgHandle.enabled = false;
			}
		}
	}

	public void OnMipSwitchCase ()
	{
		// States 1 and 3 are pending start or stop requests, so switching case is ignored until
		// the path's callback settles the state.
		if (m_MovePathState == 1 || m_MovePathState == 3) {
			// camera automove now
		} else {
			SDK.ActivateButton0 ("caseoption");
		}
	}

	public void OnMipAutoMove ()
	{
        MovePathToPlay(!m_MovePath.IsPlaying);
	}

	void InitTips ()
	{
		isShowTips = false;
		tipsStep = 0;
		tipsAlpha = 1f;

		// Tips can only show on platforms whose enum value is WindowsEditor or higher, and not in
		// layout mode. The "tipsdone" preference is written as soon as they are chosen, so they
		// appear at most once per stored preference set.
		if ((int)Application.platform >= (int)RuntimePlatform.WindowsEditor && !m_IsHallLayoutMode) {
			int tipsdone = PlayerPrefs.GetInt ("tipsdone", 0);
			if (tipsdone == 0) {
				isShowTips = true;
				PlayerPrefs.SetInt ("tipsdone", 1);
			}
		}

		if (isShowTips) {
			Transform root = gameObject.transform.Find ("Canvas/TipGroup");
			if (root) {
				tipsGroup = root.gameObject;
				tipsGroup.SetActive (true);

				tipsStep = 1;

				Transform tipMove = root.Find ("TipMove");
				Transform tipRotate = root.Find ("TipRotate");
				Transform tipAuto = root.Find ("TipAuto");
				// The move tip keeps its authored opacity. The rotate and auto tips start
				// transparent and fade in later, but only when both a child and its renderer are
				// found.
				if (tipMove) {
					crMove = tipMove.gameObject.GetComponent<CanvasRenderer> ();
					Transform tipMoveChild = tipMove.GetChild (0);
					if (tipMoveChild) {
						crMoveChild = tipMoveChild.gameObject.GetComponent<CanvasRenderer> ();
					}
				}
				if (tipRotate) {
					crRotate = tipRotate.gameObject.GetComponent<CanvasRenderer> ();
					Transform tipRotateChild = tipRotate.GetChild (0);
					if (tipRotateChild) {
						crRotateChild = tipRotateChild.gameObject.GetComponent<CanvasRenderer> ();
						crRotateChild.SetColor (new Color (1f, 1f, 1f, 0f));
						crRotate.SetColor (new Color (1f, 1f, 1f, 0f));
					}
				}
				if (tipAuto) {
					crAuto = tipAuto.gameObject.GetComponent<CanvasRenderer> ();
					Transform tipAutoChild = tipAuto.GetChild (0);
					if (tipAutoChild) {
						crAutoChild = tipAutoChild.gameObject.GetComponent<CanvasRenderer> ();
						crAutoChild.SetColor (new Color (1f, 1f, 1f, 0f));
						crAuto.SetColor (new Color (1f, 1f, 1f, 0f));
					}
				}
			} else {
				// Without a TipGroup there is nothing to step through, so tips are turned off and
				// music and the auto tour are not held back.
				isShowTips = false;
			}
		}
	}

	void CloseTips ()
	{
		isShowTips = false;
		if (tipsGroup) {
			tipsGroup.gameObject.SetActive (false);
		}

		PlayMusic (isLightOn);
	}

	void UpdateTips ()
	{
		// Doubling deltaTime makes each fade take about half a second. At 60 fps that is roughly
		// 0.033 per frame, or about 30 frames from 1 to 0.
		float deltaTime = Time.deltaTime * 2f;
		if (isShowTips) {
			if (tipsStep == 2) {
				if (tipsAlpha > 0.01f) {
					tipsAlpha -= deltaTime;
					if (tipsAlpha < 0f) {
						tipsAlpha = 0f;
					}
					if (crMove && crMoveChild) {
						crMove.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
						crMoveChild.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
					}
				} else {
					tipsStep = 3;
					tipsAlpha = 1f;
				}
			} else if (tipsStep == 3) {
				if (tipsAlpha > 0.01f) {
					tipsAlpha -= deltaTime;
					if (tipsAlpha < 0f) {
						tipsAlpha = 0f;
					}
				} else {
					tipsStep = 4;
					tipsAlpha = 0f;
				}
			} else if (tipsStep == 4) {
				if (tipsAlpha < 0.99f) {
					tipsAlpha += deltaTime;
					if (tipsAlpha > 1f) {
						tipsAlpha = 1f;
					}
					if (crRotate && crRotateChild) {
						crRotate.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
						crRotateChild.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
					}
				}
			} else if (tipsStep == 5) {
				if (tipsAlpha > 0.01f) {
					tipsAlpha -= deltaTime;
					if (tipsAlpha < 0f) {
						tipsAlpha = 0f;
					}
					if (crRotate && crRotateChild) {
						crRotate.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
						crRotateChild.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
					}
				} else {
					tipsStep = 6;
					tipsAlpha = 1f;
				}
			} else if (tipsStep == 6) {
				if (tipsAlpha > 0.01f) {
					tipsAlpha -= deltaTime;
					if (tipsAlpha < 0f) {
						tipsAlpha = 0f;
					}
				} else {
					tipsStep = 7;
					tipsAlpha = 0f;
				}
			} else if (tipsStep == 7) {
				if (tipsAlpha < 0.99f) {
					tipsAlpha += deltaTime;
					if (tipsAlpha > 1f) {
						tipsAlpha = 1f;
					}
					if (crAuto && crAutoChild) {
						crAuto.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
						crAutoChild.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
					}
				}
			}
			else if (tipsStep == 8) {
				if (tipsAlpha > 0.01f) {
					tipsAlpha -= deltaTime;
					if (tipsAlpha < 0f) {
						tipsAlpha = 0f;
					}
					if (crAuto && crAutoChild) {
						crAuto.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
						crAutoChild.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
					}
				} else {
					// Step 9 is skipped: after the last tip the whole group fades through step 10
					// and then closes.
					tipsStep = 10;
					tipsAlpha = 1f;
				}
			} else if (tipsStep == 10) {
				if (tipsAlpha > 0.01f) {
					tipsAlpha -= deltaTime;
					if (tipsAlpha < 0f) {
						tipsAlpha = 0f;
					}

					// Assumes the TipGroup root has its own CanvasRenderer.
					CanvasRenderer cr = tipsGroup.GetComponent<CanvasRenderer> ();
					cr.SetColor (new Color (1f, 1f, 1f, tipsAlpha));
				} else {
					CloseTips ();
				}
			}
		}
	}

	public void NextTips ()
	{
		// Only the waiting steps 1, 4 and 7 advance, so presses during a fade or pause are
		// ignored. Step 0 closes the tips immediately.
		if (tipsStep == 1) {
			tipsStep = 2;
			tipsAlpha = 1f;
		} else if (tipsStep == 4) {
			tipsStep = 5;
			tipsAlpha = 1f;
		} else if (tipsStep == 7) {
			tipsStep = 8;
			tipsAlpha = 1f;
		} else if (tipsStep == 0) {
			CloseTips ();
		}
	}

	public void InitGrowAnimate ()
	{
		// The completion callback is registered before playback starts, so OnGrowAnimateEnd is in
		// place for the end of this run.
		if (m_growAnimate && GrowThingManager.Instance.HasGrowThing) {
			OnGrowAnimateBegin ();
			m_growAnimate.InitAnimatTime ();
			m_growAnimate.OnComplate (OnGrowAnimateEnd);
			m_growAnimate.OnAniPlay ();
		}
	}

	void OnGrowAnimateBegin ()
	{
		// This flag makes OnGUI fade the HUD out. Movement input stays disabled and the joystick
		// canvas hidden until OnGrowAnimateEnd reverses both.
		isPlayGrowAnimate = true;
        Camera.main.gameObject.transform.localRotation = Quaternion.identity;
		HtcInput.DisablePlayerMove = true;
        GameObject joyStickPanel = GameObject.Find("MobileSingleStickControl");
		if (joyStickPanel) {
			Canvas cv = joyStickPanel.GetComponent<Canvas> ();
			if (cv) {
				cv.enabled = false;
			}
		}

		// m_SmallMipLayout is only found in layout mode, so outside it the map nodes, already
		// hidden, are left alone.
		if (m_SmallMipLayout) {
			m_largeNode.SetActive (false);
			m_smalNode.SetActive (false);
		}
	}

	void OnGrowAnimateEnd ()
	{
		Debug.Log ("== grow animate end");
		isPlayGrowAnimate = false;
		HtcInput.DisablePlayerMove = false;
        GameObject joyStickPanel = GameObject.Find("MobileSingleStickControl");
		if (joyStickPanel) {
			Canvas cv = joyStickPanel.GetComponent<Canvas> ();
			if (cv) {
				cv.enabled = true;
			}
		}

		if (m_SmallMipLayout) {
			OnChangeSmallMipMap ();
		}
	}

    public void SetMovePathName(string name, bool IsHallLayout)
    {
        m_MovePathName = name;
        m_IsHallLayoutMode = IsHallLayout;
    }

	void InitMovePath ()
	{
		if (isUseMovePath && playerRoot) {
			m_MovePath = playerRoot.GetComponent<MovePath> ();
			// Without a path name the MovePath is not initialised or hooked up, but the state and
			// timer are still reset.
			if (m_MovePath && !string.IsNullOrEmpty(m_MovePathName)) {
				m_MovePath.InitMoveObject (playerRoot.transform);
				m_MovePath.OnPlayBegin += OnMovePathBegin;
				m_MovePath.OnPlayEnd += OnMovePathEnd;
				m_CaseArea.SetMovePathWithAnchor (m_MovePath, m_IsHallLayoutMode);
				// Playback speed and idle delay come from stored preferences, with defaults of 0.6
				// and 8 seconds.
				float playSpeed = PlayerPrefs.GetFloat ("movepath_speed", 0.6f);
				m_MovePath.SetPlaySpeed (playSpeed);
				m_MovePathWaitForTime = PlayerPrefs.GetFloat ("movepath_wait", 8f);
                m_MovePath.InitVoicePlay(string.Empty, diyCaseId);
            }
            m_MovePathState = 0;
			m_MovePathWaitTime = 0f;
		}
	}

	void OnMovePathBegin ()
	{
		// The controller's local pose is saved and then zeroed, so the path moves the root with
		// the camera on it. OnMovePathEnd restores the pose.
		savePlayerPosition = playerController.localPosition;
		savePlayerRotate = playerController.localRotation;
		ResetPlayer (true);
        Camera.main.gameObject.transform.localRotation = Quaternion.identity;
		HtcInput.DisablePlayerMove = true;
        GameObject joyStickPanel = GameObject.Find("MobileSingleStickControl");
		if (joyStickPanel) {
			Canvas cv = joyStickPanel.GetComponent<Canvas> ();
			if (cv) {
				cv.enabled = false;
			}
		}

		if (m_SmallMipLayout) {
			m_largeNode.SetActive (false);
			m_smalNode.SetActive (false);
		}

		m_MovePathState = 2;
	}

	void OnMovePathEnd ()
	{
		// The root goes back to the hall anchor instead of where the path stopped, and the saved
		// local pose is reapplied on top of it.
		InitPlayerPosition ();
		playerController.localPosition = savePlayerPosition;
		playerController.localRotation = savePlayerRotate;
		HtcInput.DisablePlayerMove = false;
        GameObject joyStickPanel = GameObject.Find("MobileSingleStickControl");
		if (joyStickPanel) {
			Canvas cv = joyStickPanel.GetComponent<Canvas> ();
			if (cv) {
				cv.enabled = true;
			}
		}

		if (m_SmallMipLayout) {
			OnChangeSmallMipMap ();
		}

		// Clearing the timer makes the idle countdown start again from zero if auto-start is still
		// enabled.
		m_MovePathState = 0;
		m_MovePathWaitTime = 0f;
	}

	void MovePathToPlay (bool bPlay)
	{
		// The state only changes when PlayMovePath accepts the request. States 1 and 3 last until
		// the path's begin or end callback runs.
		if (m_MovePath && m_MovePath.PlayMovePath (bPlay)) {
			if (bPlay) {
				m_MovePathState = 1;
			} else {
				m_MovePathState = 3;
			}
		}
    }

	void CheckMovePath ()
	{
		bool bNeedCheck = false;
		// Auto-start counts only while idle, with tips closed and auto-start still allowed. With
		// the default 8-second delay, about 8 seconds without input starts the tour.
		if (m_MovePathState == 0 && autoMovePathAtStart && !isShowTips) {
			bNeedCheck = true;
		}
		if (bNeedCheck) {
			// The first movement resets the timer and turns auto-start off; nothing here sets it
			// back to true. If a tour finishes untouched, the countdown runs again.
			if (m_IsPlayerMoving) {
				m_MovePathWaitTime = 0f;
				autoMovePathAtStart = false;
			} else {
				m_MovePathWaitTime += Time.deltaTime;
			}
			if (m_MovePathWaitTime > m_MovePathWaitForTime) {
				m_MovePathWaitTime = 0f;
				MovePathToPlay (true);
			}
		} else if (m_MovePathState == 2) {
			// A running tour is stopped by any movement or a left-mouse release, and this also
			// ends auto-start.
			if (m_IsPlayerMoving || Input.GetMouseButtonUp(0)) {
				MovePathToPlay (false);
				autoMovePathAtStart = false;
			}
		}
	}

    void SwitchLightOn(bool bLightOn)
    {
		Debug.Log ("switch light " + (bLightOn ? "on" : "off"));
		isLightOn = bLightOn;
		// Both scene calls and both static flags take the lights-off value, the inverse of
		// bLightOn. The cookie light only turns on when unlit with the animation enabled.
		m_HallScene.SwitchLightOff (!isLightOn);
        m_HallScene.SwitchCookieLight(!isLightOn && isLightAnim);
		LightProperty.enableLight = !isLightOn;
		ThingObject.isLightOff = !isLightOn;
		m_CaseArea.ForceResetWithLight (true);
		// While tips are showing, the music change is left to CloseTips.
		if (!isShowTips) {
			PlayMusic (bLightOn);
		}
	}

	void PlayMusic (bool lightOn)
	{
		// Only one track plays at a time. The other track is stopped first, and a track already
		// playing is not restarted.
		if (lightOn) {
			// close off
			if (lightOffMusic != null && lightOffMusic.isPlaying) {
				lightOffMusic.Stop ();
			}
			// play on
			if (lightOnMusic != null && !lightOnMusic.isPlaying) {
				lightOnMusic.Play ();
			}
		} else {
			// close on
			if (lightOnMusic != null && lightOnMusic.isPlaying) {
				lightOnMusic.Stop ();
			}
			// play off
			if (lightOffMusic != null && !lightOffMusic.isPlaying) {
				lightOffMusic.Play ();
			}
		}
	}

    private void LightAnim()
    {
        // Ignored while lit. The new animation state carries over to the next switch to unlit
        // through SwitchLightOn.
        if(!isLightOn)
        {
            isLightAnim = !isLightAnim;
            m_HallScene.SwitchCookieLight(isLightAnim);
        }
    }

    private string m_MusicLightOnUrl = string.Empty;
    private string m_MusicLightOffUrl = string.Empty;

    public void SetMusicName(string fileName, bool isLightOff = true)
    {
        if (!string.IsNullOrEmpty (fileName)) {

			// The name "good" leaves both URLs unchanged.
			if (fileName == "good") {
				return;
			}

			string url = string.Empty;
			// A name containing "http" anywhere is used as a full URL. Any other name is resolved
			// under the streaming assets "audio" folder. For example, "song" becomes
			// streamingAssetsPath + "/audio/song.mp3" on platforms above WindowsEditor.
			if (fileName.IndexOf ("http") < 0) {
				url = Application.streamingAssetsPath + "/audio/" + fileName;
			} else {
				url = fileName;
			}
			// The .ogg extension is used on platforms whose enum value is at or below
			// WindowsEditor; all others get .mp3.
			if ((int)Application.platform <= (int)RuntimePlatform.WindowsEditor) {
				url = url + ".ogg";
			} else {
				url = url + ".mp3";
			}

			if (isLightOff) {
				m_MusicLightOffUrl = url;
			} else {
				m_MusicLightOnUrl = url;
			}
		}
    }

	private IEnumerator LoadMusic()
    {
		// Downloads run one after the other, light-on first. Each clip is cleared first, so the
		// source has no clip until its download succeeds.
		if (lightOnMusic != null && m_MusicLightOnUrl.Length > 0) {
			lightOnMusic.clip = null;
            yield return MusicLightOnStartStream(m_MusicLightOnUrl);
        }

		if (lightOffMusic != null && m_MusicLightOffUrl.Length > 0) {
			lightOffMusic.clip = null;
            yield return MusicLightOffStartStream(m_MusicLightOffUrl);
        }
    }

	protected IEnumerator MusicLightOnStartStream(string url)
	{
		WWW www = new WWW (url);
		yield return www;

		// On failure the URL is only logged and the clip stays null, so PlayMusic's Play calls
		// have nothing to play.
		if (www.error != null) {
			Debug.Log ("file open failed: "+url);
		} else if (www.isDone && lightOnMusic != null) {
			lightOnMusic.clip = www.GetAudioClip ();
            // The light state is checked when the download finishes, so a switch made during the
            // download is respected.
            if (isLightOn)
            {
				lightOnMusic.Play ();
			}
		}
	}

    protected IEnumerator MusicLightOffStartStream(string url)
    {
		WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
			Debug.Log ("file open failed: " + url);
        }
		else if (www.isDone && lightOffMusic != null) 
		{
			lightOffMusic.clip = www.GetAudioClip ();
            // Plays only if the hall is still unlit when this clip arrives.
            if (!isLightOn)
            {
				lightOffMusic.Play ();
			}
		}
    }

	/// <summary>
	/// Public so they can be assigned in the inspector. Start fills any that are left empty.
	/// </summary>
	public AudioSource lightOffMusic;
	public AudioSource lightOnMusic;
}
