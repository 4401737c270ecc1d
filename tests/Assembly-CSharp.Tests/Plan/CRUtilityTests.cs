/*
 * The test checks CRUtility's segment test: 1 for crossing segments, with the crossing point then
 * read from GetLastIntersection, 2 for collinear segments meeting at an end, and 0 when they miss.
 * It also checks LineAngle and CRPoint.CanDelete on points joined by new CRLine objects.
 */
using FenvoVan;
using UnityEngine;
using Xunit;

namespace Tests.Plan
{
	// GetLastIntersection is static state that the plan model also writes
	[Collection("CloseRegionManager")]
	public class CRUtilityTests
	{
		[Fact]
		public void SegmentsCrossTouchOrRunParallelAndOnlyStraightJointsCanGo()
		{
			Assert.Equal(1, CRUtility.LineIntersection(new Vector2(0, 0), new Vector2(1000, 1000), new Vector2(0, 1000), new Vector2(1000, 0)));
			// The diagonals of the 1000 square cross at its centre, (500, 500).
			Assert.Equal(new Vector2(500, 500), CRUtility.GetLastIntersection());
			Assert.Equal(1, CRUtility.LineIntersection(new Vector2(0, 0), new Vector2(4000, 0), new Vector2(2000, -1000), new Vector2(2000, 1000)));
			Assert.Equal(new Vector2(2000, 0), CRUtility.GetLastIntersection());
			// The second segment starts where the first ends, on the same line.
			Assert.Equal(2, CRUtility.LineIntersection(new Vector2(0, 0), new Vector2(4000, 0), new Vector2(4000, 0), new Vector2(6000, 0)));
			// The vertical at x 5000 passes 1000 beyond the first segment's end.
			Assert.Equal(0, CRUtility.LineIntersection(new Vector2(0, 0), new Vector2(4000, 0), new Vector2(5000, -1000), new Vector2(5000, 1000)));

			// clockwise angle at the first point, from the second point to the third
			Assert.Equal(270f, CRUtility.LineAngle(new Vector2(0, 0), new Vector2(1000, 0), new Vector2(0, 1000), true), 3);

			CRPoint straight = new CRPoint(2000, 0);
			new CRLine(new CRPoint(0, 0), straight);
			new CRLine(straight, new CRPoint(5000, 0));
			// Creating the CRLine objects joins them to the points, so a point between two
			// collinear lines can be deleted, and the corner at 261 cannot.
			Assert.True(straight.CanDelete());
			CRPoint corner = new CRPoint(1000, 1000);
			new CRLine(new CRPoint(0, 0), corner);
			new CRLine(corner, new CRPoint(2000, 3000));
			Assert.False(corner.CanDelete());
		}
	}
}
