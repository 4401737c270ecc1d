/*
 * Shows one wall segment bound to a CRLine. A UIMeshLine draws it, a BoxCollider2D trigger covers
 * it, a child ScaleLine labels its length, and doors in doorList are realigned when it moves.
 * Awake caches the mesh and ScaleLine and takes normalColor from the mesh. SetLineData must bind
 * the CRLine before WallName is set, and SetLineEndPoint must place the points before Width is
 * set.
 */
using FenvoVan;
using System;
using System.Collections.Generic;
using UnityEngine;

// 对应的数据是 CRLine
public class UILine : MonoBehaviour
{
    public Color hideWallColor = Color.white;
    public Color noShowWallColor = Color.white;

    /// <summary>
	/// 线段开始点UI数据
	/// </summary>
	private UIPoint m_startPoint;

    /// <summary>
	/// 线段结束点UI数据
	/// </summary>
	private UIPoint m_endPoint;

    /// <summary>
	/// 对应的线段数据
	/// </summary>
	private CRLine m_crline;

    public UIPoint StartPoint
    {
        get { return m_startPoint; }
        set
        {
            if(m_startPoint != value)
            {
                m_startPoint = value;
            }
        }
    }

    public UIPoint EndPoint
    {
        get { return m_endPoint; }
        set
        {
            if(m_endPoint != value)
            {
                m_endPoint = value;
            }
        }
    }

    public CRLine Crline
    {
        get { return m_crline; }
        set { m_crline = value; }
    }


    private UIMeshLine uiMeshLine;
    private ScaleLine scaleLine;

    private string m_wallName = string.Empty;
    public string WallName
    {
        get { return m_wallName; }
        set
        {
            m_wallName = value;
            SetLineType(m_wallName);
        }
    }

    private List<RectTransform> doorList = new List<RectTransform>();    // 吸附的门list
    public List<RectTransform> DoorList { get { return doorList; } }

    /// <summary>
    /// Before the door is added here, it is removed from the last other line under lineAreaRect
    /// that lists it; it is never added twice.
    /// </summary>
    public void AddDoorList(RectTransform rectTrans)
    {
        UILine uiLine = null;
       for(int i = 0;i < FindUIObject.lineAreaRect.childCount;i++)
       {
            UILine line = FindUIObject.lineAreaRect.GetChild(i).GetComponent<UILine>();
            if((line != this) && line.DoorList.Contains(rectTrans))
            {
                uiLine = line;
            }
       }
        if(uiLine != null)
        {
            uiLine.RemoveDoorList(rectTrans);
        }

        if(!doorList.Contains(rectTrans))
        {
            doorList.Add(rectTrans);
        }
    }
    public void RemoveDoorList(RectTransform rectTrans)
    {
        if(doorList.Contains(rectTrans))
        {
            doorList.Remove(rectTrans);
        }
    }

    private float _width;
    public float Width
    {
        get { return _width; }
        set
        {
            // The collider is rebuilt from mesh points 0 and 1, so both must already exist.
            _width = value;
            uiMeshLine.Width = _width;
            SetLineBoxColldier(uiMeshLine.Points[0].point, uiMeshLine.Points[1].point, _width);
        }
    }

    /// <summary>
	/// 设置线段数据
	/// </summary>
	/// <param name="startData">开始点的数据</param>
	/// <param name="endData">结束点的数据</param>
	public void SetLineData(CRPoint startData, CRPoint endData) {
        // The line is looked up by its two points; if none is found, m_crline becomes null and the
        // object name stays unchanged.
        m_crline = CloseRegionManager.Instance.GetLineFromPoint(startData, endData);
        if (m_crline != null) {
            this.gameObject.name = m_crline.name;
        }
    }

    private void SetLineType(string typeStr)
    {
        // The wall type is the name's index in FindUIObject.wallList, or 0 if the name is absent;
        // 0, 1 and 2 choose the color, and other indices leave it unchanged.
        int id = 0;
        for (int i = 0; i < FindUIObject.wallList.Count; i++)
        {
            if (typeStr == FindUIObject.wallList[i])
            {
                id = i;
                break;
            }
        }

        Crline.wallType = id;

        if (Crline.wallType == 0)
        {
            SetColor(normalColor);
        }
        else if (Crline.wallType == 1)
        {
            SetColor(hideWallColor);
        }
        else if (Crline.wallType == 2)
        {
            SetColor(noShowWallColor);
        }
    }

