using System.IO;
using UnityEngine;
using Xunit;

namespace Tests.Save
{
    // SAVE-2..SAVE-5: the preview camera of the save panels (layer 17) and the PNG covers of things, cases and 2D halls.
    public class RTShowThingTests
    {
        public RTShowThingTests()
        {
            TestHost.Init();
        }

        static Camera Preview() { return GameObject.Find("RTShowThing").GetComponent<Camera>(); }

        static GameObject Thing(string name, Vector3 pos, int layer)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<MeshRenderer>();
            go.transform.position = pos;
            go.layer = layer;
            return go;
        }

        static Vector2 PngSize(string path)
        {
            Texture2D tex = new Texture2D(2, 2);
            Assert.True(tex.LoadImage(File.ReadAllBytes(path)));
            return new Vector2(tex.width, tex.height);
        }

        static void AssertLooksAt(Camera cam, Vector3 target)
        {
            Assert.True(Vector3.Dot(cam.transform.forward, (target - cam.transform.position).normalized) > 0.999f);
        }

        // SAVE-3/SAVE-4: the edited thing goes onto the preview layer, the camera sees only that layer, the cover is written
        // from it; hiding gives every part its layer back.
        [Fact]
        public void ShowsAThingOnThePreviewLayerAndSavesItsCover()
        {
            GameObject thing = Thing("thing", new Vector3(3f, 1f, 2f), 0);
            GameObject part = Thing("part", new Vector3(3f, 2f, 2f), MyGlobal.Layer_Hall_Thing2);
            part.transform.SetParent(thing.transform);

            RTShowThing.ToDisplay(thing, false, Vector3.zero);
            Camera cam = Preview();
            Assert.True(cam.enabled);
            Assert.Equal(1 << MyGlobal.Layer_RTShowThing, cam.cullingMask);
            Assert.Equal(MyGlobal.Layer_RTShowThing, thing.layer);
            Assert.Equal(MyGlobal.Layer_RTShowThing, part.layer);
            AssertLooksAt(cam, new Vector3(3f, 1.5f, 2f));

            string cover = AsyncThingUpload.Instance.TempCoverFilePath();
            RTShowThing.SaveToPng(cover);
            Assert.Equal(new Vector2(512, 512), PngSize(cover));

            RTShowThing.ToHide();
            Assert.False(cam.enabled);
            Assert.Equal(0, thing.layer);
            Assert.Equal(MyGlobal.Layer_Hall_Thing2, part.layer);
        }

        // SAVE-3: a group turns around the printbox while a rotate button is held; the zoom slider moves the camera in and out.
        [Fact]
        public void TurnsAndZoomsAroundThePrintbox()
        {
            Vector3 printbox = new Vector3(0f, 1f, 0f);
            RTShowThing.ToDisplay(new System.Collections.Generic.List<GameObject> { Thing("a", new Vector3(-1f, 1f, 0f), 0), Thing("b", new Vector3(1f, 1f, 0f), 0) }, true, printbox);
            Camera cam = Preview();
            AssertLooksAt(cam, printbox);
            float middle = Vector3.Distance(cam.transform.position, printbox);
            RTShowThing.AdjustDistance(1f);
            float near = Vector3.Distance(cam.transform.position, printbox);
            RTShowThing.AdjustDistance(0f);
            Assert.True(near < middle && middle < Vector3.Distance(cam.transform.position, printbox));

            Vector3 before = cam.transform.position;
            RTShowThing.TurnStart(true);
            EngineHost.RunFrames(30);
            Assert.True(Vector3.Distance(before, cam.transform.position) > 1f);
            Assert.Equal(Vector3.Distance(before, printbox), Vector3.Distance(cam.transform.position, printbox), 3);
            AssertLooksAt(cam, printbox);
            RTShowThing.TurnStop();
            Vector3 stopped = cam.transform.position;
            EngineHost.RunFrames(10);
            Assert.Equal(stopped, cam.transform.position);
        }

        // SAVE-1/SAVE-2: the case preview takes the main camera's view and masks that camera until hidden; the case
        // cover is written from that view, also when no preview is shown.
        [Fact]
        public void CaseCoverIsTheMainCamerasView()
        {
            GameObject mainObj = new GameObject("Main Camera");
            mainObj.tag = "MainCamera";
            Camera main = mainObj.AddComponent<Camera>();
            mainObj.transform.position = new Vector3(5f, 4f, -6f);
            mainObj.transform.rotation = Quaternion.Euler(30f, -40f, 0f);

            RTShowThing.ToDisplayCase();
            Camera cam = Preview();
            Assert.False(main.enabled);
            Assert.True(cam.enabled);
            Assert.Equal(main.transform.position, cam.transform.position);
            string cover = AsyncThingUpload.Instance.TempCoverFilePath();
            RTShowThing.SaveCaseToPng(cover);
            Assert.Equal(new Vector2(640, 360), PngSize(cover));
            RTShowThing.ToHide();
            Assert.True(main.enabled);
            Assert.False(cam.enabled);

            File.Delete(cover);
            mainObj.transform.position = new Vector3(0f, 2f, 0f);
            RTShowThing.SaveCaseToPng(cover);
            Assert.Equal(new Vector2(640, 360), PngSize(cover));
            Assert.Equal(mainObj.transform.position, cam.transform.position);
            Assert.True(main.enabled);
            Assert.False(cam.enabled);
        }

        // SAVE-5: the 2D hall cover is the whole screen at the end of the frame; a cover that cannot be written is logged, not thrown.
        [Fact]
        public void Hall2DCoverIsTheScreen()
        {
            string cover = AsyncThingUpload.Instance.TempHall2DCoverFilePath();
            Online.Co.Run(RTShowThing.SaveHall2DToPng(cover));
            Assert.Equal(new Vector2(1920, 1080), PngSize(cover));

            RTShowThing.SaveToPng(string.Empty);
            Online.Co.Run(RTShowThing.SaveHall2DToPng(Path.Combine(cover, "x.png")));
        }
    }
}
