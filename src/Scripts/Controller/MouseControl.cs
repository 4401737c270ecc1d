/*
 * Drives the main camera from mouse and keyboard input every frame, picking a perspective path or
 * an orthographic path from the camera's projection. Both paths first run the shared object
 * hotkeys: path playback, light toggle, delete, copy, undo and redo. They then decide from mouse
 * presses over objects whether navigation is active. Navigation covers axis movement, Q/E lift,
 * right-drag look, Alt orbit and dolly, middle-drag pan, wheel zoom and F framing of the
 * selection. Speeds and zoom steps live in static fields that several methods overwrite, so the
 * order of calls within a frame changes the values each method sees.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class MouseControl : MonoBehaviour
{
    #region 基础
    /// <summary>
    /// Gates navigation. Any mouse press off an object sets it true, and a left or right press over
    /// an object sets it false. The value then holds until the next press.
    /// </summary>
    private bool isControll = true;

    /// <summary>
    /// Yaw offset from 180 degrees used by right-drag look. vPos is the pitch, wrapped into the
    /// -180..180 range before clamping.
    /// </summary>
    private static float hPos = 0;
    private static float vPos = 0;
    /// <summary>
    /// False on the first frame of a right-drag, so that frame copies the camera's current angles
    /// instead of rotating.
    /// </summary>
    private bool isCameraRotating = false;
    #endregion

    #region 编辑器
    /// <summary>
    /// Degrees per second for each unit of mouse axis, used for look and orbit.
    /// </summary>
    private static float speedRotat = 200;
    /// <summary>
    /// Starts at 2, grows while movement keys are held and falls back to 2 when they stop. Axis
    /// movement and Q/E lift share it.
    /// </summary>
    private static float moveSpeed = 2.0f;

    /// <summary>
    /// Pitch limits applied to vPos during right-drag look.
    /// </summary>
    private static float camerMinAngle = -40;
    private static float camerMaxAngle = 45;

    /// <summary>
    /// Base wheel-zoom step of 5 in perspective mode. The orthographic zoom and the Alt dolly set
    /// it to fixed values of their own.
    /// </summary>
    private static float scrollSpeed = 5.0f;
    /// <summary>
    /// Scratch zoom or dolly amount, recomputed before each use.
    /// </summary>
    private static float distance;

    /// <summary>
    /// Pan speed that each pan mode overwrites: 10 for perspective drag, 5 in the coroutine, and
    /// orthographicSize in orthographic mode.
    /// </summary>
    private static float transformSpeed = 10.0f;


    private bool isCalcuCenterPos;

    private Camera mainCamera;
    #endregion

    void Awake()
    {
        // Camera.main is read only once, so every later frame controls this camera.
        mainCamera = Camera.main;
    }

    void Start()
    {

    }

    void Update()
    {

        // The projection is tested every frame, so switching the camera to orthographic at runtime
        // switches the control path at once.
        if (!mainCamera.orthographic)
        {
            CheckPerspectControll();
        }
        else
        {
            CheckOthograhicControll();
        }

        //坐标系切换
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // These hotkeys run after camera control in both modes. Because of the else-if chain,
            // only one of them acts per frame.
            FindUIObject.axisTrans.GetComponent<CoordAxisControl>().ChangeCoorTypeShow();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            FindUIObject.topPanelManage.controllFuction.ChangeAxisShowToggle(CoordTypeValue.Positon);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            FindUIObject.topPanelManage.controllFuction.ChangeAxisShowToggle(CoordTypeValue.Rotation);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            FindUIObject.topPanelManage.controllFuction.ChangeAxisShowToggle(CoordTypeValue.Scale);
        }
    }

    /// <summary>
    /// 物件控制方法
    /// </summary>
    void ThingControllMethod()
    {
        // All object hotkeys need nothing picked up and a WeddingManager instance.
        if (SelectThing.pickUPType == PickUPType.NoPickUp && WeddingManager.Instance != null)
        {

            if (!mainCamera.orthographic)
            {
                // In perspective mode only, P toggles path playback unless edit-thing mode is on.
                if (Input.GetKeyDown(KeyCode.P) && !WeddingManager.Instance.IsEditThingMode)
                {
                    WeddingManager.Instance.MovePathToPlay(!WeddingManager.Instance.IsMovePathPlaying());
                }

                // While the path plays, the return skips only the remaining hotkeys. Camera
                // navigation in the caller still runs.
                if (WeddingManager.Instance.IsMovePathPlaying())
                {
                    return;
                }
            }


            if (Input.GetKeyDown(KeyCode.L))
            {
                WeddingManager.Instance.SwitchLightOff(!WeddingManager.Instance.IsLightOff);
            }

            //删除
            if (Input.GetKeyDown(KeyCode.Delete))
            {
                SelectThing.DestroySelectObject();
            }

            //复制
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.C))
            {
                SelectThing.CloneSelectCurrentThingObject();
            }

            //撤销
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Z))
            {
                // On success the selection highlights are hidden. On failure a bubble tip is shown
                // instead.
                if (UndoManager.Instance.Undo())
                {
                    SelectThing.HideAllSelectState();
                }
                else
                {
                    FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("无法撤销");
                }
            }

            //恢复
            if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.Y))
            {
                if (UndoManager.Instance.Redo())
                {
                    SelectThing.HideAllSelectState();
                }
                else
                {
                    FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("无法恢复");
                }
            }

        }
    }

    private void CheckOthograhicControll()
    {
        ThingControllMethod();

        // The enable test runs first. The disable test below checks only buttons 0 and 1, so a
        // middle press over an object leaves isControll unchanged.
        if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)) && !SelectThing.IsPointOverGameObject(Input.mousePosition))
        {
            isControll = true;
        }

        if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && SelectThing.IsPointOverGameObject(Input.mousePosition))
        {
            isControll = false;
        }

        if (isControll)
        {
            OthographicMove();
        }
        // Framing with F runs even while navigation is off.
        OthograhicAlignAtView();
    }

    //正交摄像机
    private void OthographicMove()
    {
        // Without Alt, middle-drag panning works even over an object, but keyboard movement and
        // wheel zoom need the pointer off objects. With Alt, both panning and right-drag zoom need
        // the pointer off objects.
        if (!Input.GetKey(KeyCode.LeftAlt))
        {
            OthograhicCameraTransform();
        }

        if (!Input.GetKey(KeyCode.LeftAlt))
        {
            if (!SelectThing.IsPointOverGameObject(Input.mousePosition))
            {
                ControllOthograhicMove();
                OthrographicScrollWheelZoom();
            }
        }
        else if (Input.GetKey(KeyCode.LeftAlt) && !SelectThing.IsPointOverGameObject(Input.mousePosition))
        {
            OthograhicCameraTransform();
            OthrographicMouseRightZoom();
        }
    }

    private void CheckPerspectControll()
    {
        ThingControllMethod();

        if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)) && !SelectThing.IsPointOverGameObject(Input.mousePosition))
        {
            isControll = true;
        }

        if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && SelectThing.IsPointOverGameObject(Input.mousePosition))
        {
            isControll = false;
        }

        if (isControll)
        {
            CameraFllowMouveRound();
        }
        // Framing with F runs even while navigation is off.
        AlignAtView();
    }




    /// <summary>
    /// 视角旋转
    /// </summary>
    void CameraFllowMouveRound()
    {

        // For example, Euler x of 350 becomes vPos -10, and y of 30 becomes hPos -150. The
        // rotation is later rebuilt from 180 + hPos, which gives 30 again, so the view does not
        // jump on the first frame.
        if (Input.GetMouseButton(1) && !Input.GetKey(KeyCode.LeftAlt))
        {
            if (!isCameraRotating)
            {
                isCameraRotating = true;
                vPos = mainCamera.transform.rotation.eulerAngles.x;
                hPos = mainCamera.transform.rotation.eulerAngles.y - 180;
                vPos = vPos > 180 ? vPos - 360 : vPos;
            }
            else
            {
                ObjectTrackMouseRoundWithSelf();
            }
            // Keyboard movement and lift keep working during right-drag look.
            ControllCameraMove();
            ControllCarmeraUpDown();
        }
        else
        {
            // Resetting the flag makes the next right press capture fresh angles.
            isCameraRotating = false;
            ControllCameraMove();
            ControllCarmeraUpDown();
            PerspectCameraRoundMouse();
        }
        // Under Alt, PerspectCameraRoundMouse handles right and middle input, so wheel zoom and
        // middle pan are skipped here.
        if (!Input.GetKey(KeyCode.LeftAlt))
        {
            ZoomCameraDistance();
            CameraTransform();
        }
    }

    /// <summary>
    /// 上下移动
    /// </summary>
    private void ControllCarmeraUpDown()
    {
        // A frame where Q or E is released only resets the speed and does not move the camera.
        // ControllCameraMove runs just before this and sets moveSpeed back to 2 whenever there is
        // no axis input. So the Q/E speed builds up across frames only while axis input is also
        // held.
        if (Input.GetKeyUp(KeyCode.Q) || Input.GetKeyUp(KeyCode.E))
        {
            moveSpeed = 2.0f;
        }
        else if (Input.GetKey(KeyCode.E))
        {
            mainCamera.transform.Translate(new Vector3(0, Time.deltaTime * moveSpeed, 0));
            if (moveSpeed < 15)
            {
                moveSpeed += Time.deltaTime * 15;
            }
        }
        else if (Input.GetKey(KeyCode.Q))
        {
            mainCamera.transform.Translate(new Vector3(0, -Time.deltaTime * moveSpeed, 0));
            if (moveSpeed < 15)
            {
                moveSpeed += Time.deltaTime * 15;
            }
        }
    }

    /// <summary>
    /// 缩放
    /// </summary>

    private void ZoomCameraDistance()
    {
        // The camera moves along its own forward by wheel axis times scrollSpeed. For example, 0.1
        // × 5 moves it 0.5 units. The step grows by 10 per second while scrolling continues, up to
        // about 15, and returns to 5 on any frame without scroll.
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            if (!SelectThing.IsPointOverGameObject(Input.mousePosition))
            {
                distance = Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
                // Rotating (0,0,distance) by the camera rotation gives distance along the camera's
                // forward in world space.
                mainCamera.transform.position = mainCamera.transform.rotation * new Vector3(0, 0, distance) + mainCamera.transform.position;
                if (scrollSpeed < 15)
                {
                    scrollSpeed += Time.deltaTime * 10;
                }
            }
        }
        else if (Input.GetAxis("Mouse ScrollWheel") == 0)
        {
            scrollSpeed = 5.0f;
        }
    }

    private void OthrographicScrollWheelZoom()
    {
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            // The step is 0.5 below size 1 and 5 otherwise, and the size never goes below 0.05.
            // For example, size 2 with axis 0.1 becomes 1.5, and size 0.3 becomes 0.25. Size 0.08
            // with axis 0.1 would reach 0.03, so it is set to 0.05.
            if (mainCamera.orthographicSize < 1)
            {
                scrollSpeed = 0.5f;
            }
            else
            {
                scrollSpeed = 5f;
            }

            distance = Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
            if (mainCamera.orthographicSize - distance < 0.05f)
            {
                mainCamera.orthographicSize = 0.05f;
            }
            else
            {
                mainCamera.orthographicSize = mainCamera.orthographicSize - distance;
            }
        }
    }

    private void OthrographicMouseRightZoom()
    {
        // Right-drag zoom uses a step of 0.1 below size 1 and 0.5 otherwise. Horizontal motion
        // takes priority over vertical. Dragging right or up gives a positive axis and lowers the
        // size.
        if (Input.GetMouseButton(1))
        {
            if (mainCamera.orthographicSize < 1)
            {
                scrollSpeed = 0.1f;
            }
            else
            {
                scrollSpeed = 0.5f;
            }
            if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
            {
                if (Input.GetAxis("Mouse X") != 0)
                {
                    distance = Input.GetAxis("Mouse X") * scrollSpeed;
                    if (mainCamera.orthographicSize - distance < 0.05f)
                    {
                        mainCamera.orthographicSize = 0.05f;
                    }
                    else
                    {
                        mainCamera.orthographicSize = mainCamera.orthographicSize - distance;
                    }
                }
                else
                {
                    distance = Input.GetAxis("Mouse Y") * scrollSpeed;
                    if (mainCamera.orthographicSize - distance < 0.05f)
                    {
                        mainCamera.orthographicSize = 0.05f;
                    }
                    else
                    {
                        mainCamera.orthographicSize = mainCamera.orthographicSize - distance;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 视角对齐
    /// </summary>
    public void AlignAtView()
    {
        // Frames only the last entry of the selection list, and only if it carries a
        // SceneObjectRecordUIItem with a thing object. For a light, the camera keeps its viewing
        // direction and backs off to 3 units from the light. For other objects, it is placed 1.5
        // times the larger of the bounds x and y sizes along the object's local forward, facing
        // the center. For example, bounds size (2,4,1) puts it 6 units out.
        if (Input.GetKeyDown(KeyCode.F))
        {
            // The flag is set before the framing work and cleared after it, within this same call.
            if (isCalcuCenterPos) { return; }

            isCalcuCenterPos = true;
            List<Transform> selTransList = SelectThing.GetCurrSelectList();
            if (selTransList.Count > 0)
            {
                Vector3 forwardVector3 = Vector3.zero;

                SceneObjectRecordUIItem uiItem = selTransList[selTransList.Count - 1].GetComponent<SceneObjectRecordUIItem>();

                if (uiItem != null && uiItem.objectListItem != null && uiItem.objectListItem.GetThingObject() != null)
                {
                    if (uiItem.objectListItem.GetThingObject().IsLight)
                    {
                        forwardVector3 = (selTransList[selTransList.Count - 1].position);
                        mainCamera.transform.LookAt(forwardVector3);
                        Vector3 dir = (forwardVector3 - mainCamera.transform.position).normalized;
                        mainCamera.transform.position = forwardVector3 - dir * 3;
                    }
                    else
                    {
                        Bounds bounds = CalculatSelectObjCenterPos(selTransList[selTransList.Count - 1]);
                        forwardVector3 = bounds.center;

                        float offset = (bounds.size.x > bounds.size.y ? bounds.size.x : bounds.size.y);
                        offset = offset > 0 ? offset : -offset;

                        Vector3 cameraPos = forwardVector3 + selTransList[selTransList.Count - 1].rotation * (Vector3.forward * (offset * 1.5f));

                        mainCamera.transform.position = cameraPos;
                        mainCamera.transform.LookAt(forwardVector3);
                    }

                }

            }
            isCalcuCenterPos = false;
        }
    }

    public void OthograhicAlignAtView()
    {
        // Keeps the camera height and moves x and z over the target. The size is 3 for lights,
        // otherwise the larger of the bounds x and y sizes, so bounds size (2,4,1) gives size 4.
        if (Input.GetKeyDown(KeyCode.F))
        {
            if (isCalcuCenterPos) { return; }

            isCalcuCenterPos = true;
            List<Transform> selTransList = SelectThing.GetCurrSelectList();
            if (selTransList.Count > 0)
            {
                Vector3 forwardVector3 = Vector3.zero;

                SceneObjectRecordUIItem uiItem = selTransList[selTransList.Count - 1].GetComponent<SceneObjectRecordUIItem>();

                if (uiItem != null && uiItem.objectListItem != null && uiItem.objectListItem.GetThingObject() != null)
                {
                    if (uiItem.objectListItem.GetThingObject().IsLight)
                    {
                        forwardVector3 = (selTransList[selTransList.Count - 1].position);
                        mainCamera.orthographicSize = 3f;
                        mainCamera.transform.position = new Vector3(forwardVector3.x, mainCamera.transform.position.y, forwardVector3.z);
                    }
                    else
                    {
                        Bounds bounds = CalculatSelectObjCenterPos(selTransList[selTransList.Count - 1]);
                        forwardVector3 = bounds.center;

                        float offset = (bounds.size.x > bounds.size.y ? bounds.size.x : bounds.size.y);

                        mainCamera.orthographicSize = offset;
                        mainCamera.transform.position = new Vector3(forwardVector3.x, mainCamera.transform.position.y, forwardVector3.z);
                    }
                }
            }
            isCalcuCenterPos = false;
        }
    }

    /// <summary>
    /// 计算选中物件的中心点
    /// </summary>
    Bounds CalculatSelectObjCenterPos(Transform trans)
    {
        // Uses only renderers whose names do not end in _view or _shadow and that have no
        // ParticleSystem. The average of their bounds centers seeds a zero-size box, and each
        // renderer's bounds is then encapsulated into it. With no valid renderers, the result is a
        // zero-size box at the origin.
        Vector3 centerPos = Vector3.zero;

        Renderer[] renderers = trans.GetComponentsInChildren<Renderer>();
        List<Renderer> validRenderers = new List<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            //过滤掉影子和视图对象
            if (!renderers[i].name.EndsWith("_view") && !renderers[i].name.EndsWith("_shadow") && !renderers[i].transform.GetComponent<ParticleSystem>())
            {
                centerPos += renderers[i].bounds.center;
                validRenderers.Add(renderers[i]);
            }
        }
        if (validRenderers.Count > 0)
        {
            centerPos /= validRenderers.Count;
        }
        // The average of the centers already lies inside the union of the bounds, so the seed
        // never enlarges the box. For example, centers at x=0 and x=4 with size 2 give an average
        // of 2 and a box from -1 to 5, with center 2 and size 6.
        Bounds bounds = new Bounds(centerPos, Vector3.zero);

        foreach (var render in validRenderers)
        {
            bounds.Encapsulate(render.bounds);
        }

        return bounds;
    }

    /// <summary>
    /// 透视视角对象搜光环绕
    /// </summary>
    private void PerspectCameraRoundMouse()
    {
        // Alt plus left-drag orbits the average of the selected items' bounds centers. Horizontal
        // motion turns around world up, and vertical motion turns around the camera's right axis.
        // Alt plus right-drag dollies 0.07 per axis unit, with horizontal motion taking priority.
        // Alt plus a middle press starts a pan coroutine.
        if (Input.GetKey(KeyCode.LeftAlt))
        {
            if (Input.GetMouseButton(0))
            {
                if ((Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0))
                {
                    Vector3 centerPos = Vector3.zero;
                    List<Transform> selTransList = SelectThing.GetCurrSelectList();
                    if (selTransList.Count > 0)
                    {
                        for (int i = 0; i < selTransList.Count; i++)
                        {
                            centerPos += CalculatSelectObjCenterPos(selTransList[i]).center;
                        }
                        centerPos /= selTransList.Count;
                        mainCamera.transform.RotateAround(centerPos, Vector3.up, Input.GetAxis("Mouse X") * Time.deltaTime * speedRotat);
                        mainCamera.transform.RotateAround(centerPos, mainCamera.transform.right, -Input.GetAxis("Mouse Y") * Time.deltaTime * speedRotat);
                    }
                    else
                    {
                        // With no selection, the camera orbits a point 3 units ahead. LookAt on
                        // that point keeps the aim but levels roll against world up.
                        centerPos = mainCamera.transform.position + mainCamera.transform.forward * 3;
                        mainCamera.transform.LookAt(centerPos);
                        mainCamera.transform.RotateAround(centerPos, Vector3.up, Input.GetAxis("Mouse X") * Time.deltaTime * speedRotat);
                        mainCamera.transform.RotateAround(centerPos, mainCamera.transform.right, -Input.GetAxis("Mouse Y") * Time.deltaTime * speedRotat);
                    }
                }

            }
            else if (Input.GetMouseButton(1))
            {
                if ((Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0))
                {
                    scrollSpeed = 0.07f;
                    if (Input.GetAxis("Mouse X") != 0)
                    {
                        distance = Input.GetAxis("Mouse X") * scrollSpeed;
                        mainCamera.transform.position = mainCamera.transform.rotation * new Vector3(0, 0, distance) + mainCamera.transform.position;
                    }
                    else
                    {
                        distance = Input.GetAxis("Mouse Y") * scrollSpeed;
                        mainCamera.transform.position = mainCamera.transform.rotation * new Vector3(0, 0, distance) + mainCamera.transform.position;
                    }
                }
            }
            else if (Input.GetMouseButtonDown(2))
            {
                // GetMouseButtonDown starts one coroutine per press. That coroutine keeps panning
                // until the middle button is released, even if Alt is let go.
                StartCoroutine(MiddleMove());
            }
        }
    }

    IEnumerator MiddleMove()
    {
        // Pans in camera-local space at speed 5, resuming once each frame after yield, until the
        // middle button is up.
        while (Input.GetMouseButton(2))
        {
            if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
            {
                transformSpeed = 5.0f;
                mainCamera.transform.Translate(Vector3.left * Input.GetAxis("Mouse X") * Time.deltaTime * transformSpeed);
                mainCamera.transform.Translate(Vector3.up * Input.GetAxis("Mouse Y") * Time.deltaTime * -transformSpeed);
            }
            yield return null;
        }
    }

    /// <summary>
    /// 第三视角平移
    /// </summary>
    private void CameraTransform()
    {
        // Pans in camera-local space. Moving the mouse right moves the camera left, so the scene
        // follows the cursor. No panning happens while the pointer is over an object.
        if (Input.GetMouseButton(2))
        {
            if ((Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0))
            {
                if (!SelectThing.IsPointOverGameObject(Input.mousePosition))
                {
                    transformSpeed = 10.0f;
                    mainCamera.transform.Translate(Vector3.left * Input.GetAxis("Mouse X") * Time.deltaTime * transformSpeed);
                    mainCamera.transform.Translate(Vector3.up * Input.GetAxis("Mouse Y") * Time.deltaTime * -transformSpeed);
                }

            }
        }
    }

    private void OthograhicCameraTransform()
    {
        if (Input.GetMouseButton(2))
        {
            if ((Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0))
            {
                // Pan speed equals orthographicSize, so panning slows as the view zooms in. Size 4
                // pans eight times faster than size 0.5.
                transformSpeed = mainCamera.orthographicSize;
                mainCamera.transform.Translate(Vector3.left * Input.GetAxis("Mouse X") * Time.deltaTime * transformSpeed);
                mainCamera.transform.Translate(Vector3.up * Input.GetAxis("Mouse Y") * Time.deltaTime * -transformSpeed);
            }
        }
    }

    /// <summary>
    /// 相机跟随鼠标
    /// </summary>
    private void ObjectTrackMouseRoundWithSelf()
    {
        // Any mouse motion during a right-drag clears SelectThing.rightMouDownObj, while a right
        // press without motion leaves it set.
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            SelectThing.rightMouDownObj = null;
        }

        hPos += Input.GetAxis("Mouse X") * Time.deltaTime * speedRotat;
        vPos -= Input.GetAxis("Mouse Y") * Time.deltaTime * speedRotat;
        vPos = Mathf.Clamp(vPos, camerMinAngle, camerMaxAngle);
        // A Slerp with t = 1 yields the target, so the rotation is set directly. That target is
        // the clamped pitch, the yaw of 180 + hPos, and zero roll.
        mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, Quaternion.Euler(vPos, 180 + hPos, 0), 1f);
    }

    /// <summary>
    /// 相机控制移动
    /// </summary>
    public void ControllCameraMove()
    {
        // Moves in camera-local space, so forward input follows the view's pitch. The speed ramps
        // by 10 per second up to about 10 and drops back to 2 when there is no axis input.
        float a = Input.GetAxis("Horizontal");
        float b = Input.GetAxis("Vertical");
        if (a != 0 || b != 0)
        {
            mainCamera.transform.Translate(new Vector3(a * Time.deltaTime * moveSpeed, 0, b * Time.deltaTime * moveSpeed));
            if (moveSpeed < 10)
            {
                moveSpeed += Time.deltaTime * 10;
            }
        }
        else
        {
            moveSpeed = 2.0f;
        }
    }

    /// <summary>
    /// 正交摄像机移动
    /// </summary>
    public void ControllOthograhicMove()
    {
        // Moves in world space, so the Vertical axis moves along world z whatever the camera's
        // tilt. The speed ramps by 1 per second up to about 5 and drops back to 2 when idle.
        float a = Input.GetAxis("Horizontal");
        float b = Input.GetAxis("Vertical");
        if (a != 0 || b != 0)
        {
            mainCamera.transform.Translate(new Vector3(a * Time.deltaTime * moveSpeed, 0, b * Time.deltaTime * moveSpeed), Space.World);
            if (moveSpeed < 5)
            {
                moveSpeed += Time.deltaTime;
            }
        }
        else
        {
            moveSpeed = 2.0f;
        }
    }
}
