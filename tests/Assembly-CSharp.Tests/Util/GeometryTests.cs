/*
 * Tests MathUtility on an L-shaped polygon and on pairs of segments. The checks cover area, point
 * containment, an empty polygon, crossing diagonals, a crossing point that lies past a segment's
 * end, and parallel segments.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Util
{
    // UTIL-3: point in polygon, polygon area and segment intersection of MathUtility.
    public class GeometryTests
    {
        /// <summary>
        /// The shape is a 4 by 4 square missing its 2 by 2 top-right corner, so its area is 16 - 4
        /// = 12.
        /// </summary>
        private static readonly List<Vector2> LShape = new List<Vector2>
        {
            new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 2), new Vector2(2, 2), new Vector2(2, 4), new Vector2(0, 4)
        };

        [Fact]
        public void PolygonAreaAndPointInside()
        {
            Assert.Equal(12f, MathUtility.CalculateArea(LShape), 3);
            // (1, 3) lies in the left arm, while (3, 3) lies in the missing corner.
            Assert.True(MathUtility.IsInPolygon(new Vector2(1, 3), LShape));
            Assert.False(MathUtility.IsInPolygon(new Vector2(3, 3), LShape));
            // A polygon with no vertices contains no point.
            Assert.False(MathUtility.IsInPolygon(new Vector2(1, 1), new List<Vector2>()));
        }

        [Fact]
        public void SegmentsCrossOnlyWithinBothEnds()
        {
            Vector2 p;
            // The two diagonals of the 4 by 4 square cross at (2, 2).
            Assert.True(MathUtility.IntersectLineSegment(new Vector2(0, 0), new Vector2(4, 4), new Vector2(0, 4), new Vector2(4, 0), out p));
            Assert.Equal(new Vector2(2, 2), p);
            // The lines would meet at (2, 2), which is past the end (1, 1) of the first segment.
            Assert.False(MathUtility.IntersectLineSegment(new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 4), new Vector2(4, 0), out p));
            // Both segments are horizontal, one at y 0 and one at y 1, so they never meet.
            Assert.False(MathUtility.IntersectLineSegment(new Vector2(0, 0), new Vector2(4, 0), new Vector2(0, 1), new Vector2(4, 1), out p));
        }
    }
}
