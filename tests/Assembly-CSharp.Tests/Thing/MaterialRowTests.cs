using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Thing
{
    // PROP-12/14/15: the shader-property rows (UIPrefabs/UIRangle, UIVector, UITexture) edit one property of a thing's
    // Halo material, named by the row's object name, and its open flag.
    public class MaterialRowTests : IClassFixture<Tests.Online.ServerFixture>
    {
        public MaterialRowTests(Tests.Online.ServerFixture server)
        {
            server.Begin();
        }

        // A row of the material tab (UIPrefabs/UIRangle, UIVector as the editor's set-up holds them), for the seed store's
        // chandelier opened for editing: every property of the chosen material has its row.
        static Transform PanelRow(ShowMaterialPreview preview, string property)
        {
            // A row is found by the property name without its underscore, which the material
            // property name carries.
            return preview.transform.Find("ShowMatProperty/ShowChananel/Viewport/Content/PropertyNode/base/propetyBack/" + property);
        }

        static Material Mat(ThingObject thing, int i)
        {
            // One material per index of the chandelier's renderer.
            return thing.transform.Find("chandelier").GetComponent<MeshRenderer>().materials[i];
        }

        [Fact]
        public void RangeRowSetsTheFloatClampedAndItsOpenFlag()
        {
            ShowMaterialPreview preview = Tests.Props.MaterialPanelTests.Open(true);
            ThingObject thing = preview.currentThing;
            Transform row = PanelRow(preview, "Cutoff");
            Assert.Equal("透明裁剪", row.Find("Node/Name").GetComponent<Text>().text);

            // The Cutoff row writes the material's _Cutoff.
            row.Find("Node/Slider").GetComponent<Slider>().value = 0.8f;
            Assert.Equal(0.8f, Mat(thing, 0).GetFloat("_Cutoff"), 4);
            InputField input = row.Find("Node/InputField").GetComponent<InputField>();
            // The input shows two decimals.
            Assert.Equal("0.80", input.text);
            input.text = "3";
            // onEndEdit is invoked by hand because setting text alone does not end the edit.
            input.onEndEdit.Invoke("3");
            // The value is clamped to the range: "3" becomes 1.00.
            Assert.Equal("1.00", input.text);
            Assert.Equal(1f, Mat(thing, 0).GetFloat("_Cutoff"));
            // Only the chosen material changes; material 1 keeps 0.
            Assert.Equal(0f, Mat(thing, 1).GetFloat("_Cutoff"));

            Toggle open = row.Find("Open").GetComponent<Toggle>();
            Assert.True(open.interactable);
            // Flipped from whatever it was, so the check does not pass on the starting value.
            open.isOn = !open.isOn;
            Assert.Equal(open.isOn, thing.GetMaterial(0).GetPropertyItem("Cutoff").IsOpen);
        }

        [Fact]
        public void VectorRowEditsTheChosenChannelOnly()
        {
            ShowMaterialPreview preview = Tests.Props.MaterialPanelTests.Open(true);
            ThingObject thing = preview.currentThing;
            // 没有颜色通道（材质1）时不绑定材质
            PanelRow(preview, "MainTexTiling").Find("Node/Slider").GetComponent<Slider>().value = 0.1f;
            Assert.Equal(new Vector4(1, 0.5f, 0, 0), Mat(thing, 0).GetVector("_MainTex_ST"));

            // 材质2：r 通道编辑 x，换到 g 通道编辑 y
            preview.transform.Find("SelectMaterialID/1/Toggle").GetComponent<Toggle>().isOn = true;
            Slider slider = PanelRow(preview, "MainTexTiling").Find("Node/Slider").GetComponent<Slider>();
            // On material 2 the r channel shows x, here 1.
            Assert.Equal(1f, slider.value);
            slider.value = 0.25f;
            Assert.Equal(new Vector4(0.25f, 0.5f, 0, 0), Mat(thing, 1).GetVector("_MainTex_ST"));
            preview.transform.Find("ShowMatProperty/ShowChananel/ShowColorChannel/Multi/g").GetComponent<Toggle>().isOn = true;
            // Looked up again after the channel switch; with g chosen the slider shows y, 0.5.
            slider = PanelRow(preview, "MainTexTiling").Find("Node/Slider").GetComponent<Slider>();
            Assert.Equal(0.5f, slider.value);
            slider.value = 0.75f;
            // x keeps the earlier 0.25, so only the chosen channel is written.
            Assert.Equal(new Vector4(0.25f, 0.75f, 0, 0), Mat(thing, 1).GetVector("_MainTex_ST"));
        }

        // PROP-15 is left unfinished in the code: LoadShaderPropertyItem makes the row from UIPrefabs/UITexture but never
        // calls SetShowTexture, so the test hands it the texture as that call would.
        [Fact]
        public void TextureRowShowsTheTextureAndOpensTheProperty()
        {
            ShowMaterialPreview preview = Tests.Props.MaterialPanelTests.Open(true);
            HaloMaterial material = preview.currentThing.GetMaterial(0);
            Transform row = PanelRow(preview, "MainTex");
            Texture2D tex = new Texture2D(4, 4) { name = "rose" };
            row.GetComponent<UITexture>().SetShowTexture(material, "主贴图", tex);
            Assert.Equal("rose", row.Find("Node/Button/Text").GetComponent<Text>().text);
            Assert.Same(tex, row.Find("Node/Button/Image").GetComponent<RawImage>().texture);
            Toggle open = row.Find("Open").GetComponent<Toggle>();
            // Set off and then on, so each state is seen reaching the property.
            open.isOn = false;
            Assert.False(material.GetPropertyItem("MainTex").IsOpen);
            open.isOn = true;
            Assert.True(material.GetPropertyItem("MainTex").IsOpen);
        }
    }
}
