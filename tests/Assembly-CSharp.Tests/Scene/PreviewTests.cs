/*
 * Checks that the material panel's preview camera renders only the preview layer and frames the
 * shown thing: the test merges every child renderer's bounds into one box, then expects the camera
 * to sit 2.4 times the box's larger width or height from its centre and to look straight at it.
 */
using Tests.Online;
using UnityEngine;
using Xunit;

namespace Tests.Scene
{
    // PROP-7: the material tab's preview camera (Prefabs/PreviewCamera) frames the selected thing on layer 17, from 2.4
    // times its larger side.
    public class PreviewTests : IClassFixture<ServerFixture>
    {
        public PreviewTests(ServerFixture server)
        {
            server.Begin();
        }

        [Fact]
        public void CameraLooksAtThingCentreFromItsLargerSide()
        {
            ShowMaterialPreview preview = Tests.Props.MaterialPanelTests.Open(false);
            GameObject shown = preview.currentThing.viewObject;
            Camera cam = GameObject.Find("PreviewCamera(Clone)/Camera").GetComponent<Camera>();
            Assert.Equal(1 << MyGlobal.Layer_RTShowThing, cam.cullingMask);
            Assert.Equal(MyGlobal.Layer_RTShowThing, shown.layer);
            // The box starts at the first renderer's centre with zero size, so the world origin is
            // never pulled into it.
            Bounds bound = new Bounds(shown.GetComponentInChildren<Renderer>().bounds.center, Vector3.zero);
            foreach (Renderer r in shown.GetComponentsInChildren<Renderer>()) bound.Encapsulate(r.bounds);
            Vector3 toCentre = bound.center - cam.transform.position;
            // Depth is left out: a 1 m wide, 0.5 m high box gives 2.4 m.
            Assert.Equal(2.4f * Mathf.Max(bound.size.x, bound.size.y), toCentre.magnitude, 3);
            Assert.True(Vector3.Angle(cam.transform.forward, toCentre) < 0.1f);
        }
    }
}
