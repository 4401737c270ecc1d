/*
 * Drives the editor's left-panel thing library through its own UI, with each test starting from a
 * freshly loaded main scene served by the server fixture. The constructor starts the server,
 * resets the static classify type, registers scenes, loads "main" and waits for the loading
 * overlay to hide before it caches the left panel. Tab, Menu, Things and Favourites all resolve
 * paths under that cached panel. Each test sets a toggle, invokes a click or sends a pointer
 * event, then calls WaitLoaded again before it reads the rebuilt lists through Names. The static
 * menu ids and classify type on LeftPanelFuctionManage are asserted directly.
 */
using System.Collections.Generic;
using Tests.Online;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Library.LibraryUi;

namespace Tests.Library
{
    // THING-2..THING-8: the left panel's thing library in the editor as the player starts it, against the server stand-in.
    public class ThingLibraryTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture m_Server;
        readonly Transform m_Left;

        public ThingLibraryTests(ServerFixture server)
        {
            m_Server = server;
            server.Begin();
            // classifyType is static, so a tab chosen in an earlier test would otherwise carry
            // into this one; the first test expects ORIGINAL.
            LeftPanelFuctionManage.classifyType = ClassifyType.ORIGINAL;        // a new run of the program
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            // The panel is looked up only after loading has finished, so the cached transform
            // belongs to the scene that was just loaded.
            WaitLoaded();
            m_Left = FindUIObject.leftPanelFuction.transform;
        }

        /// <summary>
        /// Transform.Find returns null for a wrong path, so a bad path fails here with a
        /// NullReferenceException rather than an assertion.
        /// </summary>
        Toggle Tab(string path) { return m_Left.Find(path).GetComponent<Toggle>(); }

