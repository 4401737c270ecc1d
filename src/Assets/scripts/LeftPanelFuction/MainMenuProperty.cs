/*
 * A top-level menu button, built as a `Toggle` subclass, that owns a child drop-down list named
 * "DropItemList". `TopFuctionPanelManage` creates it and calls `SetShowName`, which runs
 * `InitData`, before `CreateDropItemUI` and `AddDropItemListHeight`, because those rely on fields
 * set there. Turning the toggle on flips the drop list's visibility and runs a coroutine that
 * enables or disables drop items according to the current `WeddingManager` mode, and a mouse press
 * outside both the button and the list closes it. The static `isShowList` is shared by every menu
 * item, so after a press opens one menu, hovering over another turns that one on instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuItem : Toggle
{

    /// <summary>
    /// Shared by all instances; `OnPointerDown` sets it, and `InitData`, `OnDestroy` and an outside
    /// click clear it.
    /// </summary>
    public static bool isShowList = false;
    private Text nameText;
    private Transform dropItemListTrans;
    /// <summary>
    /// Holds a copy of the prefab's highlighted color, because `HideHeightColor` overwrites
    /// `colors.highlightedColor` and `ShowHeightColor` needs the original to restore it.
    /// </summary>
    private Color heightColor;
    private RectTransform rectTransform;
    private Toggle menuToggle;

    /// <summary>
    /// Padding added on each side of the label when the button width is computed.
    /// </summary>
    private float spaceWidth = 18;

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Resetting the static flag here also affects every other menu item.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (dropItemListTrans != null)
        {
            dropItemListTrans.gameObject.SetActive(false);
        }
        isShowList = false;
        if (menuToggle != null)
        {
            menuToggle.onValueChanged.RemoveListener(OnToggleChangeClick);
        }
    }
	
    /// <summary>
    /// Must run before any other member is used, since it resolves the "Text" child, the
    /// "DropItemList" child and the parent `ToggleGroup`; the group lets only one menu stay on at a
    /// time.
    /// </summary>
    public void InitData()
    {
        rectTransform = transform.GetComponent<RectTransform>();
        menuToggle = transform.GetComponent<Toggle>();
        menuToggle.isOn = false;
        menuToggle.group = transform.parent.GetComponent<ToggleGroup>();

        nameText = transform.Find("Text").GetComponent<Text>();
        dropItemListTrans = transform.Find("DropItemList");
        heightColor = colors.highlightedColor;

        dropItemListTrans.gameObject.SetActive(false);
        isShowList = false;

        // `SetShowName` calls this method, so clearing listeners first keeps `OnToggleChangeClick`
        // registered only once.
        menuToggle.onValueChanged.RemoveAllListeners();
        menuToggle.onValueChanged.AddListener(OnToggleChangeClick);
    }

    public void SetShowName(string name)
    {
        InitData();
        nameText.text = name;
        SetBackWidth(nameText, rectTransform);
    }

    private void SetBackWidth(Text showText, RectTransform rect)
    {
        Font f = showText.font;
        f.RequestCharactersInTexture(showText.text, showText.fontSize, showText.fontStyle);

        CharacterInfo info = new CharacterInfo();
        float width = 0;

        char[] str = showText.text.ToCharArray();
        foreach (var item in str)
        {
            f.GetCharacterInfo(item, out info, showText.fontSize);
            width += info.advance;
        }
        // For example, advances of 60 with a text `sizeDelta.x` of -10 and `spaceWidth` 18 give a
        // button width delta of 60 + 10 + 36 = 106.
        rect.sizeDelta = new Vector2(width - showText.rectTransform.sizeDelta.x + spaceWidth * 2, rect.sizeDelta.y);
    }

    public void AddDropItemListHeight(float height)
    {
        RectTransform dropRectTrans = dropItemListTrans.GetComponent<RectTransform>();
        // Height grows by the given amount on each call; the manager passes 5 after all drop items
        // have been created.
        dropRectTrans.sizeDelta = new Vector2(dropRectTrans.sizeDelta.x, dropRectTrans.sizeDelta.y + height);
    }

    public void SetMenuToggleSelectState(bool value)
    {
        menuToggle.isOn = value;
    }

    public float GetShowWidth()
    {
        // The manager adds this width to its running menu-bar width, so the result depends on
        // `SetBackWidth` having run.
        return rectTransform.rect.width;
    }

    public void CreateDropItemUI(string byName, string showName)
    {
        // Item creation is delegated to the `DropItemList` component on the drop-list child.
        DropItemList drop = dropItemListTrans.GetComponent<DropItemList>();
        drop.LoadDropItemUI(byName, showName);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {//当按下鼠标时，鼠标点不在下拉列表里也不在按钮里时，下拉列表隐藏
            // Only a press that lands outside both the button rect and the open drop-list rect
            // closes the menu.
            if (dropItemListTrans.gameObject.activeSelf && (!RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition)) && (!RectTransformUtility.RectangleContainsScreenPoint(dropItemListTrans.GetComponent<RectTransform>(), Input.mousePosition)))
            {
                if (!dropItemListTrans.gameObject.activeSelf)
                {
                    menuToggle.isOn = false;
                    dropItemListTrans.gameObject.SetActive(false);
                }
                else if (!RectTransformUtility.RectangleContainsScreenPoint(dropItemListTrans.GetComponent<RectTransform>(), Input.mousePosition))
                {
                    // Clearing the shared flag stops hover from opening other menus until the next
                    // press.
                    isShowList = false;
                    menuToggle.isOn = false;
                    dropItemListTrans.gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnToggleChangeClick(bool value)
    {
        if (value)
        {
            // When the toggle turns on, the list's visibility flips rather than being forced on.
            dropItemListTrans.gameObject.SetActive(!dropItemListTrans.gameObject.activeSelf);

            if (dropItemListTrans.gameObject.activeSelf)
            {//下拉菜单打开时，设置各个下拉菜单的显示状态
                // `transform.name` was set by the manager to the menu's `byName`, which is the key
                // into `dicAllMenuItem`.
                StartCoroutine(SetShowMenuItemState(transform.name));
            }
        }
        else
        {
            dropItemListTrans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The base press handling is not called; this only sets the shared flag, and the toggle itself
    /// still flips through `Toggle`'s click handling.
    /// </summary>
    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!isShowList)
        {
            isShowList = true;
        }
    }

    public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        ShowHeightColor();
        base.OnPointerEnter(eventData);

        // While a menu is open, hovering sets this item on; the shared `ToggleGroup` then turns
        // the previously open item off.
        if (isShowList)
        {
            menuToggle.isOn = true;
        }
    }

    /// <summary>
    /// 设置游戏状态判断是否需要显示下拉子菜单
    /// </summary>
    private IEnumerator SetShowMenuItemState(string Name)
    {
        // Names that are not keys in the dictionary, or that no case matches, change nothing. All
        // the work runs before the single `yield`, so it completes in the frame `StartCoroutine`
        // is called.
        if (TopFuctionPanelManage.dicAllMenuItem.ContainsKey(Name))
        {
            switch (Name)
            {
                // The case-save items are disabled in thing-edit mode and enabled in every other
                // mode.
                case "Start":
                    List<DropItem> list = TopFuctionPanelManage.dicAllMenuItem[Name];
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (WeddingManager.Instance.IsEditThingMode)
                        {
                            if (list[i].gameObject.name == "SaveCase" || list[i].gameObject.name == "SaveNewCase")
                            {
                                list[i].DisableButtonEvent();
                            }
                        }
                        else
                        {
                            if (list[i].gameObject.name == "SaveCase" || list[i].gameObject.name == "SaveNewCase")
                            {
                                list[i].OpenButtonEvent();
                            }
                        }
                    }
                    break;
                // In thing-edit mode, the thing-save items follow `CanSaveThing`; in hall-layout
                // mode, every item in this menu is disabled; otherwise, only the thing-save items
                // are disabled.
                case "Source":
                    List<DropItem> list2 = TopFuctionPanelManage.dicAllMenuItem[Name];
                    for (int i = 0; i < list2.Count; i++)
                    {
                        if (WeddingManager.Instance.IsEditThingMode)
                        {
                            if (list2[i].gameObject.name == "SaveThing" || list2[i].gameObject.name == "SaveNewThing")
                            {
                                if (!WeddingManager.Instance.CanSaveThing()) {
                                    list2[i].DisableButtonEvent();
                                } else {
                                    list2[i].OpenButtonEvent();
                                }
                            }
                        }
                        else if (WeddingManager.Instance.IsHallLayoutMode)
                        {
                            list2[i].DisableButtonEvent();
                        }
                        else
                        {
                            if (list2[i].gameObject.name == "SaveThing" || list2[i].gameObject.name == "SaveNewThing")
                            {
                                list2[i].DisableButtonEvent();
                            }
                        }
                    }
                    break;
                // Move, Rotate and Scale require at least one selected thing and a mode other than
                // hall layout.
                case "Editor":
                    List<DropItem> list3 = TopFuctionPanelManage.dicAllMenuItem[Name];
                    for (int i = 0; i < list3.Count; i++)
                    {
                        if (list3[i].gameObject.name == "Move" || list3[i].gameObject.name == "Rotate" || list3[i].gameObject.name == "Scale")
                        {
                            if (SelectThing.GetCurrSelectList().Count == 0 || WeddingManager.Instance.IsHallLayoutMode)
                            {
                                list3[i].DisableButtonEvent();
                            }
                            else
                            {
                                list3[i].OpenButtonEvent();
                            }
                        }
                    }
                    break;
                // ChangeHall and ChangeCase are disabled in both thing-edit mode and hall-layout
                // mode.
                case "Manage":
                    List<DropItem> list4 = TopFuctionPanelManage.dicAllMenuItem[Name];
                    for (int i = 0; i < list4.Count; i++)
                    {
                        if (list4[i].gameObject.name == "ChangeHall" || list4[i].gameObject.name == "ChangeCase")
                        {
                            if (WeddingManager.Instance.IsEditThingMode || WeddingManager.Instance.IsHallLayoutMode)
                            {
                                list4[i].DisableButtonEvent();
                            }
                            else
                            {
                                list4[i].OpenButtonEvent();
                            }
                        }
                    }
                    break;
                // ClientShortCut is enabled only while `FindUIObject.isShowCaseHallCloseBut` is
                // true.
                case "Help":
                    List<DropItem> list5 = TopFuctionPanelManage.dicAllMenuItem[Name];
                    for (int j = 0; j < list5.Count; j++)
                    {
                        if (list5[j].gameObject.name == "ClientShortCut")
                        {
                            if (FindUIObject.isShowCaseHallCloseBut)
                            {
                                list5[j].OpenButtonEvent();
                            }
                            else
                            {
                                list5[j].DisableButtonEvent();
                            }
                        }
                    }
                    break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// A new `ColorBlock` starts with zeroed fields, so every field is set here before the whole
    /// block is assigned back to `colors`. Highlighted and pressed both use the cached color.
    /// </summary>
    public void ShowHeightColor()
    {
        ColorBlock block = new ColorBlock();
        block.normalColor = colors.normalColor;
        block.highlightedColor = heightColor;
        block.pressedColor = heightColor;
        block.disabledColor = colors.normalColor;
        block.colorMultiplier = 1;
        block.fadeDuration = 0.1f;
        colors = block;
    }

    /// <summary>
    /// Highlighted is set to the normal color, so hovering shows no visible change, while pressing
    /// still shows the cached color.
    /// </summary>
    public void HideHeightColor()
    {
        ColorBlock block = new ColorBlock();
        block.normalColor = colors.normalColor;
        block.highlightedColor = colors.normalColor;
        block.pressedColor = heightColor;
        block.disabledColor = colors.normalColor;
        block.colorMultiplier = 1;
        block.fadeDuration = 0.1f;
        colors = block;
    }
}
