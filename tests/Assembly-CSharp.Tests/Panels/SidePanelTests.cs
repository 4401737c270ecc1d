using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Tests.Panels
{
    // UI-12 the right panel sliding out and back (and the bottom bar following it), UI-9 the quick-operation panel,
    // UI-7 the help panel with its video tutorials, UI-14 and LIGHT-5 the bottom toolbar.
    public class SidePanelTests
    {
        static Button Button(string path, Transform root, Vector2 pos)
        {
            Transform parent = root;
            string[] names = path.Split('/');
            for (int i = 0; i < names.Length - 1; i++)
            {
                parent = parent.Find(names[i]) ?? UiHost.Rect(names[i], parent, i == 0 ? pos : Vector2.zero, new Vector2(60, 40));
            }
            Button b = UiHost.Add<Image>(names[names.Length - 1], parent, Vector2.zero, new Vector2(60, 40)).gameObject.AddComponent<Button>();
            UiHost.Add<Text>("Text", b.transform, Vector2.zero, new Vector2(60, 40)).raycastTarget = false;
            return b;
        }
        static Slider Slider(string node, Transform content, float value)
        {
            Slider s = UiHost.Add<Image>("Slider", UiHost.Rect("ShowBackGround", UiHost.Rect(node, content, Vector2.zero, new Vector2(80, 40)), Vector2.zero, new Vector2(80, 40)), Vector2.zero, new Vector2(80, 20)).gameObject.AddComponent<Slider>();
            s.maxValue = 300;
            s.value = value;
            UiHost.Add<Text>("Text", s.transform.parent, Vector2.zero, new Vector2(80, 20));
            return s;
        }
        static BottomMiddlePanelManage Bottom(Transform canvas)
        {
            RectTransform bar = UiHost.Rect("BottomMiddlePanel", canvas, new Vector2(0, -500), new Vector2(1200, 60));
            bar.gameObject.SetActive(false);
            Transform content = UiHost.Rect("Content", UiHost.Rect("ViewPort", bar, Vector2.zero, new Vector2(1200, 60)), Vector2.zero, new Vector2(1200, 60));
            UiHost.Add<Image>("Toggle", UiHost.Rect("ShowBackGround", UiHost.Rect("SorptionNode", content, Vector2.zero, new Vector2(80, 40)), Vector2.zero, new Vector2(80, 40)), Vector2.zero, new Vector2(40, 40)).gameObject.AddComponent<Toggle>();
            Slider("HeghtNode", content, 160);
            Slider("SpeedNode", content, 0.1f).maxValue = 1;
            Button("ShowLightIcon/Button", content, new Vector2(200, 0));
            Button("ViewConversion/Button", content, new Vector2(300, 0));
            FindUIObject.bottomMiddleManage = bar.gameObject.AddComponent<BottomMiddlePanelManage>();
            bar.gameObject.SetActive(true);
            return FindUIObject.bottomMiddleManage;
        }

        static HelpPanelManange Help(Transform canvas)
        {
            EngineHost.RegisterResource("VideoClips/CreateCase", new VideoClip { length = 10, frameCount = 300 });
            EngineHost.RegisterResource("VideoClips/PlaceThing", new VideoClip { length = 20, frameCount = 600 });
            GameObject item = UiHost.Add<Image>("HelpItem", null, Vector2.zero, new Vector2(200, 40)).gameObject;
            UiHost.Add<Text>("Text", item.transform, Vector2.zero, new Vector2(200, 40)).raycastTarget = false;
            item.AddComponent<HelpItem>();
            EngineHost.RegisterResource("UIPrefabs/HelpItem", item);

            RectTransform panel = UiHost.Rect("HelpPanel", canvas, Vector2.zero, new Vector2(1200, 800));
            RectTransform middle = UiHost.Rect("MiddleNode", UiHost.Rect("BackNode", panel, Vector2.zero, new Vector2(1200, 800)), Vector2.zero, new Vector2(1200, 700));
            GridLayoutGroup grid = UiHost.Rect("Content", UiHost.Rect("Viewport", UiHost.Rect("MenuClassify", UiHost.Rect("ClassifyNode", middle,
                new Vector2(-450, 0), new Vector2(300, 700)), Vector2.zero, new Vector2(300, 700)), Vector2.zero, new Vector2(300, 700)), Vector2.zero, new Vector2(300, 100)).gameObject.AddComponent<GridLayoutGroup>();
            grid.padding = new RectOffset(0, 0, 10, 10);
            grid.cellSize = new Vector2(200, 40);
            grid.spacing = new Vector2(0, 5);
            Button("BackNode/TopNode/Icon/Image", panel, new Vector2(550, 350));

            RectTransform view = UiHost.Rect("ShowViewNode", middle, new Vector2(150, 0), new Vector2(800, 600));
            VideoPlayerTeach teach = view.gameObject.AddComponent<VideoPlayerTeach>();
            teach.vPlayer = view.gameObject.AddComponent<VideoPlayer>();
            teach.maxShowRect = UiHost.Rect("MaxShow", view, Vector2.zero, new Vector2(800, 500));
            teach.rawImage = UiHost.Add<RawImage>("RawImage", teach.maxShowRect, Vector2.zero, new Vector2(800, 500));
            teach.rawImage.gameObject.AddComponent<Button>();
            teach.bottomRect = UiHost.Rect("Bottom", teach.maxShowRect, new Vector2(0, -230), new Vector2(800, 40));
            teach.playerBut = Button("Play", teach.bottomRect, Vector2.zero);
            teach.sliderVideo = UiHost.Add<Image>("Slider", teach.bottomRect, new Vector2(200, 0), new Vector2(300, 20)).gameObject.AddComponent<Slider>();
            teach.curTimeText = UiHost.Add<Text>("Cur", teach.bottomRect, new Vector2(-200, 0), new Vector2(60, 20));
            teach.totalTimeText = UiHost.Add<Text>("Total", teach.bottomRect, new Vector2(-300, 0), new Vector2(60, 20));
            teach.playerMaxButton = Button("PlayMax", teach.maxShowRect, Vector2.zero);
            teach.closeButton = Button("Close", teach.maxShowRect, new Vector2(350, 200));
            teach.showTitleText = UiHost.Add<Text>("Title", UiHost.Rect("TextShow", view, new Vector2(0, 280), new Vector2(800, 60)), Vector2.zero, new Vector2(800, 30));
            teach.showContentText = UiHost.Add<Text>("Describe", teach.showTitleText.transform.parent, new Vector2(0, -20), new Vector2(800, 30));
            teach.playSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            teach.pauseSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);

            FindUIObject.helpPanelManage = panel.gameObject.AddComponent<HelpPanelManange>();
            FindUIObject.helpPanelManage.InitData();
            FindUIObject.helpPanelManage.HidePanel();
            return FindUIObject.helpPanelManage;
        }

        [Fact]
        public void RightPanelSlidesOutAndBackWithTheBottomBarAndOpensQuickOperationsAndHelp()
        {
            Transform canvas = UiHost.Canvas();
            PanelHost.Manager();
            RectTransform bottom = (RectTransform)Bottom(canvas).transform;
            RectTransform right = UiHost.Rect("RightPanel", canvas, new Vector2(800, 0), new Vector2(320, 900));
            Button hide = Button("ViewPort/TopPanel/ToggleGroup/HideButton/Button", right, new Vector2(0, 400));
            Button show = Button("RightShowButton/Button", canvas.Find("RightPanel"), new Vector2(-200, 0));
            Button create = Button("QuickOperator/CreateNode", right, new Vector2(0, -300));
            Button help = Button("QuickOperator/HelpNode", right, new Vector2(0, -300));
            help.transform.localPosition = new Vector3(0, -60, 0);
            right.gameObject.AddComponent<RightPanelManage>();
            FindUIObject.quickOperatorManange = UiHost.Rect("QuickOpertaorPanel", canvas, Vector2.zero, new Vector2(400, 300)).gameObject.AddComponent<QuickOperatorManage>();
            Button changeHall = Button("ChangeHall", FindUIObject.quickOperatorManange.transform, Vector2.zero);
            changeHall.onClick.AddListener(FindUIObject.quickOperatorManange.OnChangeHall);        // scene-wired
            FindUIObject.quickOperatorManange.HidePanel();
            Help(canvas);
            EngineHost.RunFrames(2);
            Assert.Equal(0, right.anchoredPosition.x);
            Assert.False(show.gameObject.activeInHierarchy);

            UiHost.Click(hide);
            EngineHost.RunFrames(40);
            Assert.Equal(320, right.anchoredPosition.x, 1);
            Assert.Equal(0, bottom.offsetMax.x, 1);
            Assert.True(show.gameObject.activeInHierarchy);
            UiHost.Click(show);
            EngineHost.RunFrames(40);
            Assert.Equal(0, right.anchoredPosition.x, 1);
            Assert.Equal(-320, bottom.offsetMax.x, 1);
            Assert.False(show.gameObject.activeInHierarchy);

            UiHost.Click(create);
            Assert.True(FindUIObject.quickOperatorManange.gameObject.activeSelf);
            UiHost.Click(changeHall);                    // editing a thing: no hall to change, the panel closes
            Assert.False(FindUIObject.quickOperatorManange.gameObject.activeSelf);
            UiHost.Click(help);
            Assert.True(FindUIObject.helpPanelManage.gameObject.activeSelf);
        }

        [Fact]
        public void HelpListsTheTutorialsAndPlaysTheChosenOne()
        {
            Transform canvas = UiHost.Canvas();
            HelpPanelManange help = Help(canvas);
            VideoPlayerTeach teach = help.videoPlayerTeach;
            Assert.Equal(2, help.gridList.Count);
            Assert.Equal(new Vector2(300, 20 + 45 * 2), ((RectTransform)help.gridList[0].transform.parent).sizeDelta);
            Assert.Equal("新建方案", help.gridList[0].transform.Find("Text").GetComponent<Text>().text);
            Assert.Equal("如何新建婚礼方案", teach.showTitleText.text);
            Assert.Same(help.gridList[0], help.selectItem);
            help.ShowPanel();
            EngineHost.RunFrames(10);
            Assert.Equal("00:10", teach.totalTimeText.text);
            Assert.False(teach.vPlayer.isPlaying);

            help.gridList[1].transform.localPosition = new Vector3(0, -50, 0);
            UiHost.Click(help.gridList[1]);
            Assert.Equal("如何摆放素材", teach.showTitleText.text);
            Assert.Equal("从左侧素材库拖动素材到场景中。", teach.showContentText.text);
            Assert.Same(help.gridList[1], help.selectItem);
            Assert.NotEqual(help.gridList[0].transform.Find("Text").GetComponent<Text>().color, help.gridList[1].transform.Find("Text").GetComponent<Text>().color);
            EngineHost.RunFrames(10);
            Assert.Equal("00:20", teach.totalTimeText.text);

            UiHost.Click(teach.playerMaxButton);                                 // full view and play
            Assert.Same(help.transform, teach.maxShowRect.parent);
            Assert.True(teach.vPlayer.isPlaying);
            EngineHost.RunFrames(200);                                           // 60 frames a second
            Assert.Equal("00:03", teach.curTimeText.text);
            Assert.Same(teach.pauseSprite, teach.playerBut.GetComponent<Image>().sprite);
            EngineHost.RunFrames(400);                                           // the bar hides after 6 s without a click
            Assert.False(teach.bottomRect.gameObject.activeSelf);
            EngineHost.RunFrames(800);                                           // to the end: stopped, play shown again
            Assert.False(teach.vPlayer.isPlaying);
            Assert.Same(teach.playSprite, teach.playerBut.GetComponent<Image>().sprite);
            UiHost.MoveTo(UiHost.Centre(teach.rawImage) + new Vector2(-300, 100));     // a click on the picture brings the bar back
            UiHost.Press(true);
            UiHost.Press(false);
            Assert.True(teach.closeButton.gameObject.activeSelf);
            UiHost.Click(teach.closeButton);
            Assert.Same(teach.transform, teach.maxShowRect.parent);
            Assert.False(teach.closeButton.gameObject.activeSelf);
        }

        [Fact]
        public void BottomBarLabelsFollowTheSlidersAndTheLightIconsToggle()
        {
            Transform canvas = UiHost.Canvas();
            BottomMiddlePanelManage bar = Bottom(canvas);
            Transform content = bar.transform.Find("ViewPort/Content");
            GameObject lamp = new GameObject("Lamp");
            lamp.tag = "Light";
            SphereCollider collider = lamp.AddComponent<SphereCollider>();
            new GameObject("LightIcon").transform.SetParent(lamp.transform);
            Assert.Equal("160厘米", content.Find("HeghtNode/ShowBackGround/Text").GetComponent<Text>().text);
            Assert.Equal("200厘米/秒", content.Find("SpeedNode/ShowBackGround/Text").GetComponent<Text>().text);
            content.Find("HeghtNode/ShowBackGround/Slider").GetComponent<Slider>().value = 175.6f;
            content.Find("SpeedNode/ShowBackGround/Slider").GetComponent<Slider>().value = 0.25f;
            Assert.Equal("175厘米", content.Find("HeghtNode/ShowBackGround/Text").GetComponent<Text>().text);
            Assert.Equal("500厘米/秒", content.Find("SpeedNode/ShowBackGround/Text").GetComponent<Text>().text);
            content.Find("SorptionNode/ShowBackGround/Toggle").GetComponent<Toggle>().isOn = true;
            Assert.True(ThingSorption.isSorption);
            content.Find("SorptionNode/ShowBackGround/Toggle").GetComponent<Toggle>().isOn = false;

            Assert.True(BottomMiddlePanelManage.IsShowLightIcon());               // the button offers to show them
            UiHost.Click(content.Find("ShowLightIcon/Button").GetComponent<Button>());
            Assert.Equal("隐藏灯光", content.Find("ShowLightIcon/Button/Text").GetComponent<Text>().text);
            Assert.True(lamp.transform.Find("LightIcon").gameObject.activeSelf);
            Assert.True(collider.enabled);
            GameObject loaded = Object.Instantiate(lamp);                         // a light loaded later takes the state
            loaded.transform.Find("LightIcon").gameObject.SetActive(false);
            BottomMiddlePanelManage.GetIconShowState();
            Assert.True(loaded.transform.Find("LightIcon").gameObject.activeSelf);
            UiHost.Click(content.Find("ShowLightIcon/Button").GetComponent<Button>());
            Assert.False(lamp.transform.Find("LightIcon").gameObject.activeSelf);
            Assert.False(collider.enabled);
        }
    }
}
