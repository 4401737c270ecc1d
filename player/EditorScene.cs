// The editor's scene ("main"): the root objects that the editor's code finds by name or that the scene assigns,
// the named children that FindUIObject.InitFindObject and the panels' InitData/Awake find, and the prefabs that the
// start instantiates with the children it reaches. Then FindUIObject goes on the main Canvas and hands over
// (its Awake calls WeddingManager.CreateSingleton()).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class EditorScene
{
    // One node a line: "path: Type ... field=path ...". A path is under the main Canvas, or under a prefab given as
    // "Resources/path|path in it". A field takes the node at its path (under this node), made with the field's type
    // (a texture field a blank texture);
    // "on" sets a Toggle on, as the scene has it.
    static readonly string[] Nodes =
    {
        "TopShadow",
        "TopPanel: TopFuctionPanelManage",
        "TopPanel/MainMenuShow/SceneShowText/Label: Text",
        "TopPanel/MainMenuShow/MainMenuNode: HorizontalLayoutGroup",
        "TopPanel/MainMenuShow/SnycIphone: Button",
        "TopPanel/MainMenuShow/UserInfo/Text: Text",
        "TopPanel/BubbleTipShow: BubbleTipMessage *",
        "TopPanel/ControllFuction: ControllFuction dayToggle=Day nightToggle=Night moveToggle=Move rotateToggle=Rotate scaleToggle=Scale draw2DToggle=Draw2D drawTo3DToggle=To3D modle2DAnd3DNode=Draw2DAnd3D show2DRatoBut=Ratio show2DCopyImageBut=CopyImage show2DCopyText=CopyImage/Text draw2DHallObj=2DSceene to3DHallObj=3DSceene",
        "TopPanel/ControllFuction/Day/Label, ~/Night/Label: Text",
        "TopPanel/ControllFuction/3DSceene/TopMiddlePanel: TopMiddlePanelManage toggleGroup=. hallToggle=Hall editorThing=Thing editorCase=Case stageToggle=Case/Stage mainTableToggle=Case/MainTable guesttableToggle=Case/GuestTable welcomeToggle=Case/Welcome signToggle=Case/Sign foodToggle=Case/Food decorateToggle=Case/Decorate",
        "CaseShowPanel: CaseFuctionManage",
        "3DUIRoot/LeftPanel: LeftPanelFuctionManage",
        "3DUIRoot/LeftPanel/ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle, ~/ToolToggle, ~/OriginalToggle: Toggle",
        "3DUIRoot/LeftPanel/ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle/Label, ~/ToolToggle/Label, ~/OriginalToggle/Label: Text",
        "3DUIRoot/LeftPanel/ViewPort/ThingMangePanel/ThingManage/Thing, ~/MyThing, ~/Collector: Toggle",
        "3DUIRoot/LeftPanel/ViewPort/ThingMangePanel/ThingManage/Thing/Text, ~/MyThing/Text, ~/Collector/Text: Text",
        "3DUIRoot/LeftPanel/ViewPort/ThingMangePanel/SearchAndFilter/Search/InputField: InputField",
        "3DUIRoot/LeftPanel/ViewPort/ThingMangePanel/SearchAndFilter/Search/SearchButton, 3DUIRoot/LeftPanel/ViewPort/LeftTotalToggle/HideButton/Button, 3DUIRoot/LeftPanel/LeftShowButton/Button: Button",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/SecondMenu, 3DUIRoot/LeftPanel/ViewPort/ToolPanel, 3DUIRoot/LeftPanel/TipDirection, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/SecondMenu",
        "3DUIRoot/LeftPanel/ViewPort/ToolPanel/PointLight, ~/SpotLight: Image ToolPackeItem",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/ShowImagePanel, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/ShowImagePanel: ShowImageManage",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/ShowImagePanel/Viewport/Content: GridLayoutGroup",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/ShowImagePanel/Scrollbar Vertical, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/ShowImagePanel/Scrollbar Vertical: Scrollbar",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/OneMenu, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/OneMenu: FirstMenuManage",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/OneMenu/Viewport/GridGroup, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/OneMenu/Viewport/GridGroup: GridLayoutGroup",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/BottomPanel, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/BottomPanel, CaseShowPanel/BackGround/CaseListShowArea/BottomPanel: PagingManage",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/BottomPanel/PagingNode/LeftButton, ~/RightButton, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/BottomPanel/PagingNode/LeftButton, ~/RightButton, CaseShowPanel/BackGround/CaseListShowArea/BottomPanel/PagingNode/LeftButton, ~/RightButton: Button",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/BottomPanel/PagingNode/LeftButton/Text, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/BottomPanel/PagingNode/LeftButton/Text, CaseShowPanel/BackGround/CaseListShowArea/BottomPanel/PagingNode/LeftButton/Text: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/Transform/ThingLaye/Dropdown, 3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/Transform/ThingDecLaye/Dropdown: Dropdown captionText=Label",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/BottomPanel/PagingNode/PagingGroup/Viewport/Content, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/BottomPanel/PagingNode/PagingGroup/Viewport/Content, CaseShowPanel/BackGround/CaseListShowArea/BottomPanel/PagingNode/PagingGroup/Viewport/Content: GridLayoutGroup ToggleGroup",
        "3DUIRoot/BottomMiddlePanel: BottomMiddlePanelManage",
        "3DUIRoot/BottomMiddlePanel/ViewPort/Content/SorptionNode/ShowBackGround/Toggle: Toggle",
        "3DUIRoot/BottomMiddlePanel/ViewPort/Content/HeghtNode/ShowBackGround/Slider, 3DUIRoot/BottomMiddlePanel/ViewPort/Content/SpeedNode/ShowBackGround/Slider: Slider",
        "3DUIRoot/BottomMiddlePanel/ViewPort/Content/ShowLightIcon/Button, 3DUIRoot/BottomMiddlePanel/ViewPort/Content/ViewConversion/Button: Button",
        "3DUIRoot/BottomMiddlePanel/ViewPort/Content/HeghtNode/ShowBackGround/Text, 3DUIRoot/BottomMiddlePanel/ViewPort/Content/SpeedNode/ShowBackGround/Text, 3DUIRoot/BottomMiddlePanel/ViewPort/Content/ShowLightIcon/Button/Text, 3DUIRoot/BottomMiddlePanel/ViewPort/Content/ViewConversion/Button/Text: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel: InputSliderManage",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ToggleGroup/LeftListToggle: Toggle on",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ToggleGroup/RightListToggle: Toggle",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ToggleGroup/LeftListToggle/Label, ~/RightListToggle/Label: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/TransShow",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/Transform/ThingLaye: ShowObjectLayer",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/Transform/ThingDecLaye: ShowDecorateLayer",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/Transform/OriginalClassify/SourceName/ClassifyName, ~/OriginalName/ThingName: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/Transform/ShowHide, ~/Bright, 3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/CookieLightNode/ShowHide, 3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/EffectNode/ShowHide: UIToggle",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/Transform/ShowHide/ShowText/Toggle, ~/Bright/ShowText/Toggle, 3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/CookieLightNode/ShowHide/ShowText/Toggle, 3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/EffectNode/ShowHide/ShowText/Toggle: Toggle",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/SampleThing",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/PropertyShow, ~/SpotLight/PropertyShow, ~/BeamLight/PropertyShow, ~/BeamLightGroup/PropertyShow: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel: PreviewThingObject ShowMaterialPreview",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/PreviewRect",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/SelectMaterialID: ToggleGroup SelectCurrMaterialWithUIShow",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/SelectMaterialID/Item/Toggle: Toggle",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/SelectMaterialID/Item/Text: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/UseShow: LoadShaderUseProperty",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/UseShow/Viewport/Content: VerticalLayoutGroup",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/UseShow/Viewport/Content/Item: Toggle UITipLable backRect=. tipBack=Tip",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/UseShow/Viewport/Content/Item/Tip/backGround/Text: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/ShowChananel: LoadShaderPropertyItem",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/ShowChananel/Viewport/Content/PropertyNode/item/textBack/Text: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/ShowChananel/Viewport/Content/PropertyNode/item/propetyBack",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/ShowChananel/ShowColorChannel/Single",
                "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/ShowChananel/ShowColorChannel/Multi/r, ~/g, ~/b, ~/a, 3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/ShowChananel/ShowColorChannel/MultiOpen/Open_r, ~/Open_g, ~/Open_b, ~/Open_a: Toggle",
        "3DUIRoot/RightPanel/ViewPort/TopPanel: ShowObectListManage",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ToggleGroup/ThingList, ~/AmbientList, ~/InfoList: Toggle",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ToggleGroup/ThingList/Label, ~/AmbientList/Label, ~/InfoList/Label: Text",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowLeftContent: ScrollRect",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowLeftContent/Viewport/EditorCaseContent, ~/EditorThingContent, ~/SearchContent, 3DUIRoot/RightPanel/ViewPort/TopPanel/ShowInfoContent",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/SearchAndFilter/Search/InputField: InputField",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/SearchAndFilter/Search/SearchButton: Button",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode: EnvironmentalLightManage dayInside=DayInside dayOutside=DayOutside nightInside=NightInside nightOutside=NightOutside",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/DayInside/ShowColor/Color: Image UIColorComponent",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/DayInside/dragIamge: DragChangeValue",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/DayOutside/ShowColor/Color: Image UIColorComponent",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/DayOutside/dragIamge: DragChangeValue",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/NightInside/ShowColor/Color: Image UIColorComponent",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/NightInside/dragIamge: DragChangeValue",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/NightOutside/ShowColor/Color: Image UIColorComponent",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/NightOutside/dragIamge: DragChangeValue",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/CookieLightNode/Cookie/Button/Text: Text",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/CookieLightNode/Cookie/Button/Image: RawImage",
        "CaseShowPanel/BackGround/MiddleShowArea/MenuPanel/Viewport/MenuShow: GridLayoutGroup ToggleGroup",
        "CaseShowPanel/BackGround/CaseListShowArea: CaseItemManage",
        "CaseShowPanel/BackGround/CaseListShowArea/ShowCaseItemGroup/Scrollbar Vertical: Scrollbar",
        "CaseShowPanel/BackGround/CaseListShowArea/ShowCaseItemGroup/Viewport/Content: GridLayoutGroup",
        "CaseShowPanel/BackGround/TopShowArea/MyCase, ~/ServerCase: Toggle",
        "CaseShowPanel/BackGround/TopShowArea/MyCase/Text, ~/ServerCase/Text: Text",
        "CaseShowPanel/BackGround/TopShowArea/Close: Button",
        "ShortCutPanle: ShortCutManage *",
        "2DDrawHall/UIRoot: OperationControll AutoCalculationPos PointLineManage CursorTexture=DrawLine",
        "2DDrawHall/UIRoot/ScreenLine: UIMeshLine ScreenShowLine",
        "2DDrawHall/UIRoot/ScaleParentNode/ScreenNode/CopyImage: Image",
        "2DDrawHall/UIRoot/ScaleParentNode/ScreenNode/PlaneArea",
        "2DDrawHall/UIRoot/ScaleParentNode/ScreenNode/LineArea",
        "2DDrawHall/UIRoot/ScaleParentNode/ScreenNode/PointArea",
        "2DDrawHall/UIRoot/ScaleParentNode/ScreenNode/ThingElement",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane: Show2DPropertyManage",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/NameNode/Name: Text",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/LineNode, ~/ElementNode",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/HallNode: TableGenerateManage",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/HallNode/Case/Node/Case1, ~/Case2: Toggle",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/HallNode/Num/Node/Num: Text",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/HallNode/Generate/Node/Generate: Button",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/HallNode/TableNum/Node/Slider, ~/XLength/Node/Slider, ~/YWidth/Node/Slider: Slider",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/HallNode/TableNum/Node/InputField, ~/XLength/Node/InputField, ~/YWidth/Node/InputField: InputField",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/HallNode/TableNum, ~/XLength, ~/YWidth: UI2DRange",
        "2DDrawHall/UIRoot/UIPlaneRoot/ShowUIThing: DrawClassifManage",
        "2DDrawHall/UIRoot/UIPlaneRoot/ShowUIThing/TipControll",
        "UIPrefabs/UIColor|: UIColor",
        "UIPrefabs/UIColor|Open: Toggle",
        "UIPrefabs/UIColor|Node/Name: Text",
        "UIPrefabs/UIColor|Node/dragImage: Image DragChangeValue",
        "UIPrefabs/UIColor|Node/ShowColor/Color: Image UIColorComponent",
        "UIPrefabs/UIRangle|: UIRange",
        "UIPrefabs/UIRangle|Open: Toggle",
        "UIPrefabs/UIRangle|Node/Name: Text",
        "UIPrefabs/UIRangle|Node/Slider: Slider",
        "UIPrefabs/UIRangle|Node/InputField: InputField",
        "UIPrefabs/UIVector|: UIVector",
        "UIPrefabs/UIVector|Open: Toggle",
        "UIPrefabs/UIVector|Node/Name: Text",
        "UIPrefabs/UIVector|Node/Slider: Slider",
        "UIPrefabs/UIVector|Node/InputField: InputField",
        "UIPrefabs/UITexture|",
        "Prefabs/PreviewCamera|Camera: Camera",
        "UIPrefabs/MainMenuItem|: Image MainMenuItem",
        "UIPrefabs/MainMenuItem|Text: Text",
        "UIPrefabs/MainMenuItem|DropItemList: Image DropItemList",
        "UIPrefabs/MainMenuItem|DropItemList/BackGround: VerticalLayoutGroup",
        "UIPrefabs/DropListItem|: Image Button DropItem",
        "UIPrefabs/DropListItem|Text: Text",
        "UIPrefabs/DropListLine|",
        "UIPrefabs/OneMenuItem|: Selectable OneMenuItem",
        "UIPrefabs/OneMenuItem|Text: Text",
        "UIPrefabs/PagingItem|: Toggle PagingItem",
        "UIPrefabs/PagingItem|Background: Image",
        "UIPrefabs/PagingItem|Label: Text",
        "UIPrefabs/CaseMenuItem|: Toggle CaseMenuItem",
        "UIPrefabs/CaseMenuItem|Text: Text",
        "UIPrefabs/CaseItem|: CaseItem",
        "UIPrefabs/CaseItem|ShowImage, ShowImage/SourceImage, ShowImage/MaskImage/Image: Image",
        "UIPrefabs/CaseItem|ShowImage/MaskImage/Text, ShowText/Name, ~/Describe: Text",
        "UIPrefabs/CaseItem|LoadingBack/Slider: Slider",
        "UIPrefabs/CaseItem|LoadingBack/Loading",
        "UIPrefabs/HallItem|: ShowHallItem",
        "UIPrefabs/HallItem|ShowImage, ShowImage/SourceImage, ShowImage/MaskImage/Image: Image",
        "UIPrefabs/HallItem|ShowImage/MaskImage/Text, ShowText/Name, ~/Describe: Text",
        "UIPrefabs/HallItem|LoadingBack/Slider: Slider",
        "UIPrefabs/HallItem|LoadingBack/Loading",
        "UIPrefabs/ShowImageItem|: ShowImageItem",
        "UIPrefabs/ShowImageItem|ShowImage, ShowImage/SourceItem, ShowImage/MaskImage/Image: Image",
        "UIPrefabs/ShowImageItem|ShowImage/MaskImage/text, TextShow/Name: Text",
        "UIPrefabs/ShowImageItem|LoadingBack/Slider: Slider",
        "UIPrefabs/ShowImageItem|LoadingBack/LoadSuccess",
        "UIPrefabs/ShowImageItem|ShowImage/CollectButton: Image Button",
        "Prefabs/ThingPointLight|: SphereCollider Light",
        "Prefabs/ThingPointLight|LightHall: Light",
        "Prefabs/ThingPointLight|LightIcon",
        "Prefabs/ThingSpotLight|: SphereCollider Light",
        "Prefabs/ThingSpotLight|LightHall: Light",
        "Prefabs/ThingSpotLight|LightIcon",
        "UIPrefabs/ObectListNode|: ObjectListItem",
        "UIPrefabs/ObectListNode|ThingItem/FlodOutNode/FlodOut: Button",
        "UIPrefabs/ObectListNode|ThingItem/ToggleNode/Toggle: Toggle",
        "UIPrefabs/ObectListNode|ThingItem/TextNode: InputField textComponent=Text",
        "UIPrefabs/ObectListNode|ThingItem/TextNode/TypeLable: Text",
        "UIPrefabs/ObectListNode|SelectButton: Image Button",
        "UIPrefabs/ObectListNode|line",
        "UIPrefabs/CoordAxis|: CoordAxisControl",
        "UIPrefabs/CoordAxis|Position, ~/Rotation, ~/Scale",
        "UIPrefabs/CoordAxis|Position/Y, ~/XY, ~/YZ, Scale/Y, ~/XY, ~/YZ",
        "UIPrefabs/MeasuringLine|",
        "UIPrefabs/Picker|: ColorPicker DragColorPanel",
        "UIPrefabs/CookieShowPanle|: CookieShowManage",
        "UIPrefabs/CookieShowPanle|BakcGround/ShowArea/TopTip/CloseButton: Button",
        "UIPrefabs/CookieShowPanle|BakcGround/ShowArea/ShowCookie/Viewport/Content: GridLayoutGroup",
        "UIPrefabs/MousRightShow|: MouseRightShowPanel",
        "UIPrefabs/MousRightShow|Combin_Group, ~/Remove_Group, ~/Storage_Group, ~/Split_Group, ~/Copy, ~/Delete, ~/ReName, ~/AutoGenerat, ~/Replace: Button",
        "UIPrefabs/MouseRightTipMenu|: VerticalLayoutGroup MouseRightMenu",
        "UIPrefabs/MouseRightTipMenu|EditorThing, ~/EditorThing1: Button",
        "UIPrefabs/MouseRightTipMenu|EditorThing/Text, ~/EditorThing1/Text: Text",
        "UIPrefabs/UpLoadPanel|: UpLoadCombinObjectPanel *",
        "UIPrefabs/UpLoadPanel|oneMenuDropDown, secondMenuDropDown: captionText=Label",
        "UIPrefabs/BanquetHall|: ShowHallManage",
        "UIPrefabs/BanquetHall|BackGround/ShowImagePanel/Viewport/Content: GridLayoutGroup",
        "UIPrefabs/BanquetHall|BackGround/ShowImagePanel/Scrollbar Vertical: Scrollbar",
        "UIPrefabs/BanquetHall|BackGround/TopArea/CloseButton, ~/DrawHall: Button",
        "UIPrefabs/BanquetHall|BackGround/TopArea/MyHall, ~/ServerHall: Toggle",
        "UIPrefabs/BanquetHall|BackGround/TopArea/MyHall/Text, ~/ServerHall/Text: Text",
        "UIPrefabs/BanquetHall|BackGround/BottomPanel: PagingManage",
        "UIPrefabs/BanquetHall|BackGround/BottomPanel/PagingNode/LeftButton, ~/RightButton: Button",
        "UIPrefabs/BanquetHall|BackGround/BottomPanel/PagingNode/LeftButton/Text: Text",
        "UIPrefabs/BanquetHall|BackGround/BottomPanel/PagingNode/PagingGroup/Viewport/Content: GridLayoutGroup ToggleGroup",
        "UIPrefabs/SaveCasePanel|: CaseSaveUpLoading *",
        "UIPrefabs/SaveCasePanel|styleDropDown: captionText=Label",
        "UIPrefabs/QuickCombineManage|: QuickCombineManage",
        "UIPrefabs/QuickCombineManage|BackGround/TopArea/Close, BackGround/ButtonArea/MakeSure, ~/Cancle: Button",
        "UIPrefabs/QuickCombineManage|BackGround/MiddleAream/ToggleGroup/Circle, ~/Ractangle: Toggle",
        "UIPrefabs/QuickCombineManage|BackGround/MiddleAream/ShowCircleContent/InputNode/ButtonGroup/Chair, ~/Table: Button",
        "UIPrefabs/QuickCombineManage|BackGround/MiddleAream/ShowRactangleContent",
        "UIPrefabs/ShareToPhonePanle|: ShareFuctionManage *",
        "UIPrefabs/UpdatingTip|: UpdatingTipPanel",
        "UIPrefabs/UpdatingTip|BackeGround/ShowRect/RotateImage: Image",
        "UIPrefabs/UpdatingTip|BackeGround/ShowRect/TipText: Text",
        "UIPrefabs/UpdatingTip|BackeGround/BottomButton/MakeSure: Button",
        "UIPrefabs/loadingProgress|: LoadingProgress BoxCollider2D",
        "UIPrefabs/loadingProgress|ProgressBackGrond/ShowText/LoadingRate, ~/Name: Text",
        "UIPrefabs/loadingProgress|ProgressBackGrond/ShowSlider/Slider: Slider",
        "UIPrefabs/LoadingWaitPanel|: LoadingWait",
        "UIPrefabs/LoadingWaitPanel|RotateImage, Node/RotateImage_Left",
        "UIPrefabs/MessageTipShow|: MessageTipShow *",
        "2DHall/UIPrefabe/Save2DHallPanel|: Save2DHall *",
        "2DHall/UIPrefabe/Point|: Image UIPoint UIRayCastCollider",
        "2DHall/UIPrefabe/Point|Text: Text",
        "2DHall/UIPrefabe/line|: UIMeshLine UILine UIRayCastCollider",
        "2DHall/UIPrefabe/line|ScaleLine: ScaleLine",
        "2DHall/UIPrefabe/line|ScaleLine/showText: Image",
        "2DHall/UIPrefabe/line|ScaleLine/showText/Text: Text",
        "2DHall/UIPrefabe/line|ScaleLine/segPoint0, ~/segLine0, ~/segLine1, ~/segPoint1, ~/segDottedLine: UIMeshLine",
        "2DHall/UIPrefabe/Plane|: UIPlane UIRayCastCollider",
        "2DHall/UIPrefabe/Thing/Stage|: Image BoxCollider2D UIThingElement",
        "2DHall/UIPrefabe/Thing/Stage|Text: Text",
        "2DHall/UIPrefabe/Thing/Stage|TStage: Image UIThingElement",
        "2DHall/UIPrefabe/ControllPoint|: ScalePointManage",
        "2DHall/UIPrefabe/ControllPoint|leftT, ~/leftM, ~/leftB, ~/rightT, ~/rightM, ~/rightB, ~/topM, ~/bottomM: Image ScalePointEvent",
        "2DHall/UIPrefabe/ScaleLine|: ScaleLine",
        "2DHall/UIPrefabe/ScaleLine|showText/Text: Text",
        "2DHall/UIPrefabe/ScaleLine|segPoint0, ~/segLine0, ~/segLine1, ~/segPoint1, ~/segDottedLine: UIMeshLine",
        "2DHall/UIPrefabe/UIMeasuring|: UIMeasuring",
        "2DHall/UIPrefabe/UIMeasuring|LengthLine, ~/WidthLine: ScaleLine",
        "2DHall/UIPrefabe/UIMeasuring|LengthLine/showText/Text, WidthLine/showText/Text: Text",
        "2DHall/UIPrefabe/UIMeasuring|LengthLine/segPoint0, ~/segLine0, ~/segLine1, ~/segPoint1, ~/segDottedLine, WidthLine/segPoint0, ~/segLine0, ~/segLine1, ~/segPoint1, ~/segDottedLine: UIMeshLine",
        "2DHall/UIPrefabe/SetScaleRatioNode|: SetScaleRatio *",
        "2DHall/UIPrefabe/StyleShowPanle|: StyleManange",
        "2DHall/UIPrefabe/StyleShowPanle|BakcGround/ShowArea/TopTip/CloseButton: Button",
        "2DHall/UIPrefabe/StyleShowPanle|BakcGround/ShowArea/ShowStyle/Viewport/Content: GridLayoutGroup",
        "2DHall/UIPrefabe/LableTipMessage|: TipLableMessage",
        "2DHall/UIPrefabe/LableTipMessage|Text: Text",
        // issue 15: the plan's canvas takes the pointer; its palette, property rows, 2D buttons, grid and labels; every element prefab
        "2DDrawHall/UIRoot: Image UIRayCastCollider",
        "2DDrawHall/UIRoot/ScaleParentNode/ScreenNode/GridBack: DrawLineMesh",
        "2DDrawHall/UIRoot/UIPlaneRoot/ShowUIThing/DrawLine, ~/Stage, ~/Welcome, ~/Sign, ~/Food, ~/MainDesk, ~/GuestDesk, ~/DoorWay, ~/DoubleDoor, ~/SingDoor, ~/Pillar, ~/MultiDoor, ~/TrussLight: Image Button",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Length/Node/Slider, ~/Width/Node/Slider, ~/Height/Node/Slider, ~/DoorNum/Node/Slider, ~/TableId/Node/Slider, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/Height/Node/Slider: Slider",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Length/Node/InputField, ~/Width/Node/InputField, ~/Height/Node/InputField, ~/DoorNum/Node/InputField, ~/TableId/Node/InputField, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/Height/Node/InputField: InputField",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Length/Node/Mask, ~/Width/Node/Mask, ~/Height/Node/Mask, ~/DoorNum/Node/Mask, ~/TableId/Node/Mask, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/Height/Node/Mask",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Length/Node/Name, ~/Width/Node/Name, ~/Height/Node/Name, ~/DoorNum/Node/Name, ~/TableId/Node/Name, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/Height/Node/Name: Text UI2DDragChangeValue cursorTexture=DragValue",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Length, ~/Width, ~/Height, ~/DoorNum, ~/TableId, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/Height: UI2DRange",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Angle/left, ~/right: Image Button",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Angle: UI2DRotate",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Mirror/Node/left, ~/right: Image Button UI2DScale",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Style1/Button, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/LineNode/Style1/Button, ~/Style2/Button, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/Style1/Button, ~/Style2/Button: Image Button",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Style1/Button/Image, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/LineNode/Style1/Button/Image, ~/Style2/Button/Image, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/Style1/Button/Image, ~/Style2/Button/Image: RawImage",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/ElementNode/Style1, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/LineNode/Style1, ~/Style2, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/Style1, ~/Style2: UI2DStyle",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/LineNode/WallType/Node/Dropdown, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/AreaType/Node/Dropdown: Dropdown captionText=Label",
        "2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/LineNode/WallType, 2DDrawHall/UIRoot/UIPlaneRoot/AttributePlane/BackGround/Property/BackNode/AreaNode/AreaType: UI2DDropDown",
        "TopPanel/ControllFuction/2DSceene/Revoke, ~/Recovery, ~/ClearCanvas, ~/Delete, ~/ImportTexture, ~/ExportTexture, ~/Save, ~/HAlign, ~/VAlign: Button",
        "TopPanel/ControllFuction: hAlign=2DSceene/HAlign vAlign=2DSceene/VAlign",
        "TopPanel/ControllFuction/To3D: on",
        "2DHall/UIPrefabe/ScaleLine|showText, 2DHall/UIPrefabe/UIMeasuring|LengthLine/showText, WidthLine/showText: Image",
        "2DHall/UIPrefabe/Point|Text, 2DHall/UIPrefabe/line|ScaleLine/showText: UILableChange",
        "2DHall/UIPrefabe/StyleShowPanle|BakcGround/ShowArea/ShowStyle/Viewport/Content: ToggleGroup",
        "2DHall/UIPrefabe/StyleItem|: Toggle",
        "2DHall/UIPrefabe/StyleItem|Label: Text",
        "2DHall/UIPrefabe/StyleItem|Background: RawImage",
        "2DHall/UIPrefabe/StyleItem|SelectImage: Image",
        "2DHall/UIPrefabe/Thing/Stage|: Rigidbody2D",
        "2DHall/UIPrefabe/Thing/TStage|, 2DHall/UIPrefabe/Thing/Welcome|, 2DHall/UIPrefabe/Thing/Sign|, 2DHall/UIPrefabe/Thing/Food|, 2DHall/UIPrefabe/Thing/MainDesk|, 2DHall/UIPrefabe/Thing/GuestDesk|, 2DHall/UIPrefabe/Thing/Pillar|, 2DHall/UIPrefabe/Thing/TrussLight|, 2DHall/UIPrefabe/Thing/DoorWay|, 2DHall/UIPrefabe/Thing/DoubleDoor|, 2DHall/UIPrefabe/Thing/SingDoor|, 2DHall/UIPrefabe/Thing/MultiDoor|: Image BoxCollider2D Rigidbody2D UIThingElement",
        "2DHall/UIPrefabe/Thing/TStage|Text, 2DHall/UIPrefabe/Thing/Welcome|Text, 2DHall/UIPrefabe/Thing/Sign|Text, 2DHall/UIPrefabe/Thing/Food|Text, 2DHall/UIPrefabe/Thing/MainDesk|Text, 2DHall/UIPrefabe/Thing/GuestDesk|Text, 2DHall/UIPrefabe/Thing/Pillar|Text, 2DHall/UIPrefabe/Thing/TrussLight|Text: Text",
        "2DHall/UIPrefabe/Thing/DoorWay|Icon, 2DHall/UIPrefabe/Thing/DoubleDoor|Icon, 2DHall/UIPrefabe/Thing/SingDoor|Icon, 2DHall/UIPrefabe/Thing/MultiDoor|Icon: Image",
    };

    static readonly HashSet<string> s_Prefabs = new HashSet<string>();

    public static void SetUp()
    {
        s_Prefabs.Clear();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Transform root = new GameObject("Root").transform;
        GameObject player = Child(root, "Player", false);
        player.AddComponent<MovePath>();
        player.tag = "Player";
        GameObject camera = Child(player.transform, "Main Camera", false);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<MouseControl>();
        // the roam's fade (MovePath starts and ends a roam when it completes)
        player.GetComponent<MovePath>().m_CameraFade = camera.AddComponent<VRCameraFade>();
        Child(root, "LightOffMusic", false).AddComponent<AudioSource>();
        Child(new GameObject("Environmental").transform, "SorptionNode", false);

        GameObject canvas = Child(root, "Canvas", false);
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        foreach (string line in Nodes) Build(canvas.transform, line);
        foreach (Light light in Resources.Load<GameObject>("Prefabs/ThingSpotLight").GetComponentsInChildren<Light>(true)) light.type = LightType.Spot;
        // the Tool tab's light items (their tagSignType is set in the scene)
        foreach (ToolPackeItem tool in canvas.GetComponentsInChildren<ToolPackeItem>(true))
        {
            tool.tagSignType = tool.name == "PointLight" ? TagSignType.PointLight : TagSignType.SpotLight;
            ((RectTransform)tool.transform).sizeDelta = new Vector2(60f, 60f);
        }
        // the UIToggles' types, as the scene sets them
        foreach (UIToggle toggle in canvas.GetComponentsInChildren<UIToggle>(true))
        {
            toggle.uIToggleType = toggle.transform.parent.name == "Transform" ? (toggle.name == "Bright" ? UIToggle.UIToggleType.Emiss : UIToggle.UIToggleType.ShowHide)
                : toggle.transform.parent.name == "CookieLightNode" ? UIToggle.UIToggleType.TopAnimLight : UIToggle.UIToggleType.CamerHalo;
        }
        // the toggles that the scene puts in one group: the property panel's two tabs and the material's colour channels
        foreach (string path in new[] { "3DUIRoot/RightPanel/ViewPort/BottomPanel/ToggleGroup", "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/ShowChananel/ShowColorChannel/Multi" })
        {
            Transform group = canvas.transform.Find(path);
            ToggleGroup toggleGroup = group.GetComponent<ToggleGroup>() ?? group.gameObject.AddComponent<ToggleGroup>();
            foreach (Toggle toggle in group.GetComponentsInChildren<Toggle>(true)) toggle.group = toggleGroup;
        }
        WirePlan(canvas.transform);
        canvas.AddComponent<CaseAniManageTime>();
        canvas.AddComponent<FindUIObject>();
        canvas.SetActive(true);
    }

    // issue 15: the plan editor as the scene holds it: sizes, groups, row types and the listeners of its controls.
    static void WirePlan(Transform canvas)
    {
        Vector2 screen = new Vector2(Screen.width, Screen.height);
        Transform root = canvas.Find("2DDrawHall/UIRoot");
        foreach (string path in new[] { ".", "ScaleParentNode", "ScaleParentNode/ScreenNode", "ScaleParentNode/ScreenNode/PlaneArea", "ScaleParentNode/ScreenNode/LineArea", "ScaleParentNode/ScreenNode/PointArea", "ScaleParentNode/ScreenNode/ThingElement", "ScaleParentNode/ScreenNode/GridBack" })
        {
            ((RectTransform)(path == "." ? root : root.Find(path))).sizeDelta = screen;
        }
        // the grid lies under the plan and takes no clicks
        DrawLineMesh grid = root.Find("ScaleParentNode/ScreenNode/GridBack").GetComponent<DrawLineMesh>();
        grid.segmentSetting = new SegmentSettingBase();
        grid.raycastTarget = false;
        grid.transform.SetAsFirstSibling();
        // the palette on the left edge, the property panel on the right
        DrawClassifManage palette = root.Find("UIPlaneRoot/ShowUIThing").GetComponent<DrawClassifManage>();
        Button[] buttons = palette.GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            ((RectTransform)buttons[i].transform).sizeDelta = new Vector2(40f, 40f);
            buttons[i].transform.position = new Vector3(30f, screen.y - 100f - 44f * i, 0f);
            if (i == 0)
            {
                buttons[i].onClick.AddListener(palette.OnDrawLineClick);
                continue;
            }
            // the button's argument: its element type
            int type = (int)Enum.Parse(typeof(UIThingElement.ElementType), buttons[i].name);
            buttons[i].onClick.AddListener(() => palette.OnLoadElementClick(type));
        }
        Transform attribute = root.Find("UIPlaneRoot/AttributePlane");
        attribute.position = new Vector3(screen.x - 160f, screen.y * 0.5f, 0f);
        Show2DPropertyManage property = attribute.GetComponent<Show2DPropertyManage>();
        foreach (MonoBehaviour row in attribute.GetComponentsInChildren<MonoBehaviour>(true))
        {
            FieldInfo field = row.GetType().GetField("propertyManage");
            if (field != null) field.SetValue(row, property);
        }
        // the rows one under another, each label beside its row
        foreach (string node in new[] { "LineNode", "ElementNode", "AreaNode" })
        {
            Transform rows = attribute.Find("BackGround/Property/BackNode/" + node);
            for (int i = 0; i < rows.childCount; i++)
            {
                RectTransform row = (RectTransform)rows.GetChild(i);
                row.sizeDelta = new Vector2(300f, 28f);
                row.anchoredPosition = new Vector2(0f, -30f * i);
                Transform label = row.Find("Node/Name");
                if (label != null) ((RectTransform)label).sizeDelta = new Vector2(80f, 24f);
            }
        }
        foreach (UI2DRange range in attribute.GetComponentsInChildren<UI2DRange>(true))
        {
            string name = range.name == "XLength" ? "Length" : range.name == "YWidth" ? "Width" : range.name;
            range.type = (ShowValueType)Enum.Parse(typeof(ShowValueType), name);
            range.minValue = range.type == ShowValueType.DoorNum ? 1f : 0f;
            range.maxValue = range.type == ShowValueType.DoorNum ? 10f : range.type == ShowValueType.TableNum || range.type == ShowValueType.TableId ? 100f : 50000f;
            UI2DDragChangeValue drag = range.GetComponentInChildren<UI2DDragChangeValue>(true);
            if (drag != null) drag.slider = range.transform.Find("Node/Slider").GetComponent<Slider>();
        }
        foreach (UI2DStyle style in attribute.GetComponentsInChildren<UI2DStyle>(true)) style.type = (ShowValueType)Enum.Parse(typeof(ShowValueType), style.name);
        foreach (UI2DScale scale in attribute.GetComponentsInChildren<UI2DScale>(true)) scale.type = scale.name == "left" ? ShowValueType.XScale : ShowValueType.YScale;
        // the 2D/3D pair and the 2D buttons of the top panel
        ControllFuction cf = canvas.Find("TopPanel/ControllFuction").GetComponent<ControllFuction>();
        ToggleGroup group = cf.modle2DAnd3DNode.AddComponent<ToggleGroup>();
        cf.draw2DToggle.group = group;
        cf.drawTo3DToggle.group = group;
        cf.draw2DToggle.onValueChanged.AddListener(cf.OnDraw2DChange);
        cf.drawTo3DToggle.onValueChanged.AddListener(cf.OnDrawTo3DChange);
        Transform scene2D = cf.draw2DHallObj.transform;
        scene2D.Find("Revoke").GetComponent<Button>().onClick.AddListener(cf.On2DRevokeClick);
        scene2D.Find("Recovery").GetComponent<Button>().onClick.AddListener(cf.On2DRecoveryClick);
        scene2D.Find("ClearCanvas").GetComponent<Button>().onClick.AddListener(cf.OnClearCanvasClick);
        scene2D.Find("Delete").GetComponent<Button>().onClick.AddListener(cf.OnDeleteObject);
        scene2D.Find("ImportTexture").GetComponent<Button>().onClick.AddListener(cf.OnImportTextureClick);
        scene2D.Find("ExportTexture").GetComponent<Button>().onClick.AddListener(cf.OnExportTextureClick);
        scene2D.Find("Save").GetComponent<Button>().onClick.AddListener(cf.OnSave2DDrawHall);
        cf.hAlign.onClick.AddListener(cf.HoverzontalAlign);
        cf.vAlign.onClick.AddListener(cf.VericalAlign);
        cf.show2DCopyImageBut.onClick.AddListener(cf.OnShowCopyTextureClick);
        cf.show2DRatoBut.onClick.AddListener(cf.OnMeasuringClick);
        // the prefabs: wall colours by type, handles and points at the sizes the code draws, labels that take no clicks
        string dir = DrawClassifManage.prefabeDirectory2DPath;
        UILine line = Resources.Load<GameObject>(dir + "line").GetComponent<UILine>();
        line.hideWallColor = Color.gray;
        line.noShowWallColor = new Color(0.5f, 0.5f, 0.5f, 0.3f);
        ((RectTransform)Resources.Load<GameObject>(dir + "Point").transform).sizeDelta = new Vector2(PointLineManage.PointWidth, PointLineManage.PointWidth);
        foreach (RectTransform handle in Resources.Load<GameObject>(dir + "ControllPoint").GetComponentsInChildren<RectTransform>(true))
        {
            if (handle.GetComponent<ScalePointEvent>() != null) handle.sizeDelta = new Vector2(8f, 8f);
        }
        foreach (string name in new[] { "line", "ScaleLine", "UIMeasuring", "LableTipMessage" })
        {
            foreach (Graphic g in Resources.Load<GameObject>(dir + name).GetComponentsInChildren<Graphic>(true))
            {
                if (name == "LableTipMessage" || g.name == "showText" || g.transform.parent != null && g.transform.parent.name == "showText") g.raycastTarget = false;
            }
        }
        foreach (string name in Enum.GetNames(typeof(UIThingElement.ElementType)))
        {
            GameObject thing = Resources.Load<GameObject>(dir + DrawClassifManage.loading2DThingPath + name);
            thing.GetComponent<BoxCollider2D>().isTrigger = true;
            thing.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            foreach (Text text in thing.GetComponentsInChildren<Text>(true)) text.raycastTarget = false;
        }
        Resources.Load<GameObject>(dir + "Thing/Stage").transform.Find("TStage").GetComponent<UIThingElement>().elementType = UIThingElement.ElementType.TStage;
    }

    static void Build(Transform canvas, string line)
    {
        string[] parts = line.Split(new[] { ':' }, 2);
        string prefix = string.Empty, last = null;
        foreach (string one in parts[0].Split(new[] { ", " }, StringSplitOptions.None))
        {
            int bar = one.IndexOf('|');
            if (bar >= 0) prefix = one.Substring(0, bar + 1);
            // "~/a/b" is the previous path with its last two parts replaced by a/b
            if (one.StartsWith("~/"))
            {
                string[] prev = last.Split('/'), tail = one.Substring(2).Split('/');
                last = string.Join("/", prev, 0, prev.Length - tail.Length) + "/" + one.Substring(2);
            }
            else last = one.Substring(bar + 1);
            Build(canvas, prefix + last, parts.Length > 1 ? parts[1] : string.Empty);
        }
    }

    static void Build(Transform canvas, string path, string words)
    {
        Transform at = canvas;
        int bar = path.IndexOf('|');
        if (bar >= 0)
        {
            string asset = path.Substring(0, bar);
            GameObject prefab = Resources.Load<GameObject>(asset);
            if (s_Prefabs.Add(asset))
            {
                prefab = EngineHost.CreatePrefab(asset.Substring(asset.LastIndexOf('/') + 1));
                if (asset.Contains("UIPrefab")) prefab.AddComponent<RectTransform>();
                EngineHost.RegisterResource(asset, prefab);
            }
            at = prefab.transform;
            path = path.Substring(bar + 1);
        }
        GameObject node = Node(at, path);
        foreach (string word in words.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = word.IndexOf('=');
            if (word == "on") node.GetComponent<Toggle>().isOn = true;
            if (word == "on") continue;
            if (word == "*")
            {
                Wire(node);
                continue;
            }
            if (eq < 0)
            {
                node.AddComponent(FindType(word));
                continue;
            }
            Component owner = null;
            FieldInfo field = null;
            foreach (MonoBehaviour mb in node.GetComponents<MonoBehaviour>())
            {
                if (field == null) owner = mb;
                if (field == null) field = mb.GetType().GetField(word.Substring(0, eq));
            }
            if (field.FieldType == typeof(Texture2D))
            {
                field.SetValue(owner, new Texture2D(16, 16) { name = word.Substring(eq + 1) });
                continue;
            }
            GameObject target = Node(node.transform, word.Substring(eq + 1));
            if (field.FieldType == typeof(GameObject)) field.SetValue(owner, target);
            else field.SetValue(owner, target.GetComponent(field.FieldType) ?? target.AddComponent(field.FieldType));
        }
    }

    // "*": the public GameObject and component fields that are still empty take children named after them.
    static void Wire(GameObject node)
    {
        foreach (MonoBehaviour owner in node.GetComponents<MonoBehaviour>())
        {
            foreach (FieldInfo field in owner.GetType().GetFields())
            {
                Type t = field.FieldType;
                if (field.IsStatic || field.GetValue(owner) as UnityEngine.Object != null || t.IsAbstract) continue;
                if (t == typeof(GameObject)) field.SetValue(owner, Node(node.transform, field.Name));
                else if (typeof(Component).IsAssignableFrom(t)) field.SetValue(owner, Node(node.transform, field.Name).AddComponent(t));
            }
        }
    }

    static GameObject Node(Transform parent, string path)
    {
        foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (name == ".") continue;
            Transform t = parent.Find(name);
            parent = t != null ? t : Child(parent, name, parent.GetComponent<RectTransform>() != null).transform;
        }
        return parent.gameObject;
    }

    static GameObject Child(Transform parent, string name, bool ui)
    {
        GameObject go = new GameObject(name);
        if (ui) go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        return go;
    }

    static Type FindType(string name)
    {
        Type type = typeof(FindUIObject).Assembly.GetType(name) ?? typeof(ColorPicker).Assembly.GetType(name) ?? typeof(Text).Assembly.GetType("UnityEngine.UI." + name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
        if (type == null) throw new ArgumentException("no type " + name);
        return type;
    }
}
