/*
 * Draws a length annotation beside a segment: two perpendicular end ticks, two line pieces with a
 * gap in the middle, and a centered label showing the converted length, plus an optional dotted
 * line. InitData caches the child meshes and the label by fixed child names. It must run before
 * ShowScaleLine, which sets the dotted line and the label background and then calls
 * SetScaleLinePos to lay out every piece.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScaleLine : MonoBehaviour
{

    /// <summary>
    /// Color the dotted line had at InitData, restored whenever the repeat-line flag is off.
    /// </summary>
    private Color normalColor;
    private Text showText;
    private RectTransform backRect;
    private RectTransform rectTrans;
    private UIMeshLine segmentPoint0;
    private UIMeshLine segmentLine0;
    private UIMeshLine segmentPoint1;
    private UIMeshLine segmentLine1;
    private UIMeshLine segDottedLien;

    private bool isContainPoint = true;
    public bool IsContainPoint
    {
        get { return isContainPoint; }
        set { isContainPoint = value; }
    }

    /// <summary>
    /// Multiplier from segment length to the shown number, taken from
    /// PointLineManage.enlargeConversion in InitData.
    /// </summary>
    private float conversValue = 1f;// 转换单位
    private Color limitColor = Color.red;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Every drawing field stays null until this runs, so ShowScaleLine and SetScaleLineWidth
    /// depend on it; the dotted line also starts hidden here.
    /// </summary>
    public void InitData()
    {
        rectTrans = transform.GetComponent<RectTransform>();
        backRect = transform.Find("showText").GetComponent<RectTransform>();
        showText = transform.Find("showText/Text").GetComponent<Text>();


        segmentPoint0 = transform.Find("segPoint0").GetComponent<UIMeshLine>();
        segmentLine0 = transform.Find("segLine0").GetComponent<UIMeshLine>();
        segmentPoint1 =transform.Find("segLine1").GetComponent<UIMeshLine>(); 
        segmentLine1 = transform.Find("segPoint1").GetComponent<UIMeshLine>();

        segDottedLien = transform.Find("segDottedLine").GetComponent<UIMeshLine>();
        segDottedLien.gameObject.SetActive(false);
        conversValue = PointLineManage.enlargeConversion;

        normalColor = segDottedLien.color;

    }

    /// <param name="p0">线段起点.</param>
    /// <param name="p1">线段终点.</param>
    /// <param name="pointWidth">端点长度.</param>
    public void ShowScaleLine(Vector2 p0, Vector2 p1, float pointWidth,bool isDottedline = false)
    {
        // The dotted line turns red while PointLineManage.isRepeatLine is set; when it is not
        // requested it is hidden, so an earlier dotted state does not remain.
        if(isDottedline)
        {
            segDottedLien.BDottedLine = true;
            if (PointLineManage.isRepeatLine)
            {
                segDottedLien.color = limitColor;
            }
            else
            {
                segDottedLien.color = normalColor;
            }
            segDottedLien.gameObject.SetActive(true);
        }
        else
        {
            segDottedLien.gameObject.SetActive(false);
        }


        // The label background is opaque white for CopyMeasuring and fully transparent for
        // PointLine, and other brush types keep their current color.
        if (PointLineManage.brushType == PointLineManage.BrushType.CopyMeasuring)
        {
            backRect.GetComponent<Image>().color = Color.white;
        }
        else if(PointLineManage.brushType == PointLineManage.BrushType.PointLine)
        {
            backRect.GetComponent<Image>().color = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
        }

        SetScaleLinePos(p0,p1,pointWidth,isDottedline);
    }

    /// <param name="p0">线段起点.</param>
    /// <param name="p1">线段终点.</param>
    /// <param name="pointWidth">端点长度.</param>
    private void SetScaleLinePos(Vector2 p0, Vector2 p1, float pointWidth,bool isDottedline = false)
    {
        Vector2 v = (p1 - p0).normalized;
        float lineLength = Vector2.Distance(p0, p1);
        // The shown value is length × conversValue × the screen node's x scale, truncated to an
        // int; e.g. length 200, conversValue 0.5 and scale 1 give "100".
        string str = ((int)(lineLength * conversValue * FindUIObject.screenNode.localScale.x)).ToString();
        // Measuring also writes str into the label, so this call is what sets the displayed text.
        float strWidth = CalculatTextWidth(str);

        backRect.sizeDelta = new Vector2(strWidth, backRect.sizeDelta.y);
        backRect.anchoredPosition = p0 + v * (lineLength * 0.5f);
        float backRectWidth = backRect.rect.width;

        SetTextBackAngle(v);

        // Crossing v with +z turns it 90° clockwise, e.g. (1,0) becomes (0,-1); the whole
        // annotation is offset that way by pointWidth when dotted, else by 1.5 × pointWidth.
        Vector2 perpDirection = (Vector2)Vector3.Cross(v, new Vector3(0, 0, 1));
        if(isDottedline)
            rectTrans.anchoredPosition = perpDirection * (pointWidth*2 - pointWidth);
        else
            rectTrans.anchoredPosition = perpDirection * (pointWidth*2 - pointWidth*0.5f);


        Vector2 s0 = p0 + perpDirection * pointWidth;
        Vector2 e0 = p0 - perpDirection * pointWidth;
        SetSegmentPos(segmentPoint0, s0, e0);

        // The pieces stop half the label width either side of the midpoint; length 100 with a
        // 30-wide label gives 0–35 and 65–100.
        Vector2 s1 = p0;
        Vector2 e1 = p0 + v * (lineLength * 0.5f - backRectWidth * 0.5f);
        SetSegmentPos(segmentLine0, s1, e1);

        Vector2 s2 = p0 + v * (lineLength * 0.5f + backRectWidth * 0.5f);
        Vector2 e2 = p0 + v * lineLength;
        SetSegmentPos(segmentLine1, s2, e2);

        Vector2 s3 = p1 + perpDirection * pointWidth;
        Vector2 e3 = p1 - perpDirection * pointWidth;
        SetSegmentPos(segmentPoint1, s3, e3);

        // The dotted line joins the tick ends e0 and e3, on the side opposite perpDirection.
        if(isDottedline)
        {
            SetSegmentPos(segDottedLien,e0,e3);
        }
    }

    // 设置文本背景显示角度
    private void SetTextBackAngle(Vector2 direc)
    {
        // Vector3.Angle is unsigned, and cross.z equals -direc.y, so upward directions are shifted
        // by -180; e.g. (-1,0) gives 180, which maps to 180-180 = 0, the same as (1,0).
        Vector3 cross =Vector3.Cross(direc, new Vector3(1, 0, 0));
        float angle =Vector3.Angle(direc, new Vector3(1, 0, 0));
        if (cross.z < 0)
        {
            angle = angle - 180;
        }
        if ((angle >= 0 && angle <= 90)||(angle < 0 && angle >= -90))
        {
            backRect.localEulerAngles = new Vector3(0, 0, -angle);
        }
        else if ((angle > 90 && angle <= 180) || (angle < -90 && angle >= -180))
        {
            backRect.localEulerAngles = new Vector3(0, 0, 180-angle);
        }
        
    }

    // 设置线段的宽度
    public void SetScaleLineWidth(float width = 1f)
    {
        segDottedLien.Width = width;
        segmentPoint0.Width = width;
        segmentLine0.Width = width;
        segmentPoint1.Width = width;
        segmentLine1.Width = width;
    }


    // 设置自身线段小线端点
    private void SetSegmentPos(UIMeshLine uIMeshLine, Vector2 p0, Vector2 p1)
    {
        // Rebuilds the points unless exactly two exist; otherwise it moves those two in place.
        if (uIMeshLine.GetPointCount() != 2)
        {
            uIMeshLine.Points.Clear();
            uIMeshLine.Points.Add(new LinePoint(p0));
            uIMeshLine.Points.Add(new LinePoint(p1));
        }
        else
        {
            uIMeshLine.SetPointPosition(0, p0);
            uIMeshLine.SetPointPosition(1, p1);
        }
    }

    // 计算文本长度
    private float CalculatTextWidth(string textLable)
    {
        // Requesting the glyphs first lets GetCharacterInfo return metrics at the label's size and
        // style, and the width is the sum of the characters' advances.
        showText.text = textLable;
        Font font = showText.font;
        font.RequestCharactersInTexture(showText.text, showText.fontSize, showText.fontStyle);//加载需要的字

        float width = 0;
        char[] textArr = showText.text.ToCharArray();
        CharacterInfo characterInfo = new CharacterInfo();
        foreach(char c in textArr)
        {
            font.GetCharacterInfo(c, out characterInfo, showText.fontSize);
            width += characterInfo.advance;
        }
       return width;
    }


}
