/*
 * Implements the rotate handle of the gizmo. Each frame it mirrors its own scale toward the camera
 * and highlights the X, Y or Z ring under the mouse. A left click on a ring starts a coroutine
 * that rotates every selected object about that ring's axis while the button stays down. The drag
 * is wrapped in an undo Rotate action and shown on a plate whose marker turns and whose label sums
 * the angle applied. Update, MouseRayCollide and the coroutine share collideTrans: it is set on
 * mouse down, read by the drag loop, and cleared on mouse up, which also lets hovering highlight
 * again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class RotationControl : MonoBehaviour {
	private MeshRenderer XMeshRender;
	private MeshRenderer YMeshRender;
	private MeshRenderer ZMeshRender;
	/// <summary>
	/// These hold the original _ChangeColor value of each ring's material, read in Awake and
	/// written back whenever the highlight is cleared.
	/// </summary>
	private float XColor;
	private float YColor;
	private float ZColor;
	private GameObject ColorPlate;
	private Material colorPlateMat;
	private Transform circlePlatePoint;
	private Text degreeText;
	private Transform degreeTextImage;
	private RaycastHit raycastHit;
	private Ray ray;
	private Transform collideTrans;
	/// <summary>
	/// This is the scale at Awake. UpdataRotationAxisDirection always rebuilds the scale from it,
	/// so sign flips never pile up across frames.
	/// </summary>
	private Vector3 preScale;
	/// <summary>
	/// This is the plate marker's starting local position. It is restored at each drag start
	/// because RotateAround moves the marker as well as turning it.
	/// </summary>
	private Vector3 prePoint;
	private LayerMask layerMask = new LayerMask();
	/// <summary>
	/// Degrees per unit of the Mouse X axis per second. For example, Mouse X 0.5 over a 0.016 s
	/// frame turns 0.5 * 0.016 * 300 = 2.4 degrees.
	/// </summary>
	private float changeSpeed = 300f;
	void Awake(){
		XMeshRender = transform.Find ("X").GetComponent<MeshRenderer> ();
		XColor = XMeshRender.material.GetFloat ("_ChangeColor");
		YMeshRender = transform.Find ("Y").GetComponent<MeshRenderer> ();
		YColor = YMeshRender.material.GetFloat ("_ChangeColor");
		ZMeshRender = transform.Find ("Z").GetComponent<MeshRenderer> ();
		ZColor = ZMeshRender.material.GetFloat ("_ChangeColor");
		ColorPlate = transform.Find ("RotatPlate").gameObject;
		colorPlateMat = ColorPlate.GetComponent<MeshRenderer> ().material;
		circlePlatePoint = ColorPlate.transform.Find ("Point");
		circlePlatePoint.localRotation = Quaternion.identity;
		degreeTextImage = ColorPlate.transform.Find ("Degree/Image");
		degreeText = degreeTextImage.Find("Text").GetComponent<Text>();
		degreeText.text = "0";
		ColorPlate.SetActive (false);
		// This holds a layer index, not a mask: MouseRayCollide shifts 1 by it, so the ray tests
		// only that one layer.
		layerMask = 15;
		preScale = transform.localScale;
		prePoint = circlePlatePoint.localPosition;
	}

	void Start () {
	
	}
	void Update () {
		// Hover and click checks run only while SelectThing reports no pick-up,
		// IsPointOverGameObject is false for the mouse position, and neither left Control nor left
		// Alt is held.
		if (SelectThing.pickUPType == PickUPType.NoPickUp && !SelectThing.IsPointOverGameObject(Input.mousePosition) && !Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.LeftAlt)) {
			if(SelectThing.IsChangeRangeOfSelectLight()){
				// Returning here also skips UpdataRotationAxisDirection for this frame.
				return;
			}
			MouseRayCollide ();
		}
		UpdataRotationAxisDirection();
	}

	/// <summary>
	/// Mirrors the gizmo toward the camera. The z scale is negated when Cross(right, toCamera).y
	/// &gt; 0, and the x scale when Cross(forward, toCamera).y &lt; 0, where the y of a cross
	/// product is a.z*b.x - a.x*b.z. Example: for an unrotated gizmo with the camera along -z,
	/// Cross((1,0,0),(0,0,-1)).y = 1, so z flips; forward is parallel to that direction and gives
	/// 0, so x stays. The drag coroutine uses the same two tests, so its plate and signs follow the
	/// mirrored gizmo.
	/// </summary>
	private void UpdataRotationAxisDirection(){
		Vector3 camToCenter =Camera.main.transform.position-transform.position;
		if (Vector3.Cross (transform.right,camToCenter.normalized).y>0){
			if (Vector3.Cross (transform.forward,camToCenter.normalized).y<0) {
				transform.localScale = new Vector3(-preScale.x,preScale.y,-preScale.z);
			}else{
				transform.localScale = new Vector3(preScale.x,preScale.y,-preScale.z);
			}
		}else{
			if (Vector3.Cross (transform.forward,camToCenter.normalized).y<0){
				transform.localScale = new Vector3(-preScale.x,preScale.y,preScale.z);
			}else{
				transform.localScale = new Vector3(preScale.x,preScale.y,preScale.z);
			}
		}
	}

	private void MouseRayCollide(){
		ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (ray, out raycastHit, 1000, 1 << layerMask.value)) {
			// While no button is held, collideTrans is normally null because it is cleared on
			// release. So all three colors are reset each frame, and then only the ring under the
			// cursor is lit again.
			if (!Input.GetMouseButton (0)) {
				if (collideTrans != raycastHit.transform) {
					XMeshRender.material.SetFloat ("_ChangeColor", XColor);
					YMeshRender.material.SetFloat ("_ChangeColor", YColor);
					ZMeshRender.material.SetFloat ("_ChangeColor", ZColor);
				}
				OnMaterialColorChange (raycastHit.transform);
			}
			// On mouse down over a ring, this step remembers the ring and resets the plate's
			// shader values, label and marker. It then hides the rings, hides the right-click
			// panel, clears SelectThing.mouseDownObj and starts the drag. Unity runs a coroutine
			// up to its first yield inside StartCoroutine, so the first rotation step happens in
			// this frame.
			if (Input.GetMouseButtonDown (0)) {
				collideTrans = raycastHit.transform;
				ColorPlate.SetActive (true);
				colorPlateMat.SetFloat ("_Clip360", 0);
				colorPlateMat.SetInt("_FB",0);
				degreeText.text = "0";
				circlePlatePoint.localEulerAngles = Vector3.zero;
				circlePlatePoint.localPosition = prePoint;
				ShowOrHideXYZAxis (false);
				FindUIObject.mouseRightShowPanel.HidePanel ();
				SelectThing.mouseDownObj = null;
				StartCoroutine(OnChangeSelectOjbectRotation ());
			}
		} else {
			// On a miss, highlights and the plate are reset only while the button is up, so a drag
			// whose ray no longer hits the hidden rings keeps its plate.
			if (!Input.GetMouseButton (0)) {	
				XMeshRender.material.SetFloat ("_ChangeColor", XColor);
				YMeshRender.material.SetFloat ("_ChangeColor", YColor);
				ZMeshRender.material.SetFloat ("_ChangeColor", ZColor);
				ColorPlate.SetActive (false);
				ShowOrHideXYZAxis (true);

			}
		}
		// Clearing happens whether or not the ray hit. Coroutines resume after Update, so on the
		// release frame the drag loop sees the button up and ends before it reads the now-null
		// collideTrans.
		if (Input.GetMouseButtonUp (0)) {
			collideTrans = null;
		}
	}

	private void ShowOrHideXYZAxis(bool isShow){
		XMeshRender.gameObject.SetActive (isShow);
		YMeshRender.gameObject.SetActive (isShow);
		ZMeshRender.gameObject.SetActive (isShow);
	}

	/// <summary>
	/// Lights a ring only when no drag is active. Any name other than X, Y or Z leaves every
	/// material unchanged.
	/// </summary>
	private void OnMaterialColorChange(Transform trans){
		if (trans.name == "X" && collideTrans == null) {
			XMeshRender.material.SetFloat ("_ChangeColor", 1f);
		} else if (trans.name == "Y" && collideTrans == null) {
			YMeshRender.material.SetFloat ("_ChangeColor", 1f);
		} else if (trans.name == "Z" && collideTrans == null) {
			ZMeshRender.material.SetFloat ("_ChangeColor", 1f);
		}
	}
//物体绕自身轴旋转
	private IEnumerator OnChangeSelectOjbectRotation(){
		// With no clicked ring or an empty selection, the coroutine ends at once and no undo
		// action is opened.
		if (collideTrans != null && SelectThing.GetCurrSelectList().Count > 0)
		{
			List<ThingObject> thingObjList = new List<ThingObject>();
			// Each selected transform must carry a SceneObjectRecordUIItem, and its ThingObject is
			// what the undo action records.
			for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
				SceneObjectRecordUIItem sceneObjRecordItem = SelectThing.GetCurrSelectList()[i].GetComponent<SceneObjectRecordUIItem>();
				thingObjList.Add(sceneObjRecordItem.objectListItem.GetThingObject());
			}
            UndoManager.Instance.StartAction(thingObjList, UndoManager.ActionType.Rotate);
            thingObjList.Clear();
			// Runs one pass per frame while the left button is held. For the clicked ring, the
			// plate is turned toward the camera side and every selected object turns about its own
			// position around the gizmo's matching axis (right, up or forward) by plus or minus
			// Mouse X*deltaTime*changeSpeed. The marker turns around the plate's up by the same
			// amount. ShowRotateValue gets true exactly when the objects got the positive amount.
			while (Input.GetMouseButton (0)) {
				//X轴

				if (collideTrans.name == "X") {
					Vector3 camToCenter=Camera.main.transform.position-transform.position;
					if(Vector3.Cross(transform.right,camToCenter.normalized).y>0){
						if (Vector3.Cross (transform.forward,camToCenter.normalized).y<0) {
							ColorPlate.transform.rotation = Quaternion.Euler (90, 0, 90);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position, transform.right, -Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(false);
						}else{
							ColorPlate.transform.rotation = Quaternion.Euler (90, 0, -90);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position,transform.right, Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(true);
						}
					}else{
						if (Vector3.Cross (transform.forward,camToCenter.normalized).y<0) {
							ColorPlate.transform.rotation = Quaternion.Euler (-90, 0, 90);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position, transform.right, -Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(false);
						}else{
							ColorPlate.transform.rotation = Quaternion.Euler (-90, 0, -90);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								SelectThing.GetCurrSelectList()[i].RotateAround (selectListSinger.position,transform.right, Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(true);
						}
					}
				}
				//Y轴
				if (collideTrans.name == "Y") {
					Vector3 camToCenter=Camera.main.transform.position-transform.position;

					if(Vector3.Cross(transform.right,camToCenter.normalized).y>0){
						if (Vector3.Cross (transform.forward,camToCenter.normalized).y<0) {
							ColorPlate.transform.rotation = Quaternion.Euler (0, 180, 0);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position, transform.up, -Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,-Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(false);
						}else{
							ColorPlate.transform.rotation = Quaternion.Euler (0, 180, 0);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position, transform.up , -Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,-Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(false);
						}
					}else {
						if (Vector3.Cross (transform.forward,camToCenter.normalized).y<0) {
							ColorPlate.transform.rotation = Quaternion.Euler (0, 0, 0);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position,transform.up, -Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,-Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(false);
						}else{
							ColorPlate.transform.rotation = Quaternion.Euler (0, 0, 0);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position, transform.up, -Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,-Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(false);
						}
					}
				}
				//Z轴
				if (collideTrans.name == "Z") {
					Vector3 camToCenter=Camera.main.transform.position-transform.position;
					if(Vector3.Cross(transform.right,camToCenter.normalized).y>0){
						if (Vector3.Cross (transform.forward,camToCenter.normalized).y<0) {
							ColorPlate.transform.localRotation = Quaternion.Euler (-90, 0, -180);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position, transform.forward, -Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(false);
						}else{
							ColorPlate.transform.localRotation = Quaternion.Euler (-90, 0, -180);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position, transform.forward , -Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(false);
						}
					}else {
						if (Vector3.Cross (transform.forward,camToCenter.normalized).y<0) {
							ColorPlate.transform.localRotation = Quaternion.Euler (-90, 0, 180);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position,transform.forward, Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(true);
						}else{
							ColorPlate.transform.localRotation = Quaternion.Euler (-90, 0, 180);
							for (int i = 0; i < SelectThing.GetCurrSelectList().Count; i++) {
								Transform selectListSinger = SelectThing.GetCurrSelectList () [i];
								selectListSinger.RotateAround (selectListSinger.position, transform.forward, Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);	
							}
							circlePlatePoint.RotateAround(ColorPlate.transform.position,ColorPlate.transform.up,Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed);
							ShowRotateValue(true);
						}
					}

				}
				// Refreshes the bottom panel from the transforms once per frame of the drag.
				FindUIObject.bottomPanelInputSlider.ShowUIWithTransform();
				yield return null;
			}
            // The action closes only after the button is released, so one whole drag forms one
            // undo step.
            UndoManager.Instance.EndAction();
        }
	}
	/// <summary>
	/// Drives the plate's _Clip360 value from the marker's local y angle, which Unity reports in 0
	/// to 360. It keeps the label as a running sum of the signed angle applied to the objects: true
	/// adds Mouse X*deltaTime*changeSpeed and false subtracts it, matching the sign the caller used
	/// for the selection.
	/// </summary>
	private void ShowRotateValue(bool isReverseDir){
		colorPlateMat.SetFloat ("_Clip360", circlePlatePoint.localEulerAngles.y);
		// A label within 0.05 of 0 or 360, in either sign, is snapped to "0" before the step; for
		// example, "359.96" becomes 0, and a 2.4 step then shows "2.40". Other values are not
		// wrapped, so the sum can pass 360 or go negative.
		if (Mathf.Abs(float.Parse (degreeText.text)) >=0f&& Mathf.Abs(float.Parse (degreeText.text))<=0.05||Mathf.Abs(float.Parse (degreeText.text)) >=359.95f&& Mathf.Abs(float.Parse (degreeText.text))<=360f) {
			degreeText.text = "0";
		}
		if (isReverseDir) {
			if (Input.GetAxis ("Mouse X") > 0) {
				float a = float.Parse (degreeText.text);
				a += Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed;
				// The "f2" format keeps two decimals, so the next frame parses the rounded value.
				degreeText.text = a.ToString ("f2");
			} else {
				float a = float.Parse (degreeText.text);
				a += Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed;
				degreeText.text = a.ToString ("f2");
			}
		} else{
			if (Input.GetAxis ("Mouse X") > 0) {
				float a = float.Parse (degreeText.text);
				a -= Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed;
				degreeText.text = a.ToString ("f2");
			} else {
				float a = float.Parse (degreeText.text);
				a -= Input.GetAxis("Mouse X")*Time.deltaTime*changeSpeed;
				degreeText.text = a.ToString ("f2");
			}
		}
	}
}
