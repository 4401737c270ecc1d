/*
 * Shows a thumbnail of the selected hall element's decoration style and opens the style panel for
 * it. On each selection change the handler picks the style name by type and target component.
 * Style1 reads the wall decoStyle, the door or pillar decoStyle, or the plane's top style. Style2
 * reads the wall decoStyle2 or the plane's floor style. The handler also records the matching
 * HallElementType, and LoadStyleImage finds that style's image in
 * UtilityStruct.Instance.styleHallTyples. The button passes the stored currStyle and
 * hallElementType to the style manager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// 样式显示
/// </summary>
public class UI2DStyle : MonoBehaviour {
    /// <summary>
    /// 属性管理界面
    /// </summary>
    public Show2DPropertyManage propertyManage;
    /// <summary>
    /// 属性类型
    /// </summary>
    public ShowValueType type = ShowValueType.Style1;

    /// <summary>
    /// Keeps the value from the last branch that set it, because selections that match no branch do
    /// not reset it.
    /// </summary>
    private HallElementType hallElementType = HallElementType.Wall;

    /// <summary>
    /// 打开样式按钮
    /// </summary>
    Button openStyleBut;
    /// <summary>
    /// 显示图片
    /// </summary>
    RawImage showRawImag;
    /// <summary>
    /// 当前样式
    /// </summary>
    string currStyle;
    void Awake() {
        InitData();
        //获取被管理界面信号
        propertyManage.onPropertyChange.AddListener(OnPropertyManageChange);
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData() {
        // Requires a child "Button" with a RawImage at "Button/Image" beneath it.
        openStyleBut = transform.Find("Button").GetComponent<Button>();
        showRawImag = transform.Find("Button/Image").GetComponent<RawImage>();
        openStyleBut.onClick.AddListener(OnOpenStylePlaneClick);
    }
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
    void OnDestroy() {
        propertyManage.onPropertyChange.RemoveListener(OnPropertyManageChange);
        openStyleBut.onClick.RemoveListener(OnOpenStylePlaneClick);
    }

    /// <summary>
    /// 被管理界面信号改变
    /// </summary>
    /// <param name="trans"></param>
    public void OnPropertyManageChange(Transform trans) {
        switch (type) {
            case ShowValueType.Style1:
                // Components are checked in order UILine, UIThingElement, UIPlane, so the first
                // one found decides the branch.
                if (trans.GetComponent<UILine>()) {
                    UILine line = trans.GetComponent<UILine>();
                    currStyle = line.Crline.decoStyle;
                    hallElementType = HallElementType.Wall;
                    LoadStyleImage(hallElementType, currStyle, showRawImag);
                } else if (trans.GetComponent<UIThingElement>()) {
                    UIThingElement ele = trans.GetComponent<UIThingElement>();
                    // A null CrThing leaves currStyle, hallElementType and the image as they were.
                    if(ele.CrThing != null) {
                        currStyle = ele.CrThing.decoStyle;
                        // Element kinds other than doors and the pillar still overwrite currStyle,
                        // but hallElementType and the image stay unchanged.
                        if (ele.elementType == UIThingElement.ElementType.DoorWay
                            || ele.elementType == UIThingElement.ElementType.DoubleDoor
                            || ele.elementType == UIThingElement.ElementType.MultiDoor
                            || ele.elementType == UIThingElement.ElementType.SingDoor) {
                            hallElementType = HallElementType.Door;
                            LoadStyleImage(hallElementType, currStyle, showRawImag);
                        } else if (ele.elementType == UIThingElement.ElementType.Pillar) {
                            hallElementType = HallElementType.Pillar;
                            LoadStyleImage(hallElementType, currStyle, showRawImag);
                        }
                    }
                } else if (trans.GetComponent<UIPlane>()) {
                    UIPlane plane = trans.GetComponent<UIPlane>();
                    currStyle = plane.cregion.decoStyleTop;
                    hallElementType = HallElementType.SkyBoard;
                    LoadStyleImage(hallElementType, currStyle, showRawImag);
                }
                break;
            case ShowValueType.Style2:
                // Style2 has no UIThingElement branch, so doors and pillars leave the stored state
                // untouched.
                if (trans.GetComponent<UILine>()) {
                    UILine point = trans.GetComponent<UILine>();
                    currStyle = point.Crline.decoStyle2;
                    hallElementType = HallElementType.Wall;
                    LoadStyleImage(hallElementType, currStyle, showRawImag);
                } else if (trans.GetComponent<UIPlane>()) {
                    UIPlane plane = trans.GetComponent<UIPlane>();
                    currStyle = plane.cregion.floorStyle;
                    hallElementType = HallElementType.Floor;
                    LoadStyleImage(hallElementType, currStyle, showRawImag);
                }
                break;
        }
    }
    /// <summary>
    /// 打开样式面板
    /// </summary>
    public void OnOpenStylePlaneClick() {
        // Before any selection has arrived, currStyle is null and hallElementType is Wall.
        FindUIObject.styleManange.ShowStylePanle(propertyManage, type, currStyle, hallElementType);
    }


    /// <summary>
    /// Looks up a style image by element type and style name, and assigns it to rawImage.
    /// </summary>
    public void LoadStyleImage(HallElementType eleType, string name, RawImage rawImage){
        if(!string.IsNullOrEmpty(name)){
            // Non-empty name: take the first entry whose elementType matches, then the first style
            // in it with the same styleName. If no style name matches, the texture is left
            // unchanged.
            List<StyleHallTyple> types = UtilityStruct.Instance.styleHallTyples;
            for(int i = 0; i < types.Count; i ++){
                HallElementType dataType = types[i].elementType;
                if(dataType == eleType){
                    for(int j = 0; j < types[i].multiStyles.Count; j ++){
                        if(name == types[i].multiStyles[j].styleName){
                            rawImage.texture = UtilityStruct.Instance.LoadAssetOfImage(types[i].multiStyles[j].styleImagePath);
                            // This break leaves only the inner loop; the break below then ends the
                            // search after the first matching type entry, whether or not a style
                            // was found.
                            break;
                        }
                    }
                    break;
                }
            }
        }else{
            //不存在风格
            List<StyleHallTyple> types = UtilityStruct.Instance.styleHallTyples;
            // Empty or null name: fall back to the first style listed for the matching type. That
            // entry's multiStyles must not be empty.
            for(int i = 0; i < types.Count; i ++){
                HallElementType dataType = types[i].elementType;
                if(dataType == eleType){
                    // Every listed type stores the same default name in the currStyle field, not
                    // in the element's data. Types not listed keep the current currStyle.
                    switch(dataType){
                        case HallElementType.Wall:
                            currStyle = "Style_1";
                            break;
                        case HallElementType.Door:
                            currStyle = "Style_1";
                            break;
                        case HallElementType.Pillar:
                            currStyle = "Style_1";
                            break;
                        case HallElementType.SkyBoard:
                            currStyle = "Style_1";
                            break;
                        case HallElementType.Floor:
                            currStyle = "Style_1";
                            break;
                    }
                    rawImage.texture = UtilityStruct.Instance.LoadAssetOfImage(types[i].multiStyles[0].styleImagePath);
                    break;
                }
            }

        }
    }
}
