/*
 * Binds one color swatch row to a HaloMaterial property whose key is this GameObject's name.
 * SetShowValue resolves the child components, stores the material and shows the starting color;
 * until it runs, isListen is false and Update does nothing. Each frame, Update sends the swatch
 * color to the material while the swatch is the drag color panel's target or while the drag handle
 * reports dragging. It then polls the mouse for the copy/paste context menu. The copied color is
 * kept in FindUIObject, so a color copied from one row can be pasted into any other.
 */
using UnityEngine;
using UnityEngine.UI;

// 显示颜色类型
public class UIColor : MonoBehaviour
{

    private UIColorComponent iColorComponent;
    private Text nameText;
    private HaloMaterial currMaterialStruct;
    private Toggle openToggle;
    private RectTransform node;
    /// <summary>
    /// Gates writes from the toggle and from Update. SetShowValue and ShowOpenToggle set it false
    /// while they change widgets in code, so the listener callbacks those changes fire are ignored.
    /// </summary>
    private bool isListen;
    private DragChangeValue dragChange;
    /// <summary>
    /// Holds iColorComponent only after a right press that began inside this swatch. The right
    /// release compares against it, so the menu opens only when both the press and the release
    /// belong to this row.
    /// </summary>
    private UIColorComponent preColorComponent;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isListen && iColorComponent != null)
        {

            if (iColorComponent.dragColorPanel != null && iColorComponent.dragColorPanel.objColor != null && iColorComponent.dragColorPanel.objColor.transform == iColorComponent.transform)
            {
                currMaterialStruct.SetProperty(this.gameObject.name, iColorComponent.GetShowColor());
            }
            if (dragChange.IsDrag() && currMaterialStruct != null)
            {
                currMaterialStruct.SetProperty(this.gameObject.name, iColorComponent.GetShowColor());
            }
            OnRightPointerClick();

        }

    }
    private void InitData()
    {
        // Paths are relative to this GameObject. If a child is missing, Find returns null and the
        // GetComponent call on it throws.
        node = transform.Find("Node").GetComponent<RectTransform>();
        dragChange = transform.Find("Node/dragImage").GetComponent<DragChangeValue>();
        iColorComponent = transform.Find("Node/ShowColor/Color").GetComponent<UIColorComponent>();
        nameText = transform.Find("Node/Name").GetComponent<Text>();
        openToggle = transform.Find("Open").GetComponent<Toggle>();
        preColorComponent = null;
    }
    /// <summary>
    /// 用于显示颜色类型的面板
    /// </summary>
    /// <param name="materialStuct"></param>
    /// <param name="name"></param>
    /// <param name="color"></param>
    public void SetShowValue(HaloMaterial materialStuct, string name, Color color)
    {
        isListen = false;
        InitData();
        openToggle.onValueChanged.AddListener(OnOpenToggleChange);
        currMaterialStruct = materialStuct;
        nameText.text = name;
        iColorComponent.SetShowColor(color);
        isListen = true;
    }
    private void OnDestroy()
    {
        openToggle.onValueChanged.RemoveListener(OnOpenToggleChange);
    }
    /// <summary>
    /// 隐藏开关按钮
    /// </summary>
    public void HideOpenToggle()
    {
        openToggle.gameObject.SetActive(false);
        // With a zero left offset, the node fills the part of the row where the toggle was.
        node.offsetMin = new Vector2(0, 0);
    }
    /// <summary>
    /// 显示开关按钮
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="type"></param>
    public void ShowOpenToggle(bool isOpen, ShaderPropertyOpen type)
    {
        isListen = false;
        openToggle.gameObject.SetActive(true);
        openToggle.isOn = isOpen;
        // Only Normal properties keep a clickable toggle; for any other type it shows the state
        // without accepting clicks.
        if (type != ShaderPropertyOpen.Normal)
        {
            openToggle.interactable = false;
        }
        float width = openToggle.GetComponent<RectTransform>().rect.width;
        // Moves the node's left edge right by the toggle's width so the two don't overlap; a
        // 24-wide toggle gives offsetMin (24, 0).
        node.offsetMin = new Vector2(width, 0);
        isListen = true;
    }

    /// <summary>
    /// 开关值改变
    /// </summary>
    /// <param name="value"></param>
    public void OnOpenToggleChange(bool value)
    {
        if (isListen)
        {
            // The toggle state goes to the material under the same name-based key that the color
            // uses.
            currMaterialStruct.SetPropertyOpen(this.gameObject.name, value);
        }
    }

    public void OnRightPointerClick()
    {
        if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(0))
        {
            RectTransform rect = iColorComponent.GetComponent<RectTransform>();
            // A left or right press outside the swatch and outside the context menu closes the
            // menu.
            if (!RectTransformUtility.RectangleContainsScreenPoint(rect, Input.mousePosition))
            {
                if (!RectTransformUtility.RectangleContainsScreenPoint(FindUIObject.mouseRightMenu.GetRectTrans(), Input.mousePosition))
                {
                    FindUIObject.mouseRightMenu.HideMenuPanel();
                }

            }
            else
            {
                if (Input.GetMouseButtonDown(1))
                {
                    // Only a right press marks the swatch; a left press inside leaves the mark
                    // unchanged.
                    preColorComponent = iColorComponent;
                }
            }
        }
        if (Input.GetMouseButtonUp(1))
        {
            if (preColorComponent == iColorComponent)
            {
                // Besides re-resolving children, InitData resets preColorComponent to null, so the
                // menu opens once per press-and-release pair.
                InitData();
                FindUIObject.mouseRightMenu.ShowMenuPanel(CopyColor, "复制", PasetColor, "粘贴");
                // Passes copyColorState, which tells the menu whether any color has been copied
                // yet.
                if (FindUIObject.copyColorState)
                {
                    FindUIObject.mouseRightMenu.OpenAndDisableButton(true);
                }
                else
                {
                    FindUIObject.mouseRightMenu.OpenAndDisableButton(false);
                }
            }
        }
    }
    private void CopyColor()
    {
        FindUIObject.copyColor = iColorComponent.GetShowColor();
        FindUIObject.copyColorState = true;
        FindUIObject.mouseRightMenu.HideMenuPanel();
    }
    private void PasetColor()
    {
        iColorComponent.SetShowColor(FindUIObject.copyColor);
        // The swatch is updated even when no material is bound; only the material write needs
        // currMaterialStruct.
        if (currMaterialStruct != null)
        {
            currMaterialStruct.SetProperty(this.gameObject.name, iColorComponent.GetShowColor());
        }
        FindUIObject.mouseRightMenu.HideMenuPanel();
    }
}
