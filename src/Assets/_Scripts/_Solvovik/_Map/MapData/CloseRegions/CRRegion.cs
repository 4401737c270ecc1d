/*
 * Keeps a closed polygon as an ordered list of CRPoint vertices, where the last vertex joins back
 * to the first, along with hall settings for that area. The polygon can be edited by inserting
 * points, splitting it or merging it with another region. HasPoint and HasLine find vertex and
 * edge positions, and most edits use them to decide where to cut or insert. Area and bounding box
 * are cached and change only when CalculateArea runs, which also clears the edited flag.
 * CRUndoRegion and CRUndoSlice are plain field holders.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace FenvoVan
{
	public class CRRegion
	{
		private List<CRPoint> m_Points = new List<CRPoint>();

		private string m_name;
		/// <summary>
		/// Holds the value from the last CalculateArea call; point edits do not update it.
		/// </summary>
		private float m_area;
		private Vector2 m_boxMin;
		private Vector2 m_boxMax;

		/// <summary>
		/// Starts true, is set again by InsertPoint, and is cleared only by CalculateArea.
		/// </summary>
		private bool m_edited;

		// Hall
		private int m_HallClass;
		private float m_HallHeight;
		private string m_DecoStyleTop;
		private string m_FloorStyle;

		public CRRegion( string Name = "" )
		{
			m_name = Name;
			m_area = 0;

			m_HallHeight = 5000f;

			m_edited = true;
		}

		public List<CRPoint> withPoints
		{
			get { return m_Points; }
		}
		public string name
		{
			get { return m_name; }
		}
		public float area
		{
			get { return m_area; }
		}
		public Vector2 boxMin
		{
			get { return m_boxMin; }
		}
		public Vector2 boxMax
		{
			get { return m_boxMax; }
		}
		public bool edited
		{
			get { return m_edited; }
			set { m_edited = value; }
		}

		public int hallClass
		{
			get { return m_HallClass; }
			set { m_HallClass = value; }
		}
		public float hallHeight
		{
			get { return m_HallHeight; }
			set
			{
				// Clamps to [3000, 10000], so 12000 is stored as 10000 and 1000 as 3000; the
				// constructor's 5000 skips this setter.
				m_HallHeight =
					Mathf.Max( 3000f,
						Mathf.Min( value, 10000f ) );
			}
		}
		public string decoStyleTop
		{
			get { return m_DecoStyleTop; }
			set { m_DecoStyleTop = value; }
		}
		public string floorStyle
		{
			get { return m_FloorStyle; }
			set { m_FloorStyle = value; }
		}

		public void Clear()
		{
			m_Points.Clear();
		}
		public void AddPoint( CRPoint P )
		{
			withPoints.Add( P );
		}
		/// <summary>
		/// Replaces this region's points with R1's entries in the same order; area and box are left
		/// as they were.
		/// </summary>
		public void ClonePoints( CRRegion R1 )
		{
			m_Points.Clear();
			foreach( CRPoint P in R1.withPoints )
			{
				m_Points.Add( P );
			}
		}
		/// <summary>
		/// Uses == to compare points and returns the first matching index, or -1.
		/// </summary>
		public int HasPoint( CRPoint P )
		{
			int retval = -1;
			for( int i = 0; i < m_Points.Count; ++i )
			{
				if( m_Points[i] == P )
				{
					retval = i;
					break;
				}
			}
			return retval;
		}
		/// <summary>
		/// Returns the index where edge p1-p2 starts, so the edge runs from that index to the next,
		/// wrapping to 0. For [A,B,C,D], HasLine(D,A) first meets A at 0, sees B next, then finds D
		/// last and returns 3; the argument order does not matter.
		/// </summary>
		public int HasLine( CRPoint p1, CRPoint p2 )
		{
			int retval = -1;

			int fromIndex = -1;
			for( int i = 0; i < m_Points.Count; ++i )
			{
				if( m_Points[i] == p1 || m_Points[i] == p2 )
				{
					fromIndex = i;
					break;
				}
			}
			// A first match on the last index fails here, because the closing edge would already
			// have been found through index 0.
			if( fromIndex >= 0 && fromIndex < m_Points.Count - 1 )
			{
				if( m_Points[fromIndex + 1] == p1 || m_Points[fromIndex + 1] == p2 )
				{
					retval = fromIndex;
				}
				else if( fromIndex == 0 )
				{
					if( m_Points[m_Points.Count - 1] == p1 || m_Points[m_Points.Count - 1] == p2 )
					{
						retval = m_Points.Count - 1;
					}
				}
			}

			return retval;
		}

		public bool RemovePoint( CRPoint P )
		{
			return m_Points.Remove( P );
		}
		// Replace p1 with p2
		public bool ReplacePoint( CRPoint p1, CRPoint p2 )
		{
			// If p2 is already in the list, p1 is only removed; otherwise p2 takes p1's slot.
			int from = HasPoint( p1 );
			if( from >= 0 )
			{
				if( HasPoint( p2 ) < 0 )
				{
					m_Points.Insert( from, p2 );
				}
				m_Points.Remove( p1 );
				return true;
			}
			return false;
		}
		public bool InsertPoint( CRPoint p1, CRPoint p2, CRPoint p3 )
		{
			// Refuses a point that LikeEqual says matches an endpoint, so no zero-length edge is
			// made.
			if( p1.LikeEqual( p3 ) || p2.LikeEqual( p3 ) )
			{
				return false;
			}
			int from = HasLine( p1, p2 );
			if( from >= 0 )
			{
				// For the closing edge from is Count-1, so p3 is appended and sits between the
				// last and first points.
				m_Points.Insert( from + 1, p3 );
			}
			m_edited = true;
			return from >= 0;
		}
		/// <summary>
		/// Grows chains from both ends of edge LP1-LP2 into the gap, keeping polygon order; points
		/// from pointList that never link by GetLine to a chain end are left out.
		/// </summary>
		public bool AddPointsWithLine( CRPoint LP1, CRPoint LP2, List<CRPoint> pointList )
		{
			// find from
			int from = HasLine( LP1, LP2 );
			// not found
			if( from < 0 )
			{
				return false;
			}
			CRPoint refA = m_Points[from];
			CRPoint refB = ( from < withPoints.Count - 1 ) ? m_Points[from + 1] : m_Points[0];

			List<CRPoint> tempList = new List<CRPoint>();
			tempList.AddRange( pointList );

			// Each pass takes the first listed point linked to refA (inserted after it) or to refB
			// (inserted before it), moves that end and rescans, stopping after a pass that adds
			// nothing.
			while( true )
			{
				bool getAnyOne = false;
				for( int i = 0; i < tempList.Count; i++ )
				{
					int index = HasPoint( refA );
					if( index >= 0 && tempList[i].GetLine( refA ) != null )
					{
						withPoints.Insert( index + 1, tempList[i] );
						refA = tempList[i];
						getAnyOne = true;
					}
					else
					{
						index = HasPoint( refB );
						if( index >= 0 && tempList[i].GetLine( refB ) != null )
						{
							withPoints.Insert( index, tempList[i] );
							refB = tempList[i];
							getAnyOne = true;
						}
					}
					if( getAnyOne )
					{
						tempList.RemoveAt( i );
						break;
					}
				}
				if( !getAnyOne )
				{
					break;
				}
			}
			return true;
		}
		/// <summary>
		/// Cuts the polygon along a path through the listed points that belong to it. Those points
		/// are first put into polygon order by a bubble sort of their indices.
		/// </summary>
		public List<CRRegion> SplitRegion( List<CRPoint> pointList )
		{
			List<CRRegion> outRegions = new List<CRRegion>();

			int[] pointsIndex = new int[pointList.Count];
			int i = 0;
			List<CRPoint> pl = new List<CRPoint>();
			for( int n = 0; n < pointList.Count; n++ )
			{
				int index = HasPoint( pointList[n] );
				if( index >= 0 )
				{
					pointsIndex[i++] = index;
					pl.Add( pointList[n] );
				}
			}
			int[] plIndex = new int[pl.Count];
			for( int n = 0; n < pl.Count; n++ )
			{
				plIndex[n] = n;
			}
			// Sort pointsIndex
			for( int i1 = 0; i1 < i; ++i1 )
			{
				for( int j = 0; j < i - 1 - i1; ++j )
				{
					if( pointsIndex[j] > pointsIndex[j + 1] )
					{
						int n = pointsIndex[j + 1];
						pointsIndex[j + 1] = pointsIndex[j];
						pointsIndex[j] = n;
						int k2 = plIndex[j + 1];
						plIndex[j + 1] = plIndex[j];
						plIndex[j] = k2;
					}
				}
			}
			// points sorted
			List<CRPoint> pointList2 = new List<CRPoint>();
			for( int k = 0; k < plIndex.Length; ++k )
			{
				int value = plIndex[k];
				pointList2.Add( pl[value] );
			}

			// if there are 2 or more points
			if( i > 1 )
			{
				CRRegion cloned = new CRRegion();
				foreach( CRPoint P in m_Points )
				{
					cloned.AddPoint( P );
				}

				// Walks the index pairs from highest to lowest, so removing points above index1
				// leaves the lower indices valid in both lists.
				for( int j = i - 1; j > 0; --j )
				{
					// region
					int index1 = pointsIndex[j - 1];
					int index2 = pointsIndex[j];

					// get p1 & p2 line
					CRPoint p1 = m_Points[index1];
					CRPoint p2 = m_Points[index2];

					// not a line, divide
					if( HasLine( p1, p2 ) < 0 )
					{
						// new region
						CRRegion outRegion = new CRRegion();
						for( int k = index1; k <= index2; ++k )
						{
							outRegion.AddPoint( m_Points[k] );
						}
						outRegions.Add( outRegion );
						// Example: [A,B,C,D,E,F] cut at B and E gives [B,C,D,E] and leaves
						// [A,B,E,F] in cloned; if C is outside that remainder, this region becomes
						// [A,B,E,F] too.
						cloned.withPoints.RemoveRange( index1 + 1, index2 - index1 - 1 );

						if( !cloned.IsInRegion( m_Points[index1 + 1].point ) )
						{
							m_Points.RemoveRange( index1 + 1, index2 - index1 - 1 );
						}
					}
				}
			}
			return outRegions;
		}
		/// <summary>
		/// Joins R2 into this region across removedLine. R2 must hold that edge in the opposite
		/// direction, ending at this edge's start point. Example: [A,B,C,D] merged with [B,A,E,F]
		/// over A-B becomes [A,E,F,B,C,D].
		/// </summary>
		public bool MergeRegion( CRRegion R2, CRLine removedLine )
		{
			CRPoint p1 = removedLine.p1;
			CRPoint p2 = removedLine.p2;

			// find from
			int from = HasLine( p1, p2 );
			int from2 = -1;
			List<CRPoint> pList = R2.withPoints;
			if( from >= 0 )
			{
				CRPoint refP = m_Points[from];
				for( int i = 0; i < pList.Count; i++ )
				{
					if( pList[i] == refP )
					{
						if( i >= 0 )
						{
							// Checks that R2's point before refP, with wrapping, is the other
							// endpoint.
							int index = i > 0 ? i - 1 : pList.Count - 1;
							if( pList[index] == p1 || pList[index] == p2 )
							{
								from2 = i;
							}
						}
						break;
					}
				}
			}

			// if lines are in the point list
			if( from >= 0 && from2 >= 0 )
			{
				// index3 up to index4 (exclusive, unwrapped) covers every R2 point except the two
				// shared endpoints.
				int index1 = from;
				int index2 = from + 1;
				int index3 = from2 + 1;
				int index4 = from2 + pList.Count - 1;
				// check joints
				bool containA = true;
				int start = index3;
				for( int i = start; i < index4; ++i )
				{
					int ri = i >= pList.Count ? i - pList.Count : i;
					int index = HasPoint( pList[ri] );
					if( index >= 0 )
					{
						// Shared points met before the first unshared one widen the start of the
						// shared run, and later ones widen its end, so a border longer than one
						// edge is handled.
						if( containA )
						{
							if( index < index1 )
							{
								index1 = index;
								index3 = i + 1;
							}
							else if( index > index2 )
							{
								index1 = index;
								index3 = i + 1;
							}
						}
						else
						{
							if( index > index2 )
							{
								index2 = index;
								index4 = i;
							}
							else if( index < index1 )
							{
								index2 = index;
								index4 = i;
							}
						}
					}
					else
					{
						containA = false;
					}
				}
				// Drops this region's points inside the shared run so they are not kept twice.
				if( index2 > index1 )
				{
					if( index2 > index1 + 1 )
					{
						m_Points.RemoveRange( index1 + 1, index2 - index1 - 1 );
					}
				}
				else
				{
					// The shared run wraps past the end of the list here, so points are removed
					// from both ends.
					if( index2 < index3 )
					{
						if( withPoints.Count > index1 + 1 )
						{
							m_Points.RemoveRange( index1 + 1, withPoints.Count - index1 - 1 );
						}
						if( index2 > 0 )
						{
							m_Points.RemoveRange( 0, index2 );
						}
					}
				}
				// copy
				from = Mathf.Min( index1 + 1, m_Points.Count );
				// Inserts R2's unshared points in order right after index1, clamped to Count after
				// removals.
				for( int i = index3; i < index4; ++i )
				{
					int ri = i >= pList.Count ? i - pList.Count : i;
					m_Points.Insert( from++, pList[ri] );
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Recomputes area and box and clears the edited flag; with fewer than four points both
		/// stay zero and a warning is logged.
		/// </summary>
		public float CalculateArea()
		{
			m_area = 0f;
			m_boxMin = Vector2.zero;
			m_boxMax = Vector2.zero;
			m_edited = false;

			if( m_Points.Count >= 4 )
			{
				int j = 0;
				for( int i = 0; i < m_Points.Count; ++i )
				{
					j = i + 1 < m_Points.Count ? i + 1 : 0;
					m_area += ( m_Points[i].x * m_Points[j].y - m_Points[j].x * m_Points[i].y );
				}
				// Shoelace formula: the square (0,0),(2,0),(2,2),(0,2) gives terms 0+4+4+0=8, so
				// area 4 whichever way the points wind.
				m_area = Mathf.Abs( 0.5f * m_area );

				// box
				m_boxMin = m_Points[0].point;
				m_boxMax = m_boxMin;

				for( int i = 1; i < m_Points.Count; ++i )
				{
					Vector2 pos = m_Points[i].point;
					// else-if works because min and max start at the same point, so one coordinate
					// cannot lower min and raise max together.
					if( pos.x < m_boxMin.x )
					{
						m_boxMin.x = pos.x;
					}
					else if( pos.x > m_boxMax.x )
					{
						m_boxMax.x = pos.x;
					}

					if( pos.y < m_boxMin.y )
					{
						m_boxMin.y = pos.y;
					}
					else if( pos.y > m_boxMax.y )
					{
						m_boxMax.y = pos.y;
					}
				}

				// check point connection
				for( int i = 0; i < withPoints.Count; i++ )
				{
					// Warns on the first pair of consecutive points that GetLine does not link.
					CRPoint refA = withPoints[i];
					CRPoint refB = ( i < withPoints.Count - 1 ) ? withPoints[i + 1] : withPoints[0];

					if( refA.GetLine( refB ) == null )
					{
						Debug.LogWarning( "Error: invalid region " + ToString() );
						break;
					}
				}
			}
			else
			{
				Debug.LogWarning( "Error: invalid region " + ToString() );
			}
			return m_area;
		}
		// checks whether the point lies inside the region
		public bool IsInRegion( Vector2 point )
		{
			// Casts a ray toward +x and counts only vertical edges, which fits axis-aligned
			// outlines. The half-open y range stops a shared vertex from being counted twice.
			int k = 0;
			for( int i = 0; i < withPoints.Count; ++i )
			{
				Vector2 pA = withPoints[i].point;
				Vector2 pB = ( i < withPoints.Count - 1 ) ? withPoints[i + 1].point : withPoints[0].point;
				if( CRUtility.PointLikeEqual( pA.x, pB.x ) && point.y >= Mathf.Min( pA.y, pB.y ) &&
					point.y < Mathf.Max( pA.y, pB.y ) && point.x < pA.x )
				{
					++k;
				}
			}
			return ( k % 2 == 1 );
		}
		public override string ToString()
		{
			string str = string.Empty;
			foreach( CRPoint p in withPoints )
			{
				str += p.ToString() + ", ";
			}
			return
				"[" + str + "] c:" +
				hallClass +
				" h:" +
				hallHeight;
		}

		public Rect GetMaxBox()
		{
			Vector2 posMin = withPoints.Count > 0 ? withPoints[0].point : Vector2.zero, posMax = posMin;
			foreach( CRPoint p in withPoints )
			{
				// check box
				if( p.x < posMin.x )
				{
					posMin.x = p.x;
				}
				else if( p.x > posMax.x )
				{
					posMax.x = p.x;
				}
				if( p.y < posMin.y )
				{
					posMin.y = p.y;
				}
				else if( p.y > posMax.y )
				{
					posMax.y = p.y;
				}
			}
			// The Rect starts at min x and max y, so its y is the top edge; an empty region gives
			// a zero rect.
			Rect rect = new Rect( posMin.x, posMax.y, posMax.x - posMin.x, posMax.y - posMin.y );
			return rect;
		}
		/// <summary>
		/// Needs at least one point. Picks the topmost point, with ties going to the smallest x, as
		/// the rectangle's corner.
		/// </summary>
		public Rect GetFirstRect()
		{
			CRPoint refA = withPoints[0];
			for( int i = 1; i < withPoints.Count; i++ )
			{
				CRPoint refB = withPoints[i];
				if( refB.y > refA.y )
				{
					refA = refB;
				}
				else if( CRUtility.PointLikeEqual( refB.y, refA.y ) )
				{
					if( refB.x < refA.x )
					{
						refA = refB;
					}
				}
			}

			int index = HasPoint( refA );
			int indexB = ( index < withPoints.Count - 1 ) ? index + 1 : 0;
			CRPoint refB1 = withPoints[indexB];
			// Moves forward to the first point off the top row; for
			// A(0,4),B(2,4),C(2,2),D(4,2),E(4,0),F(0,0) this is C, giving width 2.
			while( CRUtility.PointLikeEqual( refB1.y, refA.y ) )
			{
				indexB = ( indexB < withPoints.Count - 1 ) ? indexB + 1 : 0;
				refB1 = withPoints[indexB];
			}

			int indexC = ( index > 0 ) ? index - 1 : withPoints.Count - 1;
			CRPoint refC = withPoints[indexC];
			while( CRUtility.PointLikeEqual( refC.x, refA.x ) )
			{
				indexC = ( indexC > 0 ) ? indexC - 1 : withPoints.Count - 1;
				refC = withPoints[indexC];
			}

			// Steps back to the last point of the run at refA's x (F in that example), so the
			// height is 4 - max(2,0) = 2.
			refC = ( indexC < withPoints.Count - 1 ) ? withPoints[indexC + 1] : withPoints[0];
			Rect rect = new Rect( refA.point, new Vector2( refB1.x - refA.x, refA.y - Mathf.Max( refB1.y, refC.y ) ) );
			return rect;
		}

	}

	public class CRUndoRegion
	{
		public int[] m_points;
		public int m_HallClass;
		public float m_HallHeight;
	}

	public class CRUndoSlice
	{
		public Vector2[] m_points;
		public int[] m_linesP1;
		public int[] m_linesP2;
		public CRUndoRegion[] m_regions;
		public CRThing[] m_things;

		public CRThing[] m_tables;
		public CRThing[] m_maxTables;
		/// <summary>
		/// Looks only at m_linesP1.
		/// </summary>
		public bool isValid
		{
			get { return m_linesP1.Length > 0; }
		}
	}
}
