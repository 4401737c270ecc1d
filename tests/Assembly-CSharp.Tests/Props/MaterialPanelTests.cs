/*
 * Starts the editor, puts the library's first thing into a new case or opens it for editing,
 * switches the bottom panel to its material tab, and checks that tab's ShowMaterialPreview. Open
 * is the shared entry for both tests here and for ColourTests. Node and Shown resolve paths under
 * ShowMatProperty/ShowChananel, so Base and Channels are relative to that node. Choose flips a
 * material's toggle, and the asserts then read what the preview wrote into the materials and which
 * rows it shows.
 */
using Tests.Online;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Props
{
    // PROP-8: the material tab of the property panel lists the selected thing's materials, one toggle each (single choice);
    // PROP-9: the shader-property editor, one group per HaloMaterial group and one row per property, refreshed on a switch;
    // PROP-10: the shader feature switches (use_*) of the material; PROP-11: the colour-mask channels and their open flags.
    public class MaterialPanelTests : IClassFixture<ServerFixture>
    {
        public MaterialPanelTests(ServerFixture server)
        {
            server.Begin();
        }

        /// <summary>
        /// Transform.Find returns null for a path that was never built, so Node can be null. Shown
        /// would then throw, which is why absent rows such as MainTex in ordinary mode are checked
        /// with Node and Assert.Null.
        /// </summary>
        static Transform Node(ShowMaterialPreview preview, string path)
        {
            return preview.transform.Find("ShowMatProperty/ShowChananel/" + path);
        }

        static bool Shown(ShowMaterialPreview preview, string path)
        {
            return Node(preview, path).gameObject.activeSelf;
        }

        // The editor as the player starts it; the first thing of the library (the seed store's chandelier: two Halo
        // materials, the second with colour channels) placed from the Source tab in a new case's stage area, or the first
        // original from the Original tab, which opens it for editing (the material tab's major mode).
        internal static ShowMaterialPreview Open(bool major)
        {
            // Signs in as the demo user and loads the main scene. The 120 frames let the editor's
            // start finish before any panel is used.
            Player.RegisterScenes();
            Assert.True(Player.SignIn("editor", "demo", "demo"));
            SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            Transform left = Object.FindObjectOfType<LeftPanelFuctionManage>().transform;
            // Major mode selects the Source tab before the Original tab, so the Original toggle is
            // a real change even if the library kept it from an earlier start. It then waits until
            // classifyType is ORIGINAL and the loading indicator has hidden.
            if (major)
            {
                // the Source tab, then the Original tab (the library keeps the tab of an earlier start)
                left.Find("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>().isOn = true;
                left.Find("ViewPort/LeftTotalToggle/ToggleGroup/OriginalToggle").GetComponent<Toggle>().isOn = true;
                Assert.True(EngineHost.RunUntil(() => LeftPanelFuctionManage.classifyType == ClassifyType.ORIGINAL && !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
            }
            // Ordinary mode needs a new case with its stage area chosen, so a click places the
            // thing there. It waits for the Source tab's list to finish loading.
            if (!major)
            {
                Tests.Library.LibraryUi.NewCase();
                FindUIObject.topMiddlePanelManage.stageToggle.isOn = true;
                left.Find("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>().isOn = true;
                EngineHost.RunFrames(2);
                Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
            }
            // Takes the first item of the image list, which the later asserts treat as the seed
            // store's chandelier.
            ShowImageItem item = left.Find("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content").GetChild(0).GetComponent<ShowImageItem>();
            // The first click downloads the item and the wait holds until its state is HasDown.
            // The second click, after two more frames, puts the thing in the working area, which
            // is why ThingList[0] is read only after it.
            Click(item);
            Assert.True(EngineHost.RunUntil(() => item.thingItem.downstate == RDThingState.HasDown, 2000));
            EngineHost.RunFrames(2);
            Click(item);
            ThingObject thing = WeddingManager.Instance.WorkingArea.ThingList[0];
            // The right-list toggle shows the material panel. The asserts tie the preview to the
            // thing just placed and to the expected UseType, Major for the Original tab and
            // Ordinary otherwise.
            FindUIObject.bottomPanelInputSlider.transform.Find("ToggleGroup/RightListToggle").GetComponent<Toggle>().isOn = true;
            ShowMaterialPreview preview = FindUIObject.bottomPanelInputSlider.transform.Find("ShowRightContent/Viewport/Content/MaterialShaderPanel").GetComponent<ShowMaterialPreview>();
            Assert.Equal(thing, preview.currentThing);
            Assert.Equal(major ? UseType.Major : UseType.Ordinary, preview.useType);
            return preview;
        }

        /// <summary>
        /// Sends only a pointer click at the component's centre, without moving the mouse or
        /// pressing a button.
        /// </summary>
        static void Click(Component c)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = Tests.Ui.UiHost.Centre(c);
            ExecuteEvents.Execute(c.gameObject, data, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>
        /// The material index is the zero-based child name under SelectMaterialID, so 1 is the row
        /// labelled 材质2.
        /// </summary>
        static void Choose(ShowMaterialPreview preview, int material)
        {
            preview.transform.Find("SelectMaterialID/" + material + "/Toggle").GetComponent<Toggle>().isOn = true;
        }

        const string Base = "Viewport/Content/PropertyNode/base/propetyBack/";
        const string Channels = "ShowColorChannel/Multi/";

        [Fact]
        public void MaterialTabListsMaterialsAndShowsTheOpenedPropertiesOfTheChosenOne()
        {
            ShowMaterialPreview preview = Open(false);
            Transform select = preview.transform.Find("SelectMaterialID");
            Assert.Equal(3, select.childCount);
            Assert.Equal("材质2", select.Find("1/Text").GetComponent<Text>().text);
            Assert.Equal(1, preview.transform.Find("ShowMatProperty/UseShow/Viewport/Content").childCount);   // 普通模式没有功能开关

            // 材质1：单色，只显示打开的属性
            Assert.True(Shown(preview, "ShowColorChannel/Single"));
            Assert.False(Shown(preview, "ShowColorChannel/Multi"));
            Assert.True(Shown(preview, Base + "color"));
            Assert.True(Shown(preview, Base + "Cutoff"));
            Assert.Null(Node(preview, Base + "MainTex"));
            Assert.False(Shown(preview, Base + "maskTex_r"));
            Assert.False(Shown(preview, "Viewport/Content/PropertyNode/use_Emiss"));

            // 材质2：颜色通道，先显示 r；关闭的 b、a 通道不显示
            Choose(preview, 1);
            // Choosing a material sets currMatIndex and marks that preview material with
            // _Mat_Select 1. Choosing material 0 later clears it back to 0.
            Assert.Equal(1, preview.currMatIndex);
            Assert.Equal(1, preview.previewMatList[1].GetInt("_Mat_Select"));
            Assert.True(Shown(preview, "ShowColorChannel/Multi"));
            Assert.True(Node(preview, Channels + "r").GetComponent<Toggle>().isOn);
            Assert.False(Shown(preview, Channels + "b"));
            Assert.True(Shown(preview, Base + "maskTex_r"));
            Assert.False(Shown(preview, Base + "color"));
            // With the r channel shown first, _R is 1. Switching to g sets _R to 0 and _G to 1, so
            // only one channel flag is set at a time.
            Assert.Equal(1, preview.previewMatList[1].GetInt("_R"));

            // 换到 g 通道
            Node(preview, Channels + "g").GetComponent<Toggle>().isOn = true;
            Assert.False(Node(preview, Channels + "r").GetComponent<Toggle>().isOn);
            Assert.Equal(ColorChananelTyle.G, preview.currentChananel);
            Assert.True(Shown(preview, Base + "maskTex_g"));
            Assert.False(Shown(preview, Base + "maskTex_r"));
            Assert.Equal(0, preview.previewMatList[1].GetInt("_R"));
            Assert.Equal(1, preview.previewMatList[1].GetInt("_G"));

            // 回到材质1：材质2的预览选中取消
            Choose(preview, 0);
            Assert.False(select.Find("1/Toggle").GetComponent<Toggle>().isOn);
            Assert.Equal(0, preview.previewMatList[1].GetInt("_Mat_Select"));
            Assert.Equal(0, preview.currMatIndex);
            Assert.True(Shown(preview, "ShowColorChannel/Single"));
        }

        [Fact]
        public void RawThingSwitchesShaderFeaturesAndOpensMaskChannels()
        {
            ShowMaterialPreview preview = Open(true);
            // Keeps material 0's HaloMaterial so the value of use_Mask can be read after its
            // toggle changes.
            HaloMaterial halo = preview.currentThing.GetMaterial(0);
            Transform uses = preview.transform.Find("ShowMatProperty/UseShow/Viewport/Content");
            Assert.Equal(3, uses.childCount);
            Assert.Equal("use_Mask", uses.GetChild(1).name);                         // 颜色通道开关排在最前
            Assert.False(uses.Find("use_Mask").GetComponent<Toggle>().isOn);
            Assert.True(uses.Find("use_Emiss").GetComponent<Toggle>().isOn);
            Assert.True(Shown(preview, Base + "MainTex"));                            // 专业模式显示全部属性
            Assert.True(Shown(preview, "Viewport/Content/PropertyNode/use_Emiss"));

            // 关闭自发光：写入材质，属性组隐藏
            uses.Find("use_Emiss").GetComponent<Toggle>().isOn = false;
            // Turning use_Emiss off writes _EMISSION 0 into the first shared material of the
            // thing's first child renderer, and its property group hides.
            Assert.Equal(0, preview.currentThing.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterials[0].GetInt("_EMISSION"));
            Assert.False(Shown(preview, "Viewport/Content/PropertyNode/use_Emiss"));

            // 打开颜色通道：r 通道及其开关
            uses.Find("use_Mask").GetComponent<Toggle>().isOn = true;
            // Turning use_Mask on sets the property's Value to 1, selects channel R, and shows the
            // MultiOpen channel toggles.
            Assert.Equal(1, (int)halo.GetPropertyItem("use_Mask").Value);
            Assert.Equal(ColorChananelTyle.R, preview.currentChananel);
            Assert.True(Shown(preview, "ShowColorChannel/MultiOpen"));
            Assert.True(Shown(preview, Base + "maskTex_r"));
            Assert.True(Shown(preview, Channels + "b"));                             // 专业模式四个通道都在

            // 材质2：通道的开放开关读自材质，改动写回
            Choose(preview, 1);
            // Open_b starts on, as read from material 1. Clearing it writes IsOpen false to that
            // material's mask_b property.
            Toggle openB = Node(preview, "ShowColorChannel/MultiOpen/Open_b").GetComponent<Toggle>();
            Assert.True(Node(preview, "ShowColorChannel/MultiOpen/Open_r").GetComponent<Toggle>().isOn);
            Assert.True(openB.isOn);
            openB.isOn = false;
            Assert.False(preview.currentThing.GetMaterial(1).GetPropertyItem("mask_b").IsOpen);
        }
    }
}