        static void WaitLoaded()
        {
            // The two frames give a load started by the previous action a chance to show the
            // overlay before polling begins.
            EngineHost.RunFrames(2);
            // RunUntil returns false if the overlay never hides within its limit, which fails the
            // test instead of hanging it.
            Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000));
        }

        static string Names(Transform content, string path)
        {
            List<string> names = new List<string>();
            // Every child must have a Text at the given path. Names come out in sibling order, so
            // the comparison checks order as well as content; an empty list yields "".
            for (int i = 0; i < content.childCount; i++) names.Add(content.GetChild(i).Find(path).GetComponent<Text>().text);
            return string.Join(",", names.ToArray());
        }

        Transform Menu { get { return m_Left.Find("ViewPort/MenuAndImagePanel/OneMenu/Viewport/GridGroup"); } }
        Transform Things { get { return m_Left.Find("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content"); } }
        /// <summary>
        /// Favourites are read from the collect panel's own content, not from the list that Things
        /// reads.
        /// </summary>
        Transform Favourites { get { return m_Left.Find("ViewPort/CollectImagePanel/ShowImagePanel/Viewport/Content"); } }

        // THING-3/THING-5: the panel starts on the original library: its first-level categories, and page 1 of the first one.
        [Fact]
        public void StartsOnTheOriginalLibraryWithTheFirstCategoryListed()
        {
            Assert.Equal("灯具,家具,舞台灯", Names(Menu, "Text"));
            // Ids are not positions: the first category has id 1, and clicking the child at index
            // 1 below gives id 3.
            Assert.Equal(1, LeftPanelFuctionManage.oneMenuId);
            Assert.Equal("水晶吊灯", Names(Things, "TextShow/Name"));
            // The star is hidden in the original library; the favourites test expects it to show
            // in the Source library.
            Assert.False(Things.GetChild(0).Find("ShowImage/CollectButton").gameObject.activeSelf);
            Click(Menu.GetChild(1).GetComponent<OneMenuItem>());
            WaitLoaded();
            Assert.Equal(3, LeftPanelFuctionManage.oneMenuId);
            Assert.Equal("宴会椅", Names(Things, "TextShow/Name"));
        }

        // THING-2/THING-4: the Source tab lists things; hovering a category opens its sub-categories, and one of them lists its things.
        [Fact]
        public void TheSourceTabAndASubCategoryListTheirThings()
        {
            Tab("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").isOn = true;
            WaitLoaded();
            Assert.Equal(ClassifyType.SOURCE, LeftPanelFuctionManage.classifyType);
            Assert.False(Tab("ViewPort/LeftTotalToggle/ToggleGroup/OriginalToggle").isOn);     // the tabs are exclusive
            Assert.Equal("灯光,桌椅,舞台灯", Names(Menu, "Text"));
            Assert.Equal("水晶吊灯", Names(Things, "TextShow/Name"));

            OneMenuItem chairs = Menu.GetChild(1).GetComponent<OneMenuItem>();
            // The mouse is placed over the first-level menu while the enter event is sent, and the
            // 30 frames give the sub-menu time to appear.
            Input.SetMousePosition(Tests.Ui.UiHost.Centre(LeftPanelFuctionManage.firstMenuManage));
            ExecuteEvents.Execute(chairs.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
            EngineHost.RunFrames(30);
            Assert.True(LeftPanelFuctionManage.secondMenu.activeSelf);
            Transform second = LeftPanelFuctionManage.secondMenu.transform.Find("Viewport/GridGroup");
            Assert.Equal("椅子", Names(second, "Text"));
            Click(second.GetChild(0).GetComponent<SecondMenuItem>());
            WaitLoaded();
            // Choosing a sub-category closes the sub-menu and sets secondMenuId to 4, while
            // oneMenuId keeps the parent's 3.
            Assert.False(LeftPanelFuctionManage.secondMenu.activeSelf);
            Assert.Equal(4, LeftPanelFuctionManage.secondMenuId);
            Assert.Equal(3, LeftPanelFuctionManage.oneMenuId);
            Assert.Equal("白色宴会椅", Names(Things, "TextShow/Name"));
        }

        // THING-6: the search button lists the things whose name holds the text, across categories.
        [Fact]
        public void SearchListsTheThingsByName()
        {
            Tab("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").isOn = true;
            WaitLoaded();
            // The text is written straight into the field and the button's onClick is invoked, so
            // no typing events are involved.
            LeftPanelFuctionManage.searchInputField.text = "宴会";
            m_Left.Find("ViewPort/ThingMangePanel/SearchAndFilter/Search/SearchButton").GetComponent<Button>().onClick.Invoke();
            WaitLoaded();
            // A search result is not tied to a category, which shows as oneMenuId -1.
            Assert.Equal(-1, LeftPanelFuctionManage.oneMenuId);
            Assert.Equal("白色宴会椅", Names(Things, "TextShow/Name"));
        }

        // THING-7: the star marks a thing as a favourite on the server; the Favourites tab then lists it.
        [Fact]
        public void TheStarMarksAFavouriteThatTheFavouritesTabLists()
        {
            Tab("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").isOn = true;
            WaitLoaded();
            Button star = Things.GetChild(0).Find("ShowImage/CollectButton").GetComponent<Button>();
            Assert.True(star.gameObject.activeSelf);
            star.onClick.Invoke();
            // The favourite flag is polled because it changes only after the server round trip.
            Assert.True(EngineHost.RunUntil(() => Things.GetChild(0).GetComponent<ShowImageItem>().thingItem.is_favorite, 2000));
            Tab("ViewPort/ThingMangePanel/ThingManage/Collector").isOn = true;
            WaitLoaded();
            Assert.Equal(ClassifyType.COLLECTSOURCE, LeftPanelFuctionManage.classifyType);
            // Collector and Thing are exclusive, so choosing Collector turns Thing off.
            Assert.False(Tab("ViewPort/ThingMangePanel/ThingManage/Thing").isOn);
            Assert.Equal("水晶吊灯", Names(Favourites, "TextShow/Name"));
        }

        // THING-8: a click on a thing that is not downloaded downloads its files.
        [Fact]
        public void AClickDownloadsTheThing()
        {
            // No tab is chosen here, so the item is the original library's first thing, which must
            // start out not downloaded.
            ShowImageItem item = Things.GetChild(0).GetComponent<ShowImageItem>();
            Text mask = item.transform.Find("ShowImage/MaskImage/text").GetComponent<Text>();
            Assert.Equal("点击下载", mask.text);
            Assert.False(ThingDownload.HasDownload(item.thingItem));
            Click(item);
            Assert.True(EngineHost.RunUntil(() => mask.text == "下载完成，点击应用", 2000));
            Assert.Equal(RDThingState.HasDown, item.thingItem.downstate);
            Assert.True(ThingDownload.HasDownload(item.thingItem));
        }
    }
}
