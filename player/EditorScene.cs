// The editor's scene ("main"): the root objects that the editor's code finds by name or that the scene assigns,
// the named children that FindUIObject.InitFindObject and the panels' InitData/Awake find, and the prefabs that the
// start instantiates with the children it reaches. Then FindUIObject goes on the main Canvas and hands over
// (its Awake calls WeddingManager.CreateSingleton()).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the editor scene from text. Build turns each Nodes entry into GameObjects, either under
/// the main Canvas or under prefabs that it creates and registers with EngineHost so that
/// Resources.Load returns them. The Wire… methods then set what a line cannot express: listeners,
/// sizes, toggle groups, and enum types and ranges chosen from node names. Most of those methods
/// find nodes by the same path strings that Nodes uses, so renaming a node means changing both
/// places. SetUp is the entry point, SetUpDemo wraps it, and HouseStyle is public as well.
/// </summary>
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
        // the property panel's transform and light rows, the library's sub-menus, the menu bar, the side and bottom panels, the demo build
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/TransShow/X, ~/Y, ~/Z, ~/XAngle, ~/YAngle, ~/ZAngle, ~/XScale, ~/YScale, ~/ZScale, ~/Length, ~/Width, ~/height: Image InputInteractiveSlider",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/TransShow/X/ShowText/InputField, ~/Y/ShowText/InputField, ~/Z/ShowText/InputField, ~/XAngle/ShowText/InputField, ~/YAngle/ShowText/InputField, ~/ZAngle/ShowText/InputField, ~/XScale/ShowText/InputField, ~/YScale/ShowText/InputField, ~/ZScale/ShowText/InputField, ~/Length/ShowText/InputField, ~/Width/ShowText/InputField, ~/height/ShowText/InputField: Image InputField",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/TransShow/X/ShowText/Slider, ~/Y/ShowText/Slider, ~/Z/ShowText/Slider, ~/XAngle/ShowText/Slider, ~/YAngle/ShowText/Slider, ~/ZAngle/ShowText/Slider, ~/XScale/ShowText/Slider, ~/YScale/ShowText/Slider, ~/ZScale/ShowText/Slider, ~/Length/ShowText/Slider, ~/Width/ShowText/Slider, ~/height/ShowText/Slider: Image Slider",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/TransShow/X/dragImage, ~/Y/dragImage, ~/Z/dragImage, ~/XAngle/dragImage, ~/YAngle/dragImage, ~/ZAngle/dragImage, ~/XScale/dragImage, ~/YScale/dragImage, ~/ZScale/dragImage, ~/Length/dragImage, ~/Width/dragImage, ~/height/dragImage: Image DragChangeValue cursorTexture=DragCursor",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/DayInside/dragIamge, ~/DayOutside/dragIamge, ~/NightInside/dragIamge, ~/NightOutside/dragIamge: cursorTexture=DragCursor slider=Slider",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/TransShow/QuickTransform/ClockWise, ~/AntiClockWise, ~/OverTurn, ~/XMirror, ~/YMirror: Image Button",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/Intensity, ~/Range, ~/SpotLight/Intensity, ~/Range, ~/SpotAngle: UILightRange",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/Intensity/ShowText/InputField, ~/Range/ShowText/InputField, ~/SpotLight/Intensity/ShowText/InputField, ~/Range/ShowText/InputField, ~/SpotAngle/ShowText/InputField, ~/BeamLight/Handler/ShowText/InputField, ~/Tube/ShowText/InputField: Image InputField",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/Intensity/ShowText/Slider, ~/Range/ShowText/Slider, ~/SpotLight/Intensity/ShowText/Slider, ~/Range/ShowText/Slider, ~/SpotAngle/ShowText/Slider, ~/BeamLight/Handler/ShowText/Slider, ~/Tube/ShowText/Slider: Image Slider",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/Enable, ~/SpotLight/Enable: UILightEnable",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/Enable/Toggle, ~/SpotLight/Enable/Toggle: Image Toggle",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/Color, ~/SpotLight/Color: UILightColor",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/Color/dragIamge, ~/SpotLight/Color/dragIamge: Image DragChangeValue cursorTexture=DragCursor slider=Slider",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/Color/ShowColor/Color, ~/SpotLight/Color/ShowColor/Color: Image UIColorComponent",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/CullingMask, ~/SpotLight/CullingMask: UILightCullingMask",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/CullingMask/MulitDropDown/Label, ~/SpotLight/CullingMask/MulitDropDown/Label: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/CullingMask/MulitDropDown/Template/Content/Item, ~/SpotLight/CullingMask/MulitDropDown/Template/Content/Item: Image Toggle OpenCloseLayout",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/CullingMask/MulitDropDown/Template/Content/Item/Item Label, ~/SpotLight/CullingMask/MulitDropDown/Template/Content/Item/Item Label: Text",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/PointLight/CullingMask/MulitDropDown, ~/SpotLight/CullingMask/MulitDropDown: Image MulitDropDown Template=Template contentNode=Template/Content Item=Template/Content/Item",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/BeamLight/Handler, ~/Tube: UIBeamLightRangle",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/BeamLight/SelectColor, ~/BeamLightGroup/SelectColor, ~/SelectColor2: UIBeamLightSelectColor",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/BeamLight/SelectColor/ColorSelect/Viewport/Content, ~/BeamLightGroup/SelectColor/ColorSelect/Viewport/Content, ~/SelectColor2/ColorSelect/Viewport/Content: GridLayoutGroup ToggleGroup",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/BeamLight/SelectColor/ColorSelect/Viewport/Content/Item, ~/BeamLightGroup/SelectColor/ColorSelect/Viewport/Content/Item, ~/SelectColor2/ColorSelect/Viewport/Content/Item: Image Toggle",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/BeamLight/SelectColor/ColorSelect/Viewport/Content/Item/Background, ~/BeamLightGroup/SelectColor/ColorSelect/Viewport/Content/Item/Background, ~/SelectColor2/ColorSelect/Viewport/Content/Item/Background: Image",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/SecondMenu, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/SecondMenu: Image SecondMenuMange",
        "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/SecondMenu/Viewport/GridGroup, 3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/SecondMenu/Viewport/GridGroup: GridLayoutGroup",
        "UIPrefabs/ScendMenuItem|: Image SecondMenuItem",
        "UIPrefabs/ScendMenuItem|Text: Text",
        "TopPanel/MainMenuShow/MainMenuNode: ToggleGroup",
        "3DUIRoot/RightPanel: RightPanelManage",
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ToggleGroup/HideButton/Button, 3DUIRoot/RightPanel/RightShowButton/Button, 3DUIRoot/RightPanel/QuickOperator/CreateNode, ~/HelpNode: Image Button",
        "3DUIRoot/BottomMiddlePanel/ViewPort/Content/SorptionNode, ~/HeghtNode, ~/SpeedNode: BottomFuctionShowAndHide",
        "3DUIRoot/BottomMiddlePanel/ViewPort/Content/SorptionNode/Toggle, ~/HeghtNode/Toggle, ~/SpeedNode/Toggle: Image Toggle",
        "3DUIRoot/LeftEdgeDrag, 3DUIRoot/RightEdgeDrag: Image UIEdgeDrag textureCurose=EdgeCursor",
        "3DUIRoot/RightPanel/ViewPort/MiddleDrag: Image UIMiddleDrag textureCurose=MiddleCursor",
        "UIPrefabs/Picker|ColorImage: Image ColorImage",
        "UIPrefabs/Picker|ColorImage/Slider: Slider",
        "UIPrefabs/HelpPanel|: HelpPanelManange",
        "UIPrefabs/HelpPanel|BackNode/MiddleNode/ClassifyNode/MenuClassify/Viewport/Content: GridLayoutGroup",
        "UIPrefabs/HelpPanel|BackNode/TopNode/Icon/Image, BackNode/MiddleNode/ShowViewNode/MaxShow/PlayMax, ~/Close, BackNode/MiddleNode/ShowViewNode/MaxShow/Bottom/Play: Image Button",
        "UIPrefabs/HelpPanel|BackNode/MiddleNode/ShowViewNode/MaxShow/RawImage: RawImage Button",
        "UIPrefabs/HelpPanel|BackNode/MiddleNode/ShowViewNode/MaxShow/Bottom/Slider: Slider",
        "UIPrefabs/HelpPanel|BackNode/MiddleNode/ShowViewNode/MaxShow/Bottom/Cur, ~/Total, BackNode/MiddleNode/ShowViewNode/TextShow/Title, ~/Describe: Text",
        "UIPrefabs/HelpPanel|BackNode/MiddleNode/ShowViewNode: VideoPlayerTeach maxShowRect=MaxShow rawImage=MaxShow/RawImage rawImageRect=MaxShow/RawImage bottomRect=MaxShow/Bottom playerBut=MaxShow/Bottom/Play playerMaxButton=MaxShow/PlayMax closeButton=MaxShow/Close sliderVideo=MaxShow/Bottom/Slider curTimeText=MaxShow/Bottom/Cur totalTimeText=MaxShow/Bottom/Total showTitleText=TextShow/Title showContentText=TextShow/Describe",
        "UIPrefabs/HelpItem|: Image HelpItem",
        "UIPrefabs/HelpItem|Text: Text",
        "UIPrefabs/QuickOpertaorPanel|: QuickOperatorManage",
        "UIPrefabs/QuickOpertaorPanel|CreateHall, ~/CreateCase, ~/ShareCase, ~/ChangeHall, ~/Close: Image Button",
        "CaseShowPanel/BackGround/MiddleShowArea/MenuPanel/Viewport/MenuShow: GridLayoutGroup ToggleGroup",
        "CaseShowPanel/BackGround/CaseListShowArea: CaseItemManage",
        "CaseShowPanel/BackGround/CaseListShowArea/ShowCaseItemGroup/Scrollbar Vertical: Scrollbar",
        "CaseShowPanel/BackGround/CaseListShowArea/ShowCaseItemGroup/Viewport/Content: GridLayoutGroup",
        "CaseShowPanel/BackGround/TopShowArea/MyCase, ~/ServerCase: Toggle",
        "CaseShowPanel/BackGround/TopShowArea/MyCase/Text, ~/ServerCase/Text: Text",
        "CaseShowPanel/BackGround/TopShowArea/Close: Button",
        // the upload dialog's title bar that drags it (DragUpLoadCombinPanel); the help panel's close icon that grows
        // under the pointer (IconChange, beside the help panel's scripts); the material's feature switches take the pointer
        // (their tooltip shows while it is over them)
        "UIPrefabs/UpLoadPanel|Title: Image DragUpLoadCombinPanel",
        "UIPrefabs/HelpPanel|BackNode/TopNode/Icon: IconChange icon=Image",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/UseShow/Viewport/Content/Item: Image",
        "ShortCutPanle: ShortCutManage *",
        // the texture row's parts (UITexture), the moving head's switch (UIBeamLightEnable)
        "UIPrefabs/UITexture|: UITexture",
        "UIPrefabs/UITexture|Open: Toggle",
        "UIPrefabs/UITexture|Node/Name, Node/Button/Text: Text",
        "UIPrefabs/UITexture|Node/Button: Image Button",
        "UIPrefabs/UITexture|Node/Button/Image: RawImage",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/BeamLight/Enable: UIBeamLightEnable",
        "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText/PropertyNode/BeamLight/Enable/Toggle: Image Toggle",
        // the editor's 3D side: undo, redo and roam buttons, the gizmo's handles, the context menu's labels,
        // the quick-combine rows and the measuring lines
        "TopPanel/ControllFuction/3DSceene/Revoke, ~/Recovery, ~/Roam: Button",
        "TopPanel/ControllFuction/LightGroup, ~/AxisGroup: ToggleGroup",
        "UIPrefabs/CoordAxis|Position/X, ~/Y, ~/Z, ~/Center, ~/XY, ~/XZ, ~/YZ, Scale/X, ~/Y, ~/Z, ~/Center, ~/XY, ~/XZ, ~/YZ, Rotation/X, ~/Y, ~/Z: MeshRenderer BoxCollider",
        "UIPrefabs/CoordAxis|Rotation/RotatPlate: MeshRenderer",
        "UIPrefabs/CoordAxis|Rotation/RotatPlate/Point",
        "UIPrefabs/CoordAxis|Rotation/RotatPlate/Degree/Image/Text: Text",
        "UIPrefabs/CoordAxis|Position, Scale: PositonScaleControl",
        "UIPrefabs/CoordAxis|Rotation: RotationControl",
        "UIPrefabs/MousRightShow|Combin_Group/Name, ~/ShortCut, Remove_Group/Name, ~/ShortCut, Storage_Group/Name, ~/ShortCut, Split_Group/Name, ~/ShortCut, Copy/Name, ~/ShortCut, Delete/Name, ~/ShortCut, ReName/Name, ~/ShortCut, AutoGenerat/Name, ~/ShortCut, Replace/Name, ~/ShortCut: Text",
        "UIPrefabs/QuickCombineManage|BackGround/MiddleAream/ShowCircleContent/InputNode/Num, ~/Radius, ~/Angle, BackGround/MiddleAream/ShowRactangleContent/InputNode/RowNum, ~/ColNum, ~/RowSpace, ~/ColSpace: UIQuickInput",
        "UIPrefabs/QuickCombineManage|BackGround/MiddleAream/ShowCircleContent/InputNode/Num/InputField, ~/Radius/InputField, ~/Angle/InputField, BackGround/MiddleAream/ShowRactangleContent/InputNode/RowNum/InputField, ~/ColNum/InputField, ~/RowSpace/InputField, ~/ColSpace/InputField: InputField",
        "UIPrefabs/MeasuringLine|: MeasuringLineControl",
        "UIPrefabs/MeasuringLine|Canvas: Canvas",
        "UIPrefabs/MeasuringLine|Forward, Back, Left, Right, Up, Down: LineRenderer MeasuringDistanceLine",
        "UIPrefabs/MeasuringLine|Forward/node, Back/node, Left/node, Right/node, Up/node, Down/node: Fllow3DObject rectBloodPos=Label",
        "UIPrefabs/MeasuringLine|Forward/node/Label/Text, Back/node/Label/Text, Left/node/Label/Text, Right/node/Label/Text, Up/node/Label/Text, Down/node/Label/Text: Text",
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
        // the cookie light's button and the cookie items
        "3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode/CookieLightNode/Cookie/Button: Image Button",
        "UIPrefabs/CookieShowPanle|BakcGround/ShowArea/ShowCookie/Viewport/Content: ToggleGroup",
        "UIPrefabs/CookieItem|: Toggle",
        "UIPrefabs/CookieItem|Label: Text",
        "UIPrefabs/CookieItem|Background: RawImage",
        "UIPrefabs/CookieItem|SelectImage",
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
        "UIPrefabs/QuickCombineManage|BackGround/MiddleAream/ToggleGroup: ToggleGroup",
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
        // the plan's canvas takes the pointer; its palette, property rows, 2D buttons, grid and labels; every element prefab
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

    // VIEW-8: the house style templates that Hall3D takes from the norm bundle, else from Resources, laid out
    // in HouseStyle
    static readonly string[] HouseStyleNodes =
    {
        "HouseStyle/norm/Wall/Template1|: LayoutDecProperty",
        "HouseStyle/norm/Wall/Template2|: LayoutDecProperty",
        "HouseStyle/norm/Wall/Pillar1|: LayoutDecProperty",
        "HouseStyle/norm/Wall/Pillar2|: LayoutDecProperty",
        "HouseStyle/norm/Wall/Fill|: LayoutDecProperty",
        "HouseStyle/norm/Pillar/Pillar|: LayoutDecProperty",
        "HouseStyle/norm/SkyBoard/Sky|: MultiSkyProperty MainCeilingObj=Main FillObj=Fill",
        "HouseStyle/norm/SkyBoard/Sky|Main, Edge, Fill: MeshRenderer",
        "HouseStyle/norm/Door/Door|SingleDoor: DoorProperty doorFrameObj=Frame topObj=Lintel openDoorObj=Leaf",
        "HouseStyle/norm/Door/Door|DualDoor: DoorProperty doorFrameObj=Frame topObj=Lintel openDoorObj=Leaf openDoorObj_1=Leaf1",
        "HouseStyle/norm/Door/Door|: MultiDoorProperty singleDoor=SingleDoor twoDoor=DualDoor",
        "HouseStyle/norm/Door/Door|SingleDoor/Frame, ~/Lintel, ~/Leaf, DualDoor/Frame, ~/Lintel, ~/Leaf, ~/Leaf1: LayoutDecProperty",
        "HouseStyle/norm/Floor/Floor|: MeshRenderer",
    };

    // the styles that the style config offers, each with the parts it has templates for (欧式: walls, doors and
    // the 藻井 ceiling; its pillar and floor are norm's)
    static readonly string[][] HouseStyles =
    {
        new[] { "norm", "Wall/Template1", "Wall/Template2", "Wall/Pillar1", "Wall/Pillar2", "Wall/Fill", "Pillar/Pillar", "SkyBoard/Sky", "Door/Door", "Floor/Floor" },
        new[] { "europe", "Wall/Template1", "Wall/Template2", "Wall/Pillar1", "Wall/Pillar2", "Wall/Fill", "SkyBoard/Sky", "Door/Door" },
    };

    /// <summary>
    /// Asset paths whose prefab Build has already created during the current set-up. The first
    /// Nodes line that names an asset creates and registers the prefab, and every later line naming
    /// it gets it back through Resources.Load and adds to it. SetUp clears the set and HouseStyle
    /// removes its own paths, so in both cases the prefabs are built afresh rather than extended
    /// from an earlier run.
    /// </summary>
    static readonly HashSet<string> s_Prefabs = new HashSet<string>();

    /// <summary>
    /// The order matters. The player and the tagged camera exist before WireEditing asks
    /// Camera.main for them. The canvas stays inactive while every node, component and field is
    /// built, so the components on it get their Awake and OnEnable only when the canvas is
    /// activated after all wiring. Steps that need what FindUIObject's start made (the
    /// quick-combine group here, the quick panel in SetUpDemo) come after that activation.
    /// </summary>
    public static void SetUp()
    {
        // Without this, a second SetUp would find the paths already marked. Instead of creating
        // new prefabs, Build would Resources.Load the ones registered by the earlier run and add
        // to them.
        s_Prefabs.Clear();
        // The event system that routes pointer input to the canvas's UI components.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Transform root = new GameObject("Root").transform;
        // A plain node: Child's false gives it an ordinary Transform rather than a RectTransform.
        // MovePath sits on it and later gets the camera's fade.
        GameObject player = Child(root, "Player", false);
        player.AddComponent<MovePath>();
        player.tag = "Player";
        GameObject camera = Child(player.transform, "Main Camera", false);
        // This tag is what makes Camera.main return this camera when WireEditing adds SelectThing
        // to it.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<MouseControl>();
        // the roam's fade (MovePath starts and ends a roam when it completes)
        player.GetComponent<MovePath>().m_CameraFade = camera.AddComponent<VRCameraFade>();
        // Root's LightOffMusic node, given an AudioSource and otherwise left as created.
        Child(root, "LightOffMusic", false).AddComponent<AudioSource>();
        // Creates the root object Environmental with a SorptionNode child. WireEditing later
        // reaches it with GameObject.Find("Environmental/SorptionNode"), which only returns active
        // objects, so both must stay active until then.
        Child(new GameObject("Environmental").transform, "SorptionNode", false);

        GameObject canvas = Child(root, "Canvas", false);
        // Deactivated before any component is added, so the Canvas and everything Build adds under
        // it wait until the activation at the end of SetUp.
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        // Lines are built in array order, and later lines may add components or fields to nodes
        // made by earlier ones; a ToggleGroup, for example, goes on MainMenuNode after its layout
        // group. A field word needs the component declaring it on the same or an earlier line, as
        // "TopPanel/ControllFuction: hAlign=…" relies on ControllFuction added much earlier.
        foreach (string line in Nodes) Build(canvas.transform, line);
        // Resources.Load returns the prefab Build registered for "Prefabs/ThingSpotLight". Both of
        // its Light components, the root's and LightHall's, are switched to Spot, while the
        // ThingPointLight prefab keeps its lights as created.
        foreach (Light light in Resources.Load<GameObject>("Prefabs/ThingSpotLight").GetComponentsInChildren<Light>(true)) light.type = LightType.Spot;
        // the Tool tab's light items (their tagSignType is set in the scene)
        foreach (ToolPackeItem tool in canvas.GetComponentsInChildren<ToolPackeItem>(true))
        {
            // Only two tool items are built, PointLight and SpotLight; any item not named
            // PointLight is taken as a spot light. Each is also sized 60 by 60.
            tool.tagSignType = tool.name == "PointLight" ? TagSignType.PointLight : TagSignType.SpotLight;
            ((RectTransform)tool.transform).sizeDelta = new Vector2(60f, 60f);
        }
        // the UIToggles' types, as the scene sets them
        foreach (UIToggle toggle in canvas.GetComponentsInChildren<UIToggle>(true))
        {
            // Nodes makes four UIToggles. Traced: Transform/Bright gets Emiss, Transform/ShowHide
            // gets ShowHide, CookieLightNode/ShowHide gets TopAnimLight, and EffectNode/ShowHide
            // falls to the last branch and gets CamerHalo. A new UIToggle anywhere else would also
            // get CamerHalo unless this test is extended.
            toggle.uIToggleType = toggle.transform.parent.name == "Transform" ? (toggle.name == "Bright" ? UIToggle.UIToggleType.Emiss : UIToggle.UIToggleType.ShowHide)
                : toggle.transform.parent.name == "CookieLightNode" ? UIToggle.UIToggleType.TopAnimLight : UIToggle.UIToggleType.CamerHalo;
        }
        // the toggles that the scene puts in one group: the property panel's two tabs and the material's colour channels
        foreach (string path in new[] { "3DUIRoot/RightPanel/ViewPort/BottomPanel/ToggleGroup", "3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/ShowChananel/ShowColorChannel/Multi" })
        {
            // For the first path the group's toggles are LeftListToggle and RightListToggle; for
            // Multi they are r, g, b and a. MultiOpen is a sibling of Multi, so its Open_ toggles
            // stay out of the group.
            Transform group = canvas.transform.Find(path);
            // Reuses a ToggleGroup if the node already carries one, otherwise adds one.
            ToggleGroup toggleGroup = group.GetComponent<ToggleGroup>() ?? group.gameObject.AddComponent<ToggleGroup>();
            foreach (Toggle toggle in group.GetComponentsInChildren<Toggle>(true)) toggle.group = toggleGroup;
        }
        // The Wire… steps read nodes and prefabs that the Build loop made, so they must follow it.
        // WireEditing also relies on the Environmental node and the tagged camera made above, and
        // HouseStyle builds its own prefabs from HouseStyleNodes.
        WireCookies(canvas.transform);
        HouseStyle();
        WireEditing(canvas.transform);
        WirePanels(canvas.transform);
        WirePlan(canvas.transform);
        WireHelpAndUploadPanels(canvas.transform);
        // Added while the canvas is still inactive, like everything before it.
        canvas.AddComponent<CaseAniManageTime>();
        // Added last and given the demo flag before activation, so its start already sees
        // isDemoVersion. s_Demo is true only during SetUpDemo's call.
        canvas.AddComponent<FindUIObject>().isDemoVersion = s_Demo;
        // Activation runs the Awake and OnEnable of every component added under the canvas,
        // FindUIObject's included. Statics read below, such as FindUIObject.quickCombine, are set
        // by that start.
        canvas.SetActive(true);
        // the array copy's shapes, one of the circle and the grid: in their group on the panel that the start made (its
        // Awake turns the circle on before the toggles are enabled, when they are in no group yet)
        ToggleGroup shapes = FindUIObject.quickCombine.transform.Find("BackGround/MiddleAream/ToggleGroup").GetComponent<ToggleGroup>();
        // The ToggleGroup node's children, Circle and Ractangle, are assigned to it here, after
        // the start, as the comment above explains.
        foreach (Toggle toggle in shapes.GetComponentsInChildren<Toggle>(true)) toggle.group = shapes;
        // the 2D canvas is hidden at the 3D start once its parts have started (PointLineManage sets the drawing state up in
        // its Start); "draw hall", a layout hall's load and the 2D toggle show it
        canvas.GetComponent<FindUIObject>().StartCoroutine(HideAfterStart(canvas.transform.Find("2DDrawHall").gameObject));
    }

    // the cookie button, blank cookie textures, an item's selection mark hidden until chosen.
    static void WireCookies(Transform canvas)
    {
        // The DirectionNode, which its Nodes line gives an EnvironmentalLightManage; the Cookie
        // button under it opens the cookie panel through that component.
        Transform cookie = canvas.Find("3DUIRoot/RightPanel/ViewPort/TopPanel/ShowRightContent/Viewport/Content/DirectionNode");
        cookie.Find("CookieLightNode/Cookie/Button").GetComponent<Button>().onClick.AddListener(cookie.GetComponent<EnvironmentalLightManage>().OnShowCookiePanle);
        // Two blank 16 by 16 textures are registered under CookieTex/cookie1 and
        // CookieTex/cookie2, so loads of those paths return a texture.
        foreach (string name in new[] { "cookie1", "cookie2" }) EngineHost.RegisterResource("CookieTex/" + name, new Texture2D(16, 16) { name = name });
        // Hidden on the prefab itself, so every item made from it starts without its selection
        // mark.
        Resources.Load<GameObject>("UIPrefabs/CookieItem").transform.Find("SelectImage").gameObject.SetActive(false);
    }

    // VIEW-8: the house style templates (the editor's and the viewer's set-ups), with their sizes as their
    // prefabs set them: a wall template 2 m wide; every layout part holds a Middle run (MiddleProperty) whose fill takes its
    // height; the ceiling's main board and edge board; a door set of a 1 m single and a 2 m double door.
    public static void HouseStyle()
    {
        // Runs once per HouseStyles entry, norm and then europe. Each pass builds that style's
        // prefabs under HouseStyle/<style>/ and then sets the parts and sizes that the Nodes
        // syntax cannot express.
        foreach (string[] style in HouseStyles)
        {
            // built afresh for each set-up that calls it (the viewer's has no SetUp before it)
            string root = "HouseStyle/" + style[0] + "/";
            // The HouseStyleNodes lines kept for this style, rewritten from norm's root to this
            // style's root.
            List<string> lines = new List<string>();
            foreach (string line in HouseStyleNodes)
            {
                // 16 is the length of "HouseStyle/norm/", so the substring is the part between
                // that root and the bar: for "HouseStyle/norm/Door/Door|SingleDoor: …" it is
                // "Door/Door". IndexOf starts at 1 to skip the style name at index 0, so a result
                // above 0 means the style lists that part. For europe the Pillar/Pillar and
                // Floor/Floor lines drop out.
                if (Array.IndexOf(style, line.Substring(16, line.IndexOf('|') - 16), 1) > 0) lines.Add(line.Replace("HouseStyle/norm/", root));
            }
            // Forgets each asset path, so Build creates and registers a new prefab instead of
            // adding to one from an earlier call or an earlier SetUp. Several lines share a path,
            // and removing an absent entry does nothing.
            foreach (string line in lines) s_Prefabs.Remove(line.Substring(0, line.IndexOf('|')));
            // Every kept line names a prefab, so Build never touches the null canvas. The first
            // line for a path creates the prefab and later lines add to it.
            foreach (string line in lines) Build(null, line);
            // each style's parts wear a material named after it, as its bundle's prefabs have their own
            Material material = new Material(Shader.Find("Standard")) { name = style[0] };
            // Index 0 is the style name; the remaining entries are part paths, each an asset built
            // just above.
            for (int i = 1; i < style.Length; i++)
            {
                // the style's bundle placeholder gives the prefab registered under the asset's name
                string path = style[i];
                // Returns the prefab that Build has just registered under this path.
                GameObject prefab = Resources.Load<GameObject>(root + path);
                // The same prefab is also registered under an asset-style key; for norm's first
                // part that key is "Assets/HouseStyle/norm/Wall/Template1.prefab".
                EngineHost.RegisterResource("Assets/" + root + path + ".prefab", prefab);
                // Includes nested parts. For Door/Door that means Frame, Lintel and Leaf under
                // both door sets, plus Leaf1 under DualDoor.
                foreach (LayoutDecProperty part in prefab.GetComponentsInChildren<LayoutDecProperty>(true))
                {
                    // Only the two wall templates get a width of 2; pillars, fill and door parts
                    // keep their default.
                    if (path.StartsWith("Wall/Template")) part.Width = 2f;
                    // Node finds or creates each child, so every layout part gets Top, Middle/Run
                    // and Bottom below it, and Run gets the MiddleProperty.
                    Node(part.transform, "Top");
                    MiddleProperty run = Node(part.transform, "Middle/Run").AddComponent<MiddleProperty>();
                    Node(part.transform, "Bottom");
                    // The run lays out a Fill child, which gets a MeshRenderer so the material
                    // pass below colours it. The layout struct is read, changed and assigned back
                    // to the run.
                    run.layoutType = MiddleProperty.LayoutType.Fill;
                    MiddleProperty.LayoutStruct fill = run.layoutStruct;
                    fill.fillObj = Node(run.transform, "Fill");
                    fill.fillObj.AddComponent<MeshRenderer>();
                    run.layoutStruct = fill;
                }
                // Every MeshRenderer in the part shares one material per style, named after the
                // style. That includes the Fill renderers just added and, for SkyBoard/Sky, its
                // Main, Edge and Fill.
                foreach (MeshRenderer renderer in prefab.GetComponentsInChildren<MeshRenderer>(true)) renderer.sharedMaterial = material;
            }
            // Both styles list SkyBoard/Sky, so this load finds the sky built in this pass. Its
            // main board is set to 1 by 1, and its Edge child is added as a secondary ceiling of
            // 0.5 by 0.5.
            MultiSkyProperty sky = Resources.Load<GameObject>(root + "SkyBoard/Sky").GetComponent<MultiSkyProperty>();
            sky.MainLength = sky.MainWidth = 1f;
            sky.CeilList.Add(new SecondaryCeil { CeilingObj = sky.transform.Find("Edge").gameObject, CeilLength = 0.5f, CeilWidth = 0.5f });
            // Both styles list Door/Door. The single door is 1 wide and the pair 2 wide; the
            // DualDoor set is marked as the two-leaf type, while SingleDoor keeps its default
            // type.
            MultiDoorProperty door = Resources.Load<GameObject>(root + "Door/Door").GetComponent<MultiDoorProperty>();
            door.singleWidth = 1f;
            door.twoDoorWidth = 2f;
            door.twoDoor.doorType = DoorProperty.DoorType.DualDoor;
        }
    }

    // the 3D side as the scene has it: the 2D tracing image hidden, the top bar's listeners and groups, the gizmo's
    // handles (layer 3DAxis, sizes), the quick-combine rows' kinds and ranges, the measuring lines' directions, the
    // sorption node and the scene picking (SelectThing beside MouseControl); the measuring labels on the
    // measuring line's own canvas.
    static void WireEditing(Transform canvas)
    {
        // the tracing image, shown only for a hall's painting (ControllFuction); the plan is drawn over it (it takes
        // no clicks)
        Transform copyImage = canvas.Find("2DDrawHall/UIRoot/ScaleParentNode/ScreenNode/CopyImage");
        // Hidden and click-through, and it stays so until something shows it.
        copyImage.gameObject.SetActive(false);
        copyImage.GetComponent<Image>().raycastTarget = false;
        // Names the layer that the gizmo handles are put on below.
        EngineHost.SetLayerName(MyGlobal.Layer_3DAxis, "3DAxis");
        ControllFuction cf = canvas.Find("TopPanel/ControllFuction").GetComponent<ControllFuction>();
        // Day and night share the LightGroup ToggleGroup made by Nodes, so only one of them can be
        // on.
        cf.dayToggle.group = cf.nightToggle.group = cf.transform.Find("LightGroup").GetComponent<ToggleGroup>();
        // an unselected label is grey (InitData keeps that colour and whitens the day's)
        cf.dayToggle.transform.Find("Label").GetComponent<Text>().color = cf.nightToggle.transform.Find("Label").GetComponent<Text>().color = Color.gray;
        // isOn is set before the listeners are added, so OnDayChange is not called for the
        // starting state. Swapping the two steps would run it during set-up. moveToggle below
        // follows the same order.
        cf.dayToggle.isOn = true;
        cf.dayToggle.onValueChanged.AddListener(cf.OnDayChange);
        cf.nightToggle.onValueChanged.AddListener(cf.OnNightChange);
        // Move, rotate and scale share AxisGroup, and move starts on.
        cf.moveToggle.group = cf.rotateToggle.group = cf.scaleToggle.group = cf.transform.Find("AxisGroup").GetComponent<ToggleGroup>();
        cf.moveToggle.isOn = true;
        cf.moveToggle.onValueChanged.AddListener(cf.OnMoveClick);
        cf.rotateToggle.onValueChanged.AddListener(cf.OnRotateClick);
        cf.scaleToggle.onValueChanged.AddListener(cf.OnScaleClick);
        // The 3D side's undo, redo and roam buttons, found under 3DSceene.
        cf.transform.Find("3DSceene/Revoke").GetComponent<Button>().onClick.AddListener(cf.OnRevokeClick);
        cf.transform.Find("3DSceene/Recovery").GetComponent<Button>().onClick.AddListener(cf.OnRecoveryClick);
        cf.transform.Find("3DSceene/Roam").GetComponent<Button>().onClick.AddListener(cf.OnRoamClick);
        TopMiddlePanelManage top = cf.transform.Find("3DSceene/TopMiddlePanel").GetComponent<TopMiddlePanelManage>();
        // The two arrays are paired by index, so areas[i] calls changes[i]. A new area toggle
        // needs its handler at the same position in the second array.
        Toggle[] areas = { top.hallToggle, top.stageToggle, top.mainTableToggle, top.guesttableToggle, top.welcomeToggle, top.signToggle, top.foodToggle, top.decorateToggle };
        UnityEngine.Events.UnityAction<bool>[] changes = { top.OnHallChangeClick, top.OnStageChangeClick, top.OnMainDeskChangeClick, top.OnSecondaryDeskChangeClick,
            top.OnUsherChangeClick, top.OnSignChangeClick, top.OnSweetChangeClick, top.OnDecorateChangeClick };
        for (int i = 0; i < areas.Length; i++)
        {
            // All eight share the panel's own ToggleGroup, which Nodes put on TopMiddlePanel
            // itself through "toggleGroup=.".
            areas[i].group = top.toggleGroup;
            areas[i].onValueChanged.AddListener(changes[i]);
        }
        // editorThing is outside the area group and only gets its listener.
        top.editorThing.onValueChanged.AddListener(top.OnShowEditorThingPlatform);

        // Resources.Load returns the CoordAxis prefab Build registered. The prefab itself is
        // changed, so copies made from it carry these settings.
        GameObject axis = Resources.Load<GameObject>("UIPrefabs/CoordAxis");
        // Position and Scale both carry a PositonScaleControl; only Scale's type is set, and
        // Position keeps the default.
        axis.transform.Find("Scale").GetComponent<PositonScaleControl>().coordTypeValue = CoordTypeValue.Scale;
        // Covers every handle renderer, including RotatPlate, which gets the layer and material
        // but has no BoxCollider and so skips the sizing.
        foreach (MeshRenderer handle in axis.GetComponentsInChildren<MeshRenderer>(true))
        {
            handle.gameObject.layer = MyGlobal.Layer_3DAxis;
            handle.sharedMaterial = new Material(Shader.Find("Standard"));
            BoxCollider box = handle.GetComponent<BoxCollider>();
            if (box == null) continue;
            // an axis handle 1 long along its axis, a plane handle a square between its two axes, the centre a cube
            Vector3 along = Vector3.zero;
            // Sums a unit axis for each X, Y or Z letter in the handle's name: "X" gives (1,0,0),
            // "XY" gives (1,1,0), and "Center" has none of those letters and gives zero.
            foreach (char c in handle.name) along += c == 'X' ? Vector3.right : c == 'Y' ? Vector3.up : c == 'Z' ? Vector3.forward : Vector3.zero;
            // Chosen by name length. An axis handle "X" becomes 1 by 0.2 by 0.2 (0.8 + 0.2 along
            // X), and a plane handle "XY" becomes 0.3 by 0.3 by 0.02. Anything longer, that is
            // "Center", becomes a 0.2 cube. The Rotation group's X, Y and Z take the one-letter
            // sizes too.
            box.size = handle.name.Length == 1 ? along * 0.8f + Vector3.one * 0.2f : handle.name.Length == 2 ? along * 0.28f + Vector3.one * 0.02f : Vector3.one * 0.2f;
            // "X" sits 0.6 along X, "XY" at (0.25, 0.25, 0), and the centre at the origin.
            handle.transform.localPosition = handle.name.Length == 1 ? along * 0.6f : handle.name.Length == 2 ? along * 0.25f : Vector3.zero;
        }
        // Nodes builds seven rows: Num, Radius, Angle, RowNum, ColNum, RowSpace and ColSpace. Each
        // name must be a QuickInputType member, or Enum.Parse throws.
        foreach (UIQuickInput input in Resources.Load<GameObject>("UIPrefabs/QuickCombineManage").GetComponentsInChildren<UIQuickInput>(true))
        {
            input.quickInputType = (UIQuickInput.QuickInputType)Enum.Parse(typeof(UIQuickInput.QuickInputType), input.name);
            // The minimum is 0 for Angle, 1 for names ending in Num (Num, RowNum, ColNum), and 0.1
            // for Radius, RowSpace and ColSpace.
            input.minValue = input.quickInputType == UIQuickInput.QuickInputType.Angle ? 0 : input.name.EndsWith("Num") ? 1 : 0.1f;
            // as WeddingManager's array copies limit them: 360 degrees, 100 on a circle, 20 rows or columns
            input.maxValue = input.quickInputType == UIQuickInput.QuickInputType.Angle ? 360 : input.name.Length == 6 ? 20 : 100;
        }
        // The six lines are Forward, Back, Left, Right, Up and Down, and each parses its own name
        // into a DirectionType.
        Transform measuring = Resources.Load<GameObject>("UIPrefabs/MeasuringLine").transform;
        foreach (MeasuringDistanceLine line in measuring.GetComponentsInChildren<MeasuringDistanceLine>(true))
        {
            line.directionType = (MeasuringDistanceLine.DirectionType)Enum.Parse(typeof(MeasuringDistanceLine.DirectionType), line.name);
            // its label on the prefab's screen canvas, where Fllow3DObject puts it at the node's screen point; a click
            // goes through it to the scene
            RectTransform label = line.transform.Find("node").GetComponent<Fllow3DObject>().rectBloodPos;
            // The Label was made under node by "rectBloodPos=Label". SetParent with false keeps
            // its local values under the prefab's Canvas, and its Text child moves with it, which
            // is why Find("Text") still works.
            label.SetParent(measuring.Find("Canvas"), false);
            label.Find("Text").GetComponent<Text>().raycastTarget = false;
        }
        // GameObject.Find takes a path from a root object and returns only active objects. SetUp
        // made this pair before calling here.
        GameObject.Find("Environmental/SorptionNode").AddComponent<ThingSorption>();
        // Camera.main is the camera tagged MainCamera in SetUp, so SelectThing goes beside its
        // MouseControl.
        Camera.main.gameObject.AddComponent<SelectThing>();
    }

    /// <summary>
    /// True only while SetUpDemo's call to SetUp runs. SetUp hands it to FindUIObject, and
    /// WirePanels uses it to show the quick-operation panel.
    /// </summary>
    static bool s_Demo;

    // The demo build: the editor's scene with FindUIObject.isDemoVersion on; the quick-operation panel that its
    // start instantiates has its buttons wired as the scene's listeners.
    public static void SetUpDemo()
    {
        // Set before SetUp and reset right after, so a later plain SetUp builds the normal editor.
        s_Demo = true;
        SetUp();
        s_Demo = false;
        // Read after SetUp returns, once the canvas's activation has run the start that
        // instantiates this panel.
        QuickOperatorManage quick = FindUIObject.quickOperatorManange;
        // Each of the five buttons from the QuickOpertaorPanel line gets its QuickOperatorManage
        // handler, and Close hides the panel.
        quick.transform.Find("CreateHall").GetComponent<Button>().onClick.AddListener(quick.OnCreateHall);
        quick.transform.Find("CreateCase").GetComponent<Button>().onClick.AddListener(quick.OnCreateCase);
        quick.transform.Find("ShareCase").GetComponent<Button>().onClick.AddListener(quick.OnShareCase);
        quick.transform.Find("ChangeHall").GetComponent<Button>().onClick.AddListener(quick.OnChangeHall);
        quick.transform.Find("Close").GetComponent<Button>().onClick.AddListener(quick.HidePanel);
    }
    // what the scene sets on its panels: the property rows' types, ranges and parts, the quick-transform
    // buttons, the exclusive toggles' groups, the menu prefabs' sizes, the case library's Close, the side panels, the
    // bottom bar's ranges, the splitters' panels and the picker's swatch.
    static void WirePanels(Transform canvas)
    {
        // SetInfoText is the root of the property panel's transform and light rows.
        Transform info = canvas.Find("3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowLeftContent/Viewport/Content/SetInfoText");
        InputSliderManage manage = canvas.Find("3DUIRoot/RightPanel/ViewPort/BottomPanel").GetComponent<InputSliderManage>();
        // A running vertical offset: each transform row is placed 30 below the one before.
        float y = 0f;
        foreach (InputInteractiveSlider row in info.Find("TransShow").GetComponentsInChildren<InputInteractiveSlider>(true))
        {
            row.inputSliderManage = manage;
            // TransformTypeValue must have a member spelled exactly like each row name, including
            // the lowercase "height".
            row.transformType = (TransformTypeValue)Enum.Parse(typeof(TransformTypeValue), row.name);
            bool angle = row.name.Contains("Angle"), scale = row.name.Contains("Scale");
            // Traced per row: XAngle, YAngle and ZAngle get −360 to 360; XScale, YScale and ZScale
            // get −10 to 10. X, Y and Z, the one-letter names, get −5000 to 5000, and Length,
            // Width and height get 0 to 5000.
            row.minValue = angle ? -360f : scale ? -10f : row.name.Length > 1 ? 0f : -5000f;
            row.maxValue = angle ? 360f : scale ? 10f : 5000f;
            // Dragging the row's dragImage moves that row's own slider.
            row.transform.Find("dragImage").GetComponent<DragChangeValue>().slider = row.transform.Find("ShowText/Slider").GetComponent<Slider>();
            // The twelve rows end at y = 0, −30, … −330, each 280 by 24, and y is −360 after the
            // loop.
            Size(row.transform, 0f, y, 280f, 24f);
            y -= 30f;
        }
        Transform quick = info.Find("TransShow/QuickTransform");
        // The five quick-transform buttons call InputSliderManage's matching handlers.
        quick.Find("ClockWise").GetComponent<Button>().onClick.AddListener(manage.OnClockWiseClick);
        quick.Find("AntiClockWise").GetComponent<Button>().onClick.AddListener(manage.OnAntiClockWiseClick);
        quick.Find("OverTurn").GetComponent<Button>().onClick.AddListener(manage.OnOverTurnClick);
        quick.Find("XMirror").GetComponent<Button>().onClick.AddListener(manage.OnXMirrorClick);
        quick.Find("YMirror").GetComponent<Button>().onClick.AddListener(manage.OnYMirrorClick);
        // TransShow's height is −y + 30 = 390 for twelve rows. That leaves room for the
        // quick-transform row, which is placed at y = −360, under the last row.
        Size(info.Find("TransShow"), 0f, 0f, 280f, -y + 30f);
        Size(quick, 0f, y, 280f, 24f);
        foreach (UILightRange range in info.GetComponentsInChildren<UILightRange>(true))
        {
            // There are five rows: Intensity and Range under PointLight, and Intensity, Range and
            // SpotAngle under SpotLight. The name Intensity maps to the enum member spelled
            // Instensity; the others parse as they stand.
            range.rangeValueType = (UILightRange.RangeValueType)Enum.Parse(typeof(UILightRange.RangeValueType), range.name == "Intensity" ? "Instensity" : range.name);
            range.minValue = range.name == "SpotAngle" ? 1f : 0f;
            // SpotAngle spans 1 to 179, Range 0 to 100, and Intensity 0 to 8.
            range.maxValue = range.name == "SpotAngle" ? 179f : range.name == "Range" ? 100f : 8f;
        }
        // The handler row keeps its default type and gets a maximum of 360. The tube row is
        // switched to TuberXAngle with a range of −90 to 90.
        UIBeamLightRangle handler = info.Find("PropertyNode/BeamLight/Handler").GetComponent<UIBeamLightRangle>(), tube = info.Find("PropertyNode/BeamLight/Tube").GetComponent<UIBeamLightRangle>();
        handler.maxValue = 360f;
        tube.beamLightRangType = UIBeamLightRangle.BeamLightRangType.TuberXAngle;
        tube.minValue = -90f;
        tube.maxValue = 90f;
        // BeamLightGroup's two colour selectors are marked single and dual, while BeamLight's own
        // SelectColor keeps its default type.
        info.Find("PropertyNode/BeamLightGroup/SelectColor").GetComponent<UIBeamLightSelectColor>().beamLightType = UIBeamLightSelectColor.BeamLightType.GroupSing;
        info.Find("PropertyNode/BeamLightGroup/SelectColor2").GetComponent<UIBeamLightSelectColor>().beamLightType = UIBeamLightSelectColor.BeamLightType.GroupDual;
        // Hides every Toggle named Item under SetInfoText: the culling-mask dropdown items and the
        // beam-light colour items.
        foreach (Transform item in info.GetComponentsInChildren<Transform>(true))
        {
            if (item.name == "Item" && item.GetComponent<Toggle>() != null) item.gameObject.SetActive(false);
        }
        // the material's feature-switch template (LoadShaderUseProperty shows its copies)
        canvas.Find("3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/UseShow/Viewport/Content/Item").gameObject.SetActive(false);
        // the exclusive toggles: My/Server cases and halls, Source/Tool/Original, Thing/MyThing/Collector
        Transform hall = Resources.Load<GameObject>("UIPrefabs/BanquetHall").transform.Find("BackGround/TopArea");
        // The four groups are the case panel's My/Server pair, the banquet-hall prefab's My/Server
        // pair, Source/Tool/Original, and Thing/MyThing/Collector. The hall pair is grouped on the
        // prefab, so copies of it carry the group.
        foreach (Transform group in new[] { canvas.Find("CaseShowPanel/BackGround/TopShowArea"), hall, canvas.Find("3DUIRoot/LeftPanel/ViewPort/LeftTotalToggle/ToggleGroup"), canvas.Find("3DUIRoot/LeftPanel/ViewPort/ThingMangePanel/ThingManage") })
        {
            // A new ToggleGroup is added to each listed node.
            ToggleGroup toggleGroup = group.gameObject.AddComponent<ToggleGroup>();
            // registered at once: FindUIObject's start sets them before their own OnEnable runs
            foreach (Toggle toggle in group.GetComponentsInChildren<Toggle>(true))
            {
                toggle.group = toggleGroup;
                toggleGroup.RegisterToggle(toggle);
            }
        }
        foreach (string path in new[] { "3DUIRoot/LeftPanel/ViewPort/MenuAndImagePanel/SecondMenu/Viewport/GridGroup", "3DUIRoot/LeftPanel/ViewPort/CollectImagePanel/SecondMenu/Viewport/GridGroup" })
        {
            // Both second-menu grids get cells of 100 by 30.
            canvas.Find(path).GetComponent<GridLayoutGroup>().cellSize = new Vector2(100f, 30f);
        }
        // the menu bar: one menu open at a time, its texts stretched over the item (the width is measured from the characters)
        canvas.Find("TopPanel/MainMenuShow/MainMenuNode").GetComponent<ToggleGroup>().allowSwitchOff = true;
        // Leaves 10 of padding before the first menu item.
        canvas.Find("TopPanel/MainMenuShow/MainMenuNode").GetComponent<HorizontalLayoutGroup>().padding = new RectOffset(10, 0, 0, 0);
        Transform menu = Resources.Load<GameObject>("UIPrefabs/MainMenuItem").transform;
        // Each menu item is 60 by 40.
        Size(menu, 0f, 0f, 60f, 40f);
        Size(menu.Find("Text"), 0f, 0f, 0f, 0f);
        RectTransform list = (RectTransform)menu.Find("DropItemList");
        Size(list, 0f, 0f, 0f, 0f);
        // Anchored at the item's bottom centre with its pivot at its own top centre, so the list
        // hangs down from under the item.
        list.anchorMin = list.anchorMax = new Vector2(0.5f, 0f);
        list.pivot = new Vector2(0.5f, 1f);
        Size(list.Find("BackGround"), 0f, 0f, 0f, 0f);
        // Padding inside the drop list: 10 left and right, 5 top and bottom.
        list.Find("BackGround").GetComponent<VerticalLayoutGroup>().padding = new RectOffset(10, 10, 5, 5);
        Transform entry = Resources.Load<GameObject>("UIPrefabs/DropListItem").transform;
        // Entries are 120 by 30 with black text, and the separator prefab is 120 by 2, the same
        // width.
        Size(entry, 0f, 0f, 120f, 30f);
        Size(entry.Find("Text"), 0f, 0f, 0f, 0f);
        entry.Find("Text").GetComponent<Text>().color = Color.black;
        Resources.Load<GameObject>("UIPrefabs/DropListLine").GetComponent<RectTransform>().sizeDelta = new Vector2(120f, 2f);
        // the context menu: its entries one under another, their texts over them (a click on a text is its entry's)
        Transform context = Resources.Load<GameObject>("UIPrefabs/MousRightShow").transform;
        // The height is 30 per child, so nine entries give 270.
        Size(context, 0f, 0f, 160f, 30f * context.childCount);
        for (int i = 0; i < context.childCount; i++)
        {
            // Entries are stacked 30 apart around the panel's middle. With nine children the first
            // sits at 15 × 8 = 120 and the last at 120 − 240 = −120.
            Size(context.GetChild(i), 0f, 15f * (context.childCount - 1) - 30f * i, 160f, 30f);
            // Name and ShortCut both span their entry's full width with no padding.
            Stretch(context.GetChild(i).Find("Name"), 0f);
            Stretch(context.GetChild(i).Find("ShortCut"), 0f);
        }
        CaseFuctionManage cases = canvas.Find("CaseShowPanel").GetComponent<CaseFuctionManage>();
        // The case library's Close button hides the case panel.
        canvas.Find("CaseShowPanel/BackGround/TopShowArea/Close").GetComponent<Button>().onClick.AddListener(cases.HideCasePanle);
        // the 3D view's frame over the screen, the top bar across its top (the middle panel between the splitters), the
        // left panel at the screen's left edge
        foreach (string path in new[] { "3DUIRoot", "TopPanel", "TopPanel/ControllFuction", "TopPanel/ControllFuction/3DSceene", "TopPanel/ControllFuction/3DSceene/TopMiddlePanel" })
        {
            RectTransform frame = (RectTransform)canvas.Find(path);
            // Every listed frame fills its parent (anchors 0 to 1, size 0) except TopPanel, which
            // spans the full width along the top edge, 90 high, pivoted at its top.
            frame.anchorMin = path == "TopPanel" ? new Vector2(0f, 1f) : Vector2.zero;
            frame.anchorMax = Vector2.one;
            frame.pivot = path == "TopPanel" ? new Vector2(0.5f, 1f) : frame.pivot;
            frame.sizeDelta = path == "TopPanel" ? new Vector2(0f, 90f) : Vector2.zero;
        }
        ((RectTransform)canvas.Find("TopPanel/ControllFuction/3DSceene/TopMiddlePanel")).offsetMin = new Vector2(300f + 6f - 1f, 0f);
        ((RectTransform)canvas.Find("TopPanel/ControllFuction/3DSceene/TopMiddlePanel")).offsetMax = new Vector2(-320f, 0f);
        // the tip bubble's text and the material tooltips' texts stretched in their backgrounds, with their padding
        BubbleTipMessage bubble = canvas.Find("TopPanel/BubbleTipShow").GetComponent<BubbleTipMessage>();
        // showText and backImage are children that "*" gave BubbleTipMessage. The text is moved
        // inside the background and stretched with 10 of padding on each side.
        bubble.showText.transform.SetParent(bubble.backImage.transform, false);
        Stretch(bubble.showText.transform, 10f);
        // The feature-switch tooltip: its background fills Tip, and its text fills the background
        // less 10 on each side.
        Transform tip = canvas.Find("3DUIRoot/RightPanel/ViewPort/BottomPanel/ShowRightContent/Viewport/Content/MaterialShaderPanel/ShowMatProperty/UseShow/Viewport/Content/Item/Tip");
        Stretch(tip.Find("backGround"), 0f);
        Stretch(tip.Find("backGround/Text"), 10f);
        RectTransform leftPanel = (RectTransform)canvas.Find("3DUIRoot/LeftPanel");
        // Anchored and pivoted at the left middle, so the panel hugs the left edge at 300 wide and
        // 900 high.
        leftPanel.anchorMin = leftPanel.anchorMax = leftPanel.pivot = new Vector2(0f, 0.5f);
        Size(leftPanel, 0f, 0f, 300f, 900f);
        // the right panel at the screen's right edge, the bottom bar beside it; the quick operations are the demo build's
        RectTransform right = (RectTransform)canvas.Find("3DUIRoot/RightPanel");
        // The mirror of the left panel on the right edge, 320 wide and 900 high.
        right.anchorMin = right.anchorMax = right.pivot = new Vector2(1f, 0.5f);
        Size(right, 0f, 0f, 320f, 900f);
        RectTransform bottom = (RectTransform)canvas.Find("3DUIRoot/BottomMiddlePanel");
        bottom.anchorMin = Vector2.zero;
        bottom.anchorMax = new Vector2(1f, 0f);
        // The bar runs between the side panels. Its left edge is at 305 (the left panel's 300 plus
        // the 6-wide splitter, less 1), its right edge 320 in from the right, and it is 60 high.
        // TopMiddlePanel uses the same horizontal offsets.
        bottom.offsetMin = new Vector2(300f + 6f - 1f, 0f);
        bottom.offsetMax = new Vector2(-320f, 60f);
        // Shown only when s_Demo is set, that is, within SetUpDemo.
        right.Find("QuickOperator").gameObject.SetActive(s_Demo);
        Slider height = bottom.Find("ViewPort/Content/HeghtNode/ShowBackGround/Slider").GetComponent<Slider>();
        // The height slider runs from 100 to 300 and starts at 160. The speed slider keeps its
        // default range and starts at 0.1.
        height.minValue = 100f;
        height.maxValue = 300f;
        height.value = 160f;
        bottom.Find("ViewPort/Content/SpeedNode/ShowBackGround/Slider").GetComponent<Slider>().value = 0.1f;
        // the splitters: the left panel's edge, the right panel's edge (moving the other way), the right panel's middle
        foreach (UIEdgeDrag edge in canvas.GetComponentsInChildren<UIEdgeDrag>(true))
        {
            // Only RightEdgeDrag moves in reverse. Each splitter resizes its own panel together
            // with the top middle panel and the bottom bar.
            edge.isReverseMove = edge.name == "RightEdgeDrag";
            edge.ShowImageRect = (RectTransform)canvas.Find(edge.isReverseMove ? "3DUIRoot/RightPanel" : "3DUIRoot/LeftPanel");
            // on its panel's inner edge
            ((RectTransform)edge.transform).anchorMin = ((RectTransform)edge.transform).anchorMax = ((RectTransform)edge.transform).pivot = new Vector2(edge.isReverseMove ? 1f : 0f, 0.5f);
            // Placed on the panel's inner edge: the left splitter 300 from the left edge, the
            // right one 320 in from the right, each 6 wide and 900 high.
            Size(edge.transform, edge.isReverseMove ? -320f : 300f, 0f, 6f, 900f);
            edge.topMiddelRect = (RectTransform)canvas.Find("TopPanel/ControllFuction/3DSceene/TopMiddlePanel");
            edge.bottomMiddelRect = bottom;
        }
        // The right panel's horizontal splitter, 320 by 6, resizes the panel's top and bottom
        // parts.
        UIMiddleDrag middle = right.Find("ViewPort/MiddleDrag").GetComponent<UIMiddleDrag>();
        Size(middle.transform, 0f, 0f, 320f, 6f);
        middle.upPanelWithDrag = (RectTransform)right.Find("ViewPort/TopPanel");
        middle.downPanelWithDrag = (RectTransform)right.Find("ViewPort/BottomPanel");
        // On the UIColor row prefab, the dragImage gets a blank cursor texture and a new Slider
        // child, which the row's swatch then shares.
        DragChangeValue colourDrag = Resources.Load<GameObject>("UIPrefabs/UIColor").transform.Find("Node/dragImage").GetComponent<DragChangeValue>();
        colourDrag.cursorTexture = new Texture2D(16, 16) { name = "DragCursor" };
        colourDrag.slider = Node(colourDrag.transform, "Slider").AddComponent<Slider>();
        // the colour rows' swatches take the slider that a drag on the row's label moves (their brightness)
        colourDrag.transform.parent.Find("ShowColor/Color").GetComponent<UIColorComponent>().slider = colourDrag.slider;
        // Each swatch on the canvas takes the slider of the dragIamge beside its ShowColor node;
        // for …/DayInside/ShowColor/Color, parent.parent is DayInside. Every UIColorComponent on
        // the canvas needs that layout, with a DragChangeValue whose slider is set on dragIamge.
        foreach (UIColorComponent swatch in canvas.GetComponentsInChildren<UIColorComponent>(true))
        {
            swatch.slider = swatch.transform.parent.parent.Find("dragIamge").GetComponent<DragChangeValue>().slider;
        }
        GameObject picker = Resources.Load<GameObject>("UIPrefabs/Picker");
        // The swatch image inside the picker refers to the ColorPicker on the prefab's root.
        picker.GetComponentInChildren<ColorImage>(true).colorPicker = picker.GetComponent<ColorPicker>();
        VideoPlayerTeach teach = Resources.Load<GameObject>("UIPrefabs/HelpPanel").GetComponentInChildren<VideoPlayerTeach>(true);
        // The help panel's video component gets a VideoPlayer on its own node and blank 16 by 16
        // sprites for play and pause.
        teach.vPlayer = teach.gameObject.AddComponent<UnityEngine.Video.VideoPlayer>();
        teach.playSprite = Sprite.Create(new Texture2D(16, 16), new Rect(0f, 0f, 16f, 16f), Vector2.zero);
        teach.pauseSprite = Sprite.Create(new Texture2D(16, 16), new Rect(0f, 0f, 16f, 16f), Vector2.zero);
    }

    /// <summary>
    /// Fills the parent in both directions, inset by padding on the left and right only.
    /// </summary>
    static void Stretch(Transform node, float padding)
    {
        ((RectTransform)node).anchorMin = Vector2.zero;
        ((RectTransform)node).anchorMax = Vector2.one;
        ((RectTransform)node).offsetMin = new Vector2(padding, 0f);
        ((RectTransform)node).offsetMax = new Vector2(-padding, 0f);
    }

    /// <summary>
    /// Sets the position relative to the anchors and the size difference; what they mean on screen
    /// depends on the node's anchors.
    /// </summary>
    static void Size(Transform node, float x, float y, float width, float height)
    {
        ((RectTransform)node).anchoredPosition = new Vector2(x, y);
        ((RectTransform)node).sizeDelta = new Vector2(width, height);
    }

    // the plan editor as the scene holds it: sizes, groups, row types and the listeners of its controls.
    static void WirePlan(Transform canvas)
    {
        // The screen size at set-up time; the plan's layers are sized to it once, here.
        Vector2 screen = new Vector2(Screen.width, Screen.height);
        Transform root = canvas.Find("2DDrawHall/UIRoot");
        // "." stands for UIRoot itself; the other paths are its drawing layers, all made
        // screen-sized.
        foreach (string path in new[] { ".", "ScaleParentNode", "ScaleParentNode/ScreenNode", "ScaleParentNode/ScreenNode/PlaneArea", "ScaleParentNode/ScreenNode/LineArea", "ScaleParentNode/ScreenNode/PointArea", "ScaleParentNode/ScreenNode/ThingElement", "ScaleParentNode/ScreenNode/GridBack" })
        {
            ((RectTransform)(path == "." ? root : root.Find(path))).sizeDelta = screen;
        }
        // the grid lies under the plan and takes no clicks
        DrawLineMesh grid = root.Find("ScaleParentNode/ScreenNode/GridBack").GetComponent<DrawLineMesh>();
        // Gets a default segment setting, ignores clicks, and is moved to first sibling so it
        // draws beneath the plan's other layers.
        grid.segmentSetting = new SegmentSettingBase();
        grid.raycastTarget = false;
        grid.transform.SetAsFirstSibling();
        // the palette on the left edge, the property panel on the right
        DrawClassifManage palette = root.Find("UIPlaneRoot/ShowUIThing").GetComponent<DrawClassifManage>();
        // The buttons come in hierarchy order, which follows Nodes: DrawLine first, then Stage,
        // Welcome, Sign and so on.
        Button[] buttons = palette.GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            ((RectTransform)buttons[i].transform).sizeDelta = new Vector2(40f, 40f);
            // They form a column down the left edge, 44 apart. On a 1080-high screen the first
            // button is at y 980 and the second at 936.
            buttons[i].transform.position = new Vector3(30f, screen.y - 100f - 44f * i, 0f);
            // The first button, DrawLine, starts line drawing; every other button loads an
            // element.
            if (i == 0)
            {
                buttons[i].onClick.AddListener(palette.OnDrawLineClick);
                continue;
            }
            // the button's argument: its element type
            int type = (int)Enum.Parse(typeof(UIThingElement.ElementType), buttons[i].name);
            // type is declared inside the loop, so each lambda captures its own value; capturing i
            // would give every button the value i has after the loop. Every button after the first
            // must be named after an ElementType member.
            buttons[i].onClick.AddListener(() => palette.OnLoadElementClick(type));
        }
        Transform attribute = root.Find("UIPlaneRoot/AttributePlane");
        // Centred vertically, 160 in from the right edge.
        attribute.position = new Vector3(screen.x - 160f, screen.y * 0.5f, 0f);
        Show2DPropertyManage property = attribute.GetComponent<Show2DPropertyManage>();
        foreach (MonoBehaviour row in attribute.GetComponentsInChildren<MonoBehaviour>(true))
        {
            // Any MonoBehaviour under AttributePlane, inactive ones included, that has a public
            // field named propertyManage gets the panel's Show2DPropertyManage; all others are
            // left alone.
            FieldInfo field = row.GetType().GetField("propertyManage");
            if (field != null) field.SetValue(row, property);
        }
        // the rows one under another, each label beside its row
        foreach (string node in new[] { "LineNode", "ElementNode", "AreaNode" })
        {
            // Each of the three property groups stacks its rows 30 apart at 300 by 28, and a row
            // with a Node/Name label gets that label sized 80 by 24.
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
            // XLength and YWidth are the hall rows' names for the Length and Width types.
            string name = range.name == "XLength" ? "Length" : range.name == "YWidth" ? "Width" : range.name;
            range.type = (ShowValueType)Enum.Parse(typeof(ShowValueType), name);
            range.minValue = range.type == ShowValueType.DoorNum ? 1f : 0f;
            // DoorNum runs from 1 to 10, TableNum and TableId from 0 to 100, and Length, Width and
            // Height from 0 to 50000.
            range.maxValue = range.type == ShowValueType.DoorNum ? 10f : range.type == ShowValueType.TableNum || range.type == ShowValueType.TableId ? 100f : 50000f;
            UI2DDragChangeValue drag = range.GetComponentInChildren<UI2DDragChangeValue>(true);
            // The element rows and the area's Height row carry a UI2DDragChangeValue on their Name
            // label and get their slider. The hall's TableNum, XLength and YWidth rows have none
            // and are skipped.
            if (drag != null) drag.slider = range.transform.Find("Node/Slider").GetComponent<Slider>();
        }
        // Style1 and Style2 parse as ShowValueType members.
        foreach (UI2DStyle style in attribute.GetComponentsInChildren<UI2DStyle>(true)) style.type = (ShowValueType)Enum.Parse(typeof(ShowValueType), style.name);
        // Mirror's left button drives XScale and the right one YScale.
        foreach (UI2DScale scale in attribute.GetComponentsInChildren<UI2DScale>(true)) scale.type = scale.name == "left" ? ShowValueType.XScale : ShowValueType.YScale;
        // the 2D/3D pair and the 2D buttons of the top panel
        ControllFuction cf = canvas.Find("TopPanel/ControllFuction").GetComponent<ControllFuction>();
        // 2D and To3D form one group. To3D was turned on by its Nodes line before these listeners
        // existed, so OnDrawTo3DChange is not called for that.
        ToggleGroup group = cf.modle2DAnd3DNode.AddComponent<ToggleGroup>();
        cf.draw2DToggle.group = group;
        cf.drawTo3DToggle.group = group;
        cf.draw2DToggle.onValueChanged.AddListener(cf.OnDraw2DChange);
        cf.drawTo3DToggle.onValueChanged.AddListener(cf.OnDrawTo3DChange);
        Transform scene2D = cf.draw2DHallObj.transform;
        // The 2D scene's buttons under 2DSceene, each wired to its ControllFuction handler. hAlign
        // and vAlign were pointed at 2DSceene/HAlign and VAlign by Nodes.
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
        // Wall colours: plain grey, and a translucent grey at 30% alpha.
        line.hideWallColor = Color.gray;
        line.noShowWallColor = new Color(0.5f, 0.5f, 0.5f, 0.3f);
        ((RectTransform)Resources.Load<GameObject>(dir + "Point").transform).sizeDelta = new Vector2(PointLineManage.PointWidth, PointLineManage.PointWidth);
        // Only the eight handles with ScalePointEvent are sized 8 by 8; the ControllPoint root is
        // left as it is.
        foreach (RectTransform handle in Resources.Load<GameObject>(dir + "ControllPoint").GetComponentsInChildren<RectTransform>(true))
        {
            if (handle.GetComponent<ScalePointEvent>() != null) handle.sizeDelta = new Vector2(8f, 8f);
        }
        foreach (string name in new[] { "line", "ScaleLine", "UIMeasuring", "LableTipMessage" })
        {
            foreach (Graphic g in Resources.Load<GameObject>(dir + name).GetComponentsInChildren<Graphic>(true))
            {
                // && binds before ||. Every Graphic in LableTipMessage stops taking clicks. In the
                // other prefabs, so does a Graphic named showText or any direct child of a
                // showText node.
                if (name == "LableTipMessage" || g.name == "showText" || g.transform.parent != null && g.transform.parent.name == "showText") g.raycastTarget = false;
            }
        }
        // One thing prefab per ElementType member, found under dir plus loading2DThingPath plus
        // the member's name. Each must exist with a BoxCollider2D and a Rigidbody2D, as the Thing
        // lines in Nodes give them.
        foreach (string name in Enum.GetNames(typeof(UIThingElement.ElementType)))
        {
            GameObject thing = Resources.Load<GameObject>(dir + DrawClassifManage.loading2DThingPath + name);
            // Trigger colliders on kinematic bodies report overlaps without physics moving them,
            // and their Text labels let clicks through.
            thing.GetComponent<BoxCollider2D>().isTrigger = true;
            thing.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            foreach (Text text in thing.GetComponentsInChildren<Text>(true)) text.raycastTarget = false;
        }
        // The TStage child inside the Stage prefab is marked as the TStage type.
        Resources.Load<GameObject>(dir + "Thing/Stage").transform.Find("TStage").GetComponent<UIThingElement>().elementType = UIThingElement.ElementType.TStage;
    }

    // the help panel's tutorial clips (TextFile/HelpShowData names them), plain clips of their length, and its top
    // row above the video; the upload dialog's title bar across its top
    static void WireHelpAndUploadPanels(Transform canvas)
    {
        // Two clips are registered: VideoClips/CreateCase, 10 long with 300 frames, and
        // VideoClips/PlaceThing, 20 long with 600 frames.
        EngineHost.RegisterResource("VideoClips/CreateCase", new UnityEngine.Video.VideoClip { length = 10, frameCount = 300 });
        EngineHost.RegisterResource("VideoClips/PlaceThing", new UnityEngine.Video.VideoClip { length = 20, frameCount = 600 });
        ((RectTransform)Resources.Load<GameObject>("UIPrefabs/HelpPanel").transform.Find("BackNode/TopNode")).anchoredPosition = new Vector2(0, 300);
        // The title bar spans the panel's top edge, 40 high, with its centre 20 below the top. It
        // is moved last among its siblings so it draws over them.
        RectTransform title = (RectTransform)Resources.Load<GameObject>("UIPrefabs/UpLoadPanel").transform.Find("Title");
        title.anchorMin = new Vector2(0, 1);
        title.anchorMax = Vector2.one;
        title.sizeDelta = new Vector2(0, 40);
        title.anchoredPosition = new Vector2(0, -20);
        title.SetAsLastSibling();
    }

    /// <summary>
    /// Started on FindUIObject in SetUp, so it stops if that object is deactivated or destroyed
    /// before it finishes.
    /// </summary>
    static IEnumerator HideAfterStart(GameObject node)
    {
        // Waits one frame so the node's components, PointLineManage's included, have run their
        // Start before the node is hidden.
        yield return null;
        node.SetActive(false);
    }

    /// <summary>
    /// Expands one Nodes line into its paths and builds each with the same words. "a, ~/b, c:
    /// Words" gives three paths; the text after the first colon is the word list, or empty if there
    /// is no colon.
    /// </summary>
    static void Build(Transform canvas, string line)
    {
        string[] parts = line.Split(new[] { ':' }, 2);
        string prefix = string.Empty, last = null;
        // Paths are separated by a comma followed by exactly one space.
        foreach (string one in parts[0].Split(new[] { ", " }, StringSplitOptions.None))
        {
            // A path with a bar sets the asset prefix for itself and for every later path on the
            // line that has none, so "UIPrefabs/CoordAxis|Position/X, ~/Y, Scale/X" gives three
            // CoordAxis nodes. Without a bar, bar is −1 and the whole segment is the path.
            int bar = one.IndexOf('|');
            if (bar >= 0) prefix = one.Substring(0, bar + 1);
            // "~/a/b" is the previous path with its last two parts replaced by a/b
            if (one.StartsWith("~/"))
            {
                // Replaces as many trailing parts of the previous path as the tail has. After
                // "A/Thing/Text", "~/MyThing/Text" gives "A/MyThing/Text", and after "Position/X",
                // "~/Y" gives "Position/Y". The previous path is the expanded one, and a line's
                // first path cannot start with "~/" because last is still null then.
                string[] prev = last.Split('/'), tail = one.Substring(2).Split('/');
                last = string.Join("/", prev, 0, prev.Length - tail.Length) + "/" + one.Substring(2);
            }
            else last = one.Substring(bar + 1);
            // The prefix is joined back onto the expanded path, which never contains a bar itself.
            Build(canvas, prefix + last, parts.Length > 1 ? parts[1] : string.Empty);
        }
    }

    /// <summary>
    /// Finds or makes the node at path and applies each word. "on" turns its Toggle on, "*" wires
    /// empty fields, a bare word adds the component of that type, and name=value sets a field.
    /// Words run left to right, so a component must come before its fields.
    /// </summary>
    static void Build(Transform canvas, string path, string words)
    {
        Transform at = canvas;
        int bar = path.IndexOf('|');
        if (bar >= 0)
        {
            // Within a set-up, the first path naming an asset creates its prefab through
            // EngineHost and registers it under the asset path. When the path contains "UIPrefab"
            // (covering UIPrefabs/ and 2DHall/UIPrefabe/), the prefab gets a RectTransform before
            // any child is made, so its children come out as UI nodes. Later paths get the same
            // prefab from Resources.Load.
            string asset = path.Substring(0, bar);
            GameObject prefab = Resources.Load<GameObject>(asset);
            if (s_Prefabs.Add(asset))
            {
                // The prefab is named after the last part of the asset path, so
                // "UIPrefabs/CoordAxis" gives "CoordAxis".
                prefab = EngineHost.CreatePrefab(asset.Substring(asset.LastIndexOf('/') + 1));
                if (asset.Contains("UIPrefab")) prefab.AddComponent<RectTransform>();
                EngineHost.RegisterResource(asset, prefab);
            }
            at = prefab.transform;
            path = path.Substring(bar + 1);
        }
        // An empty path after the bar, as in "UIPrefabs/HelpItem|", gives the prefab's root
        // itself.
        GameObject node = Node(at, path);
        foreach (string word in words.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = word.IndexOf('=');
            // The node must already carry a Toggle, added by an earlier line or an earlier word.
            if (word == "on") node.GetComponent<Toggle>().isOn = true;
            if (word == "on") continue;
            if (word == "*")
            {
                Wire(node);
                continue;
            }
            if (eq < 0)
            {
                // FindType throws for a name it cannot resolve, which stops the set-up.
                node.AddComponent(FindType(word));
                continue;
            }
            Component owner = null;
            FieldInfo field = null;
            // The field is looked up on the node's MonoBehaviours in order, and the first one
            // declaring a public field of that name owns it; if none does, field stays null.
            foreach (MonoBehaviour mb in node.GetComponents<MonoBehaviour>())
            {
                if (field == null) owner = mb;
                if (field == null) field = mb.GetType().GetField(word.Substring(0, eq));
            }
            if (field.FieldType == typeof(Texture2D))
            {
                // A texture field gets a blank 16 by 16 texture named after the value, and no
                // child is made; "cursorTexture=DragCursor" gives one named DragCursor.
                field.SetValue(owner, new Texture2D(16, 16) { name = word.Substring(eq + 1) });
                continue;
            }
            // The value is a path under this node, found or made by Node; "." is the node itself,
            // as in "toggleGroup=." on TopMiddlePanel.
            GameObject target = Node(node.transform, word.Substring(eq + 1));
            // A GameObject field takes the node itself. Any other field takes that node's
            // component of the field's type, reusing one or adding it, so "captionText=Label"
            // makes Label with a Text on it.
            if (field.FieldType == typeof(GameObject)) field.SetValue(owner, target);
            else field.SetValue(owner, target.GetComponent(field.FieldType) ?? target.AddComponent(field.FieldType));
        }
    }

    // "*": the public GameObject and component fields that are still empty take children named after them.
    static void Wire(GameObject node)
    {
        // For each MonoBehaviour on the node, in order, a GameObject field gets a child named
        // after the field, and a non-abstract Component field gets such a child with that
        // component added. Fields already holding a Unity object are kept, and fields of other
        // types are ignored. For "BubbleTipMessage *", this makes children named showText and
        // backImage.
        foreach (MonoBehaviour owner in node.GetComponents<MonoBehaviour>())
        {
            foreach (FieldInfo field in owner.GetType().GetFields())
            {
                Type t = field.FieldType;
                // GetFields with no flags returns public fields only, static ones included, hence
                // the IsStatic test.
                if (field.IsStatic || field.GetValue(owner) as UnityEngine.Object != null || t.IsAbstract) continue;
                if (t == typeof(GameObject)) field.SetValue(owner, Node(node.transform, field.Name));
                else if (typeof(Component).IsAssignableFrom(t)) field.SetValue(owner, Node(node.transform, field.Name).AddComponent(t));
            }
        }
    }

    /// <summary>
    /// Walks the path one name at a time, reusing an existing child of that name or creating one.
    /// Empty parts and "." are skipped, so "" and "." give back the parent itself.
    /// </summary>
    static GameObject Node(Transform parent, string path)
    {
        foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (name == ".") continue;
            Transform t = parent.Find(name);
            // A new child gets a RectTransform exactly when its parent has one, so UI and non-UI
            // subtrees stay consistent.
            parent = t != null ? t : Child(parent, name, parent.GetComponent<RectTransform>() != null).transform;
        }
        return parent.gameObject;
    }

    /// <summary>
    /// The RectTransform is added before parenting. SetParent with false keeps the new object's
    /// local values, so it sits at its parent's origin.
    /// </summary>
    static GameObject Child(Transform parent, string name, bool ui)
    {
        GameObject go = new GameObject(name);
        if (ui) go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Resolves a Nodes word to a type: first by its plain name in the assemblies of FindUIObject
    /// and ColorPicker, then as UnityEngine.UI.&lt;name&gt;, then as UnityEngine.&lt;name&gt; in
    /// GameObject's assembly. "Toggle" becomes UnityEngine.UI.Toggle unless a script type named
    /// Toggle exists, and a misspelled word raises an ArgumentException that names it.
    /// </summary>
    static Type FindType(string name)
    {
        Type type = typeof(FindUIObject).Assembly.GetType(name) ?? typeof(ColorPicker).Assembly.GetType(name) ?? typeof(Text).Assembly.GetType("UnityEngine.UI." + name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
        if (type == null) throw new ArgumentException("no type " + name);
        return type;
    }
}
