/*
 * Drives the bottom-middle settings panel: it binds a toggle, two sliders and two buttons found
 * under ViewPort/Content and shows their state in their labels. The view mode and the light-icon
 * mode are kept only as the current text of their button labels, held in static fields. The static
 * methods therefore read whichever instance last ran Awake, and they fail with a null reference
 * before any instance has. Light icons are found by the "Light" tag and a child named "LightIcon";
 * toggling an icon shows or hides that child and switches an optional SphereCollider to match.
 */
using HBClasses;
using HBLib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BottomMiddlePanelManage : MonoBehaviour
{
    /// <summary>
    /// Root under which Awake looks up every control by path; if a path is missing, Find returns
    /// null and Awake fails at GetComponent.
    /// </summary>
    RectTransform contentRect;

    Toggle sorptionToggle;//platform sorption

    Slider heightSlider;
    Text heightText;
    Slider speedSlider;
    Text speedText;


    void Awake()
    {
        contentRect = this.transform.Find("ViewPort/Content").GetComponent<RectTransform>();


        //sorption
        sorptionToggle = contentRect.Find("SorptionNode/ShowBackGround/Toggle").GetComponent<Toggle>();
        // This is set before the listener is added, so it does not call OnSorptionToggleChange,
        // and ThingSorption.isSorption keeps whatever value it already had.
        sorptionToggle.isOn = false;
        sorptionToggle.onValueChanged.AddListener(OnSorptionToggleChange);

        //heigth
        heightSlider = contentRect.Find("HeghtNode/ShowBackGround/Slider").GetComponent<Slider>();
        heightText = contentRect.Find("HeghtNode/ShowBackGround/Text").GetComponent<Text>();
        // Shows the raw slider value, while OnPlayerHeightChange truncates to an int, so a start
        // value of 170.5 shows its fraction until the slider first moves.
        heightText.text = heightSlider.value + "厘米";
        heightSlider.onValueChanged.AddListener(OnPlayerHeightChange);

        //speed
        speedSlider = contentRect.Find("SpeedNode/ShowBackGround/Slider").GetComponent<Slider>();
        speedText = contentRect.Find("SpeedNode/ShowBackGround/Text").GetComponent<Text>();
        // The slider value is scaled by 2000 to centimetres per second, so 0.25 shows 500; unlike
        // the handler, this line does not truncate.
        speedText.text = speedSlider.value * 2000f + "厘米/秒";
        speedSlider.onValueChanged.AddListener(OnPlayerMoveSpeedChange);

        //light state
        lightIconButton = contentRect.Find("ShowLightIcon/Button").GetComponent<Button>();
        lightShowText = contentRect.Find("ShowLightIcon/Button/Text").GetComponent<Text>();
        // The label text is the light-icon state: it starts at showLight, and
        // OnLightIconShowStateClick, GetIconShowState and IsShowLightIcon all branch on it.
        lightShowText.text = showLight;
        lightShowText.color = brightColor;
        lightIconButton.onClick.AddListener(OnLightIconShowStateClick);

        //viewconvert
        viewButton = contentRect.Find("ViewConversion/Button").GetComponent<Button>();
        viewShowText = contentRect.Find("ViewConversion/Button/Text").GetComponent<Text>();
        viewShowText.color = brightColor;
        // Starts on orthographicText; OnViewChange compares the label against both strings, so any
        // other text makes clicks do nothing.
        viewShowText.text = orthographicText;
        viewButton.onClick.AddListener(OnViewChange);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnDestroy()
    {
        // Assumes Awake ran; each handler is removed from the same control it was added to.
        sorptionToggle.onValueChanged.RemoveListener(OnSorptionToggleChange);
        heightSlider.onValueChanged.RemoveListener(OnPlayerHeightChange);
        speedSlider.onValueChanged.RemoveListener(OnPlayerMoveSpeedChange);
        lightIconButton.onClick.RemoveListener(OnLightIconShowStateClick);
        viewButton.onClick.RemoveListener(OnViewChange);
    }


    #region view convert

    /// <summary>
    /// These are static, so a second instance's Awake overwrites them and the static methods follow
    /// the newest panel.
    /// </summary>
    private static Button viewButton;
    private static Text viewShowText;
    private static string perspectiveText = "沉浸视图";
    private static string orthographicText = "俯视视图";

    private static Color brightColor = Color.white;
    /// <summary>
    /// Grey marks the toggled state: the view label turns grey on perspectiveText and the light
    /// label turns grey on hideLight.
    /// </summary>
    private static Color darkColor = new Color(0.59607846f, 0.59607846f, 0.59607846f, 1f);

    /// <summary>
    /// Flips between the two labels: from the initial orthographicText, a click shows
    /// perspectiveText in grey, calls SwitchCameraMode(true) and hides the Y axis, and the next
    /// click reverses all three.
    /// </summary>
    public void OnViewChange()
    {
        if (viewShowText.text == perspectiveText)
        {
            viewShowText.color = brightColor;
            viewShowText.text = orthographicText;
            WeddingManager.Instance.SwitchCameraMode(false);

            //show axisTrans
            CoordAxisControl coordAxisControl = FindUIObject.axisTrans.GetComponent<CoordAxisControl>();
            coordAxisControl.ShowYAxis();
        }
        else if (viewShowText.text == orthographicText)
        {
            viewShowText.color = darkColor;
            viewShowText.text = perspectiveText;
            WeddingManager.Instance.SwitchCameraMode(true);

            CoordAxisControl coordAxisControl = FindUIObject.axisTrans.GetComponent<CoordAxisControl>();
            coordAxisControl.HideYAxis();
        }
    }
    #endregion

    #region node sorption
    /// <summary>
    /// Mirrors the toggle into the static ThingSorption.isSorption flag.
    /// </summary>
    public void OnSorptionToggleChange(bool value)
    {
        if (value)
        {
            ThingSorption.isSorption = true;
        }
        else
        {
            ThingSorption.isSorption = false;
        }
    }
    #endregion

    #region height
    public void OnPlayerHeightChange(float value)
    {
        // Ignores the argument and reads the slider, truncating toward zero, so 170.9 shows as
        // 170.
        heightText.text = (int)heightSlider.value + "厘米";
    }
    #endregion
    #region speed
    public void OnPlayerMoveSpeedChange(float value)
    {
        // Uses the same 2000 scale as Awake but truncates: 0.3337 gives 667.4, shown as 667.
        speedText.text = (int)(speedSlider.value * 2000f) + "厘米/秒";
    }
    #endregion

    #region light icon state
    private static Button lightIconButton;
    private static Text lightShowText;
    static string showLight = "显示灯光";
    static string hideLight = "隐藏灯光";
    static bool isRefersh = false;

    /// <summary>
    /// show assign = mode state set show  hide assign = mode state set hide
    /// </summary>
    public static void GetIconShowState()
    {
        // Re-applies the current label state to every active object tagged "Light": with the label
        // on hideLight, icons and colliders are switched on, otherwise off. FindGameObjectsWithTag
        // does not return inactive objects, so they keep their state.
        GameObject[] lightArray = GameObject.FindGameObjectsWithTag("Light");
        if (lightShowText.text == hideLight)
        {
            for (int i = 0; i < lightArray.Length; i++)
            {
                // Only lights with a child named LightIcon are touched; a light without a
                // SphereCollider just has its icon toggled.
                if (lightArray[i].transform.Find("LightIcon"))
                {
                    SphereCollider sphereCollider = lightArray[i].GetComponent<SphereCollider>();
                    if (sphereCollider)
                    {
                        sphereCollider.enabled = true;
                    }

                    lightArray[i].transform.Find("LightIcon").gameObject.SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < lightArray.Length; i++)
            {
                if (lightArray[i].transform.Find("LightIcon"))
                {
                    SphereCollider sphereCollider = lightArray[i].GetComponent<SphereCollider>();
                    if (sphereCollider)
                    {
                        sphereCollider.enabled = false;
                    }

                    lightArray[i].transform.Find("LightIcon").gameObject.SetActive(false);
                }
            }
        }
    }

    public static bool IsShowLightIcon()
    {
        // True while the label reads showLight, which is both the initial state and the state
        // right after OnLightIconShowStateClick has hidden the icons.
        if (lightShowText.text == showLight)
        {
            return true;
        }
        return false;
    }

    public void OnLightIconShowStateClick()
    {
        // Returns at once while an earlier call has set isRefersh and not yet cleared it at the
        // end.
        if (isRefersh)
        {
            return;
        }
        isRefersh = true;
        GameObject[] lightArray = GameObject.FindGameObjectsWithTag("Light");
        // The label names what the next click does: on hideLight the icons and colliders are
        // switched off and the label becomes showLight in white; otherwise they are switched on
        // and the label becomes hideLight in grey.
        if (lightShowText.text == hideLight)
        {
            lightShowText.color = brightColor;
            lightShowText.text = showLight;
            for (int i = 0; i < lightArray.Length; i++)
            {
                if (lightArray[i].transform.Find("LightIcon"))
                {
                    SphereCollider sphereCollider = lightArray[i].GetComponent<SphereCollider>();
                    if (sphereCollider)
                    {
                        sphereCollider.enabled = false;
                    }

                    lightArray[i].transform.Find("LightIcon").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            lightShowText.color = darkColor;
            lightShowText.text = hideLight;
            for (int i = 0; i < lightArray.Length; i++)
            {
                if (lightArray[i].transform.Find("LightIcon"))
                {
                    SphereCollider sphereCollider = lightArray[i].GetComponent<SphereCollider>();
                    if (sphereCollider)
                    {
                        sphereCollider.enabled = true;
                    }

                    lightArray[i].transform.Find("LightIcon").gameObject.SetActive(true);
                }
            }
        }
        isRefersh = false;
    }
    /// <summary>
    /// Hide all light icon
    /// </summary>
    public static void HideAllLightIcon()
    {
        // Hides icons and colliders without changing the label, so a later GetIconShowState with
        // the label on hideLight shows them again.
        GameObject[] lightArray = GameObject.FindGameObjectsWithTag("Light");
        for (int i = 0; i < lightArray.Length; i++)
        {
            if (lightArray[i].transform.Find("LightIcon"))
            {
                SphereCollider sphereCollider = lightArray[i].GetComponent<SphereCollider>();
                if (sphereCollider)
                {
                    sphereCollider.enabled = false;
                }

                lightArray[i].transform.Find("LightIcon").gameObject.SetActive(false);
            }
        }
    }
    #endregion
}