    // Use this for initialization
    void Awake()
    {
        uiMeshLine = transform.GetComponent<UIMeshLine>();
        scaleLine = transform.Find("ScaleLine").GetComponent<ScaleLine>();
        // normalColor comes from the mesh's own color and replaces the field's white default.
        normalColor = uiMeshLine.color;
        scaleLine.InitData();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    [HideInInspector]
    public Color normalColor = Color.white;
    public Color selectColor = new Color(100 / 255f, 155 / 255f, 248 / 255f, 255 / 255f);
    public void SetColor(Color color)
    {
        uiMeshLine.color = color;
    }

    // 设置线段开始点位置
    public Vector2 StartPos
    {
        get {
            // Uses the start point's world position; without a start point the getter logs and
            // returns zero, and the setter does nothing.
            if (m_startPoint == null)
            {
                Debug.Log("____m_startPoint is null.");
                return Vector2.zero;
            }
            return m_startPoint.transform.position;
        }
        set {
            if (m_startPoint != null)
            {
                m_startPoint.transform.position = value;
            }
            
        }
    }
    // 设置线段结束点位置
    public Vector2 EndPos
    {
        get
        {
            // The end point follows the same rules as StartPos.
            if (m_endPoint == null)
            {
                Debug.Log("____m_endPoint is null.");
                return Vector2.zero;
            }
            return m_endPoint.transform.position;
        }
        set
        {
            if (m_endPoint != null)
            {
                m_endPoint.transform.position = value;
            }   
        }
    }

    // 获取中点
    public Vector2 GetCenterPoint()
    {
        // Averages the mesh's stored points rather than the UIPoint transforms; e.g. (0,0) and
        // (10,4) give (5,2).
        Vector2 centerPos = (uiMeshLine.GetPointInfo(0).point + uiMeshLine.GetPointInfo(1).point) * 0.5f;
        return centerPos;
    }
    // 设置线段端点
    public void SetLineEndPoint(Vector2 startPos, Vector2 endPos,float width)
    {
        // The mesh gets the width only when its points are rebuilt; otherwise the points are
        // moved, and _width and the collider take the new width.
        if (uiMeshLine.GetPointCount() != 2)
        {
            uiMeshLine.Points.Clear();
            uiMeshLine.Width = width;
            uiMeshLine.Points.Add(new LinePoint(startPos));
            uiMeshLine.Points.Add(new LinePoint(endPos));
        }
        else
        {
            uiMeshLine.SetPointPosition(0, startPos);
            uiMeshLine.SetPointPosition(1, endPos);
            
        }

        _width = width;
        SetLineBoxColldier(startPos, endPos, width);
        scaleLine.ShowScaleLine(startPos, endPos, PointLineManage.PointWidth);

        // 如果门吸附在墙上，自动调整门的位置
        if (Mathf.Abs(startPos.x - endPos.x) <= 0.1f && Mathf.Abs(startPos.y - endPos.y) > 0.1f)
        {
            // For a vertical wall (x ends within 0.1 and y ends more than 0.1 apart), each door's
            // x is set to the converted start x; diagonal or near-zero walls leave doors
            // unchanged.
            for (int i = 0; i < doorList.Count; i++)
            {
                Vector2 vecP = PointLineManage.LinePointToPoint(startPos);
                // Destroyed doors test false and are skipped, and each moved door updates its data
                // through SetCrThingData.
                if (doorList[i])
                {
                    doorList[i].position = new Vector3(vecP.x, doorList[i].position.y, doorList[i].position.z);
                    UIThingElement uiThing = doorList[i].GetComponent<UIThingElement>();
                    if (uiThing)
                    {
                        uiThing.SetCrThingData();
                    }
                }
            }
        }
        else if (Mathf.Abs(startPos.y - endPos.y) <= 0.1f && Mathf.Abs(startPos.x - endPos.x) > 0.1f)
        {
            // A horizontal wall does the same along y.
            for (int i = 0; i < doorList.Count; i++)
            {
                Vector2 vecP = PointLineManage.LinePointToPoint(startPos);
                if (doorList[i])
                {
                    doorList[i].position = new Vector3(doorList[i].position.x, vecP.y, doorList[i].position.z);
                    UIThingElement uiThing = doorList[i].GetComponent<UIThingElement>();
                    if (uiThing)
                    {
                        uiThing.SetCrThingData();
                    }
                }
            }
        }
    }
    
    // 设置线段碰撞盒
    public void SetLineBoxColldier(Vector2 startPos, Vector2 endPos,float width)
    {
        // The collider is added on first use and centered on the midpoint; adding PointWidth to
        // the length extends it half a PointWidth past each end.
        if (!GetComponent<BoxCollider2D>())
        {
            gameObject.AddComponent<BoxCollider2D>();
        }
        BoxCollider2D lineBox = GetComponent<BoxCollider2D>();
        lineBox.offset = (startPos + endPos) * 0.5f;

        float lineLength = Vector2.Distance(startPos, endPos) + PointLineManage.PointWidth;
        
        // Only near-vertical or near-horizontal segments resize it; e.g. (0,0) to (0,100) with
        // width 4 and PointWidth 10 gives (4,110), and a diagonal keeps its old size.
        if (Mathf.Abs(startPos.x - endPos.x) <= 0.1f)
        {
            lineBox.size = new Vector2(width, lineLength);
        }
        else if (Mathf.Abs(startPos.y - endPos.y) <= 0.1f)
        {
            lineBox.size = new Vector2(lineLength, width);
        }
        lineBox.edgeRadius = 0.01f;
        lineBox.isTrigger = true;
    }
}
