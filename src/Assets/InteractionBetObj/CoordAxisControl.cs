/*
 * Drives a transform gizmo made of three child handle groups (Position, Rotation, Scale), keeping
 * one group shown at a time and rescaling the whole gizmo each frame so it keeps a steady size on
 * screen. Awake caches the groups and starts in position mode. ChangeCoorTypeShow advances the
 * mode and reports it to the top panel, and SetAxisShow applies the current mode to the groups'
 * active flags. HideYAxis and ShowYAxis switch the Y-related handles of the position and scale
 * groups only.
 */
using UnityEngine;

public class CoordAxisControl : MonoBehaviour {
	public static bool IsCanChange=false;
	private Transform posTrans;
	private Transform rotateTrans;
	private Transform scaleTrans;
	public CoordTypeValue coordTypeValue;
	public float scaleSize = 0.2f;

	/// <summary>
	/// The children Position, Rotation and Scale must exist, because Transform.Find returns null
	/// for a missing child and the SetActive calls would then throw.
	/// </summary>
	void Awake () {
		posTrans = transform.Find ("Position");
		posTrans.gameObject.SetActive (true);
		rotateTrans = transform.Find ("Rotation");
		rotateTrans.gameObject.SetActive (false);
		scaleTrans = transform.Find ("Scale");
		scaleTrans.gameObject.SetActive (false);
		coordTypeValue = CoordTypeValue.Positon;
	}

	void Start () {
	
	}

	void Update () {
		
	}
	void LateUpdate(){
		float distance = 0;
		if (!Camera.main.orthographic) {
			distance =Vector3.Distance (transform.position, Camera.main.transform.position);
		} else if(Camera.main.orthographic){
			distance = Camera.main.orthographicSize;
			// The clamp keeps the gizmo from shrinking to nothing when an orthographic camera is
			// zoomed far in.
			if (distance < 0.3f) {
				distance = 0.3f;
			}
		} else{
			distance =4;
			HBLog.Error ("CameraType and CameraViewType matching.");
		}

		// Size grows with the aspect ratio and with the distance (or orthographic size). For
		// example, 1920x1080 (1.778) at distance 6 with scaleSize 0.2 gives 1.778 * 2 * 0.2 ≈
		// 0.711.
		float size = (float)Screen.width/(float)Screen.height*  (distance /3) * scaleSize ;
		transform.localScale = new Vector3 (size, size, size);
	}

	/// <summary>
	/// 指定坐标系统的变化类型
	/// </summary>
	public void ChangeCoorTypeShow(){
		// Enum arithmetic: any value above 2 wraps back to Positon. This only stores the mode and
		// tells the panel; the groups change only when SetAxisShow runs.
		coordTypeValue = coordTypeValue+1;
		if ((int) coordTypeValue>2) {
			coordTypeValue = CoordTypeValue.Positon;
		}
		FindUIObject.topPanelManage.controllFuction.ChangeAxisShowToggle (coordTypeValue);
	}
	/// <summary>
	/// 指定坐标系统的变化类型
	/// </summary>
	public void SetAxisShow(){
		switch (coordTypeValue) {
		case CoordTypeValue.Positon:
			if (!posTrans.gameObject.activeSelf) {
				posTrans.gameObject.SetActive (true);
			}
			if (rotateTrans.gameObject.activeSelf) {
				rotateTrans.gameObject.SetActive (false);
			}
			if (scaleTrans.gameObject.activeSelf) {
				scaleTrans.gameObject.SetActive (false);
			}
			break;
		case CoordTypeValue.Rotation:
			if (posTrans.gameObject.activeSelf) {
				posTrans.gameObject.SetActive (false);
			}
			if (!rotateTrans.gameObject.activeSelf) {
				rotateTrans.gameObject.SetActive (true);
			}
			if (scaleTrans.gameObject.activeSelf) {
				scaleTrans.gameObject.SetActive (false);
			}
			break;
		case CoordTypeValue.Scale:
			if (posTrans.gameObject.activeSelf) {
				posTrans.gameObject.SetActive (false);
			}
			if (rotateTrans.gameObject.activeSelf) {
				rotateTrans.gameObject.SetActive (false);
			}
			if (!scaleTrans.gameObject.activeSelf) {
				scaleTrans.gameObject.SetActive (true);
			}
			break;
		}
	}
	//当摄像机垂直时隐藏Y轴
	public void HideYAxis(){
		// The handles named Y, XY and YZ must exist under both Position and Scale. The Rotation
		// group is left unchanged.
		posTrans.Find ("Y").gameObject.SetActive (false);
		posTrans.Find ("XY").gameObject.SetActive (false);
		posTrans.Find ("YZ").gameObject.SetActive (false);
		scaleTrans.Find ("Y").gameObject.SetActive (false);
		scaleTrans.Find ("XY").gameObject.SetActive (false);
		scaleTrans.Find ("YZ").gameObject.SetActive (false);
	}
	//当摄像机不垂直时显示Y轴
	public void ShowYAxis(){
		posTrans.Find ("Y").gameObject.SetActive (true);
		posTrans.Find ("XY").gameObject.SetActive (true);
		posTrans.Find ("YZ").gameObject.SetActive (true);
		scaleTrans.Find ("Y").gameObject.SetActive (true);
		scaleTrans.Find ("XY").gameObject.SetActive (true);
		scaleTrans.Find ("YZ").gameObject.SetActive (true);
	}
}
