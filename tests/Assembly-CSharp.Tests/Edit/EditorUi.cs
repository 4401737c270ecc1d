using System;
using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Edit
{
    // The editor's 3D side as FindUIObject.InitFindObject finds it: the camera, WeddingManager (thing-edit mode,
    // working area WaThing), the object list with its row prefab, the property panel's rows and an empty gizmo.
    public static class EditorUi
    {
        public static Transform Canvas;

        // The editor as the player starts it (its scene set-up, then FindUIObject and WeddingManager).
        public static WeddingManager Player()
        {
            // a fresh start carries nothing (the static outlives the tests before)
            SelectThing.pickUPType = PickUPType.NoPickUp;
            global::Player.RegisterScenes();
            Assert.True(global::Player.SignIn("editor", "demo", "demo"));
            UnityEngine.SceneManagement.SceneManager.LoadScene("main");
            EngineHost.RunFrames(120);
            return WeddingManager.Instance;
        }

        // A left (0) or right (1) click at a screen point, Ctrl held when asked.
        public static void Click(Vector2 at, int button = 0, bool ctrl = false)
        {
            Input.SetKey(KeyCode.LeftControl, ctrl);
            UiHost.MoveTo(at);
            Input.SetMouseButton(button, true);
            EngineHost.RunFrames(1);
            Input.SetMouseButton(button, false);
            EngineHost.RunFrames(1);
            Input.SetKey(KeyCode.LeftControl, false);
        }

        public static Vector2 OnScreen(Component c)
        {
            return Camera.main.WorldToScreenPoint(c.GetComponentInChildren<Collider>().bounds.center);
        }

        public static void Start()
        {
            Canvas = UiHost.Canvas();
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>().transform.position = new Vector3(0, 1, -5);
            WeddingManager.CreateSingleton();
            EngineHost.RunFrames(2);
            SelectThing.HideAllSelectState();
            SelectThing.pickUPType = PickUPType.NoPickUp;
            RowPrefab();
            GameObject axis = new GameObject("CoordAxis");
            foreach (string mode in new[] { "Position", "Rotation", "Scale" }) new GameObject(mode).transform.SetParent(axis.transform);
            FindUIObject.axisTrans = axis.AddComponent<CoordAxisControl>().transform;
            GameObject mouse = new GameObject("MouseControl");
            mouse.SetActive(false);
            FindUIObject.mouseControl = mouse.AddComponent<MouseControl>();
            FindUIObject.bottomPanelInputSlider = PropertyPanel();
            FindUIObject.bottomPanelInputSlider.InitData();
            ObjectList().InitData();
        }

        // A thing of the working area (a 1 m box) with its row, as ShowImageItem adds one.
        public static ThingObject Add(string name, Vector3 pos)
        {
            GameObject go = new GameObject(name);
            GameObject body = new GameObject(name + "_body");
            body.transform.SetParent(go.transform, false);
            body.AddComponent<MeshRenderer>();
            body.AddComponent<BoxCollider>();
            ThingObject to = go.AddComponent<ThingObject>();
            to.InitThing(name, "9", ThingObjectType.Thing);
            WeddingArea area = WeddingManager.Instance.WorkingArea;
            go.transform.SetParent(area.transform, false);
            to.ParentThing = area;
            go.transform.position = pos;
            go.AddComponent<SceneObjectRecordUIItem>();
            ShowObectListManage.CreateUIItemDependentThingObject(to, false);
            EngineHost.RunFrames(1);
            return to;
        }

        public static ObjectListItem Row(ThingObject to)
        {
            return to.GetComponent<SceneObjectRecordUIItem>().objectListItem;
        }

        public static Button RowButton(ThingObject to)
        {
            return Row(to).transform.Find("SelectButton").GetComponent<Button>();
        }

        public static GameObject Child(string path, Transform root, params Type[] types)
        {
            Transform parent = root;
            string[] names = path.Split('/');
            for (int i = 0; i < names.Length; i++)
            {
                Transform next = parent.Find(names[i]);
                if (next == null)
                {
                    next = UiHost.Rect(names[i], parent, Vector2.zero, new Vector2(200, 20));
                }
                parent = next;
            }
            foreach (Type t in types) parent.gameObject.AddComponent(t);
            return parent.gameObject;
        }

        public static void RowPrefab()
        {
            GameObject row = EngineHost.CreatePrefab("ObectListNode");
            row.AddComponent<RectTransform>().sizeDelta = new Vector2(280, 24);
            Child("ThingItem/FlodOutNode/FlodOut", row.transform, typeof(Button));
            Child("ThingItem/ToggleNode/Toggle", row.transform, typeof(Toggle));
            InputField name = Child("ThingItem/TextNode", row.transform, typeof(InputField)).GetComponent<InputField>();
            name.textComponent = Child("ThingItem/TextNode/Text", row.transform, typeof(Text)).GetComponent<Text>();
            Child("ThingItem/TextNode/TypeLable", row.transform, typeof(Text));
            Child("SelectButton", row.transform, typeof(Image), typeof(Button)).GetComponent<RectTransform>().sizeDelta = new Vector2(280, 24);
            row.AddComponent<ObjectListItem>();
            EngineHost.RegisterResource("UIPrefabs/ObectListNode", row);
        }

        static ShowObectListManage ObjectList()
        {
            Transform panel = UiHost.Rect("TopPanel", Canvas, new Vector2(800, 300), new Vector2(300, 400));
            foreach (string t in new[] { "ThingList", "AmbientList", "InfoList" })
            {
                Child("ToggleGroup/" + t, panel, typeof(Toggle)).GetComponent<Toggle>().isOn = t == "ThingList";
                Child("ToggleGroup/" + t + "/Label", panel, typeof(Text));
            }
            Child("ShowLeftContent/Viewport/EditorCaseContent", panel);
            Child("ShowLeftContent/Viewport/EditorThingContent", panel);
            Child("ShowLeftContent/Viewport/SearchContent", panel);
            Child("SearchAndFilter/Search/InputField", panel, typeof(InputField));
            Child("SearchAndFilter/Search/SearchButton", panel, typeof(Button));
            GameObject direction = Child("ShowRightContent/Viewport/Content/DirectionNode", panel);
            direction.SetActive(false);
            direction.AddComponent<EnvironmentalLightManage>();
            Child("ShowInfoContent", panel);
            return panel.gameObject.AddComponent<ShowObectListManage>();
        }

        // The property panel: layer and toggles, per-type panels.
        static InputSliderManage PropertyPanel()
        {
            Transform panel = UiHost.Rect("BottomPanel", Canvas, new Vector2(800, -300), new Vector2(300, 400));
            Child("ShowLeftContent/Viewport/Content", panel);
            foreach (string t in new[] { "LeftListToggle", "RightListToggle" })
            {
                Child("ToggleGroup/" + t, panel, typeof(Toggle)).GetComponent<Toggle>().isOn = t == "LeftListToggle";
                Child("ToggleGroup/" + t + "/Label", panel, typeof(Text));
            }
            panel.Find("ToggleGroup").localPosition = new Vector3(0, 190, 0);
            Transform info = Child("ShowLeftContent/Viewport/Content/SetInfoText", panel).transform;
            Child("TransShow", info).transform.localPosition = new Vector3(0, 120, 0);
            foreach (string layer in new[] { "Transform/ThingLaye", "Transform/ThingDecLaye" })
            {
                Dropdown dropdown = Child(layer + "/Dropdown", info, typeof(Dropdown)).GetComponent<Dropdown>();
                dropdown.captionText = Child(layer + "/Dropdown/Label", info, typeof(Text)).GetComponent<Text>();
            }
            Child("Transform/ThingLaye", info, typeof(ShowObjectLayer));
            Child("Transform/ThingDecLaye", info, typeof(ShowDecorateLayer));
            Child("Transform/OriginalClassify/SourceName/ClassifyName", info, typeof(Text));
            Child("Transform/OriginalClassify/OriginalName/ThingName", info, typeof(Text));
            Child("Transform/ShowHide/ShowText/Toggle", info, typeof(Toggle));
            Child("Transform/ShowHide", info, typeof(UIToggle)).GetComponent<UIToggle>().uIToggleType = UIToggle.UIToggleType.ShowHide;
            Child("Transform/Bright/ShowText/Toggle", info, typeof(Toggle));
            Child("Transform/Bright", info, typeof(UIToggle));
            foreach (string p in new[] { "PointLight", "SpotLight", "BeamLight", "BeamLightGroup" })
            {
                Child("PropertyNode/" + p + "/PropertyShow", info, typeof(Text));
            }
            Child("PropertyNode/SampleThing", info);
            Child("ShowRightContent/Viewport/Content/MaterialShaderPanel", panel);
            return panel.gameObject.AddComponent<InputSliderManage>();
        }

        // A library thing placed as the player does: the left panel's search (on its tab, else on the Source tab) lists
        // its thumbnail, clicks download it, the next click places it under the pointer, and a click at dropAt drops it.
        public static ThingObject Place(string thingName, Vector2 dropAt)
        {
            Transform left = UnityEngine.Object.FindObjectOfType<LeftPanelFuctionManage>().transform;
            ShowImageItem item = null;
            for (int tab = 0; item == null && tab < 2; tab++)
            {
                if (tab == 1) left.Find("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>().isOn = true;
                left.Find("ViewPort/ThingMangePanel/SearchAndFilter/Search/InputField").GetComponent<InputField>().text = thingName;
                Tests.Library.LibraryUi.Click(left.Find("ViewPort/ThingMangePanel/SearchAndFilter/Search/SearchButton").GetComponent<Button>());
                Xunit.Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000), "library not listed");
                foreach (ShowImageItem one in left.Find("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content").GetComponentsInChildren<ShowImageItem>())
                {
                    if (one.thingItem.name == thingName) item = one;
                }
            }
            Xunit.Assert.True(item != null, thingName + " not in the library");
            while (item.thingItem.downstate != RDThingState.HasDown)
            {
                Tests.Library.LibraryUi.Click(item);
                Xunit.Assert.True(EngineHost.RunUntil(() => item.thingItem.downstate == RDThingState.HasDown, 2000), "not downloaded");
                EngineHost.RunFrames(2);
            }
            Tests.Library.LibraryUi.Click(item);
            ThingObject placed = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
            Click(dropAt);
            return placed;
        }
    }
}
