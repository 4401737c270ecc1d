using Tests.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Thing
{
    // PROP-12/14/15: the shader-property rows (UIPrefabs/UIRangle, UIVector, UITexture) edit one property of a thing's
    // Halo material, named by the row's object name, and its open flag.
    public class MaterialRowTests
    {
        static T Row<T>(Transform canvas, string property, bool slider) where T : Component
        {
            Transform row = UiHost.Rect(property, canvas, Vector2.zero, new Vector2(300, 30));
            Transform node = UiHost.Rect("Node", row, Vector2.zero, new Vector2(300, 30));
            UiHost.Add<Text>("Name", node, new Vector2(-100, 0), new Vector2(80, 30));
            UiHost.Add<Toggle>("Open", row, new Vector2(-140, 0), new Vector2(20, 20));
            if (slider)
            {
                UiHost.Add<Slider>("Slider", node, Vector2.zero, new Vector2(120, 20));
                UiHost.Add<InputField>("InputField", node, new Vector2(100, 0), new Vector2(60, 30));
            }
            else
            {
                Transform button = UiHost.Add<Button>("Button", node, Vector2.zero, new Vector2(120, 30)).transform;
                UiHost.Add<Text>("Text", button, Vector2.zero, new Vector2(120, 30));
                UiHost.Add<RawImage>("Image", button, Vector2.zero, new Vector2(30, 30));
            }
            return row.gameObject.AddComponent<T>();
        }

        [Fact]
        public void RangeRowSetsTheFloatClampedAndItsOpenFlag()
        {
            Transform canvas = UiHost.Canvas();
            ShaderPropertyTable.InitShaderProperty();
            ThingObject thing = ThingObjectTests.Thing("12");
            HaloMaterial halo = thing.GetMaterial(0);
            UIRange row = Row<UIRange>(canvas, "Cutoff", true);
            row.SetShowValue(halo, "透明裁剪", 0.5f, 0, 1);
            Assert.Equal("透明裁剪", row.transform.Find("Node/Name").GetComponent<Text>().text);

            row.transform.Find("Node/Slider").GetComponent<Slider>().value = 0.8f;
            Assert.Equal(0.8f, ThingObjectTests.Lod(thing, 1).GetFloat("_Cutoff"), 4);
            InputField input = row.transform.Find("Node/InputField").GetComponent<InputField>();
            Assert.Equal("0.80", input.text);
            input.text = "3";
            input.onEndEdit.Invoke("3");
            Assert.Equal("1.00", input.text);
            Assert.Equal(1f, ThingObjectTests.Lod(thing, 0).GetFloat("_Cutoff"));

            Toggle open = row.transform.Find("Open").GetComponent<Toggle>();
            row.ShowOpenToggle(false, ShaderPropertyOpen.Normal);
            open.isOn = true;
            Assert.True(halo.GetPropertyItem("Cutoff").IsOpen);
            Assert.True(open.interactable);
        }

        [Fact]
        public void VectorRowEditsTheChosenChannelOnly()
        {
            Transform canvas = UiHost.Canvas();
            ShaderPropertyTable.InitShaderProperty();
            ThingObject thing = ThingObjectTests.Thing("12");
            UIVector row = Row<UIVector>(canvas, "MainTexTiling", true);
            Slider slider = row.transform.Find("Node/Slider").GetComponent<Slider>();
            row.SetShowValue(thing.GetMaterial(0), "贴图平铺", new Vector4(1, 0.5f, 0, 0), ColorChananelTyle.G);
            Assert.Equal(0.5f, slider.value);
            slider.value = 0.25f;
            Assert.Equal(new Vector4(1, 0.25f, 0, 0), ThingObjectTests.Lod(thing, 1).GetVector("_MainTex_ST"));
            row.SetTypeValue(ColorChananelTyle.A);
            slider.value = 0.75f;
            Assert.Equal(new Vector4(1, 0.25f, 0, 0.75f), ThingObjectTests.Lod(thing, 0).GetVector("_MainTex_ST"));

            // 没有选择通道（遮罩关闭）时不绑定材质
            UIVector single = Row<UIVector>(canvas, "MainTexTiling", true);
            single.SetShowValue(thing.GetMaterial(0), "贴图平铺", Vector4.one, ColorChananelTyle.SINGLE);
            single.transform.Find("Node/Slider").GetComponent<Slider>().value = 0.1f;
            Assert.Equal(0.75f, ThingObjectTests.Lod(thing, 0).GetVector("_MainTex_ST").w);

            // 不可切换的属性，开关不能操作
            row.ShowOpenToggle(true, ShaderPropertyOpen.Always);
            Assert.False(row.transform.Find("Open").GetComponent<Toggle>().interactable);
        }

        [Fact]
        public void TextureRowShowsTheTextureAndOpensTheProperty()
        {
            Transform canvas = UiHost.Canvas();
            ShaderPropertyTable.InitShaderProperty();
            ThingObject thing = ThingObjectTests.Thing("12");
            UITexture row = Row<UITexture>(canvas, "MainTex", false);
            Texture2D tex = new Texture2D(4, 4) { name = "rose" };
            row.SetShowTexture(thing.GetMaterial(0), "主贴图", tex);
            Assert.Equal("rose", row.transform.Find("Node/Button/Text").GetComponent<Text>().text);
            Assert.Same(tex, row.transform.Find("Node/Button/Image").GetComponent<RawImage>().texture);
            row.ShowOpenToggle(false, ShaderPropertyOpen.Normal);
            row.transform.Find("Open").GetComponent<Toggle>().isOn = true;
            Assert.True(thing.GetMaterial(0).GetPropertyItem("MainTex").IsOpen);
        }
    }
}
