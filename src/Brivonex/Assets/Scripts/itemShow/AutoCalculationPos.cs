/*
 * Lays out desk objects in two mirrored column groups on either side of a stage, or of a narrow
 * central gap when no stage is given, inside a rectangular area of a UI canvas. CalculatePos first
 * clears the existing Desk-tagged children. It then moves one temporary "TrackPoint" cell across a
 * row-by-column grid and asks CreateItem at each cell whether a desk fits. A cell fits when its
 * centre lies inside the boundary polygon and its collider overlaps nothing under the line area.
 * Accepted cells are instantiated from prefabs and registered with CloseRegionManager. The guest
 * desks are then interleaved left/right and renumbered from 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using FenvoVan;

/// <summary>
/// 自动计算目标在背景中的位置
/// </summary>
public class AutoCalculationPos : MonoBehaviour
{
    //物体距离桌子的矩离
    private float deskSpace;
    //物体对应两列桌子的垂直(y:increase)方向矩离
    private float verticalSpace;
    //物体对应两列桌子的水平(x:increase)方向矩离
    private float horizontalSpace;
    //桌子摆放初始位置(舞台上边到第一桌位置)值
    private float fixedTopSpace = 40f;
    //舞台边上桌子摆放初始位置(舞台边到第一桌位置)值
    private float fixedTStageLength = 20f;
    //没有舞台时桌子摆放初始位置(布局边到第一桌位置)值
    private float fixedTableRadiu = 36f;
    //桌物桌子Tag
    static string tag_Desk = "Desk";
    //桌子的宽高(实际算上桌子挨着的边框)
    public static float itemWidth = 80f;
    /// <summary>
    /// Base cell size in design units before the canvas scale is applied; the track cell and its
    /// collider are derived from these.
    /// </summary>
    public static float itemHeight = 80f;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 计算出目标物体在画布中的摆放坐标
    /// </summary>
    /// <param name="minPos">最小正方形的左下角坐标</param>
    /// <param name="maxPos">最大正方形的右上角坐标</param>
    /// <param name="isSaveCRThing">是否要保持已经DrawThing的一些属性值</param>
    /// <param name="isBestTable">是否最佳桌子,如果为true，就会动态增加相应的桌子</param>
    public void CalculatePos(RectTransform parentNode, //计算出来的桌子的父节点
        Vector2 minPos,//画线区域范围中的一个角,在父节点中(坐标计算相对于父节点中)
        Vector2 maxPos,//画线区域范围中的另一对角,在父节点中(坐标计算相对于父节点中)
		List<Vector2> points,//判断第一排是否合法的边界点
        int deskNum = 0, //摆放桌子数  0:代表根据智能算法摆放，>0 代表根据此参数摆放
        RectTransform stageRect = null, //舞台的Rect
        bool isSaveCRThing = false,//是否要保持已经DrawThing的一些属性值
        bool isBestTable = true//是否最佳桌子
        )

    {
        // Returning here happens before DestroyDeskItem, so a null boundary leaves the existing
        // desks in place.
        if (points == null)
        {
            Debug.Log("points is null.");
            return;
        }
        //首先销毁范围内所有已经创建桌子
        DestroyDeskItem(parentNode, isSaveCRThing, isBestTable);

        //动态生成一个向范围内摆放目标物体的节点

        GameObject trackObj = new GameObject("TrackPoint");
        // The track object is parented to the same node as the desks, so its position is in the
        // same space as the positions the desks receive later.
        trackObj.transform.SetParent(parentNode);
        trackObj.transform.localScale = Vector3.one;
        RectTransform trackRect = trackObj.AddComponent<RectTransform>();
        trackRect.anchoredPosition = Vector2.zero;
        // The cell is the desk size padded by deskSpace on each side, multiplied by the canvas
        // lossy x scale so it matches the world-space positions used below.
        trackRect.sizeDelta = new Vector2(itemWidth + 2 * deskSpace, itemHeight + 2 * deskSpace) * FindUIObject.thingElement.lossyScale.x;
        Bounds rebounds = RectTransformUtility.CalculateRelativeRectTransformBounds(trackRect);
        //这个盒子是用来做碰撞检测的，临时创建，用来检测范围区域内是否有位置可以放置桌子
        BoxCollider2D boxCollider2D = trackObj.AddComponent<BoxCollider2D>();
        // The collider takes the rect's own bounds, so its size matches the cell; IsLineIntersect
        // tests this collider at each candidate position.
        boxCollider2D.size = rebounds.size;
        //在摆放范围框内，先摆放一列作为边，这样摆的桌子关于升降台是对称的
        float stageLeftXPos = 0;
        float stageRightXPos = 0;
        float stageTopYPos = 0;
        // If stageRect is non-null but not a Stage element, the left, right and top values stay 0
        // and the grid is measured from the origin.
        if (stageRect != null)
        {
            //舞台存在时，先获取有效摆放范围
            UIThingElement stageUIThingElement = stageRect.GetComponent<UIThingElement>();
            if (stageUIThingElement != null && stageUIThingElement.elementType == UIThingElement.ElementType.Stage)
            {
                // The horizontal limits come from the "TStage" child, while the vertical start
                // comes from the lower edge of the whole stage rect.
                RectTransform stageRootRect = stageRect.Find("TStage").GetComponent<RectTransform>();
                // The y position minus half the scaled height is the stage's bottom edge, which is
                // where the first row of desks starts.
                stageTopYPos = stageRect.position.y - stageRect.rect.height * 0.5f * FindUIObject.thingElement.lossyScale.x;
                stageLeftXPos = stageRootRect.position.x - stageRootRect.rect.width * 0.5f * FindUIObject.thingElement.lossyScale.x;
                stageRightXPos = stageRootRect.position.x + stageRootRect.rect.width * 0.5f * FindUIObject.thingElement.lossyScale.x;
            }
        }
        else
        {
            //无舞台时，以原有桌子的大小和布局中已经存在的桌子的规模，计算出有效摆放范围
            float centerX = (maxPos.x + minPos.x) * 0.5f;
            // Without a stage, the first row starts below the top of the area, inset by half a
            // point marker and by fixedTopSpace scaled.
            stageTopYPos = maxPos.y - PointLineManage.PointWidth * 0.5f - fixedTopSpace * FindUIObject.thingElement.lossyScale.x;
			// The left and right limits form a gap of fixedTStageLength scaled, centred in the
			// area; for example, with a centre of 500 and a scale of 1 the gap runs from 490 to
			// 510.
			stageLeftXPos = centerX - fixedTStageLength * 0.5f * FindUIObject.thingElement.lossyScale.x;
			stageRightXPos = centerX + fixedTStageLength * 0.5f * FindUIObject.thingElement.lossyScale.x;
        }
        //得到左右列区域大小
        float leftArea = Mathf.Abs(stageLeftXPos - minPos.x);
        // Widths and heights are absolute, so min and max may be given as either pair of opposite
        // corners.
        float rightArea = Mathf.Abs(maxPos.x - stageRightXPos);
        //得到高区域大小
        float heightArea = Mathf.Abs(maxPos.y - minPos.y);
        //得到高度方向可摆放数量
        int heightColumnNum = (int)(heightArea / trackRect.rect.height);
        //得到左列可摆放数量
        int leftColumnNum = (int)(leftArea / trackRect.rect.width);
        //得到右列可摆放数量
        int rightColumnNum = (int)(rightArea / trackRect.rect.width);

        // Each count is truncated: a height of 400 with an 80 cell gives 5 rows, and 70 gives 0,
        // in which case no desk is created on that side.
        float tableRadius = fixedTableRadiu * FindUIObject.thingElement.lossyScale.x;
        // The first row is pushed down by at least tableRadius, or by half the cell height when
        // that is larger, so a small cell still clears the stage.
        float pointOffsetX = boxCollider2D.size.y * 0.5f < tableRadius ? tableRadius : boxCollider2D.size.y * 0.5f;
		// topYPos is the centre y of row 0; row i sits i cell heights lower.
		float topYPos = stageTopYPos - verticalSpace * FindUIObject.thingElement.lossyScale.x - pointOffsetX - 0.01f;

        List<GameObject> leftObjList = new List<GameObject>();
        List<GameObject> rightObjList = new List<GameObject>();
        List<GameObject> objList = new List<GameObject>();

        leftObjList.Clear();
        rightObjList.Clear();
        objList.Clear();
        // deskNum 0 fills every cell that passes CreateItem's checks; a positive deskNum caps the
        // count per side; a negative value creates nothing, and only the clearing and the cleanup
        // of the track object run.
        if (deskNum == 0)
        {
            //左列
            bool isChange = false;
            for (int i = 0; i < heightColumnNum; i++)
            {
                for (int j = 0; j < leftColumnNum; j++)
                {
                    // Only on the first cell: when half the cell is narrower than tableRadius, the
                    // column edge moves out by tableRadius and the half-cell offset is dropped for
                    // the rest of the side.
                    if (i == 0 && j == 0)
                    {
                        if (boxCollider2D.size.x * 0.5f < tableRadius)
                        {
                            stageLeftXPos -= tableRadius;
                            isChange = true;
                        }
                    }
                    float offPos = boxCollider2D.size.x * 0.5f;
                    if (isChange)
                    {
                        offPos = 0;
                    }
                    // Columns grow leftward from the stage's left edge: column j sits j cell
                    // widths further left of the first one.
                    float xPos = stageLeftXPos - (horizontalSpace * FindUIObject.thingElement.lossyScale.x + offPos) - boxCollider2D.size.x * j + 0.01f;
                    float yPos = topYPos - boxCollider2D.size.y * i;
                    trackRect.position = new Vector2(xPos, yPos);
                    // The index is row-major and identical in the merge loop below; index 0 makes
                    // CreateItem build a MainDesk, so the first cell of each side gets the main
                    // desk prefab.
                    int index = i * leftColumnNum + j;
                    // CreateItem returns null for rejected cells, and the null is still added so
                    // that list positions keep matching the grid indices.
                    GameObject gameObject = CreateItem(trackRect, points, index, parentNode, isSaveCRThing, isBestTable);
                    leftObjList.Add(gameObject);
                }
            }
            //右列
            isChange = false;
            for (int i = 0; i < heightColumnNum; i++)
            {
                for (int j = 0; j < rightColumnNum; j++)
                {
                    if (i == 0 && j == 0)
                    {
                        if (boxCollider2D.size.x * 0.5f < tableRadius)
                        {
                            stageRightXPos += tableRadius;
                            isChange = true;
                        }
                    }
                    float offPos = boxCollider2D.size.x * 0.5f;
                    if (isChange)
                    {
                        offPos = 0;
                    }
                    // The right side mirrors the left one: columns grow rightward from the stage's
                    // right edge.
                    float xPos1 = stageRightXPos + (horizontalSpace * FindUIObject.thingElement.lossyScale.x + offPos) + boxCollider2D.size.x * j +
                     0.01f;
                    float yPos = topYPos - boxCollider2D.size.y * i;
                    trackRect.position = new Vector2(xPos1, yPos);
                    int index = i * rightColumnNum + j;
                    GameObject gameObject = CreateItem(trackRect, points, index, parentNode, isSaveCRThing, isBestTable);
                    rightObjList.Add(gameObject);
                }
            }
            //合并
            for (int i = 0; i < heightColumnNum; i++)
            {
                for (int j = 0; j < leftColumnNum; j++)
                {
                    int index = i * leftColumnNum + j;
                    // Null entries (rejected cells) are skipped, and the index-0 main desk is left
                    // out of the guest numbering.
                    if (index < leftObjList.Count && leftObjList[index] != null)
                    {
                        if (j != 0 || i != 0)
                        {
                            objList.Add(leftObjList[index]);
                        }
                    }
                }
            }
            // Right desks are inserted at positions 1, 3, 5 and so on, alternating with the left
            // ones; for example, left L1,L2,L3 and right R1,R2 give L1,R1,L2,R2,L3.
            int offIndex = 1;
            for (int i = 0; i < heightColumnNum; i++)
            {
                for (int j = 0; j < rightColumnNum; j++)
                {
                    int index = i * rightColumnNum + j;
                    if (index < rightObjList.Count && rightObjList[index] != null)
                    {
                        if (j != 0 || i != 0)
                        {
                            // Once the right side has more desks than the left, offIndex passes
                            // the list end and the remaining desks are appended; for example, L1
                            // with R1,R2,R3 gives L1,R1,R2,R3.
                            if (offIndex > objList.Count)
                            {
                                objList.Add(rightObjList[index]);
                            }
                            else
                            {
                                objList.Insert(offIndex, rightObjList[index]);
                            }
                            offIndex += 2;
                        }
                    }
                }
            }
            // Every entry in objList is non-null here, since the merge loops only add non-null
            // items.
            for (int i = 0; i < objList.Count; i++)
            {
                UIThingElement thingElement = objList[i].GetComponent<UIThingElement>();
                Text desc = thingElement.transform.Find("Text").GetComponent<Text>();
                // Guest numbers are reassigned from 1 in the interleaved order, overwriting the
                // number CreateItem displayed, and the object name follows that number.
                thingElement.CrThing.number = i + 1;
                desc.text = thingElement.CrThing.number.ToString();
                thingElement.gameObject.name = "客桌" + desc.text;
                if (thingElement.CrThing.number == 0)
                {
                    desc.gameObject.SetActive(false);
                }
                else
                {
                    desc.gameObject.SetActive(true);
                }
            }
        }
        else if (deskNum > 0)
        {
            // The left side takes the larger half: deskNum 5 gives 3 left and 2 right, and deskNum
            // 1 gives 1 left and 0 right.
            float leftNum = deskNum % 2 == 0 ? deskNum / 2 : deskNum / 2 + 1;
            float rightNum = deskNum - leftNum;
            //左列
            if (leftNum > 0)
            {
                int trueLeftColumnNum = 0;
                bool isChange = false;
                for (int i = 0; i < heightColumnNum; i++)
                {
                    for (int j = 0; j < leftColumnNum; j++)
                    {
                        // Only successful creations count toward the quota, so cells that are
                        // rejected do not use up a desk; the main desk at index 0 counts toward
                        // its side's quota.
                        if (trueLeftColumnNum < leftNum)
                        {
                            if (i == 0 && j == 0)
                            {
                                if (boxCollider2D.size.x * 0.5f < tableRadius)
                                {
                                    stageLeftXPos -= tableRadius;
                                    isChange = true;
                                }
                            }
                            float offPos = boxCollider2D.size.x * 0.5f;
                            if (isChange)
                            {
                                offPos = 0;
                            }
                            float xPos = stageLeftXPos - (horizontalSpace * FindUIObject.thingElement.lossyScale.x + offPos) -
                             boxCollider2D.size.x * j + 0.01f;
                            float yPos = topYPos - boxCollider2D.size.y * i;
                            trackRect.position = new Vector2(xPos, yPos);
                            int index = i * leftColumnNum + j;
                            GameObject gameObject = CreateItem(trackRect, points, index, parentNode, isSaveCRThing, isBestTable);
                            if (gameObject != null)
                            {
                                trueLeftColumnNum++;
                            }
                            leftObjList.Add(gameObject);
                        }
                        else
                        {
                            // Cells past the quota get a null entry so that the row-major indices
                            // used in the merge still line up.
                            leftObjList.Add(null);
                        }

                    }
                }
            }
            //右列
            if (rightNum > 0)
            {
                int trueRightColumnNum = 0;
                bool isChange = false;
                for (int i = 0; i < heightColumnNum; i++)
                {
                    for (int j = 0; j < rightColumnNum; j++)
                    {
                        if (trueRightColumnNum < rightNum)
                        {
                            if (i == 0 && j == 0)
                            {
                                if (boxCollider2D.size.x * 0.5f < tableRadius)
                                {
                                    stageRightXPos += tableRadius;
                                    isChange = true;
                                }
                            }
                            float offPos = boxCollider2D.size.x * 0.5f;
                            if (isChange)
                            {
                                offPos = 0;
                            }
                            float xPos = stageRightXPos + (horizontalSpace * FindUIObject.thingElement.lossyScale.x + offPos) +
                             boxCollider2D.size.x * j + 0.01f;
                            float yPos = topYPos - boxCollider2D.size.y * i;
                            trackRect.position = new Vector2(xPos, yPos);
                            int index = i * rightColumnNum + j;
                            GameObject gameObject = CreateItem(trackRect, points, index, parentNode, isSaveCRThing, isBestTable);
                            if (gameObject != null)
                            {
                                trueRightColumnNum++;
                            }
                            rightObjList.Add(gameObject);
                        }
                        else
                        {
                            rightObjList.Add(null);
                        }

                    }
                }
            }

            // The merge and the renumbering repeat the deskNum 0 path; when a side was skipped,
            // its list is empty and the Count check keeps the indexing in range.
            for (int i = 0; i < heightColumnNum; i++)
            {
                for (int j = 0; j < leftColumnNum; j++)
                {
                    int index = i * leftColumnNum + j;
                    if (index < leftObjList.Count && leftObjList[index] != null)
                    {
                        if (j != 0 || i != 0)
                        {
                            objList.Add(leftObjList[index]);
                        }
                    }
                }
            }
            int offIndex = 1;
            for (int i = 0; i < heightColumnNum; i++)
            {
                for (int j = 0; j < rightColumnNum; j++)
                {
                    int index = i * rightColumnNum + j;
                    if (index < rightObjList.Count && rightObjList[index] != null)
                    {
                        if (j != 0 || i != 0)
                        {
                            if (offIndex > objList.Count)
                            {
                                objList.Add(rightObjList[index]);
                            }
                            else
                            {
                                objList.Insert(offIndex, rightObjList[index]);
                            }
                            offIndex += 2;
                        }
                    }
                }
            }
            for (int i = 0; i < objList.Count; i++)
            {
                UIThingElement thingElement = objList[i].GetComponent<UIThingElement>();
                Text desc = thingElement.transform.Find("Text").GetComponent<Text>();
                thingElement.CrThing.number = i + 1;
                desc.text = thingElement.CrThing.number.ToString();
                thingElement.gameObject.name = "客桌" + desc.text;
                if (thingElement.CrThing.number == 0)
                {
                    desc.gameObject.SetActive(false);
                }
                else
                {
                    desc.gameObject.SetActive(true);
                }
            }
        }

        // The track object must outlive every CreateItem call, because each call reads its
        // position and its collider.
        DestroyImmediate(trackObj);
    }

    /// <summary>
    /// 创建物体
    /// </summary>
    private GameObject CreateItem(RectTransform trackRect,List<Vector2> points, int index, RectTransform parentNode, bool isSaveCRThing = false, bool isBestTable = true)
    {
        // A cell is accepted only when its centre is inside the polygon and its collider touches
        // no collider under the line area.
        if (IsInPolygon(trackRect.position,points) && !IsLineIntersect(trackRect))
        {
            GameObject gameObject = null;
            UIThingElement thingElement = null;
            string thingName;
            // Index 0 selects the main desk prefab and registers the anchor with the main flag set
            // to true; every other index makes a guest desk.
            if (index == 0)
            {
                gameObject = Instantiate(Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + DrawClassifManage.loading2DThingPath + "MainDesk"));
                thingElement = gameObject.GetComponent<UIThingElement>();
                if (thingElement == null)
                {
                    thingElement = gameObject.AddComponent<UIThingElement>();
                }
                thingElement.elementType = UIThingElement.ElementType.MainDesk;
                // The Name and the object name share the "主桌" prefix plus the index, which here is
                // always 0.
                thingName = thingElement.Name = "主桌" + index;
                gameObject.name = thingName;
                float w = thingElement.GetComponent<RectTransform>().rect.width;
                float h = thingElement.GetComponent<RectTransform>().rect.height;
                thingElement.SetThingLengthAndScale(w, h, Vector2.one);
                // The anchor is registered in line-point coordinates multiplied by
                // enlargeConversion, and the returned CrThing is stored on the element.
                var point1 = PointLineManage.PointToLinePoint(trackRect.position);
                var point2 = new Vector2(point1.x * PointLineManage.enlargeConversion, point1.y * PointLineManage.enlargeConversion);
                thingElement.CrThing = CloseRegionManager.Instance.AddTableAnchor(point2.x, point2.y, true, isBestTable, 0, false, true);
            }
            else
            {
                gameObject = Instantiate(Resources.Load<GameObject>(DrawClassifManage.prefabeDirectory2DPath + DrawClassifManage.loading2DThingPath + "GuestDesk"));
                thingElement = gameObject.GetComponent<UIThingElement>();
                if (thingElement == null)
                {
                    thingElement = gameObject.AddComponent<UIThingElement>();
                }
                thingElement.elementType = UIThingElement.ElementType.GuestDesk;
                thingName = thingElement.Name = "客桌" + index;
                gameObject.name = thingName;
                float w = thingElement.GetComponent<RectTransform>().rect.width;
                float h = thingElement.GetComponent<RectTransform>().rect.height;
                thingElement.SetThingLengthAndScale(w, h, Vector2.one);
                var point1 = PointLineManage.PointToLinePoint(trackRect.position);
                var point2 = new Vector2(point1.x * PointLineManage.enlargeConversion, point1.y * PointLineManage.enlargeConversion);
                // Guest desks are registered with the main flag set to false; the number shown
                // comes from the returned CrThing and is replaced by CalculatePos during
                // renumbering.
                thingElement.CrThing = CloseRegionManager.Instance.AddTableAnchor(point2.x, point2.y, false, isBestTable, 0, false, true);

                // The label is hidden when the registered number is 0.
                Text desc = thingElement.transform.Find("Text").GetComponent<Text>();
                desc.text = thingElement.CrThing.number.ToString();
                if (thingElement.CrThing.number == 0)
                {
                    desc.gameObject.SetActive(false);
                }
                else
                {
                    desc.gameObject.SetActive(true);
                }
            }
            // The Desk tag is what DestroyDeskItem uses to find these objects on the next layout.
            gameObject.tag = tag_Desk;
            gameObject.transform.SetParent(parentNode);
            gameObject.transform.localScale = Vector3.one;
            RectTransform rect = gameObject.GetComponent<RectTransform>();
            // Position is copied in world space, so the desk lands on the cell centre that was
            // tested, whatever the parent's scale.
            rect.position = trackRect.position;
            BoxCollider2D boxColl2D = rect.GetComponent<BoxCollider2D>();
            // The desk's own collider is resized to its rect, which is unpadded, unlike the track
            // cell.
            boxColl2D.size = new Vector2(rect.rect.width, rect.rect.height);
            boxColl2D.edgeRadius = 0.1f;
            return gameObject;
        }
        // Null tells the caller that the cell was rejected; the caller stores it to keep indices
        // aligned.
        return null;
    }

    /// <summary>
    /// 销毁所有桌子
    /// </summary>
    /// <param name="backRect"></param>
    public static void DestroyDeskItem(RectTransform backRect, bool isSaveCRThing = false, bool isBestTable = true)
    {
        // The scale-point manager object is moved directly under backRect before the scan.
        FindUIObject.scalePointManage.transform.SetParent(backRect);
        // Desks are collected first and destroyed afterwards, because destroying during the child
        // loop would shift childCount and the indices.
        ArrayList arr = new ArrayList();
        for (int i = 0; i < backRect.childCount; i++)
        {
            if (backRect.GetChild(i).tag == tag_Desk)
            {
                arr.Add(backRect.GetChild(i).gameObject);
            }
        }

        //在销毁之前，保存一份数据。。
        if (isSaveCRThing == true)
        {
            //client 清理本地保存的餐桌
            CloseRegionManager.Instance.ClearAllTables(isBestTable, !isBestTable);
        }

        // Only direct children with the Desk tag are destroyed; nested objects and untagged
        // children remain.
        foreach (var item in arr)
        {
            DestroyImmediate((GameObject)item);
        }
    }

    /// <summary>
    /// 桌子位置之间是否相交
    /// </summary>
    private bool IsIntersect(RectTransform rect, RectTransform backRect)
    {
        // A rect without a BoxCollider2D is treated as overlapping nothing.
        BoxCollider2D boxCollider1 = rect.GetComponent<BoxCollider2D>();
        if (!boxCollider1)
        {
            return false;
        }
        // Each direct child of backRect that has a collider, other than rect itself, is tested by
        // bounds overlap; the first hit returns true.
        for (int i = 0; i < backRect.childCount; i++)
        {
            Transform tran = backRect.GetChild(i);
            if (tran != rect.transform)
            {
                BoxCollider2D boxCollider2 = tran.GetComponent<BoxCollider2D>();
                if (boxCollider2)
                {
                    if (boxCollider1.bounds.Intersects(boxCollider2.bounds))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 桌子位置之间是否与坐标区有交点
    /// </summary>
    private bool IsLineIntersect(RectTransform rect)
    {
        // This is the same bounds test as IsIntersect, but made against the children of
        // FindUIObject.lineAreaRect.
        BoxCollider2D boxCollider1 = rect.GetComponent<BoxCollider2D>();
        if (!boxCollider1)
        {
            return false;
        }
        // Only direct children of the line area are checked, and a child without a BoxCollider2D
        // is ignored.
        for (int i = 0; i < FindUIObject.lineAreaRect.childCount; i++)
        {
            if (FindUIObject.lineAreaRect.GetChild(i) != rect.transform)
            {
                BoxCollider2D boxCollider2 = FindUIObject.lineAreaRect.GetChild(i).GetComponent<BoxCollider2D>();
                if (boxCollider2)
                {
                    if (boxCollider1.bounds.Intersects(boxCollider2.bounds))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }



	/// <summary>
	/// 检测点是否在封闭多边形内
	///<para>*算法基于射线法</para>
	/// </summary>
	/// <param name="checkPoint">要检查的点</param>
	/// <param name="polygonPoints">组成封闭多边形的点的集合</param>
	public bool IsInPolygon(Vector2 checkPoint, List<Vector2> polygonPoints)
	{
        // A null polygon counts as outside; an empty list is not covered by this check, and the
        // first element is read directly.
        if (polygonPoints == null)
        {
            return false;
        }
		int i, j = 0;
		double X;
		Vector2 p1, p2;
		int n = polygonPoints.Count;
		// p1 starts at the first vertex, and i % n wraps the last edge back to it, so the polygon
		// is closed without repeating the first point.
		p1 = polygonPoints[0];
		for (i = 1; i <= n; i++)
		{
			p2 = polygonPoints[i % n];
			// An edge is counted only when the point's y lies in the half-open range (min, max],
			// so a vertex shared by two edges is crossed once; horizontal edges and edges entirely
			// to the left are skipped.
			if (checkPoint.y > Mathf.Min(p1.y, p2.y) && checkPoint.y <= Mathf.Max(p1.y, p2.y) && checkPoint.x <= Mathf.Max(p1.x, p2.x) && p1.y != p2.y)
			{
				// X is where the horizontal line through the point meets the edge; a crossing
				// counts when the point lies at or left of it.
				X = (checkPoint.y - p1.y) * (p2.x - p1.x) / (p2.y - p1.y) + p1.x;
				// For the square (0,0),(10,0),(10,10),(0,10) and the point (5,5), only the right
				// edge counts, so j is 1 and the point is inside; for (15,5), j is 0 and it is
				// outside.
				if (p1.x == p2.x || checkPoint.x <= X)
				{
					j++;
				}
			}
			p1 = p2;
		}
		// An odd number of crossings means the point is inside.
		if (j % 2 == 0)
		{
			return false;
		}
		return true;
	}
}
