/*
 * Drives the hall editor's toolbar and switches between the 2D floor-plan canvas and the 3D hall
 * scene. The 2D and 3D toggle handlers swap the visible nodes, the layout mode and the mouse
 * camera control. They also restore or hide the traced background image whose path is kept in
 * copyUrl. Import, show/hide, load and export of that image share copyUrl, the FindUIObject
 * copy-image flags and the copy-button caption. InitData must run before the highlight and
 * day/night handlers, because it captures the colours they restore.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;
using HBControll;
using System;
using HBLib;

public class ControllFuction : MonoBehaviour {

	public GameObject draw2DHallObj;

	public GameObject to3DHallObj;

	public Toggle moveToggle;

	public Toggle rotateToggle;

	public Toggle scaleToggle;

	public Toggle dayToggle;

	public Toggle nightToggle;

	/// <summary>
	/// Original label colour of the day toggle, read in InitData; both the day and the night labels
	/// fall back to it when switched off.
	/// </summary>
	private Color preColor;
    //刚进入编辑器时moveToggle的颜色
    private Color movePreColor;


	/// <summary>
	/// Togglng these on fires OnDraw2DChange and OnDrawTo3DChange, which do the real mode switch.
	/// </summary>
	public Toggle draw2DToggle;

	public Toggle drawTo3DToggle;

	public GameObject modle2DAnd3DNode;

	public Button show2DRatoBut;

	public Button show2DCopyImageBut;

	public Text show2DCopyText;

	public Button hAlign;

	public Button vAlign;

	/// <summary>
	/// Set when an import is requested on a non-empty canvas, so that confirming the clear dialog
	/// goes on to import; any cancel resets it.
	/// </summary>
	private bool isClickImport = false;

	/// <summary>
	/// The copy button's caption doubles as its state: OnShowCopyTextureClick compares the text
	/// against showCopyStr to decide which way to toggle.
	/// </summary>
	string showCopyStr = "显示临摹";
	string hideCopyStr = "隐藏临摹";
	//背景底图Url
	public string copyUrl = string.Empty;

	/// <summary>
	/// Order matters: the day label's colour is saved before it is turned white, and moveToggle's
	/// normal colour is saved before any highlight replaces it.
	/// </summary>
	public void InitData() {
		preColor = dayToggle.transform.Find("Label").GetComponent<Text>().color;
		dayToggle.transform.Find("Label").GetComponent<Text>().color = Color.white;
        movePreColor = moveToggle.colors.normalColor;
		show2DCopyText.text = hideCopyStr;
		show2DCopyImageBut.gameObject.SetActive(false);
		copyUrl = string.Empty;
	}

	void Start () {
	}

	void Update () {
	
	}
	
	/// <summary>
    /// 显示3D厅或是2D厅
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void Show2DHallOr3DHall(bool value = true, string copyImageUrl = "") {
		// true shows the 3D hall and turns the 3D toggle on; false shows the 2D canvas, turns the
		// 2D toggle on and hides the traced image. Only the 3D branch stores copyImageUrl, so a
		// later switch to 2D can reload that image.
		Change2DOr3DShowNode(value);
		if(value) {
			drawTo3DToggle.isOn = true;
			//鼠标滚轮功能可执行
			FindUIObject.mouseControl.enabled = true;
			copyUrl = copyImageUrl;
		} else {
			draw2DToggle.isOn = true;
			FindUIObject.mouseControl.enabled = false;
			FindUIObject.showCopyImageRect.gameObject.SetActive(false);
			FindUIObject.IsHallCopyImage = false;
		}
	}

	void Change2DOr3DShowNode(bool value = true) {
		// Exactly one of the two hall nodes is active at a time.
		draw2DHallObj.SetActive(!value);
		to3DHallObj.SetActive(value);
	}

	/// <summary>
	/// 显示左侧选中项高亮
	/// </summary>
	/// <param name="toggle">Toggle.</param>
	public void ShowHeightColor(Toggle toggle) {
		// A fresh ColorBlock is used, so normal, highlighted and pressed all take the highlighted
		// colour; a selected toggle then looks highlighted even when the pointer is away.
		ColorBlock cb = new ColorBlock();
		cb.normalColor = toggle.colors.highlightedColor;
		cb.highlightedColor = toggle.colors.highlightedColor;
		cb.pressedColor = toggle.colors.highlightedColor;
		cb.disabledColor = toggle.colors.disabledColor;
		cb.colorMultiplier = 1.0f;
		cb.fadeDuration = 0.1f;
		toggle.colors = cb;
	}
	
	public void HideHeightColor(Toggle toggle) {
		ColorBlock cb = new ColorBlock();
        // Every toggle is restored to moveToggle's original normal colour, so this assumes all
        // three transform toggles share it.
        cb.normalColor = movePreColor;
		cb.highlightedColor = toggle.colors.highlightedColor;
		cb.pressedColor = toggle.colors.highlightedColor;
		cb.disabledColor = toggle.colors.disabledColor;
		cb.colorMultiplier = 1.0f;
		cb.fadeDuration = 0.1f;
		toggle.colors = cb;
	}
    /// <summary>
    /// 保存方案
    /// </summary>
    public void OnSaveCaseClick() {
		// Thing-edit mode saves a thing, or warns when it cannot be saved. Otherwise 2D layout
		// mode opens the 2D-hall save panel. In the floor-plan drawing state, an unsaved plan must
		// be saved first. In every other case the scheme save panel opens directly.
		if (WeddingManager.Instance != null) {
            //物品编辑模式
            if (WeddingManager.Instance.IsEditThingMode) {
                //编辑过燃放物素材
                if (WeddingManager.Instance.CanSaveThing())
                {
                    FindUIObject.upLoadCombinObjectPanel.ShowSaveCombinePanel(UpdataDataType.SaveThing);
                }
                else
                {
                    UnityEngine.Events.UnityAction action = FindUIObject.messageTipShow.HidePanel;
                    FindUIObject.messageTipShow.ShowButnAndAddEvent(action, false);
                    FindUIObject.messageTipShow.SetShowLable("当前婚礼素材不能保存", "确定", "取消", "提示");
                }
			} else { 
				//1.首先判断是否是2D厅布局模式
				FindUIObject.topMiddlePanelManage.OnShowEditorScenePlatform();
				if (WeddingManager.Instance.IsHallLayoutMode) {
					FindUIObject.save2DHall.ShowSaveCasePanel(UpdataDataType.Save2DHall);
				}else if(WeddingManager.Instance.IsHallLayout){//2D户型绘制状态
					if(WeddingManager.Instance.NeedSaveHallLaoyout()){//如果2D户型发生了变化
						UnityEngine.Events.UnityAction action = FindUIObject.TipSave2DDrawHall;
						FindUIObject.messageTipShow.ShowButnAndAddEvent(action, false);
						FindUIObject.messageTipShow.SetShowLable("当前宴会厅户型未保存，请先保存","确定","取消","提示");
					}else{//如果2D户型没有发生变化说明已经保存过 就不会继续保存户型
                        FindUIObject.caseSaveUpLoading.ShowSaveCasePanel(UpdataDataType.SaveCase);
					}
				}
				else {
                    FindUIObject.caseSaveUpLoading.ShowSaveCasePanel(UpdataDataType.SaveCase);
				}
			}
		}
	}

	/// <summary>
	/// 撤销
	/// </summary>
	public void OnRevokeClick() {
		// Selection highlights are cleared only when an undo actually happened; otherwise a bubble
		// tip reports that nothing can be undone.
		if (UndoManager.Instance.Undo()) {
			SelectThing.HideAllSelectState();
		}else {
			FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("无法撤销");
		}
	}

	/// <summary>
	/// 恢复
	/// </summary>
	public void OnRecoveryClick() {
		if (UndoManager.Instance.Redo()) {
			SelectThing.HideAllSelectState();
		} else {
			FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("无法恢复");
		}
	}

	/// <summary>
	/// 移动坐标轴的变化
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void OnMoveClick(bool value) {
		if (value) {
			ShowHeightColor(moveToggle);
			// The mode is applied to the axis gizmo only while it is visible; the toggle is
			// highlighted either way.
			if (FindUIObject.axisTrans.gameObject.activeSelf) {
				FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Positon;
				FindUIObject.axisTrans.GetComponent<CoordAxisControl>().SetAxisShow();
			}
		}else {
			HideHeightColor(moveToggle);
		}
	}

	/// <summary>
	/// 旋转坐标轴的变化
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void OnRotateClick(bool value) {
		if (value) {
			ShowHeightColor(rotateToggle);
			if (FindUIObject.axisTrans.gameObject.activeSelf) {
				FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Rotation;
				FindUIObject.axisTrans.GetComponent<CoordAxisControl>().SetAxisShow();
			}
		} else {
			HideHeightColor(rotateToggle);
		}
	}

	/// <summary>
	/// 缩放坐标轴的变化
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void OnScaleClick(bool value) {
		if (value) {
			ShowHeightColor(scaleToggle);
			if (FindUIObject.axisTrans.gameObject.activeSelf) {
				FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Scale;
				FindUIObject.axisTrans.GetComponent<CoordAxisControl>().SetAxisShow();
			}
		} else {
			HideHeightColor(scaleToggle);
		}
	}

    /// <summary>
    /// 白天模式改变
    /// </summary>
	public void OnDayChange(bool value) {
		if (value) {
			dayToggle.transform.Find("Label").GetComponent<Text>().color = Color.white;
			// Day and night call SwitchLightOff with opposite arguments; the switched-off branches
			// only recolour their labels.
			WeddingManager.Instance.SwitchLightOff(false);
		} else {
			dayToggle.transform.Find("Label").GetComponent<Text>().color = preColor;
		}
	}

    /// <summary>
    /// 晚上灯光模式改变
    /// </summary>
    public void OnNightChange(bool value) {
		if (value) {
			nightToggle.transform.Find("Label").GetComponent<Text>().color = Color.white;
			WeddingManager.Instance.SwitchLightOff(true);
		} else {
			nightToggle.transform.Find("Label").GetComponent<Text>().color = preColor;
		}
	}

	/// <summary>
	/// 坐标轴变化时 改变toggle显示高亮
	/// </summary>
	/// <param name="type">Type.</param>
	public void ChangeAxisShowToggle(CoordTypeValue type) {
		// Keeps the toolbar in step when the axis mode changes elsewhere; any other enum value
		// leaves the toggles unchanged.
		switch (type) {
		case CoordTypeValue.Positon:
			moveToggle.isOn = true;
			break;
		case CoordTypeValue.Rotation:
			rotateToggle.isOn = true;
			break;
		case CoordTypeValue.Scale:
			scaleToggle.isOn = true;
			break;
		}
	}

	/// <summary>
	/// 漫游
	/// </summary>
	public void OnRoamClick() {
		// Roaming starts or stops only when nothing is picked up, the manager exists, the main
		// camera is perspective and no thing is being edited; each call flips the current playback
		// state.
		if (SelectThing.pickUPType == PickUPType.NoPickUp && WeddingManager.Instance != null && !Camera.main.orthographic && !WeddingManager.Instance.IsEditThingMode) {
                WeddingManager.Instance.MovePathToPlay(!WeddingManager.Instance.IsMovePathPlaying());
		}
	}

	/// <summary>
	/// 保存布局的2d户型图
	/// </summary>
	public void OnSave2DDrawHall() {
		FindUIObject.save2DHall.ShowSaveCasePanel(UpdataDataType.Save2DHall);
		PointLineManage.SetNotDrawLineState();
	}

	/// <summary>
	/// 2d撤销
	/// </summary>
	public void On2DRevokeClick() {
		OperationControll.Undo();
	}

	/// <summary>
	/// 2d画图恢复
	/// </summary>
	public void On2DRecoveryClick() {
		OperationControll.Redo();
	}

	/// <summary>
	/// 清理画布
	/// </summary>
	public void OnClearCanvasClick() {
		// ClearCanvas runs on confirm and ClearCancleClick on cancel; a pending import continues
		// only through ClearCanvas.
		FindUIObject.messageTipShow.ShowButnAndAddEvent(ClearCanvas, true, ClearCancleClick);
		FindUIObject.messageTipShow.SetShowLable("是否要清理画布", "是", "否", "提示");
	}

	void ClearCanvas() {
		OperationControll.ClearCanvas();
		FenvoVan.CloseRegionManager.Instance.ClearAll();
		PointLineManage.SetNotDrawLineState();
		FindUIObject.messageTipShow.HidePanel();
		// Finishes an import that was deferred by OnImportTextureClick.
		if(isClickImport) {
			ImportTexture();
		}
	}

	void ClearCancleClick() {
		isClickImport = false;
		FindUIObject.messageTipShow.HidePanel();
	}


	/// <summary>
	/// 删除临摹图和迷宫
	/// </summary>
	public void OnDeleteObject() {
		if (PointLineManage.brushType == PointLineManage.BrushType.ClearSelect) {
			OperationControll.OnDeleteObj();
		} 
	}

	/// <summary>
	/// 打开临摹图片
	/// </summary>
	public void OnImportTextureClick() {
		// A canvas that already holds lines or elements must be cleared through the confirm dialog
		// before an image is imported.
		if(!OperationControll.IsNoneLineAndElement()) {
			isClickImport = true;
			OnClearCanvasClick();
		}else {
			ImportTexture();
		}
	}

	void ImportTexture() {
		string importUrl = string.Empty;
		// On success the image loads asynchronously with auto-fit size, the brush switches to
		// scale measuring, and the file is copied to the temporary painting path. A failed dialog
		// shows an error tip only when FileControll reports a file error.
		if(FileControll.OpenFile(out importUrl)) {
			Image image = FindUIObject.showCopyImageRect.GetComponent<Image>();
			StartCoroutine(LoadImage(image, importUrl));
			IsShowCopyButton(true);
			FindUIObject.showCopyImageRect.gameObject.SetActive(true);
			PointLineManage.InitDrawState();
			PointLineManage.brushType = PointLineManage.BrushType.CopyMeasuring;
			FindUIObject.drawClassicManage.tipControllNode.SetActive(false);
			isClickImport = false;
			OperationControll.InitGridBack();
			FindUIObject.IsHallCopyImage = true;
			FindUIObject.IsShowCopyImage = true;
			//拷贝文件到本地文件中
			AsyncThingUpload.Instance.importPaintingFile = true;
			StartCoroutine(www_copy(importUrl, AsyncThingUpload.Instance.TempHall2DPaintingFilePath()));
			copyUrl = importUrl;
		}else if(FileControll.isFileError) {
			FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState(FileControll.errorTip);
		}
	}


	/// <summary>
	/// 导出临摹图 如果是空 只导出2d布局
	/// </summary>
	public void OnExportTextureClick() {
		string exportUrl = string.Empty;
		Image image = FindUIObject.showCopyImageRect.GetComponent<Image>();
		// The image's current sprite texture is written; SaveImge does nothing when the Image has
		// no sprite.
		if(FileControll.SaveFile(out exportUrl)) {
			SaveImge(image, exportUrl);
		}else if(FileControll.isFileError) {
			FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState(FileControll.errorTip);
		}
	}

	/// <summary>
	/// 比例尺
	/// </summary>
	public void OnMeasuringClick() {
		// Cancels any drawing in progress before switching the brush to the measuring tool.
		PointLineManage.CancleDrawControll();
		PointLineManage.InitDrawState();
		PointLineManage.brushType = PointLineManage.BrushType.CopyMeasuring;
		FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("请使用比例尺对齐临摹图一段墙，输入实际墙的长度");
	} 
	
	public void OnShowCopyTextureClick() {
		if(show2DCopyText.text == showCopyStr) {
			show2DCopyText.text = hideCopyStr;
			FindUIObject.showCopyImageRect.gameObject.SetActive(true);
			FindUIObject.IsShowCopyImage = true;
		}else {
			show2DCopyText.text = showCopyStr;
			FindUIObject.showCopyImageRect.gameObject.SetActive(false);
			FindUIObject.IsShowCopyImage = false;

		}
		// The plane uses the traced-image alpha only when an image is both loaded and shown;
		// otherwise it is fully opaque.
		if (FindUIObject.IsHallCopyImage && FindUIObject.IsShowCopyImage) {
			OperationControll.SetExitPlaneAlpha(FindUIObject.copyImageAlpha);
		} else {
			OperationControll.SetExitPlaneAlpha(1);
		}
	}

	/// <summary>
	/// The default caption equals hideCopyStr, so showing the button implies the image is visible.
	/// </summary>
	void IsShowCopyButton(bool isShow, string str ="隐藏临摹") {
		show2DCopyImageBut.gameObject.SetActive(isShow);
		show2DCopyText.text = str;
	}

	public void HoverzontalAlign() {
		// Every selected item after the first takes the first item's y, which keeps rows level.
		// Doors are wrapped in a begin/end drag so they detach from their wall line and attach
		// again at the new position.
		if (UIThingElement.seleTableList.Count > 1) {
			//如果有T台 退出对齐
			if (IsContainTStageWithSelect()) {
				FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("T台只能作为对齐参考对象");
				return;
			}
			Transform parent = UIThingElement.seleTableList[0].transform;
			for (int i = 1; i < UIThingElement.seleTableList.Count; i++) {
				Transform childTrans = UIThingElement.seleTableList[i].transform;
				UIThingElement uIThingElement = childTrans.GetComponent<UIThingElement>();
				if(uIThingElement != null) {
					if(uIThingElement.elementType == UIThingElement.ElementType.DoorWay ||
						uIThingElement.elementType == UIThingElement.ElementType.DoubleDoor ||
						uIThingElement.elementType == UIThingElement.ElementType.SingDoor ||
						uIThingElement.elementType == UIThingElement.ElementType.MultiDoor) {

						uIThingElement.OnBeginDrag(null);
						childTrans.position = new Vector3(childTrans.position.x, parent.position.y, childTrans.position.z);
						uIThingElement.RemoveDoorContainLine();
						uIThingElement.SeekDoorContainLine();
						uIThingElement.OnEndDrag(null);
					} else {
						childTrans.position = new Vector3(childTrans.position.x, parent.position.y, childTrans.position.z);
					}
					
				}
			}
			FindUIObject.uIMeasuring.ShowMeasuring(FindUIObject.uIMeasuring.target);
		}
	}

	/// <summary>
	/// Same as HoverzontalAlign, but each item takes the reference item's x instead of its y.
	/// </summary>
	public void VericalAlign() {
		if (UIThingElement.seleTableList.Count > 1) {
			//如果有T台 退出对齐
			if (IsContainTStageWithSelect()) {
				FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("T台只能作为对齐参考对象");
				return;
			}
			Transform parent = UIThingElement.seleTableList[0].transform;
			for (int i = 1; i < UIThingElement.seleTableList.Count; i++) {
				Transform childTrans = UIThingElement.seleTableList[i].transform;
				UIThingElement uIThingElement = childTrans.GetComponent<UIThingElement>();
				if (uIThingElement != null) {
					if (uIThingElement.elementType == UIThingElement.ElementType.DoorWay ||
								uIThingElement.elementType == UIThingElement.ElementType.DoubleDoor ||
								uIThingElement.elementType == UIThingElement.ElementType.SingDoor ||
								uIThingElement.elementType == UIThingElement.ElementType.MultiDoor) {

							uIThingElement.OnBeginDrag(null);
							childTrans.position = new Vector3(parent.position.x, childTrans.position.y, childTrans.position.z);
							uIThingElement.RemoveDoorContainLine();
							uIThingElement.SeekDoorContainLine();
							uIThingElement.OnEndDrag(null);
					} else {
						childTrans.position = new Vector3(parent.position.x, childTrans.position.y, childTrans.position.z);
					}

				}
			}
			FindUIObject.uIMeasuring.ShowMeasuring(FindUIObject.uIMeasuring.target);
		}
	}

	public bool IsContainTStageWithSelect() {
		// Starts at index 1 because the first selected item is the alignment reference and may
		// itself be a T stage.
		for (int i = 1; i < UIThingElement.seleTableList.Count; i++) {
			Transform childTrans = UIThingElement.seleTableList[i].transform;
			UIThingElement uIThingElement = childTrans.GetComponent<UIThingElement>();
			if(uIThingElement != null && uIThingElement.elementType == UIThingElement.ElementType.TStage) {
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// 加载图片
	/// </summary>
	/// <param name="imge"></param>
	/// <param name="path"></param>
	IEnumerator LoadImage(Image imge, string path, float width = 0f, float height = 0f) {
		WWW www = new WWW(path);
		yield return www;
		if(string.IsNullOrEmpty(www.error)) {
			Texture2D texture2D = www.texture;
			imge.sprite = Sprite.Create(texture2D, new Rect(new Vector2(0, 0), new Vector2(texture2D.width, texture2D.height)), new Vector2(0.5f, 0.5f));
			// A width or height below 100 means no stored size, so the image is fitted instead. A
			// 2000x1000 texture on a 1920-wide screen is capped at 1920*0.6 = 1152 wide, which
			// gives scale 0.576 and height 576. The longer side decides whether screen width or
			// height bounds it.
			if(width < 100.0f || height < 100.0f) {
				width = texture2D.width;
				height = texture2D.height;
				if(texture2D.width > texture2D.height) {
					width = texture2D.width > Screen.width * 0.6f ? Screen.width * 0.6f : texture2D.width;
					float scale = width / texture2D.width;
					height = texture2D.height * scale;
				} else {
					height = texture2D.height > Screen.height * 0.6f ? Screen.height * 0.6f : texture2D.height;
					float scale = height / texture2D.height;
					width = texture2D.width * scale;
				}
			}
			(imge.transform as RectTransform).sizeDelta = new Vector2(width, height);
		}else {
			// A failed load clears copyUrl, so later 2D switches will not try that image again.
			copyUrl = string.Empty;
			//出错则隐藏底图
			FindUIObject.showCopyImageRect.gameObject.SetActive(false);
			FindUIObject.IsHallCopyImage = false;
			IsShowCopyButton(false);
			HBLog.Warning("load image failed: " + www.error);
		}
	}

	void SaveImge(Image imge, string path) {
		if(imge != null && imge.sprite != null) {
			try {
				// The folder is taken from the path before separators are normalised; it is then
				// opened after the JPG is written, and any exception is only logged.
				string folderPath = System.IO.Path.GetDirectoryName(path);
				path = path.Replace("\\", "/");
				Texture2D texture2D = imge.sprite.texture;
				byte[] bytes = texture2D.EncodeToJPG();
				System.IO.File.WriteAllBytes(path, bytes);
				System.Diagnostics.Process.Start(folderPath);
			} catch (Exception e) {
				Debug.LogError(e.Message);
			}
		}
	}


	IEnumerator www_copy(string srcfile, string dstfile) {
		WWW www = new WWW(srcfile);
		yield return www;
		// The copy happens only after the download finishes; a failure just logs and leaves the
		// destination untouched.
		if(!string.IsNullOrEmpty(www.error)) {
			Debug.Log("error: " + www.error);
		}else {
			System.IO.FileStream fs = System.IO.File.Create(dstfile);
			fs.Write( www.bytes, 0, www.bytes.Length);
			fs.Flush();
			fs.Close();
			HBLog.Debug("painting file >> " + System.IO.File.Exists(dstfile));
		}
	}

    public void OnDraw2DChange(bool value)
    {
        if (value) {
			// Entering 2D disables mouse camera control. The traced image is shown again only if
			// copyUrl is set, and it is reloaded at CloseRegionManager's stored painting size.
			WeddingManager.Instance.SwitchHallLayoutMode(true, FindUIObject.isBestTable);
			//出现了2D VS 3D上的部分不相关的UI
			FindUIObject.Show2DOr3DUIPlaneNode(false);
			Change2DOr3DShowNode(false);

			FindUIObject.topMiddlePanelManage.OnShowEditorScenePlatform();
			FindUIObject.topPanelManage.SetCaseOrThingName();
			FindUIObject.mouseControl.enabled = false;

			bool value1 = false;
			if(!string.IsNullOrEmpty(copyUrl)) {
				value1 = true;
			}
			IsShowCopyButton(value1);
			FindUIObject.showCopyImageRect.gameObject.SetActive(value1);
			//临摹图显示状态
			FindUIObject.IsHallCopyImage = value1;
			//显示临摹图
			if(value1) {
				Image imge = FindUIObject.showCopyImageRect.GetComponent<Image>();
				Vector2 imageSize = FenvoVan.CloseRegionManager.Instance.paintingImageSize;
				StartCoroutine(LoadImage(imge, copyUrl, imageSize.x, imageSize.y));
			}
			OperationControll.CreateTableByStage();
		}
    }
    public void OnDrawTo3DChange(bool value)
    {
        if (value)
        {
			// Tables are rebuilt from the stage before the layout mode is switched back to 3D.
			OperationControll.CreateTableByStage();
			WeddingManager.Instance.SwitchHallLayoutMode(false, FindUIObject.isBestTable);

			//出现了2D VS 3D上的部分不相关的UI
			FindUIObject.Show2DOr3DUIPlaneNode(true);
			Change2DOr3DShowNode(true);
			//退出画布状态
			PointLineManage.SetNotDrawLineState();

			FindUIObject.topMiddlePanelManage.OnShowEditorScenePlatform();
			FindUIObject.topPanelManage.SetCaseOrThingName();
			//开启2D UI鼠标控制相机的功能
			FindUIObject.mouseControl.enabled = true;

			FindUIObject.topMiddlePanelManage.SetAreaShowHide();
        }
    }
}
