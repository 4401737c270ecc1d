/*
 * Drives the top bar, which switches between placing things and editing the scene, and between the
 * working areas of a wedding layout. Start records the disabled color and starts WaitLoadData,
 * which waits one frame and then selects the add-thing mode. The Hall handler and each guarded
 * area handler highlight their toggle on selection. They clear the selection and any pending
 * replace, switch WeddingManager to the area and lay out the object list. Guarded handlers first
 * check a static availability flag and show a tip if the area is blocked. SetAreaShowHide
 * recomputes those flags from the layout and its anchors.
 */
using HBClasses;
using HBLib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TopMiddlePanelManage : MonoBehaviour
{
    //platform toggle
    public Toggle hallToggle;
    public Toggle editorThing;//add thing
    public GameObject editorCase;//scene
    /// <summary>
    /// The b* flags are static, so every instance shares them and they persist across scene loads.
    /// All start true, so every area counts as usable until SetAreaShowHide clears one.
    /// </summary>
    static bool bStage = true;
    public Toggle stageToggle;
    static bool bMainTable = true;
    public Toggle mainTableToggle;
    static bool bGuestTable = true;
    public Toggle guesttableToggle;
    static bool bWelcome = true;
    public Toggle welcomeToggle;
    static bool bSign = true;
    public Toggle signToggle;
    static bool bFood = true;
    public Toggle foodToggle;
    static bool bDecorate = true;
    public Toggle decorateToggle;

    //TogglGroup
    public ToggleGroup toggleGroup;
    /// <summary>
    /// Resting color, copied from editorThing in WaitLoadData. Until that runs it holds the default
    /// Color, which is transparent black.
    /// </summary>
    private Color normalColor;
    /// <summary>
    /// Taken from stageToggle's disabledColor in Start. It is used for every state of a blocked
    /// area toggle, so a blocked toggle looks the same whether idle, hovered or pressed.
    /// </summary>
    private Color disColor;
    /// <summary>
    /// Serialized default for the hover and press tint of area toggles that are available.
    /// </summary>
    public Color heightColor = new Color(0.99607843f, 0.24313726f, 0.38431373f, 1);
    void Start()
    {
        disColor = stageToggle.colors.disabledColor;
        StartCoroutine(WaitLoadData());
    }


    void Update()
    {

    }
    /// <summary>
    /// false  platform not load   hide toggle color  not togglegroup
    /// </summary>
    /// <param name="toggle"></param>
    void DisableToggleColor(Toggle toggle)
    {
        // new ColorBlock() starts with all fields zeroed, so each field is set here.
        // colorMultiplier must be 1, because a zero multiplier would scale every tint to black.
        ColorBlock cb = new ColorBlock();
        cb.normalColor = disColor;
        cb.highlightedColor = disColor;
        cb.pressedColor = disColor;
        cb.disabledColor = disColor;
        cb.fadeDuration = 0.1f;
        cb.colorMultiplier = 1f;
        toggle.colors = cb;
        // The toggle leaves the group's mutual exclusion but stays interactable, so clicks still
        // reach its handler, which shows the tip instead of switching area.
        toggle.group = null;
    }
    /// <summary>
    /// ToggleGroup normal color
    /// </summary>
    /// <param name="toggle"></param>
    void ShowNomalToggleColor(Toggle toggle)
    {
        ColorBlock cb = new ColorBlock();
        cb.normalColor = normalColor;
        cb.highlightedColor = heightColor;
        cb.pressedColor = heightColor;
        cb.disabledColor = disColor;
        cb.fadeDuration = 0.1f;
        cb.colorMultiplier = 1f;
        toggle.colors = cb;
        // Rejoining toggleGroup restores mutual exclusion with the other area toggles.
        toggle.group = toggleGroup;
    }

    void TipMessageNotAchors(string message)
    {
        // Shows the message in the shared bubble tip on the top panel.
        FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState(message);
    }

    IEnumerator WaitLoadData()
    {
        // Read before the yield so that normalColor is set before any highlight or reset code uses
        // it.
        normalColor = editorThing.colors.normalColor;//add thing normal color
        // Yielding a plain int waits one frame before the default mode is selected.
        yield return 10;
        OnShowEditorThingPlatform(true);//default add thing

        // Runs after the mode switch, so the name display reflects the add-thing mode.
        FindUIObject.topPanelManage.SetCaseOrThingName();
    }

    /// <summary>
    /// Highlight toggle
    /// </summary>
    /// <param name="toggle"></param>
    public void ShowHeightColor(Toggle toggle)
    {
        // Reads toggle.colors before replacing them and copies the current highlighted color into
        // normal, so the toggle looks highlighted at rest. After ShowNomalToggleColor that color
        // is heightColor, and after DisableToggleColor it is disColor.
        ColorBlock cb = new ColorBlock();
        cb.normalColor = toggle.colors.highlightedColor;
        cb.highlightedColor = toggle.colors.highlightedColor;
        cb.pressedColor = toggle.colors.highlightedColor;
        cb.disabledColor = toggle.colors.disabledColor;
        cb.colorMultiplier = 1f;
        cb.fadeDuration = 0.1f;
        toggle.colors = cb;
    }

    public void HideHeightColor(Toggle toggle)
    {
        ColorBlock cb = new ColorBlock();
        // Undoes ShowHeightColor by restoring normalColor as the resting color. The hover and
        // press colors keep whatever highlighted color the toggle had.
        cb.normalColor = normalColor;
        cb.highlightedColor = toggle.colors.highlightedColor;
        cb.pressedColor = toggle.colors.highlightedColor;
        cb.disabledColor = toggle.colors.disabledColor;
        cb.colorMultiplier = 1f;
        cb.fadeDuration = 0.1f;
        toggle.colors = cb;
    }

    #region working area switch
    /// <summary>
    /// Hall has no availability flag, so selecting it always switches area.
    /// </summary>
    public void OnHallChangeClick(bool value)
    {
        if (value)
        {
            ShowHeightColor(hallToggle);

            // Selection and any pending replace are cleared before the area changes, so nothing
            // stays selected from the previous area.
            SelectThing.HideAllSelectState();
            SelectThing.CancleReplaceThing(null);

            WeddingManager.Instance.SwitchWorkingArea(WeddingAreaType.Hall);

            // After the switch, non-platform nodes are hidden and the decorate list is laid out on
            // the hall layer.
            ShowObectListManage.OnHideNonPlatformNode();
            ShowObectListManage.SetDecoratePlatformLayout(MyGlobal.Layer_Hall);
        }
        else
        {
            HideHeightColor(hallToggle);
        }
    }

    public void OnMainDeskChangeClick(bool value)
    {
        // A blocked area returns before any color or area change, leaving the current working area
        // as it was.
        if (!bMainTable)
        {
            // MainTable, GuestTable and Stage all show this same tip text.
            TipMessageNotAchors("请在2D户型中加入舞台");
            return;
        }
        if (value)
        {
            ShowHeightColor(mainTableToggle);
            SelectThing.HideAllSelectState();
            SelectThing.CancleReplaceThing(null);
            WeddingManager.Instance.SwitchWorkingArea(WeddingAreaType.MainTable);

            ShowObectListManage.OnHideNonPlatformNode();
            ShowObectListManage.SetDecoratePlatformLayout(MyGlobal.Layer_Hall);
        }
        else
        {
            HideHeightColor(mainTableToggle);
        }
    }

    public void OnSecondaryDeskChangeClick(bool value)
    {
        if (!bGuestTable)
        {
            TipMessageNotAchors("请在2D户型中加入舞台");
            return;
        }
        if (value)
        {
            ShowHeightColor(guesttableToggle);
            SelectThing.HideAllSelectState();
            SelectThing.CancleReplaceThing(null);
            WeddingManager.Instance.SwitchWorkingArea(WeddingAreaType.GuestTable);

            ShowObectListManage.OnHideNonPlatformNode();
            ShowObectListManage.SetDecoratePlatformLayout(MyGlobal.Layer_Hall);
        }
        else
        {
            HideHeightColor(guesttableToggle);
        }
    }

    public void OnStageChangeClick(bool value)
    {
        if (!bStage)
        {
            TipMessageNotAchors("请在2D户型中加入舞台");
            return;
        }
        if (value)
        {
            ShowHeightColor(stageToggle);
            SelectThing.HideAllSelectState();
            SelectThing.CancleReplaceThing(null);
            WeddingManager.Instance.SwitchWorkingArea(WeddingAreaType.Stage);
            ShowObectListManage.OnHideNonPlatformNode();
            ShowObectListManage.SetDecoratePlatformLayout(MyGlobal.Layer_Hall);
        }
        else
        {
            HideHeightColor(stageToggle);
        }
    }

    /// <summary>
    /// Same flow as the stage handler, guarded by bWelcome, and with its own tip text.
    /// </summary>
    public void OnUsherChangeClick(bool value)
    {
        if (!bWelcome)
        {
            TipMessageNotAchors("请在2D户型中加入迎宾区");
            return;
        }
        if (value)
        {
            ShowHeightColor(welcomeToggle);
            SelectThing.HideAllSelectState();
            SelectThing.CancleReplaceThing(null);
            WeddingManager.Instance.SwitchWorkingArea(WeddingAreaType.Welcome);
            ShowObectListManage.OnHideNonPlatformNode();
            ShowObectListManage.SetDecoratePlatformLayout(MyGlobal.Layer_Hall);
        }
        else
        {
            HideHeightColor(welcomeToggle);
        }
    }

    /// <summary>
    /// Same flow, guarded by bFood.
    /// </summary>
    public void OnSweetChangeClick(bool value)
    {
        if (!bFood)
        {
            TipMessageNotAchors("请在2D户型中加入甜品区");
            return;
        }
        if (value)
        {
            ShowHeightColor(foodToggle);
            SelectThing.HideAllSelectState();
            SelectThing.CancleReplaceThing(null);
            WeddingManager.Instance.SwitchWorkingArea(WeddingAreaType.Food);
            ShowObectListManage.OnHideNonPlatformNode();
            ShowObectListManage.SetDecoratePlatformLayout(MyGlobal.Layer_Hall);
        }
        else
        {
            HideHeightColor(foodToggle);
        }
    }

    /// <summary>
    /// Same flow, guarded by bSign.
    /// </summary>
    public void OnSignChangeClick(bool value)
    {
        if (!bSign)
        {
            TipMessageNotAchors("请在2D户型中加入签到区");
            return;
        }
        if (value)
        {
            ShowHeightColor(signToggle);
            SelectThing.HideAllSelectState();
            SelectThing.CancleReplaceThing(null);
            WeddingManager.Instance.SwitchWorkingArea(WeddingAreaType.Sign);

            ShowObectListManage.OnHideNonPlatformNode();
            ShowObectListManage.SetDecoratePlatformLayout(MyGlobal.Layer_Hall);
        }
        else
        {
            HideHeightColor(signToggle);
        }
    }

    public void OnDecorateChangeClick(bool value)
    {
        if (!bDecorate)
        {
            // Decorate has its own tip. It is blocked only when the layout is not a hall layout.
            TipMessageNotAchors("请在有2D户型的酒店尝试");
            return;
        }
        if (value)
        {
            ShowHeightColor(decorateToggle);
            SelectThing.HideAllSelectState();
            SelectThing.CancleReplaceThing(null);
            WeddingManager.Instance.SwitchWorkingArea(WeddingAreaType.Decorate);

            ShowObectListManage.OnHideNonPlatformNode();
            // Unlike the other areas, decorate lays the list out on the 3D-thing layer.
            ShowObectListManage.SetDecoratePlatformLayout(MyGlobal.Layer_3DThing);
        }
        else
        {
            HideHeightColor(decorateToggle);
        }
    }
    #endregion

    #region scene  model  switch

    /// <summary>
    /// Enters add-thing mode by hiding the scene editor and the 2D/3D switch node.
    /// </summary>
    public void OnShowEditorThingPlatform(bool value)
    {
        if (value)
        {
            ShowHeightColor(editorThing);
            SelectThing.HideAllSelectState();

            editorCase.SetActive(false);
            editorThing.gameObject.SetActive(true);

            FindUIObject.topPanelManage.controllFuction.modle2DAnd3DNode.SetActive(false);

            // Without a WeddingManager only the UI objects switch. The left panel update below
            // still runs in both cases.
            if (WeddingManager.Instance)
            {
                WeddingManager.Instance.SwitchAreaMode(false);

                // The mode is forced on the toggle itself so the UI matches even when this is
                // called from code, as WaitLoadData does.
                editorThing.isOn = true;
                ShowObectListManage.OnChangeUIPlaformNode();
                ShowObectListManage.SetDecoratePlatformLayout(MyGlobal.Layer_Hall);
            }
            LeftPanelFuctionManage.EditorThingToggleShow();
        }
        else
        {
            HideHeightColor(editorThing);
        }
    }

    /// <summary>
    /// Enters scene-editing mode, the reverse of OnShowEditorThingPlatform, and picks the hall
    /// toggle as the starting area.
    /// </summary>
    public void OnShowEditorScenePlatform()
    {
        SelectThing.HideAllSelectState();
        editorCase.SetActive(true);
        editorThing.gameObject.SetActive(false);

        if (WeddingManager.Instance)
        {
            WeddingManager.Instance.SwitchAreaMode(true);

            hallToggle.isOn = true;
            ShowObectListManage.OnChangeUIPlaformNode();
            // The case toggles on the left panel are shown only when WeddingManager is not in hall
            // layout mode.
            if (!WeddingManager.Instance.IsHallLayoutMode)
            {
                LeftPanelFuctionManage.EditorCaseToggleShow();
            }

        }

    }
    #endregion

    #region dishshow
    /// <summary>
    /// reset working area 2D node toggle color & is anchor flag
    /// </summary>
    private void OpenAllToggleColor()
    {
        // Every flag is set back to true and every area toggle gets normal colors, undoing blocks
        // from a previous layout.
        bStage = true;
        bWelcome = true;
        bSign = true;
        bFood = true;
        bMainTable = true;
        bGuestTable = true;
        bDecorate = true;

        ShowNomalToggleColor(stageToggle);
        ShowNomalToggleColor(welcomeToggle);
        ShowNomalToggleColor(signToggle);
        ShowNomalToggleColor(foodToggle);
        ShowNomalToggleColor(mainTableToggle);
        ShowNomalToggleColor(guesttableToggle);
        ShowNomalToggleColor(decorateToggle);
    }

    public void SetAreaShowHide()
    {
        // The reset comes first, so an area blocked by an earlier layout becomes usable again if
        // its anchor now exists.
        OpenAllToggleColor();

        // Hall layout: each area whose anchor fails CheckAnchorLoad is blocked, while decorate
        // stays open. For example, a layout with no Sign anchor gets bSign false and a grey sign
        // toggle that only shows a tip. Other layouts block only decorate.
        if (WeddingManager.Instance.IsHallLayout)
        {
            //stage
            if (!FindUIObject.CheckAnchorLoad(FenvoVan.CRThingType.Stage, false, string.Empty))
            {
                bStage = false;
                DisableToggleColor(stageToggle);
            }
            //Usher
            if (!FindUIObject.CheckAnchorLoad(FenvoVan.CRThingType.Welcome, false, string.Empty))
            {
                bWelcome = false;
                DisableToggleColor(welcomeToggle);
            }
            //Sign
            if (!FindUIObject.CheckAnchorLoad(FenvoVan.CRThingType.Sign, false, string.Empty))
            {
                bSign = false;
                DisableToggleColor(signToggle);
            }
            //Sweet
            if (!FindUIObject.CheckAnchorLoad(FenvoVan.CRThingType.Food, false, string.Empty))
            {
                bFood = false;
                DisableToggleColor(foodToggle);
            }
            //MainTable
            if (!FindUIObject.CheckAnchorLoad(FenvoVan.CRThingType.MainTable, false, string.Empty))
            {
                bMainTable = false;
                DisableToggleColor(mainTableToggle);
            }
            //GuestTable
            if (!FindUIObject.CheckAnchorLoad(FenvoVan.CRThingType.GuestTable, false, string.Empty))
            {
                bGuestTable = false;
                DisableToggleColor(guesttableToggle);
            }
        }
        else
        {
            // Outside a hall layout, all anchor-based areas stay enabled and only decorate is
            // greyed and blocked.
            DisableToggleColor(decorateToggle);
            bDecorate = false;
        }
    }

    #endregion
}
