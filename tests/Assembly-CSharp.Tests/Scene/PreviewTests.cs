using UnityEngine;
using Xunit;

namespace Tests.Scene
{
    // PROP-7: the preview camera (Prefabs/PreviewCamera) frames the selected thing on layer 17.
    public class PreviewTests
    {
        private static GameObject Thing(Vector3 pos, Vector3 scale)
        {
            GameObject thing = new GameObject("Thing");
            thing.transform.position = pos;
            GameObject mesh = new GameObject("Mesh", typeof(MeshRenderer));
            mesh.transform.SetParent(thing.transform, false);
            mesh.transform.localScale = scale;
            return thing;
        }

        [Fact]
        public void CameraLooksAtThingCentreFromItsLargerSide()
        {
            TestHost.Init();
            GameObject prefab = new GameObject("PreviewCamera");
            new GameObject("Camera", typeof(Camera)).transform.SetParent(prefab.transform);
            EngineHost.RegisterResource("Prefabs/PreviewCamera", prefab);
            PreviewThingObject preview = new GameObject("Preview").AddComponent<PreviewThingObject>();

            GameObject table = Thing(new Vector3(10, 0, 5), new Vector3(2, 1, 1));
            preview.ToDisplay(table);
            Camera cam = GameObject.Find("PreviewCamera(Clone)/Camera").GetComponent<Camera>();
            Assert.Equal(1 << 17, cam.cullingMask);
            Assert.Equal(17, table.layer);
            Vector3 toCentre = new Vector3(10, 0, 5) - cam.transform.position;
            Assert.Equal(2.4f * 2, toCentre.magnitude, 3);
            Assert.True(Vector3.Angle(cam.transform.forward, toCentre) < 0.1f);

            // 再次预览：复用同一个相机
            GameObject vase = Thing(new Vector3(0, 1, 0), new Vector3(0.5f, 3, 0.5f));
            preview.ToDisplay(vase);
            Assert.Equal(1, Object.FindObjectsOfType<Camera>().Length);
            toCentre = new Vector3(0, 1, 0) - cam.transform.position;
            Assert.Equal(2.4f * 3, toCentre.magnitude, 3);
            Assert.True(Vector3.Angle(cam.transform.forward, toCentre) < 0.1f);
        }
    }
}
