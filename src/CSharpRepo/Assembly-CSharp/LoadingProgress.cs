/*
 * Shows a progress bar while a hall or a case loads, and runs the load itself. The two-argument
 * ShowLoadingProgressPanel finds the widgets, sets isStartLoad and starts one of three coroutines,
 * chosen by the requested data type and ShowHallManage.loadHallType. While isStartLoad is true,
 * Update polls WeddingManager for hall progress and then for things progress. Each coroutine waits
 * on WeddingManager, switches to the 3D UI, refreshes the environment properties, frees unused
 * assets, focuses the 2D drawing and hides the panel. While the panel is enabled, every
 * thing-created event adds an item to the object list UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingProgress : MonoBehaviour
{
    private Slider lodingProgress;//进度条
    private Text progressValue;//进度值
    private Text showTipText;//提示字
    /// <summary>
    /// Set only by the two-argument show method and cleared by each coroutine near its end; it
    /// gates the progress polling in Update.
    /// </summary>
    private bool isStartLoad = false;
    private RequestDataItem requestDataItem;
    private WaitForSeconds waitForSeconds;
    // Use this for initialization
    void Start()
    {
        // A single one-second wait is cached here and reused by each coroutine's yield.
        waitForSeconds = new WaitForSeconds(1f);
    }

    void OnEnable()
    {
        // Registered and unregistered under the same key, so thing events are handled only while
        // the panel is active, which is during a load.
        ThingManager.RegisterThingEvent(OnThingEventHandler, "LoadingProgress");
    }
    void OnDisable()
    {
        ThingManager.UnregisterThingEvent(OnThingEventHandler, "LoadingProgress");
    }
    // Update is called once per frame
    void Update()
    {
        // When neither hall nor things have finished, both branches run and the things branch runs
        // second, so its text and progress value are what show for that frame.
        if (isStartLoad && WeddingManager.Instance)
        {
            if (!WeddingManager.Instance.IsHallLoadDone())
            {
                showTipText.text = "加载宴会厅....";
                SetProgressValue(WeddingManager.Instance.GetHallLoadProgress());
            }
            if (!WeddingManager.Instance.IsThingsLoadDone())
            {
                showTipText.text = "加载婚礼素材....";
                SetProgressValue(WeddingManager.Instance.GetThingsLoadProgress());
            }
        }
    }

    private void OnThingEventHandler(ThingObject to, ThingObject parent, ThingEventType type)
    {
        switch (type)
        {
            case ThingEventType.Create:
                // Only Create events are handled; every other event type falls through the switch
                // with no effect.
                ShowObectListManage.CreateUIItemDependentThingObject(to, true, false);
                break;
        }
    }
    /// <summary>
    /// 初始化界面数据
    /// </summary>
    private void InitLodingProgressData()
    {
        progressValue = transform.Find("ProgressBackGrond/ShowText/LoadingRate").GetComponent<Text>();
        showTipText = transform.Find("ProgressBackGrond/ShowText/Name").GetComponent<Text>();
        lodingProgress = transform.Find("ProgressBackGrond/ShowSlider/Slider").GetComponent<Slider>();
        progressValue.text = "0%";
        lodingProgress.value = 0;
        // The 2D collider is resized to the panel's current rect each time the panel is shown; a
        // 1920 by 1080 rect gives a collider of that size.
        BoxCollider2D bc = transform.GetComponent<BoxCollider2D>();
        RectTransform rect = transform.GetComponent<RectTransform>();
        bc.size = new Vector2(rect.rect.width, rect.rect.height);
    }

    /// <summary>
    /// Shows the bar at 0% without starting a load or setting isStartLoad, so Update does not poll
    /// progress.
    /// </summary>
    public void ShowLoadingProgressPanel()
    {
        gameObject.SetActive(true);
        InitLodingProgressData();
    }
    public void ShowLoadingProgressPanel(RequestDataItem item, LoadProgressDataType type)
    {
        gameObject.SetActive(true);
        InitLodingProgressData();
        isStartLoad = true;
        requestDataItem = item;
        // The 2D canvas and grid are rebuilt for every load type except a case-only switch, which
        // keeps the current 2D drawing.
        if (ShowHallManage.loadHallType != LoadHallType.OnlyCase)
        {
            OperationControll.ClearCanvas();
            OperationControll.InitGridBack();
        }
        FindUIObject.topPanelManage.controllFuction.Show2DHallOr3DHall(true, string.Empty);
        UpdateProgress(requestDataItem, type);
    }
    public void UpdateProgress(RequestDataItem item, LoadProgressDataType type)
    {
        switch (type)
        {
            // The as-casts give null if the item is not of the expected type. For a hall, only
            // CreatEmptyHall and ChangeHall start a coroutine; for a case, only CaseAndHall and
            // OnlyCase do. Any other loadHallType starts nothing.
            case LoadProgressDataType.LOAD_HALL:
                RDHallItem hallItem = item as RDHallItem;
                if (ShowHallManage.loadHallType == LoadHallType.CreatEmptyHall)
                {
                    StartCoroutine(OnLoadHall(hallItem));
                }
                else if (ShowHallManage.loadHallType == LoadHallType.ChangeHall)
                {
                    StartCoroutine(OnChangeHall(hallItem));
                }
                break;
            case LoadProgressDataType.LOAD_CASE:
                RDCaseItem caseItem = item as RDCaseItem;
                if (ShowHallManage.loadHallType == LoadHallType.CaseAndHall)
                {
                    StartCoroutine(OnLoadCase(caseItem, false));
                }
                else if (ShowHallManage.loadHallType == LoadHallType.OnlyCase)
                {
                    StartCoroutine(OnLoadCase(caseItem, true));
                }
                break;
        }
    }
    /// <summary>
    /// WeddingManager切换宴会厅
    /// </summary>
    /// <param name="rDHallItem"></param>
    /// <returns></returns>
    private IEnumerator OnChangeHall(RDHallItem rDHallItem)
    {
        //切换宴会厅模型资源
        yield return WeddingManager.Instance.SwitchHall(rDHallItem);
        yield return null;//等待所有模型切换完成

        yield return waitForSeconds;//等待UI初始化完成

        // Cleared before the final UI steps, so Update stops writing progress while the panel
        // closes.
        isStartLoad = false;
        FindUIObject.Show3DSceneUIPlane(true, rDHallItem.painting_file);
        //设置或车、桌或砌体布局、二维与三维灯光、引用对象的全局属性值、
        ShowObectListManage.SetEnvironProperty();

        FindUIObject.showHallManage.HideHallPanel();
        // UnloadUnusedAssets starts an asynchronous unload that is not awaited here; the garbage
        // collection runs right after it.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();//清除内存垃圾
        OperationControll.Focus2DDrawCenter();
        HideLoadingProgressPanel();
    }




    /// <summary>
    ///  WeddingManager创建和加载新宴会厅
    /// </summary>
    /// <param name="rDHallItem"></param>
    /// <returns></returns>
    private IEnumerator OnLoadHall(RDHallItem rDHallItem)
    {
        // Unlike OnChangeHall, a new hall starts a fresh case, so the old list UI is cleared
        // before NewCase and LoadHall run in sequence.
        FindUIObject.topMiddlePanelManage.OnShowEditorScenePlatform();
        //删除之前打开的对象本身对象
        ShowObectListManage.DestroyALLThingUIOfPaltformNode();
        //创建新场景
        yield return WeddingManager.Instance.NewCase();
        //加载宴会厅模型资源
        yield return WeddingManager.Instance.LoadHall(rDHallItem, true);
        yield return null;
        FindUIObject.Show3DSceneUIPlane(true, rDHallItem.painting_file);
        //创建UI封装类实例
        ShowObectListManage.CreateMainAndGusetTableCloneNode();
        yield return waitForSeconds;//等待UI初始化完成
        isStartLoad = false;
        FindUIObject.isShowCaseHallCloseBut = true;
        //设置或车、桌或砌体布局、二维与三维灯光、引用对象的全局属性值、
        ShowObectListManage.SetEnvironProperty();
        FindUIObject.topPanelManage.SetCaseOrThingName();
        FindUIObject.showHallManage.HideHallPanel();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        OperationControll.Focus2DDrawCenter();
        HideLoadingProgressPanel();
    }
    /// <summary>
    /// 加载案例
    /// </summary>
    /// <param name="rDCaseItem"></param>
    /// <param name="bSwitchCase"></param>
    /// <returns></returns>
    private IEnumerator OnLoadCase(RDCaseItem rDCaseItem, bool bSwitchCase = false)
    {
        FindUIObject.topMiddlePanelManage.OnShowEditorScenePlatform();
        //删除之前打开的对象本身对象
        ShowObectListManage.DestroyALLThingUIOfPaltformNode();
        //创建新场景
        if (bSwitchCase)
        {
            yield return WeddingManager.Instance.SwitchCase(rDCaseItem, false);
        }
        else
        {
            yield return WeddingManager.Instance.LoadCaseHall(rDCaseItem);
        }
        yield return null;

        FindUIObject.Show3DSceneUIPlane(true, rDCaseItem.hallItem.painting_file);
        // The day or night toggle is set to match the loaded case's lighting state.
        if (WeddingManager.Instance.IsLightOff)
        {
            FindUIObject.topPanelManage.controllFuction.nightToggle.isOn= true;
        }
        else
        {
            FindUIObject.topPanelManage.controllFuction.dayToggle.isOn = true;
        }
        FindUIObject.casePanelManage.HideCasePanle();
        //创建UI封装类实例
        ShowObectListManage.CreateMainAndGusetTableCloneNode();
        // The table clone nodes are created before the case things load, and things created during
        // this load arrive as Create events that add list items through OnThingEventHandler.
        yield return  WeddingManager.Instance.LoadCaseThings(rDCaseItem);
        yield return null;
        FindUIObject.isShowCaseHallCloseBut = true;
        BottomMiddlePanelManage.GetIconShowState();

        //设置或车、桌或砌体布局、二维与三维灯光、引用对象的全局属性值、
        ShowObectListManage.SetEnvironProperty();
        FindUIObject.topPanelManage.SetCaseOrThingName();
        SelectThing.HideAllSelectState();
        yield return waitForSeconds;
        // The case animation is initialised and played only after the one-second wait, once the
        // loaded things are in place.
        FindUIObject.animateTime.InitAnimatTime();
        FindUIObject.animateTime.OnAniPlay();
        isStartLoad = false;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        OperationControll.Focus2DDrawCenter();
        HideLoadingProgressPanel();
    }

    public void SetProgressValue(float value)
    {
        lodingProgress.value = value;
        // The percentage is cut off, not rounded: a value of 0.456 shows as "45%".
        progressValue.text = (int)(value * 100) + "%";
    }
    public void HideLoadingProgressPanel()
    {
        // Hiding also resets the bar to 0%, so the next showing does not start from the previous
        // value.
        gameObject.SetActive(false);
        lodingProgress.value = 0;
        progressValue.text ="0%";
    }

    void OnDestroy()
    {
        waitForSeconds = null;
    }

}
