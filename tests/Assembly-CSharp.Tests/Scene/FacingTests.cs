using UnityEngine;
using Xunit;

namespace Tests.Scene
{
    // LIGHT-8: a beam light's icon faces the camera at a fixed world size and fades with distance while it is seen;
    // PLAN-19: a label keeps its size under a zoomed canvas.
    public class FacingTests
    {
        [Fact]
        public void IconFacesCameraWithFixedSizeWhileSeen()
        {
            TestHost.Init();
            GameObject cam = new GameObject("Main Camera", typeof(Camera));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -8);
            cam.transform.rotation = Quaternion.Euler(10, 30, 0);
            GameObject light = new GameObject("BeamLight");
            light.transform.localScale = new Vector3(2, 2, 2);
            GameObject icon = new GameObject("Icon", typeof(SpriteRenderer));
            icon.transform.SetParent(light.transform, false);
            icon.AddComponent<LookAtCamera>();

            EngineHost.RunFrames(2);
            Assert.Equal(0.2f, icon.transform.lossyScale.x, 4);
            Assert.True(Quaternion.Angle(cam.transform.rotation, icon.transform.rotation) < 0.01f);
            float alpha = 1920f / 1080f * (8f / 4f) * 0.2f;
            Assert.Equal(alpha, icon.GetComponent<SpriteRenderer>().color.a, 4);

            light.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            EngineHost.RunFrames(1);
            Assert.Equal(0.2f, icon.transform.lossyScale.x, 4);

            icon.GetComponent<SpriteRenderer>().enabled = false;
            EngineHost.RunFrames(1);
            cam.transform.position = new Vector3(0, 0, -4);
            EngineHost.RunFrames(2);
            Assert.Equal(alpha, icon.GetComponent<SpriteRenderer>().color.a, 4);
        }

        [Fact]
        public void LabelUndoesCanvasZoomOnlyWhenAskedAndNotBelowHalf()
        {
            TestHost.Init();
            GameObject canvas = new GameObject("Canvas");
            canvas.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            GameObject label = new GameObject("Label");
            label.transform.SetParent(canvas.transform, false);
            label.AddComponent<UILableChange>();
            EngineHost.RunFrames(1);
            Assert.Equal(new Vector3(2, 2, 1), label.transform.localScale);

            canvas.transform.localScale = new Vector3(0.25f, 0.25f, 1);
            EngineHost.RunFrames(1);
            Assert.Equal(new Vector3(2, 2, 1), label.transform.localScale);
            UILableChange.IsChange = true;
            try
            {
                EngineHost.RunFrames(1);
                Assert.Equal(new Vector3(4, 4, 1), label.transform.localScale);

                canvas.transform.localScale = new Vector3(16, 16, 1);
                EngineHost.RunFrames(1);
                Assert.Equal(new Vector3(0.5f, 0.5f, 1), label.transform.localScale);
            }
            finally
            {
                UILableChange.IsChange = false;
            }
        }
    }
}
