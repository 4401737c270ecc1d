using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Decor
{
    // DEC-3: a ceiling tiled from its templates (main board, smaller boards for the edges, fill, optional style strips)
    // for a given length and width, with a border of fill around it.
    public class MultiSkyTests
    {
        // As a prefab holds it: the templates are children of the ceiling; the fill's texture tiles with its size.
        private static MultiSkyProperty Ceiling(float length, float width, MultiSkyProperty.CeilingSortTyle sort, bool style)
        {
            MultiSkyProperty sky = new GameObject("Ceiling").AddComponent<MultiSkyProperty>();
            sky.Length = length;
            sky.Width = width;
            sky.SortTyle = sort;
            sky.MainCeilingObj = Template(sky, "Main");
            sky.MainLength = 2f;
            sky.MainWidth = 1f;
            SecondaryCeil small = new SecondaryCeil();
            small.CeilingObj = Template(sky, "Small");
            small.CeilLength = 0.5f;
            small.CeilWidth = 0.5f;
            sky.CeilList.Add(small);
            sky.FillObj = Template(sky, "Fill");
            Material mat = new Material(Shader.Find("Standard"));
            mat.EnableKeyword("Use_Detail");
            mat.SetVector("_Tiling", new Vector4(1, 1, 0, 0));
            sky.FillObj.GetComponent<MeshRenderer>().sharedMaterial = mat;
            if (style)
            {
                sky.StyleFillObj = Template(sky, "Style");
                sky.StyleEndFillObj = Template(sky, "StyleEnd");
                sky.StyleFillWidth = 0.254f;
            }
            return sky;
        }

        private static GameObject Template(MultiSkyProperty sky, string name)
        {
            GameObject go = new GameObject(name, typeof(MeshRenderer));
            go.transform.SetParent(sky.transform);
            return go;
        }

        private static List<Transform> Clones(Transform root, string name)
        {
            List<Transform> list = new List<Transform>();
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == name + "(Clone)")
                {
                    list.Add(t);
                }
            }
            return list;
        }

        private static List<Transform> Direct(Transform root, string name)
        {
            List<Transform> list = new List<Transform>();
            foreach (Transform t in root)
            {
                if (t.name == name + "(Clone)")
                {
                    list.Add(t);
                }
            }
            return list;
        }

        [Fact]
        public void SquareTilingLaysMainBoardsSmallBoardsAtTheEdgesAndABorder()
        {
            TestHost.Init();
            MultiSkyProperty sky = Ceiling(5f, 3f, MultiSkyProperty.CeilingSortTyle.SquareTiling, false);

            sky.CreateSkyTemplate(0.2f);
            List<Transform> mains = Direct(sky.transform, "Main");
            Assert.Equal(6, mains.Count);
            Assert.Equal(new Vector3(1.5f, 0, -0.5f), mains[0].localPosition);
            Assert.Equal(new Vector3(3.5f, 0, -2.5f), mains[5].localPosition);
            // 左右各 0.5 宽的边：6 块小板
            Transform left = Direct(sky.transform, "Left")[0];
            Assert.Equal(6, Clones(left, "Small").Count);
            Assert.Equal(12, Clones(sky.transform, "Small").Count);
            List<Transform> border = Direct(sky.transform, "Fill");
            Assert.Equal(4, border.Count);
            Assert.Equal(new Vector3(-0.1f, 0, -1.5f), border[0].localPosition);
            Assert.Equal(new Vector3(0.204f, 1, 3.4f), border[0].localScale);
            Assert.Equal(new Vector3(2.5f, 0, -3.1f), border[3].localPosition);
            Vector4 tiling = border[0].GetComponent<MeshRenderer>().material.GetVector("_Tiling");
            Assert.Equal(0.204f, tiling.x, 4);
            Assert.Equal(3.4f, tiling.y, 4);
            Assert.False(sky.MainCeilingObj.activeSelf);
            Assert.False(sky.FillObj.activeSelf);

            sky.CreateSkyTemplate(0.2f);
            Assert.Equal(6, Direct(sky.transform, "Main").Count);
            Assert.Equal(4, Direct(sky.transform, "Fill").Count);
        }

        [Fact]
        public void StyleStripsJoinTheBoardsAndEveryFillTilesWithItsSize()
        {
            TestHost.Init();
            MultiSkyProperty sky = Ceiling(5f, 3f, MultiSkyProperty.CeilingSortTyle.SquareTiling, true);

            sky.CreateSkyTemplate(0.2f);
            // 2 x 2 块主板，间隔 0.25 的装饰条
            List<Transform> mains = Direct(sky.transform, "Main");
            Assert.Equal(4, mains.Count);
            Assert.Equal(1.375f, mains[0].localPosition.x, 4);
            Assert.Equal(3.625f, mains[1].localPosition.x, 4);
            Assert.Equal(-0.875f, mains[0].localPosition.z, 4);
            List<Transform> strips = Direct(sky.transform, "StyleFillNode");
            Assert.Equal(4, strips.Count);
            Transform strip = strips[0];
            Assert.Equal(new Vector3(1.375f, 0, -1.5f), strip.localPosition);
            Assert.Equal(1.5f, strip.Find("Style(Clone)").localScale.x, 4);
            Assert.Single(Direct(sky.transform, "StyleEnd"));
            Assert.False(sky.StyleFillObj.activeSelf);

            List<Transform> fills = Clones(sky.transform, "Fill");
            Assert.NotEmpty(fills);
            foreach (Transform fill in fills)
            {
                Vector4 tiling = fill.GetComponent<MeshRenderer>().material.GetVector("_Tiling");
                Assert.Equal(fill.localScale.x, tiling.x, 4);
                Assert.Equal(fill.localScale.z, tiling.y, 4);
            }
        }

        [Fact]
        public void TwoTilingRunsOneRowAndOnlyCentresOneBoard()
        {
            TestHost.Init();
            MultiSkyProperty sky = Ceiling(5f, 1.6f, MultiSkyProperty.CeilingSortTyle.TwoTiling, false);
            sky.CreateSkyTemplate(0f);
            List<Transform> mains = Direct(sky.transform, "Main");
            Assert.Equal(2, mains.Count);
            Assert.Equal(new Vector3(1.5f, 0, -0.8f), mains[0].localPosition);
            Assert.Equal(new Vector3(3.5f, 0, -0.8f), mains[1].localPosition);

            sky.SortTyle = MultiSkyProperty.CeilingSortTyle.Only;
            sky.Length = 2.4f;
            sky.Width = 1.4f;
            sky.CreateSkyTemplate(0f);
            mains = Direct(sky.transform, "Main");
            Assert.Single(mains);
            Assert.Equal(new Vector3(1.2f, 0, -0.7f), mains[0].localPosition);

            // 比主板还小：只有边
            sky.Length = 1.5f;
            sky.CreateSkyTemplate(0f);
            Assert.Empty(Direct(sky.transform, "Main"));
            Assert.NotEmpty(Clones(sky.transform, "Small"));
        }

        [Fact]
        public void CeilingWithoutEdgeBoardIsReportedAndLeftAlone()
        {
            TestHost.Init();
            List<LogType> logs = new List<LogType>();
            Application.LogCallback onLog = (text, stack, type) => logs.Add(type);
            Application.logMessageReceived += onLog;
            try
            {
                MultiSkyProperty sky = Ceiling(5f, 3f, MultiSkyProperty.CeilingSortTyle.SquareTiling, false);
                sky.CeilList.Clear();
                sky.CreateSkyTemplate(0.2f);
                Assert.Equal(3, sky.transform.childCount);
                Assert.True(sky.MainCeilingObj.activeSelf);
                Assert.Contains(LogType.Warning, logs);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }
    }
}
