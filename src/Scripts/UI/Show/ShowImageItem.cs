/*
 * Drives one thumbnail tile in a material list. InitStatData finds the child UI by path and sets
 * the collect button and the download/apply mask from thingItem. Update then polls ThingDownload
 * while the item downloads, moving the slider and switching to the apply look when polling stops.
 * A click either starts a download or loads the thing through WeddingManager, and
 * SetCreateObjectTransformAndState either swaps it in for SelectThing.replaceThingObj or puts it
 * into pick-up state. thingItem must be set and InitStatData called before Update, the pointer
 * handlers or OnDestroy touch the cached fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The three pointer interfaces let the EventSystem send hover, click and exit events on this
/// tile's RectTransform to this component.
/// </summary>
public class ShowImageItem : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{

    //存储当前实体资源数据
    [HideInInspector]
    public RDThingItem thingItem;
    //素材资源图片
    private Image sourceImage;
    //资源图片遮罩的大小
    private GameObject maskObject;
    //遮罩文字提示
    private Text maskText;
    //已完成图标提示
    private GameObject loadSuccessObj;
    //遮罩文字提示
    private Text ImageName;
    //进度条
    private Slider progressSlider;
    //点击加载文字
    private const string clickLoadText = "点击下载";
    //点击使用文字
    private const string clickUseText = "点击应用";
    //加载中
    private const string clickLoding = "正在下载中";
    //加载完成
    private const string lodingComplete = "下载完成，点击应用";
    //点击加载图片
    public Sprite clickLoadSprite;
    //点击应用图片
    public Sprite clickUseSprite;
    //显示的图片的大小
    private Image maskShowImage;
    //显示本身
    private Image showImage;
    //当前三种颜色
    public Color normalColor = new Color(216f / 255f, 216f / 255f, 216f / 255f, 1f);
    /// <summary>
    /// Hover tint set on showImage by OnPointerEnter; OnPointerExit puts normalColor back. Each
    /// channel is a 0–255 value divided by 255, so 129 becomes about 0.506.
    /// </summary>
    public Color heightColor = new Color(129f / 255f, 214f / 255f, 96f / 255f, 1f);
    //收藏按钮
    private Button collectBtn;
    //收藏按钮Image
    private Image collectBtnImage;
    //选中图片精灵
    public Sprite collectSprite;
    //没有选中图片精灵
    public Sprite disCollectSprite;
    //是否收藏了
    private CollectState isCoLlect = CollectState.CancelCollect;

    // Use this for initialization
    void Start()
    {
    }
    //处理初始化的数据
    public void InitStatData(bool isFavorite)
    {
        // Every child is found by a fixed path, so renaming ShowImage, LoadingBack, TextShow or
        // their children in the prefab makes Find return null and this method throws.
        showImage = transform.Find("ShowImage").GetComponent<Image>();
        showImage.color = normalColor;

        sourceImage = transform.Find("ShowImage" + "/" + "SourceItem").GetComponent<Image>();
        maskObject = transform.Find("ShowImage" + "/" + "MaskImage").gameObject;
        maskText = maskObject.transform.Find("text").GetComponent<Text>();
        maskShowImage = maskObject.transform.Find("Image").GetComponent<Image>();
        loadSuccessObj = transform.Find("LoadingBack" + "/" + "LoadSuccess").gameObject;
        ImageName = transform.Find("TextShow" + "/" + "Name").GetComponent<Text>();
        progressSlider = transform.Find("LoadingBack" + "/" + "Slider").GetComponent<Slider>();

        // The slider, the done icon and the mask start hidden; Update, OnPointerClick and
        // OnPointerEnter turn them on later.
        progressSlider.gameObject.SetActive(false);
        loadSuccessObj.SetActive(false);
        maskObject.SetActive(false);

        collectBtn = transform.Find("ShowImage" + "/" + "CollectButton").GetComponent<Button>();
        collectBtnImage = collectBtn.GetComponent<Image>();
        // Paired with the RemoveListener in OnDestroy.
        collectBtn.onClick.AddListener(OnCollectClick);

        // The collect button appears only in the SOURCE and COLLECTSOURCE categories; in any other
        // category isFavorite is ignored and isCoLlect keeps its CancelCollect default.
        if (LeftPanelFuctionManage.classifyType == ClassifyType.SOURCE
         || LeftPanelFuctionManage.classifyType == ClassifyType.COLLECTSOURCE)
        {

            collectBtn.gameObject.SetActive(true);
            isCoLlect = isFavorite ? CollectState.Collect : CollectState.CancelCollect;

            if (isCoLlect == CollectState.Collect)
            {
                collectBtnImage.sprite = collectSprite;
            }
            else if (isCoLlect == CollectState.CancelCollect)
            {
                collectBtnImage.sprite = disCollectSprite;
            }
        }
        else
        {
            collectBtn.gameObject.SetActive(false);
        }

        //如果已经下载就显示应用，没有下载则显示下载
        if (thingItem.downstate == RDThingState.HasDown)
        {
            maskText.text = clickUseText;
            maskShowImage.sprite = clickUseSprite;
            loadSuccessObj.SetActive(true);
            ImageName.text = thingItem.name;
        }
        else
        {
            maskText.text = clickLoadText;
            maskShowImage.sprite = clickLoadSprite;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Polls every frame, but does work only while the item is in the Downloading state.
        if (thingItem != null)
        {
            //如果下载已经完成 显示应用，否则显示进度条
            if (thingItem.downstate == RDThingState.Downloading)
            {
                // A true result is treated as still in progress. A false result takes the
                // completion branch, which runs again on each frame for as long as downstate stays
                // Downloading.
                if (ThingDownload.UpdateThing(thingItem))
                {
                    // downprogress goes straight into the slider, so it has to fall in the
                    // slider's range (0 to 1 for a default Slider).
                    progressSlider.value = thingItem.downprogress;
                    // The mask is forced on during a download even without hover; OnPointerExit
                    // hides it again.
                    maskObject.SetActive(true);
                    maskText.text = clickLoding;

                }
                else
                {
                    progressSlider.gameObject.SetActive(false);
                    loadSuccessObj.SetActive(true);
                    // OnPointerEnter looks for this exact text and replaces it with clickUseText.
                    maskText.text = lodingComplete;
                    maskShowImage.sprite = clickUseSprite;
                    ImageName.text = thingItem.name;
                }
            }

        }
    }

    void OnDestroy()
    {
        // collectBtn is assigned only in InitStatData, so destroying a tile that was never
        // initialised throws here.
        collectBtn.onClick.RemoveListener(OnCollectClick);
    }

    //获取源图片
    public Image GetSourceImage()
    {
        return sourceImage;
    }
    //设置素材资源名称
    public void SetImageItemName(string name)
    {
        ImageName.text = name;
    }

    //处理收藏
    public void OnCollectClick()
    {
        // Clicks made while the state is Progressing match neither branch and are ignored, so a
        // tile has at most one favorite request running.
        if (isCoLlect == CollectState.CancelCollect)
        {
            // The coroutine receives the state from before the click, while the icon flips at
            // once. For example, from CancelCollect the icon shows collectSprite immediately; if
            // the upload fails, the coroutine puts isCoLlect back to CancelCollect and the icon
            // back to disCollectSprite.
            StartCoroutine(CollectThingData(isCoLlect));
            isCoLlect = CollectState.Progressing;
            collectBtnImage.sprite = collectSprite;
        }
        else if (isCoLlect == CollectState.Collect)
        {
            StartCoroutine(CollectThingData(isCoLlect));
            isCoLlect = CollectState.Progressing;
            collectBtnImage.sprite = disCollectSprite;
        }
    }
    //上传收藏的数据
    IEnumerator CollectThingData(CollectState collectState)
    {
        if (AsyncThingUpload.Instance != null)
        {
            // The same FavoriteThing request is sent for adding and for removing; only
            // collectState decides which way the local flag and thingItem.is_favorite change
            // afterwards.
            yield return AsyncThingUpload.Instance.FavoriteThing(thingItem.id);
            // Success needs both IsDone and not IsFailed; anything else restores the state
            // captured before the click.
            if (AsyncThingUpload.Instance.IsDone() && !AsyncThingUpload.Instance.IsFailed())
            {
                //如果是收藏状态设置为取消收藏状态
                if (collectState == CollectState.CancelCollect)
                {
                    isCoLlect = CollectState.Collect;
                    thingItem.is_favorite = true;
                }
                else if (collectState == CollectState.Collect)
                {
                    isCoLlect = CollectState.CancelCollect;
                    thingItem.is_favorite = false;
                }
            }
            else
            {
                isCoLlect = collectState;
                collectBtnImage.sprite = collectState == CollectState.Collect ? collectSprite : disCollectSprite;
            }
            // The bubble tip shows GetErrorInfo after both success and failure.
            FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState(AsyncThingUpload.Instance.GetErrorInfo());
        }
        else
        {
            HBLog.Error("AsyncThingUpload.Instance is null.");
            // StartCoroutine runs the body at once up to the first yield. Without this yield, the
            // restore below would run before OnCollectClick sets Progressing, and the tile would
            // stay stuck in Progressing.
            yield return null;
            isCoLlect = collectState;
            collectBtnImage.sprite = collectState == CollectState.Collect ? collectSprite : disCollectSprite;
        }
    }

    //处理点击事件，这里将进行点击下载并加载实体，或者直接加载实体,多个要隐藏之前的实体模型
    public void OnPointerClick(PointerEventData eventData)
    {
        // A true result takes the downloading path. A false result treats the item as ready, so
        // the code goes on to place it.
        if (ThingDownload.DownloadThing(thingItem))
        {
            loadSuccessObj.SetActive(false);
            maskText.text = clickLoding;
            progressSlider.gameObject.SetActive(true);
        }
        else
        {
            // Unity's object bool test is false both when the instance is null and when it has
            // been destroyed.
            if (!WeddingManager.Instance)
            {
                HBLog.Error("wedding data don't inlitization.");
                return;
            }

            // In the Hall area a click may only replace an existing object, not place a new one.
            if (WeddingManager.Instance.WorkingArea.AreaType == WeddingAreaType.Hall
                && SelectThing.replaceThingObj == null)
            {
                FindUIObject.topPanelManage.bubbleTipShow.SetLableAndState("宴会厅中不能摆放婚礼素材和灯光，请到婚礼方案区域摆放");
                return;
            }

            // The current selection is cleared before any load or replace.
            SelectThing.HideAllSelectState();

            // In edit mode the left button loads the material and the right button opens the edit
            // menu. Outside edit mode any button loads it.
            if (WeddingManager.Instance.IsEditThingMode)
            {
                if (eventData.button == PointerEventData.InputButton.Left)
                {
                    //在存在原始素材模式下，点击素材其他的选项，将删除原始素材
                    if (SelectThing.IsHaveOringThingInEditorThing())
                    {
                        //当素材被修改后，需要提示是否保存
                        if (WeddingManager.Instance.NeedSaveThing())
                        {
                            // The prompt's yes answer calls TipSaveThing; the no answer calls
                            // GiveUpThingSave, which clears and loads.
                            TipNeedSaveOriginalThing();
                        }
                        else
                        {
                            ClearThingAndLoadThing();
                        }
                    }
                    //点击了素材原图，需要的提示是否保存素材
                    else if (thingItem.type == RDThingType.ThingRaw)
                    {
                        if (WeddingManager.Instance.NeedSaveThing())
                        {
                            TipNeedSaveSourceThing();
                        }
                        else
                        {
                            ClearThingAndLoadThing();
                        }
                    }
                    else
                    {
                        // An object opened earlier through the right-click EditorThing path is
                        // torn down before a plain material is loaded.
                        if (LeftPanelFuctionManage.rightEditorThingObj != null)
                        {
                            ShowObectListManage.DestoryObjectThingPlatform();
                        }

                        ThingObject thingObect = WeddingManager.Instance.LoadThing(thingItem);
                        SetCreateObjectTransformAndState(thingObect);
                    }
                }
                else if (eventData.button == PointerEventData.InputButton.Right)
                {
                    if (thingItem.type == RDThingType.ThingSimple || thingItem.type == RDThingType.ThingGroup)
                    {
                        // The menu is offered only for ThingSimple and ThingGroup items; its
                        // second entry is given no action.
                        UnityEngine.Events.UnityAction editor = new UnityEngine.Events.UnityAction(EditorThing);
                        FindUIObject.mouseRightMenu.ShowMenuPanel(editor, "编辑", null, "粘贴");
                    }

                }
            }
            else
            {
                //直接加载素材，或者替换选中的对象
                ThingObject thingObect = WeddingManager.Instance.LoadThing(thingItem);
                // SetHallLayer(5, true) is applied when either the working area or the new thing's
                // own area is Decorate.
                if (WeddingManager.Instance.WorkingArea.AreaType == WeddingAreaType.Decorate || WeddingAreaCase.GetThingArea(thingObect).AreaType == WeddingAreaType.Decorate)
                {
                    if (thingObect != null)
                    { 
                        thingObect.SetHallLayer(5,true);
                    }
                }
                SetCreateObjectTransformAndState(thingObect);

            }
        }
    }
    /// <summary>
    /// 激活或关闭所有子物体的LightIcon，参数为false时代表激活
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="value"></param>
    public void ShowOrHideChildLightIcon(Transform trans, bool value)
    {
        // Walks depth first through every descendant, including the children of a LightIcon
        // itself. value goes straight to SetActive, so true shows the icons.
        for (int i = 0; i < trans.childCount; i++)
        {
            if (trans.GetChild(i).name == "LightIcon")
            {
                trans.GetChild(i).gameObject.SetActive(value);
            }
            ShowOrHideChildLightIcon(trans.GetChild(i), value);
        }
    }
    //设置创建对象的属性值和状态
    void SetCreateObjectTransformAndState(ThingObject go)
    {

        if (go != null && go.gameOjbect != null)
        {
            // The object is placed 2 units along the main camera's forward vector; a camera at
            // (0,1,0) facing +z puts it at (0,1,2).
            go.gameOjbect.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 2.0f;
            //获取当前光源的是否显示状态值,如果对象坐标值grea离地 就显示状态标记
            if (BottomMiddlePanelManage.IsShowLightIcon())
            {
                // The new object's icons follow the current global light-icon toggle.
                ShowOrHideChildLightIcon(go.gameOjbect.transform, true);
            }
            else
            {
                ShowOrHideChildLightIcon(go.gameOjbect.transform, false);
            }
            // Ensures exactly one SceneObjectRecordUIItem exists, because both paths below read
            // it.
            if (!go.gameOjbect.GetComponent<SceneObjectRecordUIItem>())
            {
                go.gameOjbect.AddComponent<SceneObjectRecordUIItem>();
            }

            //如果是正在替换，则将替换后的对象放到被替换的对象的位置。
            if (IsReplaceThingObj())
            {
                ReplaceThingObjInCase(go);
            }
            else
            {
                SceneObjectRecordUIItem sceneObjectUIItem = go.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
                // A new object enters the Landing / PickUping flow, while the replace path sets
                // LandGround / NoPickUp instead.
                sceneObjectUIItem.objectState = ObjectState.Landing;
                SelectThing.pickUPType = PickUPType.PickUping;
                CeateUICombineToThingObj(go, false);

                SelectThing.SimpleObjectSelectEffect(go, true);
            }
        }
    }
    //判断是否在替换状态
    bool IsReplaceThingObj()
    {
        // Replacing applies only outside edit mode and only when a target is pending.
        if (!WeddingManager.Instance.IsEditThingMode && SelectThing.replaceThingObj != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 创建一个对象到场景中，用于到案例中
    /// </summary>
    /// <param name="thingObject"></param>
    void ReplaceThingObjInCase(ThingObject thingObject)
    {
        if (!WeddingManager.Instance.IsEditThingMode && SelectThing.replaceThingObj != null)
        {
            //保存替换对象原本的UI信息，和即将替换的对象的信息
            SceneObjectRecordUIItem replaceSceneObjectUIItem = SelectThing.replaceThingObj.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
            // The old list item is kept before ReplaceThing runs, because its position is copied
            // later and it is destroyed at the end.
            ObjectListItem originalObjectListItem = replaceSceneObjectUIItem.objectListItem;

            SceneObjectRecordUIItem sceneObjectUIItem = thingObject.gameOjbect.GetComponent<SceneObjectRecordUIItem>();
            sceneObjectUIItem.objectState = ObjectState.LandGround;
            SelectThing.pickUPType = PickUPType.NoPickUp;

            //进行实际实体数据的替换
            WeddingManager.Instance.ReplaceThing(SelectThing.replaceThingObj, thingObject);
            // This must run before the next line, which reads the objectListItem that this call
            // creates.
            CeateUICombineToThingObj(thingObject, true);

            //创建成功后将位置放到替换的对象的位置上
            sceneObjectUIItem.objectListItem.transform.position = originalObjectListItem.transform.position;
            //设置成选中状态
            SelectThing.ActiveSelectObjectState(thingObject);
            // The old list item is destroyed only after its position has been copied, and then the
            // pending replace target is cleared.
            DestroyImmediate(originalObjectListItem.gameObject);
            SelectThing.CancleReplaceThing();

        }
    }

    //生成UI对象
    void CeateUICombineToThingObj(ThingObject thingObject, bool isOpenCollider)
    {
        // Both branches create the list item; only non-normal groups that are thing groups also
        // get their child colliders set.
        if (thingObject.IsNormalGroup)
        {
            ShowObectListManage.CreateUIItemDependentThingObject(thingObject, isOpenCollider);
        }
        else
        {
            ShowObectListManage.CreateUIItemDependentThingObject(thingObject, isOpenCollider);
            //生成UIItem，优化复杂模型点击查看物体表面经过卡顿的问题
            if (thingObject.IsThingGroup)
            {
                SceneObjectRecordUIItem sceneObjectUIItem = thingObject.gameObject.GetComponent<SceneObjectRecordUIItem>();
                if (sceneObjectUIItem)
                {
                    sceneObjectUIItem.OpenAllChildCollider(thingObject, isOpenCollider);
                }
            }
        }
        // After every creation, the top panel name is refreshed and the axis control is reset to
        // position mode.
        FindUIObject.topPanelManage.SetCaseOrThingName();
        FindUIObject.axisTrans.GetComponent<CoordAxisControl>().coordTypeValue = CoordTypeValue.Positon;

    }

    //处理鼠标进入事件
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover shows the mask and turns the one-off completion text into the plain apply prompt.
        maskObject.SetActive(true);
        if (maskText.text == lodingComplete)
        {
            maskText.text = clickUseText;
        }
        showImage.color = heightColor;
    }
    //鼠标移出事件处理
    public void OnPointerExit(PointerEventData eventData)
    {
        maskObject.SetActive(false);
        showImage.color = normalColor;

        // An exit event can fire while the pointer is still over the tile's area, so the
        // right-click menu is hidden only when the pointer is really outside the tile.
        if (!RectTransformUtility.RectangleContainsScreenPoint(transform.GetComponent<RectTransform>(), Input.mousePosition))
        {
            FindUIObject.mouseRightMenu.HideMenuPanel();
        }
    }
    /// <summary>
    /// 清除当前原始素材，并且加载新的素材
    /// </summary>
    public void ClearThingAndLoadThing()
    {
        // The current platform object is destroyed before the replacement is loaded.
        ShowObectListManage.DestoryObjectThingPlatform();
        ThingObject thingObect = WeddingManager.Instance.LoadThing(thingItem);
        SetCreateObjectTransformAndState(thingObect);
    }

    //右键编辑,进行编辑模型数据
    private void EditorThing()
    {
        //在存在原始素材模式下，点击素材其他的选项，将删除原始素材,需要提示
        if (SelectThing.IsHaveOringThingInEditorThing() && WeddingManager.Instance.NeedSaveThing())
        {
            TipNeedSaveOriginalThing();
        }
        else
        {
            // With no unsaved original, the thing is loaded with the extra true flag and stored in
            // rightEditorThingObj, which later left clicks check.
            ShowObectListManage.DestoryObjectThingPlatform();

            //创建新的干扰模型到场景，显示在编辑模式中
            ThingObject thingObect = WeddingManager.Instance.LoadThing(thingItem, true);
            SetCreateObjectTransformAndState(thingObect);
            LeftPanelFuctionManage.rightEditorThingObj = thingObect;
        }
        // The menu is hidden in both branches, including when the save prompt opens.
        FindUIObject.mouseRightMenu.HideMenuPanel();
    }
    //进行提示需要保存原始素材
    void TipNeedSaveOriginalThing()
    {
        // Yes saves through TipSaveThing and No discards through GiveUpThingSave.
        UnityEngine.Events.UnityAction Yes = new UnityEngine.Events.UnityAction(LeftPanelFuctionManage.TipSaveThing);
        UnityEngine.Events.UnityAction No = new UnityEngine.Events.UnityAction(GiveUpThingSave);

        FindUIObject.messageTipShow.ShowButnAndAddEvent(Yes, true, No, 460, 200);
        FindUIObject.messageTipShow.SetShowLable("当前原始素材未保存，是否保存", "是", "否", "提示");
    }
    //进行提示需要保存素材原图
    void TipNeedSaveSourceThing()
    {
        // When nothing can be saved, the prompt is skipped and the material is replaced directly.
        if (WeddingManager.Instance.CanSaveThing())
        {
            UnityEngine.Events.UnityAction Yes = new UnityEngine.Events.UnityAction(LeftPanelFuctionManage.TipSaveThing);
            UnityEngine.Events.UnityAction No = new UnityEngine.Events.UnityAction(GiveUpThingSave);

            FindUIObject.messageTipShow.ShowButnAndAddEvent(Yes, true, No, 460, 200);
            FindUIObject.messageTipShow.SetShowLable("当前婚礼素材未保存，是否保存", "是", "否", "提示");
        }
        else
        {
            ClearThingAndLoadThing();
        }
    }
    //不保存编辑中的素材
    void GiveUpThingSave()
    {
        // Loads the new material first, then closes the prompt.
        ClearThingAndLoadThing();
        FindUIObject.messageTipShow.HidePanel();
    }
}
