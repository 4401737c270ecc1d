/*
 * Builds a prefab-like thing in code and round-trips it through SaveToXml and LoadFromXml,
 * checking both the XML and the materials. Thing gives every test the same shape, and each test
 * calls Init before building any thing. Lod reads one LOD child's renderer material, so a value
 * can be checked on each LOD copy. The three tests cover a full thing that saves only opened
 * values, a raw thing whose open flags and keywords a library thing takes as defaults, and a group
 * that saves its children and counts their ids.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Xunit;

namespace Tests.Thing
{
    // SAVE-2/SAVE-4 and the case load: a thing saved to XML (transform, layer, changed material values) and loaded back;
    // UTIL-2: its Halo materials (groups, open flags, values written to the material and its LOD copies).
    public class ThingObjectTests
    {
        // A thing as its prefab holds it: LOD children whose Halo material has colour, cutoff and emission.
        internal static ThingObject Thing(string id, ThingObjectType type = ThingObjectType.Thing)
        {
            GameObject go = new GameObject("thing");
            go.AddComponent<LODGroup>();
            // Two LOD children get the same material values (emission 1, emission scale 2, tiling
            // 1,1), yet the thing reports one material (materialCount 1), so a value set on
            // material 0 is expected on both LOD copies.
            for (int i = 0; i < 2; i++)
            {
                GameObject lod = new GameObject("flower_lod" + i);
                lod.transform.SetParent(go.transform);
                Material mat = new Material(Shader.Find("Halo/Opaque")) { name = "flower_lod" + i };
                mat.SetFloat("_EMISSION", 1);
                mat.SetFloat("_EmissionScale", 2);
                mat.SetVector("_MainTex_ST", new Vector4(1, 1, 0, 0));
                lod.AddComponent<MeshRenderer>().sharedMaterial = mat;
            }
            ThingObject thing = go.AddComponent<ThingObject>();
            thing.InitThing("花架", id, type, "7", "花架原件");
            // InitMaterialProperty runs after InitThing and builds the Halo material entries that
            // GetMaterial, the open flags and SaveToXml work with.
            thing.InitMaterialProperty();
            return thing;
        }

        internal static void Init()
        {
            TestHost.Init();
            ShaderPropertyTable.InitShaderProperty();
        }

        internal static Material Lod(ThingObject thing, int i)
        {
            return thing.transform.GetChild(i).GetComponent<MeshRenderer>().material;
        }

        [Fact]
        public void SavesChangedValuesAndLoadsThemIntoAnotherCopy()
        {
            Init();
            ThingObject thing = Thing("12");
            thing.transform.localPosition = new Vector3(1.5f, 0, -2);
            thing.transform.localRotation = Quaternion.Euler(0, 90, 0);
            thing.SetLayer(2);
            Assert.Equal(1, thing.materialCount);
            thing.SetMateiralPropertyOpen(0, "color", true);
            thing.SetMateiralProperty(0, "color", Color.red);
            thing.SetMateiralProperty(0, "Cutoff", 0.3f);   // not opened: written to the material, not saved
            Assert.Equal(Color.red, Lod(thing, 0).GetColor("_Color"));
            Assert.Equal(Color.red, Lod(thing, 1).GetColor("_Color"));

            // The element is named T_ plus the id (T_12), and under MatList/Material_0 only opened
            // values appear, so color is written in Color's RGBA text form.
            XmlElement xml = thing.SaveToXml(new XmlDocument(), false);
            Assert.Equal("T_12", xml.Name);
            Assert.Equal("2", ((XmlElement)xml.SelectSingleNode("Property")).GetAttribute("layer"));
            XmlElement mat = (XmlElement)xml.SelectSingleNode("MatList/Material_0");
            Assert.Equal("RGBA(1.000, 0.000, 0.000, 1.000)", mat.GetAttribute("color"));
            Assert.False(mat.HasAttribute("Cutoff"));

            ThingObject copy = Thing("12");
            // A second thing from the same builder takes back the position, the 90 degree turn,
            // layer 2 and red on both LODs and in the property item.
            copy.LoadFromXml(xml);
            Assert.Equal(new Vector3(1.5f, 0, -2), copy.transform.localPosition);
            Assert.Equal(90f, copy.transform.localEulerAngles.y, 3);
            Assert.Equal(2, copy.layer);
            Assert.Equal(Color.red, Lod(copy, 0).GetColor("_Color"));
            Assert.Equal(Color.red, Lod(copy, 1).GetColor("_Color"));
            Assert.Equal(Color.red, (Color)copy.GetMaterial(0).GetPropertyItem("color").Value);
        }

        [Fact]
        public void SimpleThingKeepsOpenFlagsAndKeywordGroups()
        {
            Init();
            ThingObject raw = Thing("7", ThingObjectType.ThingRaw);
            raw.SetMateiralPropertyOpen(0, "color", true);
            raw.SetMateiralPropertyOpen(0, "BumpScale", true);

            // With the third argument true, a raw thing also writes _open_ flags and the emission
            // state; opening BumpScale shows up as _open_mask_r, so one flag can stand for a group
            // of properties.
            XmlElement xml = raw.SaveToXml(new XmlDocument(), false, true);
            Assert.Equal("T_7", xml.Name);
            XmlElement mat = (XmlElement)xml.SelectSingleNode("MatList/Material_0");
            Assert.Equal("1", mat.GetAttribute("_open_color"));
            Assert.False(mat.HasAttribute("_open_Cutoff"));
            Assert.Equal("1", mat.GetAttribute("_open_mask_r"));
            Assert.Equal("1", mat.GetAttribute("use_Emiss"));
            Assert.Equal("2", mat.GetAttribute("EmissionScale"));

            // 素材加载原件的设置：开关、关键字和默认值
            ThingObject thing = Thing("12");
            // LOD 0's emission is turned off and the saved scale is edited to 4, so the load is
            // seen to turn the keyword back on for both LODs and to take 4 as both value and open
            // default.
            Lod(thing, 0).SetFloat("_EMISSION", 0);
            mat.SetAttribute("EmissionScale", "4");
            thing.LoadFromXml(xml, true);
            HaloMaterial halo = thing.GetMaterial(0);
            Assert.True(halo.GetPropertyItem("color").IsOpen);
            Assert.False(halo.GetPropertyItem("Cutoff").IsOpen);
            Assert.True(Lod(thing, 0).IsKeywordEnabled("_EMISSION"));
            Assert.True(Lod(thing, 1).IsKeywordEnabled("_EMISSION"));
            Assert.Equal(4f, Lod(thing, 1).GetFloat("_EmissionScale"));
            Assert.Equal(4f, (float)halo.GetPropertyItem("EmissionScale").OpenDefaultValue);
            // Null because the thing has one material slot.
            Assert.Null(thing.GetMaterial(1));
        }

        [Fact]
        public void GroupSavesItsChildrenAndCountsTheirIds()
        {
            Init();
            ThingObject a = Thing("1");
            GameObject groupObj = new GameObject("group");
            ThingObject group = groupObj.AddComponent<ThingObject>();
            group.InitThing("组合", string.Empty, ThingObjectType.Group);
            ThingObject b = Thing("2");
            // Id 1 is added twice, so the group saves three T_ elements, while the id list keeps
            // each id once in first-seen order, giving {1, 2} against a count of 3.
            foreach (ThingObject child in new[] { a, b, Thing("1") })
            {
                child.transform.SetParent(groupObj.transform);
                child.ParentThing = group;
            }
            group.Name = "新组合";

            XmlElement xml = group.SaveToXml(new XmlDocument(), false);
            Assert.Equal("Group", xml.Name);
            Assert.Equal("新组合", xml.GetAttribute("name"));
            Assert.Equal(3, xml.SelectNodes("ThingList/T_1|ThingList/T_2").Count);
            List<string> ids = new List<string>();
            group.GetThingAllIds(ids);
            Assert.Equal(new[] { "1", "2" }, ids.ToArray());
            Assert.Equal(3, group.GetThingAllNum());

            // 复制组合：子物件重新建立父子关系和材质
            ThingObject clone = group.Clone();
            // The clone holds three new children, none of them the original things.
            Assert.Equal(3, clone.ChildThings.Count);
            Assert.NotSame(a, clone.ChildThings[0]);
        }
    }
}
