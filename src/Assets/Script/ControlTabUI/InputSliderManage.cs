/*
 * Drives a transform-editing side panel for objects picked through SelectThing. InitData resolves
 * the UI hierarchy once. ShowUIWithTransform then takes the first selected Transform as
 * currentTrans and fills either the left property tab or the right material tab. Edits arrive
 * through AssignTranformValue or the rotate and mirror buttons and pass through the property
 * setters, which store the value, write it to currentTrans and raise onChangeTranform. Positions
 * are shown in hundredths of a local unit. Length, Height and Width are kept in step with the X, Y
 * and Z scale through the static currentBounds, which is measured when a plain object is shown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InputSliderManage : MonoBehaviour
{
    /// <summary>
    /// Raised with currentTrans after every accepted edit and after SetTransformInfo reloads the
    /// fields, so listeners can re-read the values.
    /// </summary>
    public ChangeTranformEvent onChangeTranform = new ChangeTranformEvent();
    /// <summary>
    /// Classification produced by CheckThingBlendType; it picks which property panel the left tab
    /// shows and whether the material tab may open.
    /// </summary>
    public enum ThingBlendType
    {
        OnlyPointLight,
        OnlySpotLight,
        OnlyBeamLight,
        OnlyBeamLightGroup,
        Blend,
        OnlyThingObj
    }
    /// <summary>
    /// ShowUIWithTransform declares a local of the same name, which shadows this field inside that
    /// method.
    /// </summary>
    [HideInInspector]
    public ThingBlendType thingBlendType = ThingBlendType.OnlyThingObj;

    /// <summary>
    /// The object being edited: the first entry of SelectThing's current selection, or null once
    /// the selection is empty or HideInputObjectInfoPanel has run.
    /// </summary>
    private Transform currentTrans;
    /// <summary>
    /// Unscaled, unrotated size of the current plain object. It is static, so every instance shares
    /// it. It is only written in the OnlyThingObj branch of CheckLightThingObjAndThingObj, and the
    /// scale/size conversions use whatever value it last held.
    /// </summary>
    public static Bounds currentBounds;

    #region 操作按钮数据值对应列表

    /// <summary>
    /// X轴方向的位置信息
    /// </summary>
    private float m_Xpos;
    /// <summary>
    /// Y轴方向的位置信息
    /// </summary>
    private float m_Ypos;
    /// <summary>
    /// Z轴方向的位置信息
    /// </summary>
    private float m_Zpos;
    /// <summary>
    /// X轴方向的比例缩放信息
    /// </summary>
    private float m_XScale;
    /// <summary>
    /// Y轴方向的比例缩放信息
    /// </summary>
    private float m_YScale;
    /// <summary>
    /// Z轴方向的比例缩放信息
    /// </summary>
    private float m_ZScale;
    /// <summary>
    /// X轴方向的旋转角度信息
    /// </summary>
    private float m_XAngle;
    /// <summary>
    /// Y轴方向的旋转角度信息
    /// </summary>
    private float m_YAngle;
    /// <summary>
    /// Z轴方向的旋转角度信息
    /// </summary>
    private float m_ZAngle;
    /// <summary>
    /// 长度信息
    /// </summary>
    private float m_Length;
    /// <summary>
    /// 宽度信息
    /// </summary>
    private float m_Width;
    /// <summary>
    /// 高度信息
    /// </summary>
    private float m_Height;

    #endregion

    #region 操作按钮属性

    /// <summary>
    /// X position in hundredths of a local unit. A value of 150 places currentTrans at
    /// localPosition.x 1.5. Assigning an equal value returns early, so no transform write and no
    /// event happen.
    /// </summary>
    public float Xpos
    {
        get
        {
            return m_Xpos;
        }

        set
        {
            // Exact float comparison; repeating the current value skips PositionChange and
            // SendEvent entirely.
            if (m_Xpos == value)
            {
                return;
            }
            m_Xpos = value;
            // Transform is updated before the event fires, so listeners read the new position.
            PositionChange();
            SendEvent();
        }
    }
    public float Ypos
    {
        get
        {
            return m_Ypos;
        }

        set
        {
            if (m_Ypos == value)
            {
                return;
            }
            m_Ypos = value;
            PositionChange();
            SendEvent();
        }
    }
    public float Zpos
    {
        get
        {
            return m_Zpos;
        }

        set
        {
            if (m_Zpos == value)
            {
                return;
            }
            m_Zpos = value;
            PositionChange();
            SendEvent();
        }
    }

    /// <summary>
    /// Local scale factor on X. Setting it also recomputes Length, Height and Width from
    /// currentBounds.
    /// </summary>
    public float XScale
    {
        get
        {
            return m_XScale;
        }

        set
        {
            if (m_XScale == value)
            {
                return;
            }
            m_XScale = value;
            ScaleChange();
            SendEvent();
        }
    }
    public float YScale
    {
        get
        {
            return m_YScale;
        }

        set
        {
            if (m_YScale == value)
            {
                return;
            }
            m_YScale = value;
            ScaleChange();
            SendEvent();
        }
    }
    public float ZScale
    {
        get
        {
            return m_ZScale;
        }

        set
        {
            if (m_ZScale == value)
            {
                return;
            }
            m_ZScale = value;
            ScaleChange();
            SendEvent();
        }
    }

    /// <summary>
    /// World Euler angle in degrees. The value is not wrapped, so repeated rotate clicks can push
    /// it past 360, and Unity accepts that when the angle is applied.
    /// </summary>
    public float XAngle
    {
        get
        {
            return m_XAngle;
        }

        set
        {
            if (m_XAngle == value)
            {
                return;
            }
            m_XAngle = value;
            RotateChange();
            SendEvent();
        }
    }
    public float YAngle
    {
        get
        {
            return m_YAngle;
        }
        set
        {
            if (m_YAngle == value)
            {
                return;
            }
            m_YAngle = value;
            RotateChange();
            SendEvent();
        }
    }
    public float ZAngle
    {
        get
        {
            return m_ZAngle;
        }

        set
        {
            if (m_ZAngle == value)
            {
                return;
            }
            m_ZAngle = value;
            RotateChange();
            SendEvent();
        }
    }

    /// <summary>
    /// Size along X in hundredths of a unit, including scale. Setting it rewrites all three scale
    /// factors from the three size fields through BoundsChange.
    /// </summary>
    public float Length
    {
        get
        {
            return m_Length;
        }

        set
        {
            if (m_Length == value)
            {
                return;
            }
            m_Length = value;
            BoundsChange();
            SendEvent();
        }
    }
    /// <summary>
    /// Size along Z; Width pairs with ZScale and currentBounds.size.z.
    /// </summary>
    public float Width
    {
        get
        {
            return m_Width;
        }

        set
        {
            if (m_Width == value)
            {
                return;
            }
            m_Width = value;
            BoundsChange();
            SendEvent();
        }
    }
    /// <summary>
    /// Size along Y; Height pairs with YScale and currentBounds.size.y.
    /// </summary>
    public float Height
    {
        get
        {
            return m_Height;
        }

        set
        {
            if (m_Height == value)
            {
                return;
            }
            m_Height = value;
            BoundsChange();
            SendEvent();
        }
    }
    #endregion

    #region 属性对操作行为的影响
    private void SendEvent()
    {
        onChangeTranform.Invoke(currentTrans);
    }

    /// <summary>
    /// Converts scale to displayed size and applies it. Example: XScale 2 with currentBounds.size.x
    /// 0.5 gives Length = 2 × 0.5 × 100 = 100. All three sizes are recomputed, not only the changed
    /// axis.
    /// </summary>
    private void ScaleChange()
    {
        m_Length = m_XScale * currentBounds.size.x * 100.0f;
        m_Height = m_YScale * currentBounds.size.y * 100.0f;
        m_Width = m_ZScale * currentBounds.size.z * 100.0f;

        // The scale is applied as localScale, so it is relative to the parent, while currentBounds
        // was measured in world units.
        currentTrans.localScale = new Vector3(m_XScale, m_YScale, m_ZScale);
    }

    /// <summary>
    /// Inverse of SetTransformInfo's angle read: all three stored angles are written back as world
    /// eulerAngles together.
    /// </summary>
    private void RotateChange()
    {
        currentTrans.eulerAngles = new Vector3(m_XAngle, m_YAngle, m_ZAngle);
        // For a beam light, the HandlerYAngle slider is refreshed so it reflects the new rotation.
        var beamLight = currentTrans.GetComponent<BeamLightManage>();
        if (beamLight)
        {
            SetBeamLightHandlerYAngle();
        }
    }

    /// <summary>
    /// Inverse of ScaleChange. Example: Length 100 with currentBounds.size.x 0.5 gives XScale = 100
    /// / 0.5 × 0.01 = 2. Every axis is recomputed from its stored size, so the other two scales are
    /// reset to match their sizes.
    /// </summary>
    private void BoundsChange()
    {
        m_XScale = m_Length / currentBounds.size.x * 0.01f;
        m_YScale = m_Height / currentBounds.size.y * 0.01f;
        m_ZScale = m_Width / currentBounds.size.z * 0.01f;

        currentTrans.localScale = new Vector3(m_XScale, m_YScale, m_ZScale);
    }

    /// <summary>
    /// Divides by 100 to turn display units back into local units. It then moves the shared axis
    /// gizmo to the object's resulting world position so the gizmo follows the edit.
    /// </summary>
    private void PositionChange()
    {
        currentTrans.localPosition = new Vector3(m_Xpos * 0.01f, m_Ypos * 0.01f, m_Zpos * 0.01f);
        FindUIObject.axisTrans.position = currentTrans.position;
    }
    #endregion

    #region 各属性数值配置和赋值
    /// <summary>
    /// Entry point for edits from the input fields. The primary object goes through the property
    /// (transform write, gizmo move, event). Every other selected Transform gets the raw value
    /// written directly, without events.
    /// </summary>
    public void AssignTranformValue(TransformTypeValue typeValue, float value)
    {
        switch (typeValue)
        {
            case TransformTypeValue.X:
                // If value equals the stored Xpos, the setter returns early, but the loop below
                // still pushes the value to the other selected objects.
                Xpos = value;
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Transform tr = SelectThing.GetCurrSelectList()[i];
                    if (tr != currentTrans)
                    {
                        // The same ÷100 conversion as PositionChange, applied on one axis only;
                        // the other axes of each object keep their own values.
                        tr.localPosition = new Vector3(value * 0.01f, tr.localPosition.y, tr.localPosition.z);
                    }
                }
                break;
            case TransformTypeValue.Y:
                Ypos = value;
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Transform tr = SelectThing.GetCurrSelectList()[i];
                    if (tr != currentTrans)
                    {
                        tr.localPosition = new Vector3(tr.localPosition.x, value * 0.01f, tr.localPosition.z);
                    }
                }
                break;
            case TransformTypeValue.Z:
                Zpos = value;
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Transform tr = SelectThing.GetCurrSelectList()[i];
                    if (tr != currentTrans)
                    {
                        tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y, value * 0.01f);
                    }
                }
                break;
            // Size edits apply only to currentTrans, because the size-to-scale conversion depends
            // on its own measured bounds.
            case TransformTypeValue.Length:
                Length = value;
                break;
            case TransformTypeValue.Width:
                Width = value;
                break;
            case TransformTypeValue.height:
                Height = value;
                break;
            case TransformTypeValue.XScale:
                XScale = value;
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Transform tr = SelectThing.GetCurrSelectList()[i];
                    if (tr != currentTrans)
                    {
                        // Other objects receive the scale factor itself, not a size, so they keep
                        // their proportions relative to their own geometry.
                        tr.localScale = new Vector3(value, tr.localScale.y, tr.localScale.z);
                    }
                }
                break;
            case TransformTypeValue.YScale:
                YScale = value;
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Transform tr = SelectThing.GetCurrSelectList()[i];
                    if (tr != currentTrans)
                    {
                        tr.localScale = new Vector3(tr.localScale.x, value, tr.localScale.z);
                    }
                }
                break;
            case TransformTypeValue.ZScale:
                ZScale = value;
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Transform tr = SelectThing.GetCurrSelectList()[i];
                    if (tr != currentTrans)
                    {
                        tr.localScale = new Vector3(tr.localScale.x, tr.localScale.y, value);
                    }
                }
                break;
            case TransformTypeValue.XAngle:
                XAngle = value;
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Transform tr = SelectThing.GetCurrSelectList()[i];
                    if (tr != currentTrans)
                    {
                        // Reads the other object's current eulerAngles for the untouched axes, so
                        // only the edited axis changes.
                        tr.eulerAngles = new Vector3(value, tr.eulerAngles.y, tr.eulerAngles.z);
                    }
                }
                break;
            case TransformTypeValue.YAngle:
                YAngle = value;
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Transform tr = SelectThing.GetCurrSelectList()[i];
                    if (tr != currentTrans)
                    {
                        tr.eulerAngles = new Vector3(tr.eulerAngles.x, value, tr.eulerAngles.z);
                    }
                }
                break;
            case TransformTypeValue.ZAngle:
                ZAngle = value;
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Transform tr = SelectThing.GetCurrSelectList()[i];
                    if (tr != currentTrans)
                    {
                        tr.eulerAngles = new Vector3(tr.eulerAngles.x, tr.eulerAngles.y, value);
                    }
                }
                break;
        }
    }
    #endregion

    #region 新界面MD
    /// <summary>
    /// Rows of the left tab's info area. The TransShow and Transform rect heights feed the content
    /// height sums.
    /// </summary>
    private RectTransform transShowRect;
    private RectTransform transInfoRect;
    private RectTransform originalClassifyRect;
    #endregion
    private RectTransform leftContentRect;
    private Toggle leftToggle;
    private Toggle rightToggle;
    /// <summary>
    /// Captured from the left label before it is recoloured, so the other colour can be restored
    /// later.
    /// </summary>
    private Color normalColor; //字体默认颜色
    /// <summary>
    /// RGB (254, 62, 98) scaled into Unity's 0–1 range.
    /// </summary>
    private Color heightColor = new Color(254.0f / 255, 62.0f / 255, 98.0f / 255); //字体高亮颜色

    private GameObject showLeftContentObj;
    private GameObject setInputInfoObj; //显示选中对象的信息
    private GameObject showRightContentObj;
    private GameObject rightContentobj;
    private GameObject materialShaderPanel;

    private ShowObjectLayer ThingLayer;
    private ShowDecorateLayer decorateLayer;
    private UIToggle emissToggle;
    private UIToggle showHideToggle;
    private Text currSourceNameText;
    private Text originalThingNameText;
    /// <summary>
    /// Vertical gap in UI units added after each visible row when rows are stacked in
    /// SetTransformInfoNotTRS.
    /// </summary>
    private float spaceHeight = 10;

    private RectTransform propertyNodeRect; // 选中对象信息的父物体
    private RectTransform sampThingRect; 
    private RectTransform pointLightRect;  
    private RectTransform spotLightRect;
    private RectTransform beamLightRect; 
    private Text pointShowText;
    private Text spotShowText;
    private Text beamLightText;
    private RectTransform groupBeamLightRect;
    private Text groupBeamLightText;

    /// <summary>
    /// Must run before any other method here: it resolves every panel by hierarchy path and leaves
    /// the info area and all light panels hidden until a selection is shown.
    /// </summary>
    public void InitData()
    {
        showLeftContentObj = transform.Find("ShowLeftContent").gameObject;
        leftContentRect = showLeftContentObj.transform.Find("Viewport/Content").GetComponent<RectTransform>();
        showLeftContentObj.SetActive(true);

        leftToggle = transform.Find("ToggleGroup/LeftListToggle").GetComponent<Toggle>();
        normalColor = leftToggle.transform.Find("Label").GetComponent<Text>().color;
        // Listeners are attached before isOn is set. Unity's Toggle raises onValueChanged when
        // isOn changes, so these assignments can run OnLeftToggle or OnRightToggle.
        leftToggle.onValueChanged.AddListener(OnLeftToggle);
        leftToggle.isOn = true;
        // Applied explicitly, because the callback does not run if the toggle was already on.
        leftToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;

        rightToggle = transform.Find("ToggleGroup/RightListToggle").GetComponent<Toggle>();
        rightToggle.onValueChanged.AddListener(OnRightToggle);
        rightToggle.isOn = false;

        setInputInfoObj = transform.Find("ShowLeftContent/Viewport/Content/SetInfoText").gameObject;

        transShowRect = setInputInfoObj.transform.Find("TransShow").GetComponent<RectTransform>();
        transInfoRect = setInputInfoObj.transform.Find("Transform").GetComponent<RectTransform>();
        ThingLayer = transInfoRect.Find("ThingLaye").GetComponent<ShowObjectLayer>();
        decorateLayer = transInfoRect.Find("ThingDecLaye").GetComponent<ShowDecorateLayer>();
        originalClassifyRect = transInfoRect.Find("OriginalClassify").GetComponent<RectTransform>();
        currSourceNameText = originalClassifyRect.Find("SourceName/ClassifyName").GetComponent<Text>();
        originalThingNameText = originalClassifyRect.Find("OriginalName/ThingName").GetComponent<Text>();
        currSourceNameText.text = string.Empty;
        originalThingNameText.text = string.Empty;
        showHideToggle = transInfoRect.Find("ShowHide").GetComponent<UIToggle>();
        showHideToggle.InitData();
        emissToggle = transInfoRect.Find("Bright").GetComponent<UIToggle>();
        emissToggle.InitData();

        propertyNodeRect = setInputInfoObj.transform.Find("PropertyNode").GetComponent<RectTransform>();
        sampThingRect = propertyNodeRect.transform.Find("SampleThing").GetComponent<RectTransform>();
        pointLightRect = propertyNodeRect.transform.Find("PointLight").GetComponent<RectTransform>();
        pointShowText = pointLightRect.transform.Find("PropertyShow").GetComponent<Text>();
        spotLightRect = propertyNodeRect.transform.Find("SpotLight").GetComponent<RectTransform>();
        spotShowText = spotLightRect.transform.Find("PropertyShow").GetComponent<Text>();
        beamLightRect = propertyNodeRect.transform.Find("BeamLight").GetComponent<RectTransform>();
        beamLightText = beamLightRect.transform.Find("PropertyShow").GetComponent<Text>();
        groupBeamLightRect = propertyNodeRect.transform.Find("BeamLightGroup").GetComponent<RectTransform>();
        groupBeamLightText = groupBeamLightRect.transform.Find("PropertyShow").GetComponent<Text>();

        // Each property panel's child widgets are initialised once here. They are later refilled
        // per object by the matching Set...PropertyValue method.
        InitLightData(pointLightRect);
        InitLightData(spotLightRect);
        InitBeamLightData(beamLightRect);
        InitGroupBeamLightData(groupBeamLightRect);

        pointLightRect.gameObject.SetActive(false);
        spotLightRect.gameObject.SetActive(false);
        setInputInfoObj.SetActive(false);
        beamLightRect.gameObject.SetActive(false);
        groupBeamLightRect.gameObject.SetActive(false);

        showRightContentObj = transform.Find("ShowRightContent").gameObject;
        rightContentobj = showRightContentObj.transform.Find("Viewport/Content").gameObject;
        materialShaderPanel = rightContentobj.transform.Find("MaterialShaderPanel").gameObject;

        showRightContentObj.SetActive(false);
    }

    /// <summary>
    /// Relies on InitData having assigned both toggles.
    /// </summary>
    private void OnDestroy()
    {
        leftToggle.onValueChanged.RemoveListener(OnLeftToggle);
        rightToggle.onValueChanged.RemoveListener(OnRightToggle);
    }

    /// <summary>
    /// Each child is tested against the widget types in order, and only the first matching type is
    /// initialised.
    /// </summary>
    private void InitLightData(RectTransform rectTran)
    {
        for (int i = 0; i < rectTran.childCount; i++)
        {
            if (rectTran.GetChild(i).GetComponent<UILightRange>())
            {
                var lightRange = rectTran.GetChild(i).GetComponent<UILightRange>();
                lightRange.InitData();
            }
            else if (rectTran.GetChild(i).GetComponent<UILightEnable>())
            {
                var lightEnable = rectTran.GetChild(i).GetComponent<UILightEnable>();
                lightEnable.InitData();
            }
            else if (rectTran.GetChild(i).GetComponent<UILightColor>())
            {
                var lightColor = rectTran.GetChild(i).GetComponent<UILightColor>();
                lightColor.InitData();
            }
            else if (rectTran.GetChild(i).GetComponent<UILightCullingMask>())
            {
                var cullingMask = rectTran.GetChild(i).GetComponent<UILightCullingMask>();
                cullingMask.InitData();
            }
        }
    }

    private void InitBeamLightData(RectTransform rectTran)
    {
        for (int i = 0; i < rectTran.childCount; i++)
        {
            if (rectTran.GetChild(i).GetComponent<UIBeamLightRangle>())
            {
                var lightRange = rectTran.GetChild(i).GetComponent<UIBeamLightRangle>();
                lightRange.InitData();
            }
            else if (rectTran.GetChild(i).GetComponent<UIBeamLightSelectColor>())
            {
                var select = rectTran.GetChild(i).GetComponent<UIBeamLightSelectColor>();
                select.InitData();
            }
        }
    }

    private void InitGroupBeamLightData(RectTransform rectTran)
    {
        for (int i = 0; i < rectTran.childCount; i++)
        {
            if (rectTran.GetChild(i).GetComponent<UIBeamLightSelectColor>())
            {
                var select = rectTran.GetChild(i).GetComponent<UIBeamLightSelectColor>();
                select.InitData();
            }
        }
    }

    /// <summary>
    /// Refreshes the panel for the current selection. The left tab shows transform and light
    /// properties. The right tab shows materials only for exactly one selected plain object;
    /// otherwise the material panel is hidden.
    /// </summary>
    public void ShowUIWithTransform()
    {
        SetCurrentTransform();

        if (currentTrans != null)
        {
            if (leftToggle.isOn)
            {
                CheckLightThingObjAndThingObj();
            }
            else if (rightToggle.isOn)
            {
                ThingBlendType thingBlendType = CheckThingBlendType(currentTrans);
                // Groups, lights, beam lights and multi-selection all hide the material panel.
                if (thingBlendType == ThingBlendType.OnlyThingObj && SelectThing.GetCurrSelectList().Count == 1) // 仅可操作单个非组对象
                {
                    ShowMaterialShader(currentTrans);
                }
                else
                {
                    materialShaderPanel.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 设置当前操作的对象
    /// </summary>
    private void SetCurrentTransform()
    {
        // Hides the previous object's view object before the reference is replaced, so it is not
        // left visible.
        if (currentTrans)
        {
            HideModeView();
        }

        // Only the first selected Transform is edited directly; the rest are reached through
        // AssignTranformValue's loops.
        if (SelectThing.GetCurrSelectList().Count > 0)
        {
            currentTrans = SelectThing.GetCurrSelectList()[0];
        }
        else
        {
            HBLog.Debug("Select object is null object!");
            currentTrans = null;
            return;
        }
    }

    /// <summary>
    /// Loads the display fields from the transform through the backing fields, so no setter runs
    /// and the transform is not rewritten. Position is ×100, for example localPosition.x 1.5 → 150.
    /// Sizes are not touched here.
    /// </summary>
    private void SetTransformInfo(Transform trans)
    {
        m_Xpos = trans.localPosition.x * 100.0f;
        m_Ypos = trans.localPosition.y * 100.0f;
        m_Zpos = trans.localPosition.z * 100.0f;

        m_XScale = trans.localScale.x;
        m_YScale = trans.localScale.y;
        m_ZScale = trans.localScale.z;

        m_XAngle = trans.eulerAngles.x;
        m_YAngle = trans.eulerAngles.y;
        m_ZAngle = trans.eulerAngles.z;

        SendEvent();
    }

    /// <summary>
    /// Builds the left tab for currentTrans: show the info area, load transform fields, fill the
    /// non-transform rows, then pick the property panel by blend type. SetTransformInfoNotTRS must
    /// run before SetLeftContentHeight because it sets transInfoRect's height.
    /// </summary>
    private void CheckLightThingObjAndThingObj()
    {
        if (currentTrans == null)
        {
            HBLog.Error("Select object is null object!");
            return;
        }

        setInputInfoObj.SetActive(true);
        SetTransformInfo(currentTrans);

        // Assumes the selected object carries a SceneObjectRecordUIItem with a list item.
        SceneObjectRecordUIItem record = currentTrans.GetComponent<SceneObjectRecordUIItem>();
        ThingObject thingObject = record.objectListItem.GetThingObject();
        SetTransformInfoNotTRS(thingObject);
        switch (CheckThingBlendType(currentTrans))
        {
            case ThingBlendType.OnlyPointLight: // 点光源灯光
                SetPropertyShow(pointLightRect);
                SetLeftContentHeight(pointLightRect);
                SetLightPropertyValue(pointLightRect, thingObject);
                break;

            case ThingBlendType.OnlySpotLight: // 聚光灯
                SetPropertyShow(spotLightRect);
                SetLeftContentHeight(spotLightRect);
                SetLightPropertyValue(spotLightRect, thingObject);
                break;

            case ThingBlendType.OnlyBeamLight: // 单个摇头灯
                SetPropertyShow(beamLightRect);
                SetLeftContentHeight(beamLightRect);
                SetBeamLightPropertyValue(beamLightRect, thingObject);
                break;

            case ThingBlendType.OnlyBeamLightGroup: // 组摇头灯
                SetPropertyShow(groupBeamLightRect);
                SetLeftContentHeight(groupBeamLightRect);
                SetGroupBeamLightPropertyValue(groupBeamLightRect, thingObject);
                break;

            // Only plain objects get measured bounds and size values.
            case ThingBlendType.OnlyThingObj: // 仅对象
                SetPropertyShow(sampThingRect);
                SetLeftContentHeight(sampThingRect);
                // Rotation is zeroed temporarily so renderer bounds, which are world axis-aligned,
                // line up with the object's own axes, then restored below.
                Quaternion temp = currentTrans.rotation;
                currentTrans.rotation = Quaternion.identity;
                var renderers = currentTrans.GetComponentsInChildren<Renderer>();
                // Starting from the pivot with zero size means the pivot is always inside the
                // measured box, even if all renderers sit away from it.
                Bounds bounds = new Bounds(currentTrans.position, Vector3.zero);
                foreach (Renderer renderer in renderers)
                {
                    // Renderers whose names end in "_view" or "_shadow" are left out of the size.
                    if (renderer.name.EndsWith("_view") || renderer.name.EndsWith("_shadow"))
                    {
                        continue;
                    }
                    else
                    {
                        bounds.Encapsulate(renderer.bounds);
                    }
                }
                // Divides by localScale to store the unscaled size. Example: measured width 2 with
                // localScale.x 2 stores size.x 1, and Length below becomes 2 × 1 × 100 = 200.
                currentBounds.size = new Vector3(bounds.size.x / currentTrans.localScale.x, bounds.size.y / currentTrans.localScale.y, bounds.size.z / currentTrans.localScale.z);
                currentTrans.rotation = temp;
                m_Length = currentTrans.localScale.x * currentBounds.size.x * 100.0f;
                m_Height = currentTrans.localScale.y * currentBounds.size.y * 100.0f;
                m_Width = currentTrans.localScale.z * currentBounds.size.z * 100.0f;

                // Sent after sizes are filled, since SetTransformInfo's earlier event carried the
                // sizes from before this measurement.
                SendEvent();
                break;

            case ThingBlendType.Blend:
                propertyNodeRect.gameObject.SetActive(false);
                // No property panel is shown, so the scroll content covers only the two info rects
                // plus a fixed 36 margin.
                float addHeight = transShowRect.rect.height + transInfoRect.rect.height + 36.0f;
                leftContentRect.sizeDelta = new Vector2(0, addHeight);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Activates the property node and exactly one of the five panels matching rectTran, setting
    /// the title text for light panels. A rect that matches none leaves only the node activated.
    /// </summary>
    private void SetPropertyShow(RectTransform rectTran)
    {
        propertyNodeRect.gameObject.SetActive(true);

        if (rectTran == sampThingRect)
        {
            sampThingRect.gameObject.SetActive(true);
            pointLightRect.gameObject.SetActive(false);
            spotLightRect.gameObject.SetActive(false);
            beamLightRect.gameObject.SetActive(false);
            groupBeamLightRect.gameObject.SetActive(false);
        }
        else if (rectTran == pointLightRect)
        {
            pointShowText.text = "点光源设置";
            sampThingRect.gameObject.SetActive(false);
            pointLightRect.gameObject.SetActive(true);
            spotLightRect.gameObject.SetActive(false);
            beamLightRect.gameObject.SetActive(false);
            groupBeamLightRect.gameObject.SetActive(false);
        }
        else if (rectTran == spotLightRect)
        {
            spotShowText.text = "聚光等设置";
            sampThingRect.gameObject.SetActive(false);
            pointLightRect.gameObject.SetActive(false);
            spotLightRect.gameObject.SetActive(true);
            beamLightRect.gameObject.SetActive(false);
            groupBeamLightRect.gameObject.SetActive(false);
        }
        else if (rectTran == beamLightRect)
        {
            beamLightText.text = "摇头灯设置";
            sampThingRect.gameObject.SetActive(false);
            pointLightRect.gameObject.SetActive(false);
            spotLightRect.gameObject.SetActive(false);
            beamLightRect.gameObject.SetActive(true);
            groupBeamLightRect.gameObject.SetActive(false);
        }
        else if (rectTran == groupBeamLightRect)
        {
            groupBeamLightText.text = "摇头灯组设置";
            sampThingRect.gameObject.SetActive(false);
            pointLightRect.gameObject.SetActive(false);
            spotLightRect.gameObject.SetActive(false);
            beamLightRect.gameObject.SetActive(false);
            groupBeamLightRect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the non-transform rows (layer, original classification, show/hide, emissive), then
    /// restacks the visible rows and places the property node under them.
    /// </summary>
    private void SetTransformInfoNotTRS(ThingObject thingObject)
    {
        // Decorate areas use the decoration layer widget; every other area type uses the object
        // layer widget.
        if (WeddingManager.Instance.WorkingArea.AreaType == WeddingAreaType.Decorate)
        {
            ThingLayer.gameObject.SetActive(false);
            decorateLayer.gameObject.SetActive(true);
            decorateLayer.ShowThingLayer(thingObject);
        }
        else
        {
            ThingLayer.gameObject.SetActive(true);
            decorateLayer.gameObject.SetActive(false);

            ThingLayer.ShowThingLayer(thingObject);
        }
        ///控制“原始分类=rawCategory”显示逻辑
        if (MySettings.CanEditThing)
        {
            originalClassifyRect.gameObject.SetActive(true);
        }
        else
        {
            originalClassifyRect.gameObject.SetActive(false);
        }
        currSourceNameText.text = thingObject.GetCategoryName();
        originalThingNameText.text = thingObject.ThingRawName;

        bool canShowShowHide = false;
        // The show/hide toggle appears in simple edit mode, or otherwise only for objects with
        // HideLightOn.
        if (WeddingManager.Instance.IsEditThingMode && WeddingManager.Instance.IsEditThingSimple)
        {
            canShowShowHide = true;
        }
        else if (thingObject.HideLightOn)
        {
            canShowShowHide = true;
        }

        if (canShowShowHide)
        {
            showHideToggle.gameObject.SetActive(true);
            showHideToggle.ShowOpenState(thingObject);
        }
        else
        {
            showHideToggle.gameObject.SetActive(false);
        }

        bool canShowEmissToggle = false;
        // Same rule as the show/hide toggle, keyed on IsUseEmiss instead.
        if (WeddingManager.Instance.IsEditThingMode && WeddingManager.Instance.IsEditThingSimple)
        {
            canShowEmissToggle = true;
        }
        else if (thingObject.IsUseEmiss)
        {
            canShowEmissToggle = true;
        }

        if (canShowEmissToggle)
        {
            emissToggle.gameObject.SetActive(true);
            emissToggle.ShowOpenState(thingObject);
        }
        else
        {
            emissToggle.gameObject.SetActive(false);
        }

        float transHeight = 0;
        // Stacks active rows top-down, so hidden rows leave no gap. Example: visible rows of
        // height 30 and 40 sit at 0 and -40, and the total becomes 30+10+40+10 = 90.
        for (int i = 0; i < transInfoRect.childCount; i++)
        {
            RectTransform rectTran = transInfoRect.GetChild(i).GetComponent<RectTransform>();
            if (rectTran.gameObject.activeSelf)
            {
                rectTran.anchoredPosition = new Vector2(0, -transHeight);
                transHeight += rectTran.rect.height + spaceHeight;
            }
            else 
            {
                continue;
            }
        }
        transInfoRect.sizeDelta = new Vector2(0, transHeight);

        // Distance from the top to the bottom of the info rect, so the property node starts just
        // below it.
        float pointInfoHeight = Mathf.Abs(transInfoRect.anchoredPosition.y) + transInfoRect.rect.height;
        propertyNodeRect.anchoredPosition = new Vector2(0, -pointInfoHeight);

    }

    /// <summary>
    /// Gives the property node the chosen panel's height, then sizes the scroll content to all
    /// three blocks plus a fixed 36 margin.
    /// </summary>
    private void SetLeftContentHeight(RectTransform rectTrans)
    {
        propertyNodeRect.sizeDelta = new Vector2(0, rectTrans.rect.height);
        float addHeight = transShowRect.rect.height + transInfoRect.rect.height + propertyNodeRect.rect.height + 36.0f;
        leftContentRect.sizeDelta = new Vector2(0, addHeight);
    }

    /// <summary>
    /// Per child, only the first matching widget type is refreshed with the object's light values,
    /// mirroring InitLightData's order.
    /// </summary>
    private void SetLightPropertyValue(RectTransform rectTran, ThingObject thingObject)
    {
        for (int i = 0; i < rectTran.childCount; i++)
        {
            if (rectTran.GetChild(i).GetComponent<UILightRange>())
            {
                var lightRange = rectTran.GetChild(i).GetComponent<UILightRange>();
                lightRange.ShowLightValue(thingObject);
            }
            else if (rectTran.GetChild(i).GetComponent<UILightEnable>())
            {
                var lightEnable = rectTran.GetChild(i).GetComponent<UILightEnable>();
                lightEnable.ShowOpenLight(thingObject);
            }
            else if (rectTran.GetChild(i).GetComponent<UILightColor>())
            {
                var lightColor = rectTran.GetChild(i).GetComponent<UILightColor>();
                lightColor.ShowLightColor(thingObject);
            }
            else if (rectTran.GetChild(i).GetComponent<UILightCullingMask>())
            {
                var cullingMask = rectTran.GetChild(i).GetComponent<UILightCullingMask>();
                cullingMask.ShowCullingMask(thingObject);
            }
        }
    }

    private void SetBeamLightPropertyValue(RectTransform rectTran, ThingObject thingObject)
    {
        for (int i = 0; i < rectTran.childCount; i++)
        {
            if (rectTran.GetChild(i).GetComponent<UIBeamLightRangle>())
            {
                var lightRange = rectTran.GetChild(i).GetComponent<UIBeamLightRangle>();
                lightRange.ShowLightValue(thingObject);
            }
            else if (rectTran.GetChild(i).GetComponent<UIBeamLightSelectColor>())
            {
                var select = rectTran.GetChild(i).GetComponent<UIBeamLightSelectColor>();
                select.ShowSelectColorPanle(thingObject);
            }
        }
    }

    /// <summary>
    /// Group beam lights expose only the colour selector, so other widget types are ignored.
    /// </summary>
    private void SetGroupBeamLightPropertyValue(RectTransform rectTran, ThingObject thingObject)
    {
        for (int i = 0; i < rectTran.childCount; i++)
        {
            if (rectTran.GetChild(i).GetComponent<UIBeamLightSelectColor>())
            {
                var select = rectTran.GetChild(i).GetComponent<UIBeamLightSelectColor>();
                select.ShowSelectColorPanle(thingObject);
            }
        }
    }

    /// <summary>
    /// Called after each rotation of a beam light. It refreshes only range widgets whose type is
    /// HandlerYAngle, and only when the record and its ThingObject are present.
    /// </summary>
    private void SetBeamLightHandlerYAngle()
    {
        if (beamLightRect != null && currentTrans != null)
        {
            for (int i = 0; i < beamLightRect.childCount; i++)
            {
                if (beamLightRect.GetChild(i).GetComponent<UIBeamLightRangle>())
                {
                    SceneObjectRecordUIItem record = currentTrans.GetComponent<SceneObjectRecordUIItem>();
                    if (record != null && record.objectListItem != null && record.objectListItem.GetThingObject())
                    {
                        var lightRange = beamLightRect.GetChild(i).GetComponent<UIBeamLightRangle>();
                        if (lightRange && lightRange.beamLightRangType == UIBeamLightRangle.BeamLightRangType.HandlerYAngle)
                        {
                            lightRange.ShowLightValue(record.objectListItem.GetThingObject());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Order matters. Normal or thing groups are Blend first. Lights map to point or spot, and any
    /// other light type falls through to Blend at the end. Among non-lights, a beam light group is
    /// tested before a single beam light. Area objects are Blend and everything else is a plain
    /// object.
    /// </summary>
    private ThingBlendType CheckThingBlendType(Transform trans)
    {
        SceneObjectRecordUIItem record = trans.GetComponent<SceneObjectRecordUIItem>();
        ThingObject thingObject = record.objectListItem.GetThingObject();

        if(thingObject.IsNormalGroup || thingObject.IsThingGroup)
        {
            return ThingBlendType.Blend;
        }
        else if (thingObject.IsLight)
        {
            if (thingObject.thingLight.type == LightType.Point)
            {
                return ThingBlendType.OnlyPointLight;
            }
            else if (thingObject.thingLight.type == LightType.Spot)
            {
                return ThingBlendType.OnlySpotLight;
            }
        }
        else
        {
            if (thingObject.IsBeamLightGroup)
            {
                return ThingBlendType.OnlyBeamLightGroup;
            }
            else if (thingObject.IsBeamLight)
            {
                return ThingBlendType.OnlyBeamLight;
            }
            else if (thingObject.ObjectType != ThingObjectType.Area)
            {
                return ThingBlendType.OnlyThingObj;
            }
            else
            {
                return ThingBlendType.Blend;
            }
        }

        return ThingBlendType.Blend;
    }

    /// <summary>
    /// Both branches show the left content and hide the right. The value only decides whether to
    /// refresh and which label colour to use. Turning off hides the info area.
    /// </summary>
    public void OnLeftToggle(bool value)
    {
        showLeftContentObj.SetActive(true);
        showRightContentObj.SetActive(false);

        if (value)
        {
            if (currentTrans != null)
            {
                ShowUIWithTransform();
            }

            leftToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;
        }
        else
        {
            if (setInputInfoObj.activeSelf)
            {
                setInputInfoObj.SetActive(false);
            }

            leftToggle.transform.Find("Label").GetComponent<Text>().color = normalColor;
        }
    }

    /// <summary>
    /// Mirror of OnLeftToggle for the material tab. Turning it on with no current object, or
    /// turning it off, hides the material panel.
    /// </summary>
    public void OnRightToggle(bool value)
    {
        showRightContentObj.SetActive(true);
        showLeftContentObj.SetActive(false);

        if (value)
        {
            if (currentTrans != null)
            {
                ShowUIWithTransform();
            }
            else
            {
                materialShaderPanel.SetActive(false);
            }
            rightToggle.transform.Find("Label").GetComponent<Text>().color = heightColor;
        }
        else
        {
            materialShaderPanel.SetActive(false);

            rightToggle.transform.Find("Label").GetComponent<Text>().color = normalColor;
        }
    }

    #region 材质显示部分
    /// <summary>
    /// The preview mode is chosen before the material lookup runs: Major only in simple edit-thing
    /// mode, Ordinary otherwise.
    /// </summary>
    private void ShowMaterialShader(Transform trans)
    {
        if (rightToggle.isOn)
        {
            if (trans != null)
            {
                materialShaderPanel.SetActive(true);

                if (WeddingManager.Instance.IsEditThingMode)
                {
                    if (WeddingManager.Instance.IsEditThingSimple)
                    {
                        ShowMaterialPreview.Instance.useType = UseType.Major; 
                    }
                    else
                    {
                        ShowMaterialPreview.Instance.useType = UseType.Ordinary;
                    }
                }
                else
                {
                    ShowMaterialPreview.Instance.useType = UseType.Ordinary;
                }
                ShowMaterialPreview.Instance.GetCurrentSelectObjMaterial(trans);
            }
            else
            {
                materialShaderPanel.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Goes through the YAngle setter, so the rotation, beam light refresh and event all follow.
    /// 270 becomes 360 rather than wrapping to 0.
    /// </summary>
    public void OnClockWiseClick()
    {
        if (currentTrans != null)
        {
            YAngle += 90.0f;
        }
    }

    public void OnAntiClockWiseClick()
    {
        if (currentTrans != null)
        {
            YAngle -= 90.0f;
        }
    }

    public void OnOverTurnClick()
    {
        if (currentTrans != null)
        {
            YAngle += 180.0f;
        }
    }

    /// <summary>
    /// Flipping the sign mirrors the object. ScaleChange then stores a negative Length, for example
    /// XScale 1 → -1 gives Length = -size.x × 100.
    /// </summary>
    public void OnXMirrorClick()
    {
        if (currentTrans != null)
        {
            XScale *= -1;
        }
    }

    public void OnYMirrorClick()
    {
        if (currentTrans != null)
        {
            YScale *= -1;
        }
    }

    /// <summary>
    /// Hides whichever tab's content is open, hides the view object, and clears currentTrans so
    /// later tab switches do not refresh a stale object.
    /// </summary>
    public void HideInputObjectInfoPanel()
    {
        if (leftToggle.isOn)
        {
            if (setInputInfoObj.activeSelf)
            {
                setInputInfoObj.SetActive(false);
            }
        }
        else if (rightToggle.isOn)
        {
            materialShaderPanel.SetActive(false);
        }

        if (currentTrans)
        {
            HideModeView();
        }
        currentTrans = null;
    }

    /// <summary>
    /// Resets the ThingObject's view object: it is deactivated, moved to layer 0 and returned to
    /// its parent's origin. A missing record or object is logged instead.
    /// </summary>
    private void HideModeView()
    {
        if (currentTrans != null)
        {
            SceneObjectRecordUIItem record = currentTrans.GetComponent<SceneObjectRecordUIItem>();
            if (record && record.objectListItem != null && record.objectListItem.GetThingObject() != null)
            {
                if (record.objectListItem.GetThingObject().viewObject != null)
                {
                    Transform trans = record.objectListItem.GetThingObject().viewObject.transform;

                    trans.gameObject.SetActive(false);
                    trans.gameObject.layer = 0;
                    trans.localPosition = Vector3.zero;
                }
            }
            else
            {
                HBLog.Error("Select object is miss whith Script!");
            }
        }
        else 
        {
            HBLog.Error("Select object is not exist!");
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
