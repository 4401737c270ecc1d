/*
 * Single-button control that sends the negated X or Y scale of the selected element to
 * propertyManage, which mirrors it along that axis. The public type field picks the axis. Each
 * selection change caches the element's current scale in scaleValue and enables clicks. Clicks do
 * nothing before the first change arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 可视尺寸赋值
/// </summary>
public class UI2DScale : MonoBehaviour {
    /// <summary>
    /// 属性管理界面
    /// </summary>
    public Show2DPropertyManage propertyManage;

    /// <summary>
    /// 设置被管理界面属性
    /// </summary>
    private bool isListen = false;
    /// <summary>
    /// 值判定
    /// </summary>
    private float scaleValue;
    /// <summary>
    /// 赋值内容
    /// </summary>
    Button leftButton;
    /// <summary>
    /// 属性得值
    /// </summary>
    public ShowValueType type = ShowValueType.XScale;
    void Awake() {
        InitData();
        //获取被管理界面信号
        propertyManage.onPropertyChange.AddListener(OnPropertyManageChange);
    }
    void Start(){

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData(){
        scaleValue = 0;
        // The Button must sit on this same GameObject, not on a child.
        leftButton = transform.GetComponent<Button>();
        // Clearing runtime listeners first keeps a repeated InitData from adding OnLeftRotate
        // twice.
        leftButton.onClick.RemoveAllListeners();
        leftButton.onClick.AddListener(OnLeftRotate);
    }
    void OnDestroy() {
        leftButton.onClick.RemoveListener(OnLeftRotate);
        propertyManage.onPropertyChange.RemoveListener(OnPropertyManageChange);
        scaleValue = 0;
    }

    /// <summary>
    /// 被管理界面信号改变
    /// </summary>
    /// <param name="trans"></param>
    public void OnPropertyManageChange(Transform trans){
        isListen = false;
        // Targets without a UIThingElement leave scaleValue unchanged, but clicks are still
        // enabled.
        UIThingElement point = trans.GetComponent<UIThingElement>();
        if(point){

            // Any type other than XScale or YScale leaves scaleValue unchanged.
            switch(type){
                case ShowValueType.XScale:
                    scaleValue = point.XScale;
                    break;
                case ShowValueType.YScale:
                    scaleValue = point.YScale;
                    break;
            }

        }
        isListen = true;
    }
    /// <summary>
    /// 旋转
    /// </summary>
    public void OnLeftRotate()
    {
        // For example, a cached XScale of 1 sends -1. scaleValue is refreshed only by a
        // selection-change notification, not by this click.
        if (isListen)
        {
            
            //进行赋值信号
            propertyManage.AssignmentValue(type, -scaleValue);
        }

    }
}
