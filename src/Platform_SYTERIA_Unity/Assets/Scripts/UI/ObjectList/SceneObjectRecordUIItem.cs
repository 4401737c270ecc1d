/*
 * Lets a scene object follow the mouse while its state is Landing and turns highlight outlines on
 * or off for it and its list entries. Start sets the ray layer mask and, if the object is already
 * Landing, moves the OS cursor onto the object with Win32 calls and records a grab offset. Update
 * then moves the object each frame, snapping it onto raycast hits. Releasing either mouse button
 * sets the state to LandGround, clears SelectThing.pickUPType and re-enables colliders through
 * OpenAllChildCollider. offPos, screenPos and point are static, so every instance shares the last
 * values that SetCursorToObjectPos wrote.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
/// <summary>
/// 场景中  物体记录列表   UI
/// </summary>
public class SceneObjectRecordUIItem : MonoBehaviour
{
    /// <summary>
    /// 物体列表记录
    /// </summary>
    public ObjectListItem objectListItem;
    #region  拾起物体相关数据
    /// <summary>
    /// 物体当状态
    /// </summary>
    public ObjectState objectState = ObjectState.LandGround;

    /// <summary>
    /// Reused every frame by TrackMouseMove instead of being local.
    /// </summary>
    private Ray ray;
    private RaycastHit raycastHit;
    private LayerMask layerMask = new LayerMask();


    /// <summary>
    /// World offset from the cursor's world point to the object, so dragging keeps the point where
    /// the object was grabbed under the cursor.
    /// </summary>
    private static Vector3 offPos;
    /// <summary>
    /// Only the z depth is read later, as the camera distance used to turn the cursor position back
    /// into a world point.
    /// </summary>
    private static Vector3 screenPos;
    private static POINT point;
    /// <summary>
    /// Two ints in this order match the Win32 POINT layout, so the out parameters of the imported
    /// calls can fill it.
    /// </summary>
    public struct POINT
    {
        public int X;
        public int Y;
        public POINT(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
        public override string ToString()
        {
            return string.Format("[Point X:{0}, Y:{1}]", this.X, this.Y);
        }
    }

    /// <summary>
    /// These User32 imports exist only on Windows, so cursor placement works only there.
    /// </summary>
    [DllImport("User32", EntryPoint = "SetCursorPos")]
    private static extern bool SetCursorPos(int x, int y);
    /// <summary>
    /// 获取鼠标的位置
    /// </summary>
    /// <param name="pt"></param>
    /// <returns></returns>
    [DllImport("User32", EntryPoint = "GetCursorPos")]
    private static extern bool GetCursorPos(out POINT pt);

    [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
    public static extern IntPtr GetForegroundWindow();
    [DllImport("user32.dll")]
    public static extern bool ClientToScreen(IntPtr hWnd, out POINT pt);
    [DllImport("user32.dll")]
    public static extern bool ScreenToClient(IntPtr hWnd, out POINT pt);

    #endregion

    void Start()
    {
        // With 15 stored here, the raycast mask ~(1 << 15) hits every layer except layer 15.
        layerMask.value = 15;
        SetCursorToObjectPos();
    }

    void Update()
    {
        TrackMouseMove();
    }
    /// <summary>
    /// 跟踪鼠标移动   控制角色
    /// </summary>
    private void TrackMouseMove()
    {
        if (objectState == ObjectState.Landing)
        {
            // Follows the cursor at the depth saved by SetCursorToObjectPos, plus the grab offset.
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos.z)) + offPos;

            transform.position = mousePosition;

            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // If anything is hit within 1000 units, the hit point replaces the offset position set
            // above.
            bool isRay = Physics.Raycast(ray, out raycastHit, 1000, ~(1 << layerMask.value));
            if (isRay)
            {
                if (objectListItem.GetThingObject().IsLight)
                {
                    // Things flagged IsLight sit 0.5 units above the hit surface, not on it.
                    transform.position = new Vector3(raycastHit.point.x, raycastHit.point.y + 0.5f, raycastHit.point.z);
                }
                else {
                    transform.position = raycastHit.point;
                }

            }
            //目前还不支持多选组合物体移动
            FindUIObject.bottomPanelInputSlider.ShowUIWithTransform();
            // Keeps the axis gizmo on the object while it is dragged.
            FindUIObject.axisTrans.position = transform.position;
            // Either the left or the right button release drops the object.
            if (Input.GetMouseButtonUp(0)|| Input.GetMouseButtonUp(1))
            {
                objectState = ObjectState.LandGround;
                SelectThing.pickUPType = PickUPType.NoPickUp;
                // Turns the MeshCollider and SphereCollider back on for the thing and every child
                // thing.
                OpenAllChildCollider(objectListItem.GetThingObject(), true);
                FindUIObject.axisTrans.position = transform.position;
            }
        }
    }




    public void SetCursorToObjectPos()
    {
        if (objectState == ObjectState.Landing)
        {
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            IntPtr handle = GetForegroundWindow();
            // Unity screen y grows upward and Win32 client y grows downward, so y is flipped: with
            // Screen.height 1080 and screenPos.y 200, point.Y is 880.
            point.X = (int)screenPos.x;
            point.Y = Screen.height - (int)screenPos.y;
            // Client coordinates are converted to desktop coordinates, because SetCursorPos needs
            // desktop coordinates.
            ClientToScreen(handle, out point);
            SetCursorPos(point.X, point.Y);//最准确
            GetCursorPos(out point);//可以不用
            ScreenToClient(handle, out point);
            // The cursor position is read back as client coordinates and y is flipped again, so
            // the offset is measured from where the cursor actually is.
            offPos = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(point.X, Screen.height - point.Y, screenPos.z));
            objectState = ObjectState.Landing;
            FindUIObject.axisTrans.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 显示Outline 高光
    /// </summary>
    public void ShowOutlineAndUIHeightLight()
    {
        objectListItem.SetObjectItemHeight();
        if (objectListItem.GetSearchUIItem() != null)
        {
            objectListItem.GetSearchUIItem().SetSearchUIHeightState();
        }
        // GetComponentsInParent includes this object, so outlines on it and on all its parents are
        // removed first.
        HighlightableObject[] hightParents = transform.GetComponentsInParent<HighlightableObject>();
        if (hightParents.Length > 0)
        {
            for (int i = 0; i < hightParents.Length; i++)
            {
                HighlightableObject objChild = hightParents[i].GetComponent<HighlightableObject>();
                if (objChild)
                {
                    // The component is destroyed at once, so the child search below no longer
                    // finds it on this object.
                    DestroyImmediate(objChild);
                }
            }
        }

        HighlightableObject[] hights = transform.GetComponentsInChildren<HighlightableObject>();
        // A new outline is added only when nothing in this object's subtree still has one.
        if (hights.Length <= 0)
        {
            HighlightableObject ht = transform.GetComponent<HighlightableObject>();
            if (!ht)
            {
                ht = transform.gameObject.AddComponent<HighlightableObject>();
            }

            // Normal groups get a green outline and everything else a blue one.
            if (!objectListItem.GetThingObject().IsNormalGroup)
            {
                ht.ConstantOnImmediate(Color.blue);
            }
            else
            {
                ht.ConstantOnImmediate(Color.green);
            }
        }


    }
    /// <summary>
    /// 隐藏Outline
    /// </summary>
    public void HideOutlineAndUIHeightLight()
    {
        // Only the button colours are restored here, while ClickUIHideOutlineAndUIHeightLight
        // hides the button highlight effect instead.
        objectListItem.RestoreButtonColor();
        if (objectListItem.GetSearchUIItem() != null)
        {
            objectListItem.GetSearchUIItem().RestoreButtonColor();
        }
        HighlightableObject ht = transform.GetComponent<HighlightableObject>();
        if (ht)
        {
            DestroyImmediate(ht);
        }
    }
    /// <summary>
    /// 点击UI隐藏Outline  和UI  的高光
    /// </summary>
    public void ClickUIHideOutlineAndUIHeightLight()
    {
        objectListItem.HideUIButtonHeightEffect();
        if (objectListItem.GetSearchUIItem() != null)
        {
            objectListItem.GetSearchUIItem().HideUIButtonHeightEffect();
        }
        HighlightableObject ht = transform.GetComponent<HighlightableObject>();
        if (ht)
        {
            DestroyImmediate(ht);
        }
    }
    /// <summary>
    /// 暂时使用这个   拾起状态   如果做过射线检测可以关闭
    /// </summary>
    /// <param name="thingObject"></param>
    public void OpenAllChildCollider(ThingObject thingObject, bool isOpen)
    {
        // A null thing or a null gameOjbect ends this branch of the recursion.
        if (thingObject == null || thingObject.gameOjbect == null)
            return;


        if (thingObject.gameOjbect.GetComponent<MeshCollider>())
        {
            thingObject.gameOjbect.GetComponent<MeshCollider>().enabled = isOpen;
        }
        if (thingObject.gameOjbect.GetComponent<SphereCollider>())
        {
            thingObject.gameOjbect.GetComponent<SphereCollider>().enabled = isOpen;
        }
        // Goes depth first through ChildThings, so a whole group of things is switched together.
        for (int i = 0; i < thingObject.ChildThings.Count; i++)
        {
            OpenAllChildCollider(thingObject.ChildThings[i], isOpen);
        }
    }
    /// <summary>
    /// 设置自由状态下面的是否Layout  关闭碰撞监测
    /// </summary>
    /// <param name="thingObject"></param>
    public void SetAllChildLayout(ThingObject thingObject, int layout)
    {
        if (thingObject == null || thingObject.gameOjbect == null)
            return;
        // The collider checks use gameOjbect, but the layer is set on gameObject, and the method
        // then recurses into ChildThings.
        if (thingObject.gameOjbect.GetComponent<MeshCollider>())
        {
            thingObject.gameObject.layer = layout;
        }
        if (thingObject.gameOjbect.GetComponent<SphereCollider>())
        {
            thingObject.gameObject.layer = layout;
        }
        for (int i = 0; i < thingObject.ChildThings.Count; i++)
        {
            SetAllChildLayout(thingObject.ChildThings[i], layout);
        }
    }
}
