/*
 * Turns mouse drags on gizmo handles into moving or scaling the current selection. Each frame,
 * Update checks the handle under the cursor through MouseRayCollide. That method tints the handle
 * through the shader float _ChangeColor and, on a left press, stores the hit handle in
 * collideTrans and starts the OnMoveChange coroutine. The coroutine opens an undo action and,
 * while the button is held, either moves the parent pivot or rescales the selected transforms,
 * then places the selection from the pivot through SelectThing offsets; it closes the undo action
 * on release. Between drags, UpdataRotationAxisDirection mirrors the gizmo so its axes point
 * toward the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PositonScaleControl : MonoBehaviour
{
    /// <summary>
    /// Only its value is used, and as a layer index rather than a mask: 1 &lt;&lt; 15 selects just
    /// layer 15 for handle hits, and the complement of that bit excludes it when snapping the pivot
    /// to scene geometry.
    /// </summary>
    LayerMask layerMask;
    /// <summary>
    /// Resting _ChangeColor values read in Awake; every un-highlight writes these back, while a
    /// highlight writes 1.
    /// </summary>
    float XMatColor;
    float YXMatColor;
    float ZMatColor;
    float centerColor;

    /// <summary>
    /// Keys for the plane handles, compared by value with the result of GetAxisDirection; a vector
    /// with two ones marks a two-axis plane, while Vector3.one marks the center handle.
    /// </summary>
    Vector3 xyPanle = new Vector3(1, 1, 0);
    Vector3 xzPanle = new Vector3(1, 0, 1);
    Vector3 yzPanle = new Vector3(0, 1, 1);
    Material XMaterial;
    Material YMaterial;
    Material ZMaterial;
    Material centerMaterial;
    /// <summary>
    /// Parent of the gizmo; translation is applied to this pivot, not to the gizmo, and the
    /// selection is placed from it using offsets taken at drag start.
    /// </summary>
    Transform rootNodeTrans;
    RaycastHit raycastHit;
    Ray ray;
    /// <summary>
    /// Handle grabbed by the current press, or null between drags; it is cleared on mouse-up.
    /// </summary>
    Transform collideTrans;

    /// <summary>
    /// Chooses whether a drag translates the pivot (Positon) or changes the localScale of the
    /// selected transforms (Scale).
    /// </summary>
    public CoordTypeValue coordTypeValue;
    /// <summary>
    /// Offset from the mouse's world point to the pivot at drag start, so a Center drag keeps the
    /// grab point instead of jumping the pivot under the cursor.
    /// </summary>
    Vector3 offPos;
    /// <summary>
    /// Pivot's screen position at drag start; its z is the depth used to turn the mouse position
    /// back into a world point.
    /// </summary>
    Vector3 screenPos;
    /// <summary>
    /// Gizmo scale from Awake; the axis flip always rebuilds from it, so mirroring never
    /// accumulates.
    /// </summary>
    Vector3 preScale;
    void Awake()
    {
        // Renderer.material gives a per-renderer instance, so tinting one handle does not change
        // other objects that share the material asset.
        XMaterial = transform.Find("X").GetComponent<MeshRenderer>().material;
        XMatColor = XMaterial.GetFloat("_ChangeColor");
        YMaterial = transform.Find("Y").GetComponent<MeshRenderer>().material;
        YXMatColor = YMaterial.GetFloat("_ChangeColor");
        ZMaterial = transform.Find("Z").GetComponent<MeshRenderer>().material;
        ZMatColor = ZMaterial.GetFloat("_ChangeColor");

        centerMaterial = transform.Find("Center").GetComponent<MeshRenderer>().material;
        centerColor = centerMaterial.GetFloat("_ChangeColor");

        rootNodeTrans = transform.parent;
        layerMask.value = 15;
        preScale = transform.localScale;
    }


    void Start()
    {

    }

    void Update()
    {
        // Hover and press handling runs only when nothing is being picked up, the pointer test
        // passes, and neither LeftAlt nor LeftControl is held.
        if (SelectThing.pickUPType == PickUPType.NoPickUp
         && !SelectThing.IsPointOverGameObject(Input.mousePosition)
          && !Input.GetKey(KeyCode.LeftAlt)
             && !Input.GetKey(KeyCode.LeftControl))
        {
            // This early return also skips the axis-flip step below for the frame.
            if (SelectThing.IsChangeRangeOfSelectLight())
            {
                return;
            }
            MouseRayCollide();

        }

        //根据摄像头的位置 确定轴的方向，防止轴穿进物件
        if (!Input.GetMouseButton(0))
        {
            UpdataRotationAxisDirection();
        }

    }

    /// <summary>
    /// Mirrors the gizmo on X and Z by the camera's side; Y is never flipped. The sign of the y
    /// part of cross(right, toCamera) decides Z, and that of cross(forward, toCamera) decides X.
    /// Example, unrotated gizmo with the camera at (-5, 3, -5) relative to it: cross(right, dir).y
    /// is positive and cross(forward, dir).y negative, so the scale becomes (-x, y, -z) of
    /// preScale. Changing localScale leaves transform.right and forward unchanged, so the test
    /// stays stable.
    /// </summary>
    void UpdataRotationAxisDirection()
    {
        Vector3 relaPosition = Camera.main.transform.position - transform.position;

        if (Vector3.Cross(transform.right, relaPosition.normalized).y > 0)
        {
            if (Vector3.Cross(transform.forward, relaPosition.normalized).y < 0)
            {
                transform.localScale = new Vector3(-preScale.x, preScale.y, -preScale.z);

            }
            else
            {
                transform.localScale = new Vector3(preScale.x, preScale.y, -preScale.z);
            }

        }
        else
        {
            if (Vector3.Cross(transform.forward, relaPosition.normalized).y < 0)
            {
                transform.localScale = new Vector3(-preScale.x, preScale.y, preScale.z);

            }
            else
            {
                transform.localScale = preScale;
            }
        }
    }

    /// <summary>
    /// Raycasts the cursor against the handle layer only, up to 1000 units. While the button is up
    /// it refreshes the tint; a press on a handle starts a drag; a release anywhere ends it.
    /// </summary>
    void MouseRayCollide()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out raycastHit, 1000, 1 << layerMask.value))
        {
            if (!Input.GetMouseButton(0))
            {
                // collideTrans is null between drags, so this reset runs on every hovered frame
                // before the current handle is tinted, which clears the highlight of a handle the
                // cursor has left.
                if (collideTrans != raycastHit.transform)
                {
                    XMaterial.SetFloat("_ChangeColor", XMatColor);
                    YMaterial.SetFloat("_ChangeColor", YXMatColor);
                    ZMaterial.SetFloat("_ChangeColor", ZMatColor);
                    centerMaterial.SetFloat("_ChangeColor", centerColor);
                }
                OnMaterialColorChange(raycastHit.transform);
            }

            // GetMouseButtonDown is true only on the press frame, so one coroutine starts per
            // press.
            if (Input.GetMouseButtonDown(0))
            {
                collideTrans = raycastHit.transform;
                FindUIObject.mouseRightShowPanel.HidePanel();
                StartCoroutine(OnMoveChange());
            }
        }
        else
        {
            // Nothing hit and no drag: every handle gets its resting tint back.
            if (!Input.GetMouseButton(0))
            {
                XMaterial.SetFloat("_ChangeColor", XMatColor);
                YMaterial.SetFloat("_ChangeColor", YXMatColor);
                ZMaterial.SetFloat("_ChangeColor", ZMatColor);
                centerMaterial.SetFloat("_ChangeColor", centerColor);
            }
        }

        // Checked whether or not a handle was hit, so releasing the button off the gizmo still
        // clears the drag state and calls CloseBoxColliderAndRigidbody.
        if (Input.GetMouseButtonUp(0))
        {
            collideTrans = null;
            ThingSorption thing = FindUIObject.sorptionNode.GetComponent<ThingSorption>();
            thing.CloseBoxColliderAndRigidbody();
        }
    }

    /// <summary>
    /// Sets _ChangeColor to 1 on the materials of the hovered handle: one axis material for X, Y or
    /// Z, the center material for Center, and both axis materials for XY, XZ or YZ. Every branch
    /// requires collideTrans to be null, and names other than these change nothing.
    /// </summary>
    void OnMaterialColorChange(Transform trans)
    {
        if (trans.name == "X" && collideTrans == null)
        {
            XMaterial.SetFloat("_ChangeColor", 1);

        }
        else if (trans.name == "Y" && collideTrans == null)
        {
            YMaterial.SetFloat("_ChangeColor", 1);
        }
        else if (trans.name == "Z" && collideTrans == null)
        {
            ZMaterial.SetFloat("_ChangeColor", 1);
        }
        else if (trans.name == "Center" && collideTrans == null)
        {
            centerMaterial.SetFloat("_ChangeColor", 1);
        }
        else if (trans.name == "XY" && collideTrans == null)
        {
            XMaterial.SetFloat("_ChangeColor", 1);
            YMaterial.SetFloat("_ChangeColor", 1);
        }
        else if (trans.name == "XZ" && collideTrans == null)
        {
            XMaterial.SetFloat("_ChangeColor", 1);
            ZMaterial.SetFloat("_ChangeColor", 1);
        }
        else if (trans.name == "YZ" && collideTrans == null)
        {
            YMaterial.SetFloat("_ChangeColor", 1);
            ZMaterial.SetFloat("_ChangeColor", 1);
        }
    }

    //当前坐标轴的位置移动将控制选中物件的移动
    IEnumerator OnMoveChange()
    {
        // Does nothing without a grabbed handle and a non-empty selection, so an empty selection
        // never opens an undo action.
        if (collideTrans != null && SelectThing.GetCurrSelectList().Count > 0)
        {
            //位置
            Vector3 originalTargetPosition = rootNodeTrans.position;
            //X轴,Y轴，Z轴的方向
            Vector3 planeNormal = (Camera.main.transform.position - rootNodeTrans.position).normalized;
            // The drag plane passes through the pivot's start position and faces the camera. All
            // mouse motion is measured on this plane, and the axis is projected onto it so screen
            // motion can be read as travel along that axis.
            Vector3 axis = GetAxisDirection(collideTrans.name);
            Vector3 projectAxis = Vector3.ProjectOnPlane(axis, planeNormal);

            // Projections of the world axes used by the plane handles; computed once, so they stay
            // fixed for the whole drag even if the camera moves.
            Vector3 xAxisProject = Vector3.ProjectOnPlane(Vector3.right, planeNormal);
            Vector3 yAxisProject = Vector3.ProjectOnPlane(Vector3.up, planeNormal);
            Vector3 zAxisProject = Vector3.ProjectOnPlane(Vector3.forward, planeNormal);

            // Zero marks "no previous sample": the first loop pass only records the mouse point,
            // so nothing moves on the press frame.
            Vector3 preMousePosition = Vector3.zero;

            // Opens the undo action before any change; EndAction after the loop closes it.
            RecordPosAndScale();


            // Colliders of the selection; a Center drag disables them so the snapping raycast hits
            // the scene behind the selection, and they are re-enabled after release.
            List<Collider> seletCollList = new List<Collider>();
            SelectThing.GetSelectListCollider(ref seletCollList);

            screenPos = Camera.main.WorldToScreenPoint(rootNodeTrans.position);

            offPos = rootNodeTrans.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos.z));

            List<Vector3> posOff = new List<Vector3>();
            // Offsets of the selected objects relative to the pivot, read once and used each frame
            // with the pivot by SetSelectListObjctPos to place the selection.
            SelectThing.GetSelectListOffPosToTarget(rootNodeTrans, ref posOff);
            ThingSorption thingSorption = FindUIObject.sorptionNode.GetComponent<ThingSorption>();

            // Runs one pass per frame until the left button is released, reading input directly
            // rather than through MouseRayCollide.
            while (Input.GetMouseButton(0))
            {
                SelectThing.mouseDownObj = null;
                Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                Vector3 mousePosition = Geometry.LinePlaneIntersect(mouseRay.origin, mouseRay.direction, originalTargetPosition, planeNormal);
                // A zero intersection is treated like a missing sample, so that frame applies no
                // change.
                if (preMousePosition != Vector3.zero && mousePosition != Vector3.zero)
                {
                    if (coordTypeValue == CoordTypeValue.Positon)
                    {
                        if (axis == Vector3.right || axis == Vector3.up || axis == Vector3.forward)
                        {
                            // Only the part of this frame's mouse travel along the projected axis
                            // counts, and the pivot moves by that amount along the true world
                            // axis, so movement stays locked to one axis.
                            float magnitude = ExtensionsVector3.MagnitudeInDirection(mousePosition - preMousePosition, projectAxis);
                            rootNodeTrans.Translate(axis * magnitude, Space.World);

                            // Reports the drag direction to the sorption node from the sign of the
                            // raw mouse delta on that axis.
                            SetThingSorptionDirection(thingSorption, axis, mousePosition - preMousePosition);
                        }
                        else if (axis == xyPanle || axis == xzPanle || axis == yzPanle)
                        {
                            PanleTranslate(axis, xAxisProject, yAxisProject, zAxisProject, mousePosition - preMousePosition);
                        }
                        else if (axis == Vector3.one)
                        {
                            // These are disabled on every frame of a Center drag but re-enabled
                            // only once, after the loop.
                            for (int i = 0; i < seletCollList.Count; i++)
                            {
                                seletCollList[i].enabled = false;
                            }

                            // Fallback target: the mouse at the pivot's start depth plus the grab
                            // offset, used when the raycast below hits nothing.
                            Vector3 posOffset = offPos + Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPos.z));
                            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                            // The pivot is placed only on frames where the mouse moved, so a still
                            // mouse leaves it where it was.
                            if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
                            {
                                // Casts against every layer except the handle layer; a hit snaps
                                // the pivot onto that surface, raised by 0.5 on y when the current
                                // selection is a light.
                                if (Physics.Raycast(ray, out raycastHit, 1000, ~(1 << layerMask.value)))
                                {
                                    if (SelectThing.CurrSelectOneIsLight())
                                    {
                                        posOffset = new Vector3(raycastHit.point.x, raycastHit.point.y + 0.5f, raycastHit.point.z);
                                    }
                                    else
                                    {
                                        posOffset = raycastHit.point;
                                    }

                                }
                                rootNodeTrans.position = posOffset;
                            }
                        }
                    }
                    if (coordTypeValue == CoordTypeValue.Scale)
                    {
                        // Center scaling reads travel along the camera's right vector, so
                        // horizontal screen motion drives it; axis handles use the projected axis.
                        Vector3 scaleAxisMagnitude = axis == Vector3.one ? Camera.main.transform.right : projectAxis;
                        float magnitude = ExtensionsVector3.MagnitudeInDirection(mousePosition - preMousePosition, scaleAxisMagnitude);

                        if (axis == Vector3.right || axis == Vector3.up || axis == Vector3.forward)
                        {
                            for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                            {
                                // The world axis is rotated into the object's local frame and made
                                // absolute, so the handle grows the local axis that currently lies
                                // along it, whatever its sign. Example: for an object turned 90°
                                // about Y, world X maps to local (0, 0, 1), so dragging the X
                                // handle adds to localScale.z.
                                Vector3 dirAxis = ExtensionsVector3.Abs(Quaternion.Inverse(SelectThing.GetCurrSelectList()[i].rotation) * axis);

                                SelectThing.GetCurrSelectList()[i].localScale += dirAxis * magnitude;
                            }
                        }
                        else if (axis == xyPanle || axis == xzPanle || axis == yzPanle)
                        {
                            PanleTranslate(axis, xAxisProject, yAxisProject, zAxisProject, mousePosition - preMousePosition);
                        }
                        else if (axis == Vector3.one)
                        {
                            for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                            {
                                // Uniform scale: each component grows by its share of the
                                // normalized scale, which keeps the proportions, and then the
                                // original signs are restored so mirrored objects stay mirrored.
                                // Example: scale (2, -2, 1) with magnitude 3 gives (2, 2, 1) + (2,
                                // 2, 1) = (4, 4, 2), and (4, -4, 2) once the signs are back.
                                Vector3 fan = SelectThing.GetCurrSelectList()[i].localScale.normalized;
                                SelectThing.GetCurrSelectList()[i].localScale = ExtensionsVector3.Abs(SelectThing.GetCurrSelectList()[i].localScale) + ExtensionsVector3.Abs(SelectThing.GetCurrSelectList()[i].localScale.normalized) * magnitude;
                                // A zero component takes sign -1, which has no effect because that
                                // component gets no growth and stays zero.
                                float signX = fan.x > 0 ? 1 : -1;
                                float signY = fan.y > 0 ? 1 : -1;
                                float signZ = fan.z > 0 ? 1 : -1;
                                SelectThing.GetCurrSelectList()[i].localScale = new Vector3(SelectThing.GetCurrSelectList()[i].localScale.x * signX, SelectThing.GetCurrSelectList()[i].localScale.y * signY,
                                    SelectThing.GetCurrSelectList()[i].localScale.z * signZ);

                            }
                        }
                    }

                    // Refreshes the bottom panel from the transforms on frames that applied a
                    // step.
                    FindUIObject.bottomPanelInputSlider.ShowUIWithTransform();

                }
                // With sorption on, this loop does not reposition the selection while isMove is
                // false; once the pivot is more than twice ThingSorption.distance from the
                // sorption node, isMove is set and the selection follows again. Without sorption
                // it follows every frame; in Scale mode this just reapplies positions from the
                // unmoved pivot.
                if (ThingSorption.isSorption)
                {
                    if (ThingSorption.isMove)
                    {
                        SelectThing.SetSelectListObjctPos(rootNodeTrans, posOff);
                        FindUIObject.sorptionNode.position = rootNodeTrans.position;
                    }
                    else
                    {
                        if (Vector3.Distance(rootNodeTrans.position, FindUIObject.sorptionNode.position) > ThingSorption.distance * 2)
                        {
                            ThingSorption.isMove = true;
                        }
                    }
                }
                else
                {
                    SelectThing.SetSelectListObjctPos(rootNodeTrans, posOff);
                    FindUIObject.sorptionNode.position = rootNodeTrans.position;
                }

                // Updated even on frames that applied no step, so each frame measures only the
                // travel since the last frame.
                preMousePosition = mousePosition;

                yield return null;
            }

            UndoManager.Instance.EndAction();

            for (int i = 0; i < seletCollList.Count; i++)
            {
                seletCollList[i].enabled = true;
            }
            seletCollList.Clear();
            posOff.Clear();
        }
    }

    /// <summary>
    /// Maps a handle name to the key the drag code branches on. Any other name, Center included,
    /// returns Vector3.one, which selects free movement or uniform scaling.
    /// </summary>
    Vector3 GetAxisDirection(string name)
    {
        switch (name)
        {
            case "X":
                return Vector3.right;
            case "Y":
                return Vector3.up;
            case "Z":
                return Vector3.forward;
            case "XY":
                return xyPanle;
            case "XZ":
                return xzPanle;
            case "YZ":
                return yzPanle;
        }

        return Vector3.one;
    }

    /// <summary>
    /// Does nothing when the component is missing or the mouse did not move. The direction comes
    /// from the sign of the mouse delta on the dragged axis; a zero component counts as the Back
    /// direction, and plane or center keys set no direction.
    /// </summary>
    void SetThingSorptionDirection(ThingSorption thingSorption, Vector3 axis, Vector3 offset)
    {
        if (thingSorption && offset != Vector3.zero)
        {
            // Called on every moving frame of a single-axis drag, before the direction is set.
            thingSorption.AddBoxDisableChildMeshCollider();

            if (axis == Vector3.right)
            {
                if (offset.x > 0)
                {
                    thingSorption.moveDirection = BoxMoveDirection.X;
                }
                else
                {
                    thingSorption.moveDirection = BoxMoveDirection.BackX;
                }
            }
            else if (axis == Vector3.up)
            {
                if (offset.y > 0)
                {
                    thingSorption.moveDirection = BoxMoveDirection.Y;
                }
                else
                {
                    thingSorption.moveDirection = BoxMoveDirection.BackY;
                }
            }
            else if (axis == Vector3.forward)
            {
                if (offset.z > 0)
                {
                    thingSorption.moveDirection = BoxMoveDirection.Z;
                }
                else
                {
                    thingSorption.moveDirection = BoxMoveDirection.BackZ;
                }
            }
        }
    }

    /// <summary>
    /// Collects the record of each selected object, which requires every selected transform to
    /// carry SceneObjectRecordUIItem. It then opens a Move or Scale undo action according to the
    /// current mode.
    /// </summary>
    void RecordPosAndScale()
    {
        List<ThingObject> thingObjList = new List<ThingObject>();
        for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
        {
            var r = SelectThing.GetCurrSelectList()[i].GetComponent<SceneObjectRecordUIItem>();
            thingObjList.Add(r.objectListItem.GetThingObject());
        }
        if (coordTypeValue == CoordTypeValue.Positon)
        {
            UndoManager.Instance.StartAction(thingObjList, UndoManager.ActionType.Move);
        }
        else
        {
            UndoManager.Instance.StartAction(thingObjList, UndoManager.ActionType.Scale);
        }
        thingObjList.Clear();
    }

    /// <summary>
    /// Handles the plane handles. In Positon mode the mouse delta is split into its parts along two
    /// projected world axes, and the pivot moves along each. In Scale mode a single magnitude grows
    /// the two named components in proportion, as the Center case does, while the third keeps its
    /// value from before the frame.
    /// </summary>
    void PanleTranslate(Vector3 axis, Vector3 xProject, Vector3 yProject, Vector3 zProject, Vector3 offset)
    {
        if (coordTypeValue == CoordTypeValue.Positon)
        {
            if (axis == xyPanle)
            {
                float magnitudeX = ExtensionsVector3.MagnitudeInDirection(offset, xProject);
                rootNodeTrans.Translate(Vector3.right * magnitudeX, Space.World);

                float magnitudeY = ExtensionsVector3.MagnitudeInDirection(offset, yProject);
                rootNodeTrans.Translate(Vector3.up * magnitudeY, Space.World);
            }
            else if (axis == xzPanle)
            {
                float magnitudeX = ExtensionsVector3.MagnitudeInDirection(offset, xProject);
                rootNodeTrans.Translate(Vector3.right * magnitudeX, Space.World);
                float magnitudeZ = ExtensionsVector3.MagnitudeInDirection(offset, zProject);
                // -Vector3.back equals Vector3.forward, so this moves along world Z like the YZ
                // case.
                rootNodeTrans.Translate(-Vector3.back * magnitudeZ, Space.World);
            }
            else if (axis == yzPanle)
            {
                float magnitudeY = ExtensionsVector3.MagnitudeInDirection(offset, yProject);
                rootNodeTrans.Translate(Vector3.up * magnitudeY, Space.World);
                float magnitudeZ = ExtensionsVector3.MagnitudeInDirection(offset, zProject);
                rootNodeTrans.Translate(Vector3.forward * magnitudeZ, Space.World);
            }
        }
        else if (coordTypeValue == CoordTypeValue.Scale)
        {
            if (axis == xyPanle)
            {
                // The XY and YZ scale cases read the raw delta along world up rather than along a
                // projected axis.
                float magnitudeY = ExtensionsVector3.MagnitudeInDirection(offset, Vector3.up);
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    // This local hides the field of the same name; it holds the object's scale
                    // from before this frame so Z can be restored.
                    Vector3 preScale = SelectThing.GetCurrSelectList()[i].localScale;
                    Vector3 fan = SelectThing.GetCurrSelectList()[i].localScale.normalized;
                    SelectThing.GetCurrSelectList()[i].localScale = ExtensionsVector3.Abs(SelectThing.GetCurrSelectList()[i].localScale) + ExtensionsVector3.Abs(SelectThing.GetCurrSelectList()[i].localScale.normalized) * magnitudeY;
                    float signX = fan.x > 0 ? 1 : -1;
                    float signY = fan.y > 0 ? 1 : -1;
                    SelectThing.GetCurrSelectList()[i].localScale = new Vector3(SelectThing.GetCurrSelectList()[i].localScale.x * signX, SelectThing.GetCurrSelectList()[i].localScale.y * signY,
                        preScale.z);
                }
            }
            else if (axis == xzPanle)
            {
                // The sign of this reading follows the same camera-side tests as
                // UpdataRotationAxisDirection. Both outer branches choose alike, so only the
                // forward cross test decides between -xzPanle and xzPanle.
                float magnitudeDir = 0;
                Vector3 relaPosition = Camera.main.transform.position - transform.position;
                if (Vector3.Cross(transform.right, relaPosition.normalized).y > 0)
                {
                    if (Vector3.Cross(transform.forward, relaPosition.normalized).y < 0)
                    {
                        magnitudeDir = ExtensionsVector3.MagnitudeInDirection(offset, -xzPanle);
                    }
                    else
                    {
                        magnitudeDir = ExtensionsVector3.MagnitudeInDirection(offset, xzPanle);
                    }
                }
                else
                {
                    if (Vector3.Cross(transform.forward, relaPosition.normalized).y < 0)
                    {
                        magnitudeDir = ExtensionsVector3.MagnitudeInDirection(offset, -xzPanle);

                    }
                    else
                    {
                        magnitudeDir = ExtensionsVector3.MagnitudeInDirection(offset, xzPanle);
                    }
                }

                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Vector3 preScale = SelectThing.GetCurrSelectList()[i].localScale;
                    Vector3 fan = SelectThing.GetCurrSelectList()[i].localScale.normalized;
                    SelectThing.GetCurrSelectList()[i].localScale = ExtensionsVector3.Abs(SelectThing.GetCurrSelectList()[i].localScale) + ExtensionsVector3.Abs(SelectThing.GetCurrSelectList()[i].localScale.normalized) * magnitudeDir;
                    float signX = fan.x > 0 ? 1 : -1;
                    float signZ = fan.z > 0 ? 1 : -1;
                    SelectThing.GetCurrSelectList()[i].localScale = new Vector3(SelectThing.GetCurrSelectList()[i].localScale.x * signX, preScale.y,
                        SelectThing.GetCurrSelectList()[i].localScale.z * signZ);
                }
            }
            else if (axis == yzPanle)
            {
                float magnitudeY = ExtensionsVector3.MagnitudeInDirection(offset, Vector3.up);
                for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++)
                {
                    Vector3 preScale = SelectThing.GetCurrSelectList()[i].localScale;
                    Vector3 fan = SelectThing.GetCurrSelectList()[i].localScale.normalized;
                    SelectThing.GetCurrSelectList()[i].localScale = ExtensionsVector3.Abs(SelectThing.GetCurrSelectList()[i].localScale) + ExtensionsVector3.Abs(SelectThing.GetCurrSelectList()[i].localScale.normalized) * magnitudeY;

                    float signY = fan.y > 0 ? 1 : -1;
                    float signZ = fan.z > 0 ? 1 : -1;
                    SelectThing.GetCurrSelectList()[i].localScale = new Vector3(preScale.x, SelectThing.GetCurrSelectList()[i].localScale.y * signY,
                        SelectThing.GetCurrSelectList()[i].localScale.z * signZ);
                }
            }
        }
    }

}
