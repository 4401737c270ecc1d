using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Edit
{
    // The editor as the player starts it: clicks in its 3D view, things placed from its library and their object-list rows.
    public static class EditorUi
    {
        // The editor as the player starts it (its scene set-up, then FindUIObject and WeddingManager).
        public static WeddingManager Player()
        {
            // a fresh start carries nothing (the static outlives the tests before)
            SelectThing.pickUPType = PickUPType.NoPickUp;
            global::Player.RegisterScenes();
            Assert.True(global::Player.SignIn("editor", "demo", "demo"));
            UnityEngine.SceneManagement.SceneManager.LoadScene("main");
            // The scene gets 120 frames to start up before the editor is used.
            EngineHost.RunFrames(120);
            return WeddingManager.Instance;
        }

        // A left (0) or right (1) click at a screen point, Ctrl held when asked.
        public static void Click(Vector2 at, int button = 0, bool ctrl = false)
        {
            // Ctrl is set before the press, so the click sees it. It is always released
            // afterwards.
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
            // The screen point of the centre of the thing's first collider.
            return Camera.main.WorldToScreenPoint(c.GetComponentInChildren<Collider>().bounds.center);
        }

        public static ObjectListItem Row(ThingObject to)
        {
            return to.GetComponent<SceneObjectRecordUIItem>().objectListItem;
        }

        public static Button RowButton(ThingObject to)
        {
            return Row(to).transform.Find("SelectButton").GetComponent<Button>();
        }

        // A library thing placed as the player does: the name typed in the left panel's search (on its tab, else on the
        // Source tab) lists its thumbnail, clicks download it, the next click places it under the pointer, and a click at
        // dropAt drops it.
        public static ThingObject Place(string thingName, Vector2 dropAt)
        {
            Transform left = UnityEngine.Object.FindObjectOfType<LeftPanelFuctionManage>().transform;
            ShowImageItem item = null;
            // The first pass uses whatever tab is open. The second switches to the Source tab, and
            // the loop stops as soon as the item is found.
            for (int tab = 0; item == null && tab < 2; tab++)
            {
                if (tab == 1) left.Find("ViewPort/LeftTotalToggle/ToggleGroup/SourceToggle").GetComponent<Toggle>().isOn = true;
                Tests.Library.LibraryUi.Click(left.Find("ViewPort/ThingMangePanel/SearchAndFilter/Search/InputField"));
                UiHost.Type(thingName + "\n");                        // Enter ends the edit: the 3D view takes the mouse again
                Tests.Library.LibraryUi.Click(left.Find("ViewPort/ThingMangePanel/SearchAndFilter/Search/SearchButton").GetComponent<Button>());
                Xunit.Assert.True(EngineHost.RunUntil(() => !FindUIObject.loadingWait.gameObject.activeSelf, 2000), "library not listed");
                foreach (ShowImageItem one in left.Find("ViewPort/MenuAndImagePanel/ShowImagePanel/Viewport/Content").GetComponentsInChildren<ShowImageItem>())
                {
                    if (one.thingItem.name == thingName) item = one;
                }
            }
            Xunit.Assert.True(item != null, thingName + " not in the library");
            // Clicking repeats until the thing is downloaded. Each round waits for the download,
            // then runs two more frames.
            while (item.thingItem.downstate != RDThingState.HasDown)
            {
                Tests.Library.LibraryUi.Click(item);
                Xunit.Assert.True(EngineHost.RunUntil(() => item.thingItem.downstate == RDThingState.HasDown, 2000), "not downloaded");
                EngineHost.RunFrames(2);
            }
            Tests.Library.LibraryUi.Click(item);
            // The click after the download picks the thing up and selects it, so the first
            // selected transform is the new thing.
            ThingObject placed = SelectThing.GetCurrSelectList()[0].GetComponent<ThingObject>();
            Click(dropAt);
            return placed;
        }
    }
}
