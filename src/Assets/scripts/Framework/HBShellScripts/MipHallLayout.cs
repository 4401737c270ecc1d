/*
 * Draws a scaled, rotated minimap of a hall from the region outlines, fixtures and tables held by
 * CloseRegionManager, using UI Image objects under a child container. ShowMipImage drives the
 * flow. It measures the unscaled outline bounds and picks a scale that fits them into mipAreaRect
 * after a 270-degree turn. It then clears the old drawing, redraws every element at that scale and
 * recentres it. Layout coordinates are multiplied by narrow, shifted by a screen-centre offset and
 * then by the scale before use as world positions. The static point list collects outline vertices
 * for the bounds and is shared by every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenvoVan;

public class MipHallLayout : MonoBehaviour
{
    /// <summary>
    /// Container that receives every drawn line and object; clearing destroys its children, and
    /// GenerateMipImage re-parents it to recentre the map.
    /// </summary>
    private RectTransform uiLineRoot;

    /// <summary>
    /// Target box the map must fit into; because of the final rotation, its width limits the map
    /// height and its height limits the map width.
    /// </summary>
    public RectTransform mipAreaRect;
    [HideInInspector] public RectTransform mipRoot;
    public MipUIType mipUIType;
    private Quaternion uiRotate90 = Quaternion.AngleAxis(90.0f, Vector3.forward);
    private Quaternion uiRotate180 = Quaternion.AngleAxis(180.0f, Vector3.forward);
    private Quaternion uiRotate270 = Quaternion.AngleAxis(270.0f, Vector3.forward);
    /// <summary>
    /// Outline vertices gathered during measuring and drawing, de-duplicated within 0.01 per axis;
    /// being static, all instances share and clear the same list.
    /// </summary>
    private static List<Vector2> pointList = new List<Vector2>();
    private Vector2 minPos = Vector2.zero;
    private Vector2 maxPos = Vector2.zero;
    private float uiWidth = 0;
    private float uiHeight = 0;
    /// <summary>
    /// Thickness of every drawn line in UI units; it is also added to segment lengths so
    /// neighbouring segments meet at corners.
    /// </summary>
    private float lineWidth = 2;
    /// <summary>
    /// Factor applied to raw layout coordinates and pillar sizes before the screen offset and
    /// scale. Example: a point at (1000, 500) becomes (20, 10).
    /// </summary>
    private float narrow = 0.02f;
    /// <summary>
    /// Scale used by the stage and area builders; 0.15 until GenerateMipImage stores the fitted
    /// value.
    /// </summary>
    private float m_scaleNum = 0.15f;
    /// <summary>
    /// 1 once ShowMipImage has rotated the map by 270 degrees, 0 after clearing.
    /// </summary>
    private int angleDir = 0;
    private Color lineColor = new Color(248 / 255f, 248 / 255f, 248 / 255f);
    public float Width
    {
        get { return uiWidth; }
    }

    public float Height
    {
        get { return uiHeight; }
    }

    public float ScaleNum
    {
        get { return m_scaleNum; }
    }
    /// <summary>
    /// Stage, runway and area outline sizes in pre-scale units; these are multiplied by the scale
    /// only, not by narrow.
    /// </summary>
    float stage_w = 144, stage_h = 72,
        tstage_w = 40, tstage_h = 200,
        area_w = 120, area_h = 40;

    private void Start()
    {

    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        // Frees assets no longer referenced, such as the prefabs loaded for pillars and tables,
        // before dropping the drawing.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        ClearData();
    }

    /// <summary>
    /// Requires a child named UILineRoot; without it Find returns null and GetComponent throws.
    /// Resets rotation so later placement happens in an unrotated frame, then wipes the previous
    /// drawing.
    /// </summary>
    public void InitData()
    {
        mipRoot = transform.GetComponent<RectTransform>();
        uiLineRoot = mipRoot.Find("UILineRoot").GetComponent<RectTransform>();
        mipRoot.localRotation = Quaternion.identity;
        ClearData();
    }

    void ClearData()
    {
        pointList.Clear();
        uiWidth = 0;
        uiHeight = 0;
        angleDir = 0;
        minPos = Vector2.zero;
        maxPos = Vector2.zero;
        if (uiLineRoot != null)
        {
            // Counting up while destroying works because Destroy is deferred to the end of the
            // frame, so childCount and indices do not shift during the loop.
            for (int i = 0; i < uiLineRoot.childCount; ++i)
            {
                GameObject.Destroy(uiLineRoot.GetChild(i).gameObject);
            }
        }
    }
    
    /// <summary>
    /// isSmalMip true hides the table markers; tables are drawn either way.
    /// </summary>
    public void ShowMipImage(bool isSmalMip = true)
    {
        gameObject.SetActive(true);
        // Measures at scale 1 so the fit factor can be computed before anything is drawn.
        GetMipLengthAndWidht();
        // Width and height are crossed because the map is turned 270 degrees at the end. Example:
        // bounds 400 wide and 200 tall fitted into an area 300 by 500 give scaleX 300/200 = 1.5
        // and scaleY 500/400 = 1.25, so 1.25 is used.
        float scaleX = mipAreaRect.rect.width / uiHeight;
        float scaleY = mipAreaRect.rect.height / uiWidth;
        float scaleNume = scaleX > scaleY ? scaleY : scaleX;

        // Clears the points gathered while measuring so the bounds below come only from the scaled
        // drawing.
        InitData();
        GenerateMipImage(scaleNume);
        IsShowTableMip(!isSmalMip);
        // Rotation is applied only after drawing, since all drawing sets world positions in the
        // unrotated frame reset by InitData.
        mipRoot.localRotation = uiRotate270;
        angleDir = 1;
    }

    void IsShowTableMip(bool isShow)
    {
        if (uiLineRoot != null)
        {
            for (int i = 0; i < uiLineRoot.childCount; i++)
            {
                Transform tempT = uiLineRoot.GetChild(i);
                // Instantiated prefab copies get the original name plus "(Clone)", so a prefix
                // test finds the table markers.
                if (tempT.name.StartsWith("MipTable"))
                    tempT.gameObject.SetActive(isShow);
            }
        }
    }

    public bool IsRotateDir()
    {
        if (angleDir == 1)
            return true;
        return false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public enum MipUIType
    {
        MipLine,
        MipPillar,
        MipStage,
        MipTable,
        MipArea,
    }

    /// <summary>
    /// Draws everything at the given scale, then takes the bounding box of the outline vertices
    /// only, with fixtures and tables not counted. It moves the container so that box's centre sits
    /// on mipRoot's anchor. Throws if no region produced a vertex, since pointList[0] is read.
    /// </summary>
    void GenerateMipImage(float scaleNume)
    {
        m_scaleNum = scaleNume;
        CreateLayoutImage(scaleNume);
        minPos = pointList[0];
        for (int i = 1; i < pointList.Count; ++i)
        {
            Vector2 temp = pointList[i];
            if (temp.x < minPos.x)
            {
                minPos = new Vector2(temp.x, minPos.y);
            }

            if (temp.y < minPos.y)
            {
                minPos = new Vector2(minPos.x, temp.y);
            }
        }

        maxPos = pointList[0];
        for (int i = 1; i < pointList.Count; ++i)
        {
            Vector2 temp = pointList[i];
            if (temp.x > maxPos.x)
            {
                maxPos = new Vector2(temp.x, maxPos.y);
            }

            if (temp.y > maxPos.y)
            {
                maxPos = new Vector2(maxPos.x, temp.y);
            }
        }

        uiWidth = Mathf.Abs(maxPos.x - minPos.x);
        uiHeight = Mathf.Abs(maxPos.y - minPos.y);
        Vector2 a = (maxPos + minPos) * 0.5f;
        // Detaching keeps the drawn lines in place while mipRoot moves onto the box centre;
        // re-attaching with world position kept makes their local offsets relative to that centre.
        uiLineRoot.SetParent(null);
        mipRoot.position = a;
        uiLineRoot.SetParent(mipRoot);
        // First sibling so any other children of mipRoot render above the map.
        uiLineRoot.SetAsFirstSibling();
        // Snapping mipRoot back to its anchor carries the lines along, leaving the box centre at
        // the anchor.
        mipRoot.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Returns a new element parented to parent, or null when a prefab instance is not a
    /// GameObject; callers test the result before use.
    /// </summary>
    private Transform LoadUIMipObj(Transform parent, MipUIType type)
    {
        switch (type)
        {
            case MipUIType.MipLine:
                // AddComponent<Image> also gives the object a RectTransform, which the caller
                // casts to.
                GameObject line = new GameObject("MipLine");
                var tempImg = line.AddComponent<Image>();
                tempImg.color = lineColor;
                tempImg.raycastTarget = false;
                line.transform.SetParent(parent);
                return line.transform;
            case MipUIType.MipPillar:
                GameObject pillar = Instantiate(Resources.Load("UI/MipPillar")) as GameObject;
                if (pillar != null)
                {
                    pillar.transform.SetParent(parent);
                    return pillar.transform;
                }
                break;
            case MipUIType.MipStage:
                // Stage and area shapes are built at m_scaleNum, so GenerateMipImage must store
                // the scale before CreateLayoutImage runs.
                GameObject stage = CreateStageLine(parent, m_scaleNum);
                return stage.transform;
            case MipUIType.MipTable:
                GameObject table = Instantiate(Resources.Load("UI/MipTable")) as GameObject;
                if (table != null)
                {
                    table.transform.SetParent(parent);
                    return table.transform;
                }
                break;
            case MipUIType.MipArea:
                GameObject areaObj = CreateAreaLine(parent, m_scaleNum);
                return areaObj.transform;
        }

        return null;
    }

    /// <summary>
    /// Draws one outline edge as a thin Image centred between the converted end points and records
    /// both points for the bounds. Example at scale 0.5: layout points (0,0) and (1000,0) end up 10
    /// apart, since the screen offset cancels, so the image is 10 + 2 = 12 wide.
    /// </summary>
    private void CreateUILine(Transform parent, Vector3 startPos, Vector3 endPos, int dir, float scaleNum)
    {
        Vector2 tempStart = new Vector2(startPos.x, startPos.y) * narrow;
        Vector2 realStart = LinePointToPoint(tempStart) * scaleNum;
        tempStart = new Vector2(endPos.x, endPos.y) * narrow;
        Vector2 realEnd = LinePointToPoint(tempStart) * scaleNum;
        Vector3 center = (realStart + realEnd) * 0.5f;
        float width = Vector2.Distance(realStart, realEnd) + lineWidth;

        if (!IsContain2DPos(pointList, realStart))
        {
            pointList.Add(realStart);
        }

        if (!IsContain2DPos(pointList, realEnd))
        {
            pointList.Add(realEnd);
        }

        Transform line = LoadUIMipObj(parent, MipUIType.MipLine);
        (line as RectTransform).sizeDelta = new Vector2(width, lineWidth);
        // Images are turned only in 90-degree steps, so dir picks the axis: 0 and 1 lie along x, 2
        // and 3 along y.
        Quaternion quaternion = Quaternion.identity;
        if (dir == 0)
            quaternion = uiRotate180;
        else if (dir == 1)
            quaternion = Quaternion.identity;
        else if (dir == 2)
            quaternion = uiRotate90;
        else if (dir == 3)
            quaternion = uiRotate270;

        line.localRotation = quaternion;
        line.position = center;
    }

    /// <summary>
    /// 判断坐标是否存在
    /// </summary>
    /// <param name="lists"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    bool IsContain2DPos(List<Vector2> lists, Vector2 pos)
    {
        // A null list is treated as containing nothing, so the caller adds the point.
        if (null == lists)
        {
            return false;
        }

        for (int i = 0; i < lists.Count; ++i)
        {
            // Points within 0.01 on both axes count as the same vertex, so shared corners of
            // neighbouring edges are stored once.
            if (Mathf.Abs(lists[i].x - pos.x) <= 0.01f)
            {
                if (Mathf.Abs(lists[i].y - pos.y) <= 0.01f)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 坐标点转换
    /// </summary>
    /// <param name="linePoint">线处理点坐标</param>
    /// <returns>转换的坐标点</returns>
    private Vector2 LinePointToPoint(Vector2 linePoint)
    {
        // Offset is half the screen width and half of the height minus 67, read from the current
        // screen size on each call; callers multiply by the scale after adding it, so the offset
        // is scaled too.
        Vector2 startPoint = new Vector2(Screen.width * 0.5f, (Screen.height - 67) * 0.5f);
        return linePoint + startPoint;
    }

    /// <summary>
    /// 获得地图长和宽
    /// </summary>
    private void GetMipLengthAndWidht()
    {
        // Clears first so only this measurement's vertices are in the list.
        InitData();
        List<CRThing> thingList = CloseRegionManager.Instance.thingList;
        List<CRRegion> regionList = CloseRegionManager.Instance.regionList;
        foreach (var item in regionList)
        {
            for (int i = 0; i < item.withPoints.Count; i++)
            {
                CRPoint startPoint = item.withPoints[i];
                // The last vertex pairs with the first, closing each region's polygon.
                CRPoint endPoint = i < item.withPoints.Count - 1 ? item.withPoints[i + 1] : item.withPoints[0];
                Vector2 temp = new Vector2(startPoint.point.x, startPoint.point.y) * narrow;
                Vector2 realPoint = LinePointToPoint(temp);
                temp = new Vector2(endPoint.point.x, endPoint.point.y) * narrow;
                Vector2 realEnd = LinePointToPoint(temp);
                if (!IsContain2DPos(pointList, realPoint))
                {
                    pointList.Add(realPoint);
                }
                if (!IsContain2DPos(pointList, realEnd))
                    pointList.Add(realEnd);
            }
        }
        // Throws when no region has vertices, as the list is then empty.
        minPos = pointList[0];
        for (int i = 1; i < pointList.Count; ++i)
        {
            Vector2 temp = pointList[i];
            if (temp.x < minPos.x)
            {
                minPos = new Vector2(temp.x, minPos.y);
            }
            if (temp.y < minPos.y)
            {
                minPos = new Vector2(minPos.x, temp.y);
            }
        }

        maxPos = pointList[0];
        for (int i = 1; i < pointList.Count; ++i)
        {
            Vector2 temp = pointList[i];
            if (temp.x > maxPos.x)
            {
                maxPos = new Vector2(temp.x, maxPos.y);
            }
            if (temp.y > maxPos.y)
            {
                maxPos = new Vector2(maxPos.x, temp.y);
            }
        }
        // Bounds here are at scale 1; ShowMipImage divides the area size by them.
        uiWidth = Mathf.Abs(maxPos.x - minPos.x);
        uiHeight = Mathf.Abs(maxPos.y - minPos.y);
    }

    /// <summary>
    /// 制作线
    /// </summary>
    /// <param name="scaleNum">制作小地图的倍数</param>
    private void CreateLayoutImage(float scaleNum)
    {
        List<CRThing> thingList = CloseRegionManager.Instance.thingList;
        List<CRRegion> regionList = CloseRegionManager.Instance.regionList;
        foreach (var item in regionList)
        {
            for (int i = 0; i < item.withPoints.Count; i++)
            {
                CRPoint startPoint = item.withPoints[i];
                CRPoint endPoint = i < item.withPoints.Count - 1 ? item.withPoints[i + 1] : item.withPoints[0];
                // The edge direction in raw layout coordinates decides the axis; ties, including
                // zero-length edges, go to the y branch.
                Vector2 pointDir = endPoint.point - startPoint.point;
                int dir = 0;
                if (Mathf.Abs(pointDir.x) > Mathf.Abs(pointDir.y))
                {
                    if (pointDir.x > 0)
                        dir = 0;
                    else
                        dir = 1;
                }
                else
                {
                    if (pointDir.y > 0)
                        dir = 2;
                    else
                        dir = 3;
                }

                CreateUILine(uiLineRoot, startPoint.point, endPoint.point, dir, scaleNum);
            }
        }

        // 添加柱子,前台桌，迎宾区 舞台
        for (int i = 0; i < thingList.Count; i++)
        {
            CRThing tableMip = thingList[i];
            // Only these thing types are drawn here; tables come from the separate table lists
            // below.
            if (tableMip.type == CRThingType.Pillar || tableMip.type == CRThingType.Stage || tableMip.type == CRThingType.Welcome
                || tableMip.type == CRThingType.Sign || tableMip.type == CRThingType.Food)
            {
                Vector2 temp = tableMip.position * narrow;
                Vector2 realPos = LinePointToPoint(temp) * scaleNum;
                // Pillar size is the thing's size through narrow and scale, enlarged by half.
                // Example: size 50 at scale 1 gives 50 * 0.02 * 1.5 = 1.5.
                float size = tableMip.size * narrow * scaleNum * 1.5f;
                if (tableMip.type == CRThingType.Pillar)
                {
                    Transform pillar = LoadUIMipObj(uiLineRoot, MipUIType.MipPillar);
                    if (pillar)
                    {
                        pillar.localScale = Vector3.one;
                        (pillar as RectTransform).sizeDelta = new Vector2(size, size);
                        pillar.position = realPos;
                    }
                }
                else if (tableMip.type == CRThingType.Stage)
                {
                    Transform stage = LoadUIMipObj(uiLineRoot, MipUIType.MipStage);
                    if (stage)
                    {
                        stage.localScale = Vector3.one;
                        stage.position = realPos;
                    }
                }
                else if (tableMip.type == CRThingType.Welcome || tableMip.type == CRThingType.Sign || tableMip.type == CRThingType.Food)
                {
                    Transform areaTran = LoadUIMipObj(uiLineRoot, MipUIType.MipArea);
                    if (areaTran)
                    {
                        areaTran.localScale = Vector3.one;
                        // Rotation is set before positioning so up already reflects rotateAngle
                        // when the offset is taken.
                        areaTran.localRotation = Quaternion.Euler(0, 0, tableMip.rotateAngle);
                        // Shifts the area 4 scaled units along its own up direction from the
                        // thing's position.
                        areaTran.position = realPos + new Vector2(areaTran.up.x, areaTran.up.y) * 4 * scaleNum;
                    }
                }
            }
        }

        // 添加桌子
        List<CRThing> tableList = CloseRegionManager.Instance.tableList;
        List<CRThing> tableMaxList = CloseRegionManager.Instance.tableMaxList;
        // Fixed marker side in pre-scale units, so each table is a 32 * scale square regardless of
        // the thing's size.
        float size1 = 32f;
        // The flag chooses which of the two table lists is drawn; only main and guest tables
        // become markers.
        if (FindUIObject.isBestTable)
        {
            for (int i = 0; i < tableList.Count; i++)
            {
                CRThing tableMip = tableList[i];
                Vector2 temp = tableMip.position * narrow;
                Vector2 realPos = LinePointToPoint(temp) * scaleNum;
                if (tableMip.type == CRThingType.MainTable
                    || tableMip.type == CRThingType.GuestTable)
                {
                    Transform table = LoadUIMipObj(uiLineRoot, MipUIType.MipTable);
                    if (table)
                    {
                        table.localScale = Vector3.one;
                        (table as RectTransform).sizeDelta = new Vector2(size1 * scaleNum, size1 * scaleNum);
                        table.position = realPos;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < tableMaxList.Count; i++)
            {
                CRThing tableMip = tableMaxList[i];
                Vector2 point = tableMip.position * narrow;
                Vector2 realPos = LinePointToPoint(point) * scaleNum;
                if (tableMip.type == CRThingType.MainTable
                    || tableMip.type == CRThingType.GuestTable)
                {
                    Transform table = LoadUIMipObj(uiLineRoot, MipUIType.MipTable);
                    if (table)
                    {
                        table.localScale = Vector3.one;
                        (table as RectTransform).sizeDelta = new Vector2(size1 * scaleNum, size1 * scaleNum);
                        table.position = realPos;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a rectangle outline area_w by area_h scaled, whose root origin is the centre of its
    /// top edge and which extends downward. Example at scale 0.5 with line width 2: width 60 and
    /// side length 20 - 1 = 19. The left side centre at x (2 - 60)/2 = -29 aligns its outer edge
    /// with the top line's end at -30, and the bottom line sits at y -19.
    /// </summary>
    private GameObject CreateAreaLine(Transform parent, float scaleNum)
    {
        var areaRoot = new GameObject("MipArea");
        areaRoot.transform.SetParent(parent);

        var line = new GameObject("line");
        var img0 = line.AddComponent<Image>().GetComponent<RectTransform>();
        Image imgTemp = img0.GetComponent<Image>();
        imgTemp.color = lineColor;
        imgTemp.raycastTarget = false;
        img0.SetParent(areaRoot.transform);

        float tempw = area_w * scaleNum;
        img0.sizeDelta = new Vector2(tempw, lineWidth);
        img0.anchoredPosition = new Vector2(0, -lineWidth * 0.5f);

        // Copies inherit the first line's colour and size; each copy is re-parented and resized as
        // needed.
        var img1 = Instantiate(line, parent).GetComponent<RectTransform>();
        img1.SetParent(areaRoot.transform);
        // Sets world rotation, turning this copy vertical.
        img1.rotation = uiRotate270;
        float temph = area_h * scaleNum - lineWidth * 0.5f;
        img1.sizeDelta = new Vector2(temph, lineWidth);
        img1.anchoredPosition = new Vector2((lineWidth - tempw) * 0.5f, -(lineWidth + temph) * 0.5f);

        var img2 = Instantiate(img1, parent).GetComponent<RectTransform>();
        img2.SetParent(areaRoot.transform);
        img2.anchoredPosition = new Vector2((tempw - lineWidth) * 0.5f, -(lineWidth + temph) * 0.5f);

        var img3 = Instantiate(line, parent).GetComponent<RectTransform>();
        img3.SetParent(areaRoot.transform);
        img3.anchoredPosition = new Vector2(0, -temph);

        line.gameObject.SetActive(true);
        return areaRoot;
    }

    /// <summary>
    /// Builds a T-shaped outline: a stage_w by stage_h rectangle whose top-edge centre is the root
    /// origin, with a tstage_w by tstage_h runway hanging from the middle of its lower edge. That
    /// lower edge is split into two segments, leaving a gap where the runway joins.
    /// </summary>
    private GameObject CreateStageLine(Transform parent, float scaleNum)
    {
        //生成一个根节点
        var stageRoot = new GameObject("MipStage");
        stageRoot.transform.SetParent(parent);

        var line = new GameObject("line");
        var img0 = line.AddComponent<Image>().GetComponent<RectTransform>();
        Image imgTemp = img0.GetComponent<Image>();
        imgTemp.color = lineColor;
        imgTemp.raycastTarget = false;
        img0.SetParent(stageRoot.transform);

        float tempw = stage_w * scaleNum;
        //底边
        img0.sizeDelta = new Vector2(tempw, lineWidth);
        img0.anchoredPosition = new Vector2(0, -lineWidth * 0.5f);

        var img1 = Instantiate(line, parent).GetComponent<RectTransform>();
        img1.SetParent(stageRoot.transform);
        img1.rotation = uiRotate270;
        float temph = stage_h * scaleNum;
        img1.sizeDelta = new Vector2(temph, lineWidth);
        img1.anchoredPosition = new Vector2((lineWidth - tempw) * 0.5f, (lineWidth - temph) * 0.5f);

        var img2 = Instantiate(img1, parent).GetComponent<RectTransform>();
        img2.SetParent(stageRoot.transform);
        img2.anchoredPosition = new Vector2((tempw - lineWidth) * 0.5f, (lineWidth - temph) * 0.5f);

        var img3 = Instantiate(line, parent).GetComponent<RectTransform>();
        img3.SetParent(stageRoot.transform);
        // The gap between the two lower segments is the runway width minus both side lines.
        // Example at scale 1: twi = 40 - 4 = 36 and each segment is (144 - 36)/2 = 54 long,
        // centred at x ±45, so the gap spans -18 to 18.
        float twi = tstage_w * scaleNum - lineWidth * 2;
        float temp3 = (tempw - twi) * 0.5f;
        img3.sizeDelta = new Vector2(temp3, lineWidth);
        img3.anchoredPosition = new Vector2(-(temp3 + twi) * 0.5f, -temph);

        var img4 = Instantiate(img3, parent).GetComponent<RectTransform>();
        img4.SetParent(stageRoot.transform);
        img4.anchoredPosition = new Vector2((temp3 + twi) * 0.5f, -temph);

        //左边
        var img5 = Instantiate(img1, parent).GetComponent<RectTransform>();
        img5.SetParent(stageRoot.transform);
        // Runway sides are one line width longer than the runway so they overlap the stage's lower
        // edge. At scale 1 they sit at x ±19 and span y -72 to -274.
        float tth = tstage_h * scaleNum + lineWidth;
        img5.sizeDelta = new Vector2(tth, lineWidth);
        img5.anchoredPosition = new Vector2(-(twi + lineWidth) * 0.5f, -lineWidth * 0.5f - temph - (tstage_h * scaleNum) * 0.5f);

        //右边
        var img6 = Instantiate(img5, parent).GetComponent<RectTransform>();
        img6.SetParent(stageRoot.transform);
        img6.anchoredPosition = new Vector2((twi + lineWidth) * 0.5f, -lineWidth * 0.5f - temph - (tstage_h * scaleNum) * 0.5f);

        //顶边
        var img7 = Instantiate(line, parent).GetComponent<RectTransform>();
        img7.SetParent(stageRoot.transform);
        img7.sizeDelta = new Vector2(tstage_w * scaleNum, lineWidth);
        // Closes the runway at its far end; at scale 1 it lies at y -273 with width 40, matching
        // the sides' outer edges.
        img7.anchoredPosition = new Vector2(0, -lineWidth * 0.5f - temph - tstage_h * scaleNum);
        line.SetActive(true);
        return stageRoot;
    }
}
