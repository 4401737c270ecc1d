/*
 * Exercises the layout of a decoration that is built in code. Run makes a Decoration with Top,
 * Middle and Bottom children, puts a MiddleProperty run under Middle and named renderer pieces
 * under the run, and returns the run with the decoration as an out value. Each test copies the
 * run's layoutStruct, sets pieces and sizes, and assigns the copy back; after any later change,
 * such as clearing isLimiteMax, it assigns the copy again. It then calls ComputePut on the
 * decoration and reads positions and scales along the run's axis. A second ComputePut at a new
 * Height lays the run out again, with fewer active clones when the Height drops.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Decor
{
    // DEC-1/DEC-2: a parametric decoration (Top/Middle/Bottom, MiddleProperty runs under Middle) laid out by ComputePut
    // from its Height and each run's layout settings.
    public class LayoutDecTests
    {
        // As a prefab holds it: Top, Middle/Run (MiddleProperty and its pieces), Bottom.
        private static MiddleProperty Run(float height, MiddleProperty.DirectionType direction, MiddleProperty.LayoutType type,
            out LayoutDecProperty dec, params string[] pieces)
        {
            dec = new GameObject("Decoration").AddComponent<LayoutDecProperty>();
            dec.Height = height;
            foreach (string part in new[] { "Top", "Middle", "Bottom" })
            {
                new GameObject(part).transform.SetParent(dec.transform);
            }
            MiddleProperty run = new GameObject("Run").AddComponent<MiddleProperty>();
            run.transform.SetParent(dec.transform.Find("Middle"));
            run.direction = direction;
            run.layoutType = type;
            foreach (string piece in pieces)
            {
                // A MeshRenderer on every piece lets Tiled attach a material and lets the
                // assertions read the fill's tiling back.
                new GameObject(piece, typeof(MeshRenderer)).transform.SetParent(run.transform);
            }
            return run;
        }

        private static GameObject Piece(MiddleProperty run, string name)
        {
            return run.transform.Find(name).gameObject;
        }

        /// <summary>
        /// The assertions read renderer.material, which returns the renderer's own instance, so
        /// they see the tiling the layout writes for a stretched fill. That tiling comes out as
        /// this y times the fill's length along the run.
        /// </summary>
        private static Material Tiled(GameObject piece, float x, float y)
        {
            Material mat = new Material(Shader.Find("Standard"));
            mat.EnableKeyword("Use_Detail");
            mat.SetVector("_Tiling", new Vector4(x, y, 0, 0));
            piece.GetComponent<MeshRenderer>().sharedMaterial = mat;
            return mat;
        }

        /// <summary>
        /// Counts direct children with their own active flag set and the name prefix, so a template
        /// and its "(Clone)" copies both match, in sibling order.
        /// </summary>
        private static List<Transform> Active(MiddleProperty run, string name)
        {
            List<Transform> list = new List<Transform>();
            foreach (Transform child in run.transform)
            {
                if (child.gameObject.activeSelf && child.name.StartsWith(name))
                {
                    list.Add(child);
                }
            }
            return list;
        }

        /// <summary>
        /// Picks the component on the run's axis, so each Theory case can share one set of expected
        /// numbers for XAxis and YAxis.
        /// </summary>
        private static float Along(Vector3 v, MiddleProperty.DirectionType direction)
        {
            return direction == MiddleProperty.DirectionType.XAxis ? v.x : v.y;
        }

        private static void AssertNear(float expected, float actual)
        {
            // Four decimal places absorb float error in sums such as 0.5 + 0.1.
            Assert.Equal(expected, actual, 4);
        }

        [Fact]
        public void FixedPiecesStackUpTheRunAndFillTakesTheRest()
        {
            TestHost.Init();
            LayoutDecProperty dec;
            MiddleProperty run = Run(2.5f, MiddleProperty.DirectionType.YAxis, MiddleProperty.LayoutType.Fixed, out dec, "Brick", "Fill", "Spare");
            MiddleProperty.LayoutStruct s = run.layoutStruct;
            s.top = 0.2f;
            s.FixedObj = Piece(run, "Brick");
            s.fixedSize = 0.5f;
            s.fixedSpace = 0.1f;
            s.fillObj = Piece(run, "Fill");
            run.layoutStruct = s;
            Tiled(s.fillObj, 2, 1);
            dec.transform.rotation = Quaternion.Euler(0, 90, 0);

            // Height 2.5 less top 0.2 leaves a run of 2.3. Bricks go at a pitch of size 0.5 plus
            // space 0.1, so at 0, 0.6 and 1.2. The fill starts after the last gap at 1.8 and takes
            // the remaining 0.5 up to 2.3, with tiling y of 1 × 0.5. The unused Spare piece is
            // hidden, Top moves to the full Height, and the decoration keeps its 90° turn.
            dec.ComputePut();
            Assert.Equal(new Vector3(0, 2.5f, 0), dec.transform.Find("Top").localPosition);
            List<Transform> bricks = Active(run, "Brick");
            Assert.Equal(3, bricks.Count);
            AssertNear(0f, bricks[0].localPosition.y);
            AssertNear(0.6f, bricks[1].localPosition.y);
            AssertNear(1.2f, bricks[2].localPosition.y);
            AssertNear(0.5f, s.fillObj.transform.localScale.y);
            AssertNear(1.8f, s.fillObj.transform.localPosition.y);
            AssertNear(0.5f, s.fillObj.GetComponent<MeshRenderer>().material.GetVector("_Tiling").y);
            Assert.False(Piece(run, "Spare").activeSelf);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), dec.transform.rotation) < 0.01f);

            // 再次布局：旧的克隆被清除
            dec.Height = 1.5f;
            // At Height 1.5 the run is 1.3, which fits two bricks at 0 and 0.6. The fill then runs
            // from 1.2 with a length and tiling of 0.1.
            dec.ComputePut();
            Assert.Equal(2, Active(run, "Brick").Count);
            AssertNear(0.1f, s.fillObj.transform.localScale.y);
            AssertNear(1.2f, s.fillObj.transform.localPosition.y);
            AssertNear(0.1f, s.fillObj.GetComponent<MeshRenderer>().material.GetVector("_Tiling").y);
        }

        [Theory]
        [InlineData(MiddleProperty.DirectionType.XAxis)]
        [InlineData(MiddleProperty.DirectionType.YAxis)]
        public void ChangeRunEndsInStretchedPieceWithinMinMaxElseInFill(MiddleProperty.DirectionType direction)
        {
            TestHost.Init();
            LayoutDecProperty dec;
            MiddleProperty run = Run(1.7f, direction, MiddleProperty.LayoutType.Change, out dec, "Bar", "Fill");
            MiddleProperty.LayoutStruct s = run.layoutStruct;
            s.ChangeObj = Piece(run, "Bar");
            s.changSize = 0.5f;
            s.min = 0.15f;
            s.isLimiteMax = true;
            s.max = 0.3f;
            s.fillObj = Piece(run, "Fill");
            run.layoutStruct = s;

            // 剩余 0.2 在 [min, max] 内：拉伸一段
            dec.ComputePut();
            // Height 1.7 takes three 0.5 bars at 0, 0.5 and 1.0. The 0.2 left lies within
            // 0.15–0.3, so a fourth bar starts at 1.5 with scale 0.2 / 0.5 = 0.4 and the fill is
            // hidden.
            List<Transform> bars = Active(run, "Bar");
            Assert.Equal(4, bars.Count);
            AssertNear(1.5f, Along(bars[3].localPosition, direction));
            AssertNear(0.4f, Along(bars[3].localScale, direction));
            Assert.False(s.fillObj.activeSelf);

            // 剩余 0.4 超过 max：用填充
            dec.Height = 1.9f;
            // Height 1.9 leaves 0.4, which is past max 0.3. Only three bars stay, and the fill
            // covers 1.5 to 1.9 with a scale of 0.4, its length in metres.
            dec.ComputePut();
            Assert.Equal(3, Active(run, "Bar").Count);
            Assert.True(s.fillObj.activeSelf);
            AssertNear(0.4f, Along(s.fillObj.transform.localScale, direction));
            AssertNear(1.5f, Along(s.fillObj.transform.localPosition, direction));

            // 不足一段但不小于 min：只有拉伸的一段
            dec.Height = 0.2f;
            // A 0.2 run is shorter than one bar but not below min 0.15, so a single bar at scale
            // 0.4 covers it.
            dec.ComputePut();
            bars = Active(run, "Bar");
            Assert.Single(bars);
            AssertNear(0.4f, Along(bars[0].localScale, direction));
            Assert.False(s.fillObj.activeSelf);

            s.isLimiteMax = false;
            run.layoutStruct = s;
            // With no max limit, the same 0.2 run gives the same single stretched bar.
            dec.ComputePut();
            bars = Active(run, "Bar");
            Assert.Single(bars);
            AssertNear(0.4f, Along(bars[0].localScale, direction));
        }

        [Fact]
        public void AcrossAlternatesFixedAndChangePieces()
        {
            TestHost.Init();
            LayoutDecProperty dec;
            MiddleProperty run = Run(2.0f, MiddleProperty.DirectionType.YAxis, MiddleProperty.LayoutType.Across, out dec, "Knot", "Bar", "Fill");
            MiddleProperty.LayoutStruct s = run.layoutStruct;
            s.FixedObj = Piece(run, "Knot");
            s.isFixedFirst = true;
            s.fixedSize = 0.2f;
            s.ChangeObj = Piece(run, "Bar");
            s.changSize = 0.5f;
            s.changSpace = 0.1f;
            s.min = 0.2f;
            s.fillObj = Piece(run, "Fill");
            run.layoutStruct = s;

            // With the knot first, each group takes knot 0.2 + bar 0.5 + changSpace 0.1 = 0.8.
            // That gives knots at 0 and 0.8 and bars at 0.2 and 1.0. The second bar ends at 1.5,
            // and after its 0.1 gap the fill covers 1.6 to 2.0.
            dec.ComputePut();
            List<Transform> knots = Active(run, "Knot");
            List<Transform> bars = Active(run, "Bar");
            Assert.Equal(2, knots.Count);
            Assert.Equal(2, bars.Count);
            AssertNear(0f, knots[0].localPosition.y);
            AssertNear(0.2f, bars[0].localPosition.y);
            AssertNear(0.8f, knots[1].localPosition.y);
            AssertNear(1.0f, bars[1].localPosition.y);
            AssertNear(0.4f, s.fillObj.transform.localScale.y);
            AssertNear(1.6f, s.fillObj.transform.localPosition.y);

            // 放不下一组：固定件在前，可变件拉伸补满
            dec.Height = 0.6f;
            // At Height 0.6 the knot takes 0 to 0.2, and the bar stretches over the remaining 0.4,
            // a scale of 0.4 / 0.5 = 0.8.
            dec.ComputePut();
            Assert.Single(Active(run, "Knot"));
            bars = Active(run, "Bar");
            Assert.Single(bars);
            AssertNear(0.2f, bars[0].localPosition.y);
            AssertNear(0.8f, bars[0].localScale.y);
            Assert.False(s.fillObj.activeSelf);
        }

        [Theory]
        [InlineData(MiddleProperty.DirectionType.XAxis)]
        [InlineData(MiddleProperty.DirectionType.YAxis)]
        public void OnlyChangeStretchesOnePieceWithinMinMaxAndFillRunsWhole(MiddleProperty.DirectionType direction)
        {
            TestHost.Init();
            LayoutDecProperty dec;
            MiddleProperty run = Run(3f, direction, MiddleProperty.LayoutType.OnlyChange, out dec, "Bar", "Fill");
            MiddleProperty.LayoutStruct s = run.layoutStruct;
            s.ChangeObj = Piece(run, "Bar");
            s.changSize = 0.5f;
            s.min = 0.5f;
            s.isLimiteMax = true;
            s.max = 2f;
            s.fillObj = Piece(run, "Fill");
            run.layoutStruct = s;

            // The single bar stretches only to max 2, a scale of 2 / 0.5 = 4, starting at the
            // run's origin. The fill covers the last metre, from 2 to 3.
            dec.ComputePut();
            AssertNear(4f, Along(s.ChangeObj.transform.localScale, direction));
            Assert.Equal(Vector3.zero, s.ChangeObj.transform.localPosition);
            AssertNear(1f, Along(s.fillObj.transform.localScale, direction));
            AssertNear(2f, Along(s.fillObj.transform.localPosition, direction));

            dec.Height = 0.3f;
            // A 0.3 run is below min 0.5, so with the max limit on, the bar is hidden and the fill
            // takes the whole 0.3.
            dec.ComputePut();
            Assert.False(s.ChangeObj.activeSelf);
            Assert.True(s.fillObj.activeSelf);
            AssertNear(0.3f, Along(s.fillObj.transform.localScale, direction));

            s.isLimiteMax = false;
            run.layoutStruct = s;
            dec.ComputePut();
            Assert.True(s.ChangeObj.activeSelf);
            AssertNear(1f, Along(s.ChangeObj.transform.localScale, direction));
            Assert.False(s.fillObj.activeSelf);

            run.layoutType = MiddleProperty.LayoutType.Fill;
            // Fill mode hides the change piece and stretches the fill from 0 over the whole run.
            dec.ComputePut();
            Assert.False(s.ChangeObj.activeSelf);
            AssertNear(0.3f, Along(s.fillObj.transform.localScale, direction));
            AssertNear(0f, Along(s.fillObj.transform.localPosition, direction));
        }

        [Fact]
        public void TwoEdgeFillCentresFixedPiecesBetweenTwoFills()
        {
            TestHost.Init();
            LayoutDecProperty dec;
            MiddleProperty run = Run(1.7f, MiddleProperty.DirectionType.YAxis, MiddleProperty.LayoutType.TwoEdgeFill, out dec, "Brick", "Fill");
            MiddleProperty.LayoutStruct s = run.layoutStruct;
            s.FixedObj = Piece(run, "Brick");
            s.fixedSize = 0.5f;
            s.fillObj = Piece(run, "Fill");
            run.layoutStruct = s;
            Tiled(s.fillObj, 1, 2);

            // Three 0.5 bricks take 1.5 of the 1.7 run. The 0.2 left is split into two fills of
            // 0.1, one at each end, so the bricks start at 0.1 and the second fill at 1.6. Each
            // fill's tiling y is 2 × 0.1 = 0.2.
            dec.ComputePut();
            List<Transform> bricks = Active(run, "Brick");
            List<Transform> fills = Active(run, "Fill");
            Assert.Equal(3, bricks.Count);
            AssertNear(0.1f, bricks[0].localPosition.y);
            AssertNear(1.1f, bricks[2].localPosition.y);
            Assert.Equal(2, fills.Count);
            foreach (Transform fill in fills)
            {
                AssertNear(0.1f, fill.localScale.y);
                AssertNear(0.2f, fill.GetComponent<MeshRenderer>().material.GetVector("_Tiling").y);
            }
            AssertNear(0f, fills[0].localPosition.y);
            AssertNear(1.6f, fills[1].localPosition.y);
        }

        [Fact]
        public void MissingPartsAreReportedAndLeftAlone()
        {
            TestHost.Init();
            List<string> logs = new List<string>();
            Application.LogCallback onLog = (text, stack, type) => logs.Add(type + ":" + text);
            Application.logMessageReceived += onLog;
            try
            {
                LayoutDecProperty dec;
                MiddleProperty run = Run(2f, MiddleProperty.DirectionType.YAxis, MiddleProperty.LayoutType.Fixed, out dec, "Brick");
                MiddleProperty.LayoutStruct s = run.layoutStruct;
                s.FixedObj = Piece(run, "Brick");
                s.fixedSize = 0.5f;
                run.layoutStruct = s;
                // Top is moved to a recognisable y and Bottom is removed with DestroyImmediate,
                // which takes it away at once; Destroy would leave it findable until the frame
                // ends.
                dec.transform.Find("Top").localPosition = new Vector3(0, 9, 0);
                Object.DestroyImmediate(dec.transform.Find("Bottom").gameObject);

                // A missing part is expected to log an error naming the run and to skip the
                // layout, so the Brick template stays alone and Top keeps its y of 9.
                dec.ComputePut();
                Assert.Single(Active(run, "Brick"));
                Assert.Equal(new Vector3(0, 9, 0), dec.transform.Find("Top").localPosition);
                Assert.Contains(logs, l => l.StartsWith("Error:") && l.Contains("Run"));

                Object.DestroyImmediate(dec.transform.Find("Middle").gameObject);
                // Without Middle there is no run to lay out, and a warning is expected instead.
                dec.ComputePut();
                Assert.Contains(logs, l => l.StartsWith("Warning:"));
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }
    }
}
