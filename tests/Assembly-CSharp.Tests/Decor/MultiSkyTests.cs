/*
 * Lays ceiling prefabs out for a given length and width and checks the boards they place. Ceiling
 * loads the main scene, instantiates the ceiling prefab and sets its size and sort type.
 * CreateSkyTemplate, given a border width, clones the templates as children of the ceiling and
 * hides the templates. Direct counts clones among the ceiling's own children, while Clones
 * searches all descendants, inactive ones included; both match the "(Clone)" suffix that
 * Object.Instantiate adds.
 */
using System.Collections.Generic;
using Tests.Online;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Decor
{
    // DEC-3: a ceiling tiled from its templates (main board, smaller boards for the edges, fill)
    // for a given length and width, with a border of fill around it.
    public class MultiSkyTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Begin runs before every test, since xUnit builds the class anew for each one.
        /// </summary>
        public MultiSkyTests(ServerFixture server)
        {
            server.Begin();
        }

        // The ceiling that Hall3D lays (HouseStyle/norm/SkyBoard/Sky, as the editor's set-up holds it): a 1 m main board,
        // a 0.5 m edge board and the fill, children of the ceiling.
        private static MultiSkyProperty Ceiling(float length, float width, MultiSkyProperty.CeilingSortTyle sort)
        {
            Player.RegisterScenes();
            SceneManager.LoadScene("main");
            // One frame lets the scene load finish before the prefab is instantiated.
            EngineHost.RunFrames(1);
            MultiSkyProperty sky = Object.Instantiate(Resources.Load<GameObject>("HouseStyle/norm/SkyBoard/Sky")).GetComponent<MultiSkyProperty>();
            sky.Length = length;
            sky.Width = width;
            sky.SortTyle = sort;
            return sky;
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
        public void SquareTilingLaysMainBoardsAndABorder()
        {
            MultiSkyProperty sky = Ceiling(5f, 3f, MultiSkyProperty.CeilingSortTyle.SquareTiling);

            // A 5 × 3 ceiling takes fifteen 1 m boards centred at half-metre steps along +x and
            // −z, from (0.5, −0.5) to (4.5, −2.5). The 0.2 border adds four fill strips. The first
            // is centred 0.1 outside the edge at x −0.1 and midway along the width at z −1.5, and
            // its z scale of 3.4 covers 3 + 2 × 0.2. The last sits 0.1 past the far edge at z
            // −3.1.
            sky.CreateSkyTemplate(0.2f);
            List<Transform> mains = Direct(sky.transform, "Main");
            Assert.Equal(15, mains.Count);
            Assert.Equal(new Vector3(0.5f, 0, -0.5f), mains[0].localPosition);
            Assert.Equal(new Vector3(4.5f, 0, -2.5f), mains[14].localPosition);
            List<Transform> border = Direct(sky.transform, "Fill");
            Assert.Equal(4, border.Count);
            Assert.Equal(new Vector3(-0.1f, 0, -1.5f), border[0].localPosition);
            Assert.Equal(new Vector3(0.204f, 1, 3.4f), border[0].localScale);
            Assert.Equal(new Vector3(2.5f, 0, -3.1f), border[3].localPosition);
            Assert.False(sky.MainCeilingObj.activeSelf);
            Assert.False(sky.FillObj.activeSelf);

            // A second call replaces the old clones rather than adding to them, so the counts stay
            // at 15 and 4.
            sky.CreateSkyTemplate(0.2f);
            Assert.Equal(15, Direct(sky.transform, "Main").Count);
            Assert.Equal(4, Direct(sky.transform, "Fill").Count);
        }

        [Fact]
        public void TwoTilingRunsOneRowAndOnlyCentresOneBoardWithEdgeBoards()
        {
            MultiSkyProperty sky = Ceiling(5f, 1.6f, MultiSkyProperty.CeilingSortTyle.TwoTiling);
            // A 1.6 m width holds a single row of five boards along x, each centred at z −0.8.
            sky.CreateSkyTemplate(0f);
            List<Transform> mains = Direct(sky.transform, "Main");
            Assert.Equal(5, mains.Count);
            Assert.Equal(new Vector3(0.5f, 0, -0.8f), mains[0].localPosition);
            Assert.Equal(new Vector3(4.5f, 0, -0.8f), mains[4].localPosition);

            // 一块主板居中，左右各两块副板
            sky.SortTyle = MultiSkyProperty.CeilingSortTyle.Only;
            sky.Length = 2.4f;
            sky.Width = 1.4f;
            // A 2.4 × 1.4 ceiling fits one main board, centred at (1.2, −0.7). The edge boards are
            // counted with Clones because they need not be direct children.
            sky.CreateSkyTemplate(0f);
            mains = Direct(sky.transform, "Main");
            Assert.Single(mains);
            Assert.Equal(new Vector3(1.2f, 0, -0.7f), mains[0].localPosition);
            Assert.Equal(4, Clones(sky.transform, "Edge").Count);

            // 比主板还小：只有边
            sky.Length = 0.8f;
            // At 0.8 m long, not even one 1 m main board fits, so only fill is laid.
            sky.CreateSkyTemplate(0f);
            Assert.Empty(Direct(sky.transform, "Main"));
            Assert.NotEmpty(Clones(sky.transform, "Fill"));
        }

        [Fact]
        public void CeilingWithoutEdgeBoardIsReportedAndLeftAlone()
        {
            List<LogType> logs = new List<LogType>();
            Application.LogCallback onLog = (text, stack, type) => logs.Add(type);
            Application.logMessageReceived += onLog;
            try
            {
                MultiSkyProperty sky = Ceiling(5f, 3f, MultiSkyProperty.CeilingSortTyle.SquareTiling);
                sky.CeilList.Clear();
                // With CeilList emptied, a warning is expected and no clones are made. The ceiling
                // keeps its three template children, and the main template stays active.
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
