/*
 * Dialog that sets the real length of the segment between the first two points in
 * PointLineManage.vectors and rescales the drawing canvas to match. InitData must be called before
 * use, since no Unity callback here registers the listeners. It makes the input field and slider
 * mirror each other and sets the slider range. OnEnsureClick divides the slider value by the
 * segment's current converted length and scales showCopyImageRect and the closed-region painting
 * size by that ratio. Both buttons then end the drawing step and hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置面积
/// </summary>
public class SetScaleRatio : MonoBehaviour {

    public InputField inputField;
    public Slider slider;
    /// <summary>
    /// Kept false while ShowSetPanle sets the initial values, so the value-changed handlers skip
    /// that update.
    /// </summary>
    private bool isListen = false;

    /// <summary>
    /// 缩放值
    /// </summary>
    private float sliderMax = 900000;
    /// <summary>
    /// Slider range, applied in InitData; typed values are clamped to it.
    /// </summary>
    private float sliderMin = 0;

    /// <summary>
    /// 按钮区域
    /// </summary>
    public Button ensureBut;
    public Button cancleBut;

    public void InitData()
    {
        inputField.onEndEdit.AddListener(OnInputFieldChangeClick);
        slider.onValueChanged.AddListener(OnSliderChangeClick);
        slider.minValue = sliderMin;
        slider.maxValue = sliderMax;

        ensureBut.onClick.AddListener(OnEnsureClick);
        cancleBut.onClick.AddListener(OnCancleClick);
    }

    // Use this for initialization
    void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnDestroy()
    {
        inputField.onEndEdit.RemoveListener(OnInputFieldChangeClick);
        slider.onValueChanged.RemoveListener(OnSliderChangeClick);
        
        ensureBut.onClick.RemoveListener(OnEnsureClick);
        cancleBut.onClick.RemoveListener(OnCancleClick);
    }

    #region 界面控件的值改变
    /// <summary>
    ///滑动条的变化
    /// </summary>
    public void OnSliderChangeClick(float value)
    {
        if(isListen)
        {
            value = slider.value;
            inputField.text = value.ToString();
        }
    }

    /// <summary>
    /// 修改文本框数值
    /// </summary>
    public void OnInputFieldChangeClick(string value)
    {
        if(isListen)
        {
            float changeValue = 0;
            // Unparsable text leaves changeValue at 0; parsed values are clamped, e.g. 1200000
            // becomes 900000.
            if(float.TryParse(inputField.text,out changeValue))
            {
                if(changeValue <= slider.minValue)
                {
                    changeValue = slider.minValue;
                }
                else if(changeValue >= slider.maxValue)
                {
                    changeValue = slider.maxValue;
                }
            }
            else
            {
                inputField.text = "0";
            }

            // Setting slider.value fires OnSliderChangeClick, which writes the plain ToString; the
            // next line then overwrites it with two decimals, so this order matters. Typing 'abc'
            // thus ends as slider 0 and text 0.00.
            slider.value = changeValue;
            inputField.text = changeValue.ToString("f2");
        }
    }

    #endregion

    #region 开启关闭界面
    public void ShowSetPanle()
    {
        isListen = false;

        this.gameObject.SetActive(true);
        Cursor.SetCursor(null, new Vector2(0, 0), CursorMode.Auto);

        // Each opening starts at 1000, whatever value was used last time.
        slider.value = 1000;
        inputField.text = slider.value.ToString("f2");

        isListen = true;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    #endregion 

    #region 按钮区域
    /// <summary>
    /// 确定
    /// </summary>
    public void OnEnsureClick()
    {
        //实际第一象限两点的距离
        Vector2 displayPos = PointLineManage.PointToLinePoint(PointLineManage.vectors[0]);
        Vector2 displayPos2 = PointLineManage.PointToLinePoint(PointLineManage.vectors[1]);

        Vector2 pos1 = displayPos * PointLineManage.enlargeConversion;
        Vector2 pos2 = displayPos2 * PointLineManage.enlargeConversion;

        // Current length of the reference segment in converted units, the divisor of the ratio
        // below.
        float currDis = Vector2.Distance(pos1, pos2);
        float scaleVale = slider.value;
        // A value of 0, the slider minimum, skips scaling and just closes.
        if (scaleVale > 0)
        {
            //缩放值
            float multiple = scaleVale / currDis;

            //缩放画布
            float mapWidth = multiple * FindUIObject.showCopyImageRect.rect.width;
            float mapHeight = multiple * FindUIObject.showCopyImageRect.rect.height;
            // Example: a target of 1000 against a current length of 250 gives a ratio of 4, so an
            // 800x600 canvas becomes 3200x2400; the closed-region manager receives the same size.
            FindUIObject.showCopyImageRect.sizeDelta = new Vector2(mapWidth, mapHeight);

            //改变封闭区域的矩阵尺寸
            FenvoVan.CloseRegionManager.Instance.paintingImageSize.x = mapWidth;
            FenvoVan.CloseRegionManager.Instance.paintingImageSize.y = mapHeight;
        }
        OnCancleClick();
    }

    public void OnCancleClick()
    {
        // Both buttons end through here, ending the point-line drawing step before hiding.
        PointLineManage.CancleDrawControll();
        Hide();
    }
    #endregion
}
