/*
 * Keeps one static selection list that every method shares and turns mouse input into changes to
 * it. Update records the object under a left or right press and acts only if the release still
 * matches. Selection changes go through ActiveSelectObjectState, HideCurrSelectState and
 * HideAllSelectState, which set the outline and list highlight and then call ShowAxisAndPanel to
 * move or hide the axis, measuring line and panels. Each menu action reads the selection through
 * GetSelectThingList, checks its rules, shows a bubble tip and stops if they fail, and otherwise
 * rebuilds the selection. Replace mode lives in replaceThingObj and the cursor until
 * CancleReplaceThing resets both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 场景中物件的选择管理：当前选中列表、选中状态、右键菜单的操作（成组、解组、拆分、复制、删除、替换），
/// 挂在场景节点上，每帧处理鼠标在场景中的点选
/// </summary>
public class SelectThing : MonoBehaviour
{
    /// <summary>
    /// 是否正在拾取（新加入的物件跟随鼠标）
    /// </summary>
    public static PickUPType pickUPType = PickUPType.NoPickUp;
    /// <summary>
    /// 正在被替换的物件
    /// </summary>
    public static ThingObject replaceThingObj;
    /// <summary>
    /// 替换时的鼠标样式
    /// </summary>
    public static Texture2D replaceTexture;
    /// <summary>
    /// Collider object under the left press. It is public so other code can set it to null, and a
    /// null value makes the next release do nothing.
    /// </summary>
    public static GameObject mouseDownObj;
    /// <summary>
    /// Collider object under the right press. As with mouseDownObj, a null value means the next
    /// right release opens no menu.
    /// </summary>
    public static GameObject rightMouDownObj;

    /// <summary>
    /// Resources path of the replace cursor texture, loaded once on first use in
    /// ReplaceMakerThingObj.
    /// </summary>
    private const string replaceCursorPath = "CursorTex/ReplaceCursor";
    /// <summary>
    /// Transforms of selected ThingObject nodes, with no duplicates because every Add is guarded by
    /// Contains. Entries can be destroyed objects, so GetSelectThingList skips Unity-null entries.
    /// </summary>
    private static List<Transform> m_CurrSelectList = new List<Transform>();

    #region 鼠标点选

    /// <summary>
    /// Runs only with no pickup in progress, mouse control enabled, a WeddingManager present and no
    /// move path playing. This also guarantees WeddingManager.Instance is non-null when
    /// GetPickThing reads WorkingArea.
    /// </summary>
    void Update()
    {
        //点选随相机的鼠标控制（2D户型和输入时关闭）
        if (pickUPType != PickUPType.NoPickUp || !FindUIObject.mouseControl.enabled || WeddingManager.Instance == null || WeddingManager.Instance.IsMovePathPlaying())
        {
            return;
        }
        //左键按下记录物件，抬起时仍是它才选中（拖动坐标轴时坐标轴会清掉记录）
        if (Input.GetMouseButtonDown(0) && !Input.GetKey(KeyCode.LeftAlt))
        {
            // Without Ctrl the axis is checked, so a press on it records null and the following
            // release leaves the selection alone. With Ctrl held, the axis is not checked and the
            // pick passes through to what lies behind it. Presses with LeftAlt held are not
            // recorded.
            mouseDownObj = MousePickObject(!Input.GetKey(KeyCode.LeftControl));
        }
        else if (Input.GetMouseButtonUp(0) && mouseDownObj != null)
        {
            // The release pick skips the axis check, and it must hit the same collider object as
            // the press. Dragging from one object onto another therefore selects nothing.
            if (MousePickObject(false) == mouseDownObj)
            {
                // Null when the hit object is not a thing directly inside the working area.
                ThingObject thingObj = GetPickThing(mouseDownObj);
                if (Input.GetKey(KeyCode.LeftControl))
                {
                    // With Ctrl the thing is toggled. A null thing is ignored, so a Ctrl click on
                    // empty space keeps the current selection.
                    MultipleSelectObject(thingObj, true);
                }
                else if (thingObj != null)
                {
                    SimpleObjectSelectEffect(thingObj, true);
                }
                else
                {
                    // A plain click on anything that is not a working-area thing clears the
                    // selection.
                    HideAllSelectState();
                }
            }
            // Cleared whether or not the release matched, so every press is used once.
            mouseDownObj = null;
        }
        //右键按下记录物件，没有转动相机就抬起时弹出菜单（转动相机时MouseControl清掉记录）
        if (Input.GetMouseButtonDown(1))
        {
            // A right press has no axis check, so a press on the axis never records anything; the
            // second raycast skips the axis layer.
            rightMouDownObj = MousePickObject(false);
        }
        else if (Input.GetMouseButtonUp(1) && rightMouDownObj != null)
        {
            ThingObject thingObj = GetPickThing(rightMouDownObj);
            rightMouDownObj = null;
            if (thingObj != null)
            {
                // A right click on an unselected thing makes it the only selection. A right click
                // on an already selected thing keeps a multi-selection, so the menu acts on the
                // whole set.
                if (!IsExitCurrSelectList(thingObj.transform))
                {
                    SimpleObjectSelectEffect(thingObj, true);
                }
                MouseRightTriggerShowUI(Input.mousePosition, true, false);
            }
        }
    }

    /// <summary>
    /// 鼠标下的场景物体（在UI上或点中坐标轴时为空）
    /// </summary>
    private static GameObject MousePickObject(bool checkAxis)
    {
        if (IsPointOverGameObject(Input.mousePosition))
        {
            return null;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // A ray of length 1000 tested only against the axis layer.
        if (checkAxis && Physics.Raycast(ray, 1000, 1 << MyGlobal.Layer_3DAxis))
        {
            return null;
        }
        // Same ray with the axis layer masked out, so the axis never becomes the picked object.
        if (Physics.Raycast(ray, out hit, 1000, ~(1 << MyGlobal.Layer_3DAxis)))
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// 点中的物体所属的、工作区域中最上层的物件
    /// </summary>
    private static ThingObject GetPickThing(GameObject obj)
    {
        // Climbs from the hit collider to the nearest ThingObject, then up through parents until
        // the parent is an area or null. Example: for a chair inside a group inside area A, the
        // chair gives the group, because the group's parent is an area.
        ThingObject thingObj = obj != null ? obj.GetComponentInParent<ThingObject>() : null;
        while (thingObj != null && thingObj.ParentThing != null && !thingObj.ParentThing.IsArea)
        {
            thingObj = thingObj.ParentThing;
        }
        // Only things whose direct parent is the working area can be picked. Things in other
        // areas, and top-level things with no parent, give null.
        if (thingObj == null || thingObj.ParentThing != WeddingManager.Instance.WorkingArea)
        {
            return null;
        }
        return thingObj;
    }

    #endregion

    #region 查询

    /// <summary>
    /// 当前选中的物件（ThingObject所在的节点）
    /// </summary>
    public static List<Transform> GetCurrSelectList()
    {
        // Returns the live list, not a copy, so changes made by callers change the selection
        // itself.
        return m_CurrSelectList;
    }

    /// <summary>
    /// 屏幕点是否在UI上
    /// </summary>
    public static bool IsPointOverGameObject(Vector3 screenPos)
    {
        if (EventSystem.current == null)
        {
            return false;
        }
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = screenPos;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        // Any UI raycast hit at all counts as over UI.
        return results.Count > 0;
    }

    /// <summary>
    /// 是否正在场景中改变选中灯光的范围（没有在场景中拖动灯光范围的操作）
    /// </summary>
    public static bool IsChangeRangeOfSelectLight()
    {
        // Always false.
        return false;
    }

    /// <summary>
    /// 当前只选中了一个灯光
    /// </summary>
    public static bool CurrSelectOneIsLight()
    {
        if (m_CurrSelectList.Count == 1)
        {
            ThingObject to = m_CurrSelectList[0].GetComponent<ThingObject>();
            return to != null && to.IsLight;
        }
        return false;
    }

    /// <summary>
    /// 编辑的素材中是否有原始素材
    /// </summary>
    public static bool IsHaveOringThingInEditorThing()
    {
        // Scans every ThingObject in the scene, not just the selected ones.
        ThingObject[] things = Object.FindObjectsOfType<ThingObject>();
        for (int i = 0; i < things.Length; i++)
        {
            if (things[i].ObjectType == ThingObjectType.ThingRaw)
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsExitCurrSelectList(Transform trans)
    {
        return m_CurrSelectList.Contains(trans);
    }

    /// <summary>
    /// 选中物件的包围盒（不算影子、视图对象和粒子），没有模型时为物件位置的包围盒
    /// </summary>
    public static Bounds CalculationSelectListBounds()
    {
        // With no selection the result stays a zero-size box at the origin.
        Bounds bounds = new Bounds();
        bool hasRenderer = false;
        for (int i = 0; i < m_CurrSelectList.Count; i++)
        {
            Renderer[] renderers = m_CurrSelectList[i].GetComponentsInChildren<Renderer>();
            for (int j = 0; j < renderers.Length; j++)
            {
                // Renderers whose names end in _view or _shadow, and renderers with a
                // ParticleSystem, are left out.
                if (renderers[j].name.EndsWith("_view") || renderers[j].name.EndsWith("_shadow") || renderers[j].GetComponent<ParticleSystem>())
                {
                    continue;
                }
                if (!hasRenderer)
                {
                    // The first kept renderer seeds the box, so the origin is not pulled into it.
                    bounds = renderers[j].bounds;
                    hasRenderer = true;
                }
                else
                {
                    bounds.Encapsulate(renderers[j].bounds);
                }
            }
        }

        if (!hasRenderer && m_CurrSelectList.Count > 0)
        {
            // Fallback to positions only. Example: things at (0,0,0) and (2,0,4) give center
            // (1,0,2) and size (2,0,4).
            bounds = new Bounds(m_CurrSelectList[0].position, Vector3.zero);
            for (int i = 1; i < m_CurrSelectList.Count; i++)
            {
                bounds.Encapsulate(m_CurrSelectList[i].position);
            }
        }
        return bounds;
    }

    /// <summary>
    /// 选中物件上开着的碰撞体（移动时关闭，结束后打开）
    /// </summary>
    public static void GetSelectListCollider(ref List<Collider> colliderList)
    {
        // Appends to the caller's list without clearing it. Only enabled colliders are added, and
        // each is added once.
        for (int i = 0; i < m_CurrSelectList.Count; i++)
        {
            Collider[] colliders = m_CurrSelectList[i].GetComponentsInChildren<Collider>();
            for (int j = 0; j < colliders.Length; j++)
            {
                if (colliders[j].enabled && !colliderList.Contains(colliders[j]))
                {
                    colliderList.Add(colliders[j]);
                }
            }
        }
    }

    /// <summary>
    /// 记录选中物件相对目标（坐标轴）的偏移
    /// </summary>
    public static void GetSelectListOffPosToTarget(Transform target, ref List<Vector3> posOff)
    {
        // One offset per selected entry, in selection order. SetSelectListObjctPos relies on that
        // same index order, so the selection must not change between the two calls.
        posOff.Clear();
        for (int i = 0; i < m_CurrSelectList.Count; i++)
        {
            posOff.Add(m_CurrSelectList[i].position - target.position);
        }
    }

    /// <summary>
    /// 目标移动后，按记录的偏移放置选中物件
    /// </summary>
    public static void SetSelectListObjctPos(Transform target, List<Vector3> posOff)
    {
        // Stops at the shorter of the two lists. Example: target at (5,0,0) with offset (1,0,-2)
        // places the thing at (6,0,-2).
        for (int i = 0; i < m_CurrSelectList.Count && i < posOff.Count; i++)
        {
            m_CurrSelectList[i].position = target.position + posOff[i];
        }
    }

    #endregion

    #region 选中状态

    /// <summary>
    /// 取消所有选中
    /// </summary>
    public static void HideAllSelectState()
    {
        // Outlines are hidden before the list is cleared, while the entries are still reachable.
        for (int i = 0; i < m_CurrSelectList.Count; i++)
        {
            HideOutline(m_CurrSelectList[i]);
        }
        m_CurrSelectList.Clear();
        ShowAxisAndPanel();
    }

    /// <summary>
    /// 取消一个物件的选中
    /// </summary>
    public static void HideCurrSelectState(ThingObject thingObj)
    {
        // Remove returns false for a thing that is not selected, and then nothing is refreshed.
        if (thingObj != null && m_CurrSelectList.Remove(thingObj.transform))
        {
            HideOutline(thingObj.transform);
            ShowAxisAndPanel();
        }
    }

    /// <summary>
    /// 加入选中
    /// </summary>
    public static void ActiveSelectObjectState(ThingObject thingObj)
    {
        if (thingObj != null && !m_CurrSelectList.Contains(thingObj.transform))
        {
            m_CurrSelectList.Add(thingObj.transform);
            // 高亮物件和列表条目（条目高亮时刷新属性面板）
            SceneObjectRecordUIItem record = thingObj.GetComponent<SceneObjectRecordUIItem>();
            // The outline and highlight are applied only when the thing already has a list item.
            if (record != null && record.objectListItem != null)
            {
                record.ShowOutlineAndUIHeightLight();
            }
            // The axis always goes to the first selected entry, so adding more things does not
            // move it.
            ShowAxisAndPanel();
        }
    }

    /// <summary>
    /// 单选：只选中这一个物件
    /// </summary>
    /// <param name="isShowUIItem">是否把物件列表定位到该物件（从场景中选中时）</param>
    public static void SimpleObjectSelectEffect(ThingObject thingObj, bool isShowUIItem)
    {
        // Clears first, so the new thing ends up as the first and only entry.
        HideAllSelectState();
        ActiveSelectObjectState(thingObj);
        if (isShowUIItem)
        {
            ShowObectListManage.ShowCurrentThingUIItem(thingObj);
        }
    }

    /// <summary>
    /// 多选：未选中的加入，已选中的取消
    /// </summary>
    public static void MultipleSelectObject(ThingObject thingObj, bool isCancelSelected)
    {
        if (thingObj == null)
        {
            return;
        }
        if (m_CurrSelectList.Contains(thingObj.transform))
        {
            // When isCancelSelected is false an already selected thing stays selected, so the call
            // can only add.
            if (isCancelSelected)
            {
                HideCurrSelectState(thingObj);
            }
        }
        else
        {
            ActiveSelectObjectState(thingObj);
        }
    }

    /// <summary>
    /// 右键选中物件时显示菜单，按选中类型开放菜单项
    /// </summary>
    public static void MouseRightTriggerShowUI(Vector3 pos, bool isScreenPos, bool isSearchUI)
    {
        // No menu appears without a selection, which also keeps GetSelectThingType from reading an
        // empty list through this path.
        if (m_CurrSelectList.Count == 0)
        {
            return;
        }
        FindUIObject.mouseRightShowPanel.ShowPanelPos(pos, GetSelectThingType(isSearchUI), isScreenPos);
    }

    /// <summary>
    /// 保存组合后，给还没有列表条目的组节点补上条目
    /// </summary>
    public static void AddUIItemToGroupNodeWithMissUI()
    {
        List<ThingObject> thingList = GetSelectThingList();
        for (int i = 0; i < thingList.Count; i++)
        {
            SceneObjectRecordUIItem record = thingList[i].GetComponent<SceneObjectRecordUIItem>();
            // Adds the record component where it is missing, then builds the item for every thing
            // that lacks one.
            if (record == null || record.objectListItem == null)
            {
                if (record == null)
                {
                    thingList[i].gameObject.AddComponent<SceneObjectRecordUIItem>();
                }
                ShowObectListManage.CreateUIItemDependentThingObject(thingList[i], false);
            }
        }
    }

    #endregion

    #region 右键菜单操作

    /// <summary>
    /// 把选中的物件成组
    /// </summary>
    public static ThingObject MakeCombineNewObject()
    {
        List<ThingObject> thingList = GetSelectThingList();
        if (IsHaveAreaNode(thingList))
        {
            ShowTip(MyGlobal.areaNodeCopyError);
            return null;
        }
        // A count mismatch means some selected entries were destroyed or have no ThingObject, and
        // grouping is refused.
        if (thingList.Count < 2 || thingList.Count != m_CurrSelectList.Count)
        {
            ShowTip(MyGlobal.sampleMakeGroupError);
            return null;
        }
        // Every thing needs a parent and the same enclosing area as the first one.
        ThingObject area = GetThingArea(thingList[0]);
        for (int i = 0; i < thingList.Count; i++)
        {
            if (thingList[i].ParentThing == null)
            {
                ShowTip(MyGlobal.sampleMakeGroupError);
                return null;
            }
            if (GetThingArea(thingList[i]) != area)
            {
                ShowTip(MyGlobal.diffAreaMakeGroupError);
                return null;
            }
        }
        // On failure the tip shows ThingManager's last error.
        ThingObject group = ThingManager.MakeThingGroup(thingList);
        if (group == null)
        {
            ShowTip(ThingManager.GetLastError());
            return null;
        }
        // The new group gets a record and a list item, its children's items move under it, and it
        // becomes the only selection.
        group.gameObject.AddComponent<SceneObjectRecordUIItem>();
        ShowObectListManage.CreateObjectItem(group);
        ShowObectListManage.SetNewMakeGroupChilidUIItem(group);
        SimpleObjectSelectEffect(group, true);
        return group;
    }

    /// <summary>
    /// 解组：只能解开单个普通组
    /// </summary>
    public static void SetRemoveGroupCurrentSelect()
    {
        ThingObject group = GetRemoveGroupThing();
        if (group == null)
        {
            return;
        }
        // Deselects before the group is undone, so the outline belongs to a live object.
        HideAllSelectState();
        ObjectListItem groupItem = ShowObectListManage.GetThingUIItem(group);
        List<ThingObject> childList = ThingManager.UndoThingGroup(group);
        if (groupItem != null)
        {
            // 子条目回到上一级条目下
            groupItem.DestroyObjectAndTransferChild();
        }
        // The freed children become the new selection, and the list is positioned at the first of
        // them.
        for (int i = 0; i < childList.Count; i++)
        {
            ActiveSelectObjectState(childList[i]);
        }
        if (childList.Count > 0)
        {
            ShowObectListManage.SetRootNodeThingUIItemPos(childList[0]);
        }
    }

    /// <summary>
    /// 拆分组合素材，拆分后变成普通组
    /// </summary>
    public static void SplitThingPrefab()
    {
        List<ThingObject> thingList = GetSelectThingList();
        // UnpickThingGroup is called only for a single selected group that is a thing group.
        if (thingList.Count == 1 && thingList[0].IsThingGroup && ThingManager.UnpickThingGroup(thingList[0]))
        {
            // 变成普通组：可改名，子物件也有条目
            ObjectListItem item = ShowObectListManage.GetThingUIItem(thingList[0]);
            if (item != null)
            {
                // Name editing is enabled and the type name cleared, so the item shows as an
                // ordinary group.
                item.DisableChangeNameInput(true);
                item.SetThingTypeName(string.Empty);
            }
            ShowObectListManage.CreateUIItemDependentThingObject(thingList[0], true);
        }
    }

    /// <summary>
    /// 复制选中物件，选中复制出的物件
    /// </summary>
    public static void CloneSelectCurrentThingObject()
    {
        List<ThingObject> thingList = GetSelectThingList();
        if (thingList.Count == 0)
        {
            return;
        }
        if (IsHaveAreaNode(thingList))
        {
            ShowTip(MyGlobal.areaNodeCopyError);
            return;
        }
        // Area and raw things block copying of the whole selection before any copy is made.
        for (int i = 0; i < thingList.Count; i++)
        {
            if (thingList[i].ObjectType == ThingObjectType.ThingRaw)
            {
                ShowTip(MyGlobal.originalSourceCopyError);
                return;
            }
        }

        List<ThingObject> cloneList = new List<ThingObject>();
        for (int i = 0; i < thingList.Count; i++)
        {
            ThingObject cloneObj = WeddingManager.Instance.CopyThing(thingList[i]);
            cloneList.Add(cloneObj);
            // 复制出的物件带着原物件的条目引用，给它和它的子物件建自己的条目
            SceneObjectRecordUIItem[] records = cloneObj.GetComponentsInChildren<SceneObjectRecordUIItem>(true);
            for (int j = 0; j < records.Length; j++)
            {
                // The copy carries the original's list item references. They are cleared so the
                // copy and its children get their own items instead of sharing the original's.
                records[j].objectListItem = null;
            }
            if (records.Length > 0)
            {
                ShowObectListManage.CreateUIItemDependentThingObject(cloneObj, true);
            }
        }

        // Selection switches to the copies only after every copy exists.
        HideAllSelectState();
        for (int i = 0; i < cloneList.Count; i++)
        {
            ActiveSelectObjectState(cloneList[i]);
        }
    }

    /// <summary>
    /// 删除选中物件
    /// </summary>
    public static void DestroySelectObject()
    {
        // There is no empty check; an empty selection just runs HideAllSelectState and deletes
        // nothing.
        List<ThingObject> thingList = GetSelectThingList();
        if (IsHaveAreaNode(thingList))
        {
            ShowTip(MyGlobal.areaNodeCopyError);
            return;
        }

        // Deselects first so the outlines are hidden while the objects still exist.
        HideAllSelectState();
        for (int i = 0; i < thingList.Count; i++)
        {
            // Ends replace mode if this thing is the one being replaced, and resets the cursor.
            CancleReplaceThing(thingList[i]);
            // The list item is removed before the thing itself is deleted.
            DestroyUIItem(thingList[i]);
            WeddingManager.Instance.DeleteThing(thingList[i]);
        }
    }

    /// <summary>
    /// 重命名普通组
    /// </summary>
    public static void OpenReNameGroupThing()
    {
        List<ThingObject> thingList = GetSelectThingList();
        // Renaming applies only to a single ordinary group that has a list item.
        if (thingList.Count != 1 || !thingList[0].IsNormalGroup)
        {
            return;
        }
        ObjectListItem item = ShowObectListManage.GetThingUIItem(thingList[0]);
        if (item != null)
        {
            item.OpenNameInputState(true);
        }
    }

    /// <summary>
    /// 对单个素材或组合物件打开自动生成（环形、矩形阵列）
    /// </summary>
    public static void AutoGeneratCircle()
    {
        List<ThingObject> thingList = GetSelectThingList();
        // Exactly one thing, neither an area nor a light.
        if (thingList.Count != 1 || thingList[0].IsArea || thingList[0].IsLight)
        {
            ShowTip(MyGlobal.autoGeneratError);
            return;
        }
        FindUIObject.quickCombine.ShowPanel(thingList[0]);
    }

    /// <summary>
    /// 开始替换单个素材或组合物件，之后点击的素材将替换它
    /// </summary>
    public static void ReplaceMakerThingObj()
    {
        List<ThingObject> thingList = GetSelectThingList();
        if (thingList.Count != 1 || thingList[0].IsArea || thingList[0].IsLight)
        {
            ShowTip(MyGlobal.replaceThingError);
            return;
        }

        // Stores the target; what is clicked afterwards is matched against this static.
        replaceThingObj = thingList[0];
        if (replaceTexture == null)
        {
            replaceTexture = Resources.Load<Texture2D>(replaceCursorPath);
        }
        // The hotspot is the texture center. Example: a 32x32 texture gives (16,16).
        Cursor.SetCursor(replaceTexture, new Vector2(replaceTexture.width * 0.5f, replaceTexture.height * 0.5f), CursorMode.Auto);
    }

    /// <summary>
    /// 取消替换；给出物件时只在它是被替换的物件时取消
    /// </summary>
    public static void CancleReplaceThing(ThingObject thingObj = null)
    {
        // With no argument any replace is cancelled. With an argument it is cancelled only if that
        // thing is the target.
        if (replaceThingObj == null || (thingObj != null && thingObj != replaceThingObj))
        {
            return;
        }
        replaceThingObj = null;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    #endregion

    /// <summary>
    /// 选中变化后：坐标轴放到第一个选中物件上，没有选中时隐藏坐标轴、属性面板和右键菜单
    /// </summary>
    private static void ShowAxisAndPanel()
    {
        if (m_CurrSelectList.Count > 0)
        {
            if (FindUIObject.axisTrans != null)
            {
                FindUIObject.axisTrans.position = m_CurrSelectList[0].position;
                FindUIObject.axisTrans.gameObject.SetActive(true);
            }
            //测距线
            if (FindUIObject.mesuringDistaneTran != null)
            {
                // The measuring line is switched on and attached to the first selected entry.
                FindUIObject.mesuringDistaneTran.gameObject.SetActive(true);
                FindUIObject.mesuringDistaneTran.GetComponent<MeasuringLineControl>().SetMeasuringLineToObj(m_CurrSelectList[0]);
            }
            return;
        }
        // With an empty selection, the measuring line, axis, info panel and right-click menu are
        // all hidden. Each is skipped if it was never found.
        if (FindUIObject.mesuringDistaneTran != null)
        {
            FindUIObject.mesuringDistaneTran.gameObject.SetActive(false);
        }
        if (FindUIObject.axisTrans != null)
        {
            FindUIObject.axisTrans.gameObject.SetActive(false);
        }
        if (FindUIObject.bottomPanelInputSlider != null)
        {
            FindUIObject.bottomPanelInputSlider.HideInputObjectInfoPanel();
        }
        if (FindUIObject.mouseRightShowPanel != null)
        {
            FindUIObject.mouseRightShowPanel.HidePanel();
        }
    }

    private static void HideOutline(Transform trans)
    {
        SceneObjectRecordUIItem record = trans != null ? trans.GetComponent<SceneObjectRecordUIItem>() : null;
        if (record != null && record.objectListItem != null)
        {
            record.HideOutlineAndUIHeightLight();
        }
    }

    /// <summary>
    /// 删除物件的列表条目和搜索条目
    /// </summary>
    private static void DestroyUIItem(ThingObject thingObj)
    {
        ObjectListItem item = ShowObectListManage.GetThingUIItem(thingObj);
        if (item == null)
        {
            return;
        }
        if (item.GetSearchUIItem() != null)
        {
            // DestroyImmediate removes the search item and the list item at once, before the
            // deletion that follows in DestroySelectObject.
            Object.DestroyImmediate(item.GetSearchUIItem().gameObject);
        }
        Object.DestroyImmediate(item.gameObject);
    }

    private static List<ThingObject> GetSelectThingList()
    {
        List<ThingObject> thingList = new List<ThingObject>();
        for (int i = 0; i < m_CurrSelectList.Count; i++)
        {
            // Unity null, so destroyed selected objects are skipped.
            if (m_CurrSelectList[i] == null)
            {
                continue;
            }
            ThingObject to = m_CurrSelectList[i].GetComponent<ThingObject>();
            if (to != null)
            {
                thingList.Add(to);
            }
        }
        return thingList;
    }

    private static bool IsHaveAreaNode(List<ThingObject> thingList)
    {
        for (int i = 0; i < thingList.Count; i++)
        {
            if (thingList[i].IsArea)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 物件所在的区域
    /// </summary>
    private static ThingObject GetThingArea(ThingObject thingObj)
    {
        // Starts from the parent, so for an area the result is the next area above it, or null.
        ThingObject parent = thingObj.ParentThing;
        while (parent != null && !parent.IsArea)
        {
            parent = parent.ParentThing;
        }
        return parent;
    }

    /// <summary>
    /// 选中类型，决定右键菜单开放的项
    /// </summary>
    private static SelectThingType GetSelectThingType(bool isSearchUI)
    {
        if (isSearchUI)
        {
            return SelectThingType.SearchUI;
        }
        List<ThingObject> thingList = GetSelectThingList();
        if (IsHaveAreaNode(thingList))
        {
            return SelectThingType.AreaNode;
        }
        // Several things in one area allow grouping; if they span areas, grouping is not offered.
        if (thingList.Count > 1)
        {
            ThingObject area = GetThingArea(thingList[0]);
            for (int i = 1; i < thingList.Count; i++)
            {
                if (GetThingArea(thingList[i]) != area)
                {
                    return SelectThingType.AreaDifferent;
                }
            }
            return SelectThingType.MakeGroup;
        }
        // A single thing: an ordinary group, then a thing group, otherwise a simple thing.
        if (thingList[0].IsNormalGroup)
        {
            return SelectThingType.ThingGroup;
        }
        if (thingList[0].IsThingGroup)
        {
            return SelectThingType.ThingPrefab;
        }
        return SelectThingType.SampleThing;
    }

    /// <summary>
    /// 解组的检查，不能解组时提示
    /// </summary>
    private static ThingObject GetRemoveGroupThing()
    {
        List<ThingObject> thingList = GetSelectThingList();
        if (IsHaveAreaNode(thingList))
        {
            ShowTip(MyGlobal.areaNodeCopyError);
            return null;
        }
        // Checks in order: any area, more than one thing, a thing group, then not an ordinary
        // group. Only the first failing check shows its tip.
        if (thingList.Count != 1)
        {
            ShowTip(MyGlobal.multiThingRemoveGroupError);
            return null;
        }
        if (thingList[0].IsThingGroup)
        {
            ShowTip(MyGlobal.prefabThingRemoveGroupError);
            return null;
        }
        if (!thingList[0].IsNormalGroup)
        {
            ShowTip(MyGlobal.sampleRemoveGroupError);
            return null;
        }
        return thingList[0];
    }

    /// <summary>
    /// 顶部气泡提示
    /// </summary>
    private static void ShowTip(string tip)
    {
        // Looks up the bubble each time and logs a warning instead when none exists.
        BubbleTipMessage bubbleTip = Object.FindObjectOfType<BubbleTipMessage>();
        if (bubbleTip != null)
        {
            bubbleTip.SetLableAndState(tip);
        }
        else
        {
            HBLog.Warning(tip);
        }
    }
}
