/*
 * Planar geometry for an editable network of points and segments. CRPoint holds a position and the
 * CRLine objects that touch it. CRLine joins two CRPoint references and registers itself with
 * both. CRUtility supplies tolerance-based comparisons, segment intersection and angle helpers.
 * Because lines hold point references, moving a point with SetPoint moves every line that ends
 * there. LineIntersection leaves its crossing point in shared static state that
 * GetLastIntersection reads back, so read it straight after a call that returned 1.
 */
using System.Collections.Generic;

using UnityEngine;

namespace FenvoVan
{
	public class CRUtility
	{
		//单位分米
		public static float AdsorptionDistance { get { return m_adsorptionDistance; } }


		//单位分米
		public static float CollisionDistance { get { return m_collisionDistance; } }


		//单位分米
		public static float PointEPSINON { get { return m_pointEPSINON; } }


		/// <summary>
		/// Open interval: true only when v1 lies strictly within EPSINON (0.01) of v2, so 1.0 and
		/// 1.005 match but 1.0 and 1.02 do not.
		/// </summary>
		public static bool LikeEqual(float v1, float v2)
		{
			return (v1 > v2-CRUtility.EPSINON && v1 < v2+CRUtility.EPSINON);
		}


		/// <summary>
		/// Same open-interval test, but with the point tolerance of 1.0 instead of EPSINON.
		/// </summary>
		public static bool PointLikeEqual(float v1, float v2)
		{
			return (v1 > v2-m_pointEPSINON && v1 < v2+m_pointEPSINON);
		}


		//直线是否相交
		public static int LineIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
		{
			// Returns 0 when the segments do not touch, 2 when they are parallel or nearly so, and
			// 1 when a single crossing was found. The stored point is reset first, so it reads
			// (0,0) after results 0 and 2.
			int resultVal = 0;
			m_tmpIntersection.x = 0;
			m_tmpIntersection.y = 0; 

			if (LineJudge(p1, p2, p3, p4))
			{
				if(LineParallel(p1, p2, p3, p4))
				{
					resultVal = 2;
				}else
				{
					// Cross2D of the two direction vectors, which both formulas divide by.
					// Example: (0,0)-(2,0) against (1,-1)-(1,1) gives crossVal -4, x = -4/-4 = 1
					// and y = 0, so the stored point is (1,0).
					float crossVal = Cross2D(p1,p2,p3,p4);
					// A cross value within 0.01 of zero can slip past LineParallel when p1p2 is
					// shorter than 0.01. That pair also gets 2 rather than a division by nearly
					// nothing.
					if(!LikeEqual(crossVal, 0.0f))
					{
						m_tmpIntersection.x = ((p2.x-p1.x)*(p4.x-p3.x)*(p3.y-p1.y)+(p2.y-p1.y)*(p4.x-p3.x)*p1.x-(p2.x-p1.x)*(p4.y-p3.y)*p3.x)/crossVal;
						m_tmpIntersection.y = -((p2.y-p1.y)*(p4.y-p3.y)*(p3.x-p1.x)+(p2.x-p1.x)*(p4.y-p3.y)*p1.y-(p2.y-p1.y)*(p4.x-p3.x)*p3.y)/crossVal;
						resultVal = 1;
					}else{
						resultVal = 2;
					}
				}
			}
			return resultVal;
		}


		//直线是否相交，上一次求交点结果
		public static Vector2 GetLastIntersection()
		{
			// Holds the result of the most recent LineIntersection call on any segments; each
			// later call overwrites it.
			return m_tmpIntersection;
		}

		//快速排斥
		public static	bool LineJudge(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
		{
			// The bounding boxes, widened by PointEPSINON, must overlap first. Parallel pairs that
			// pass are accepted without the straddle test, which is why LineIntersection then
			// reports 2 for them.
			if(!IsRectangleOverlap(p1,p2,p3,p4))
				return false;

			if(LineParallel(p1, p2, p3, p4))
				return true;

			//跨立实验
			float t1 = PointEPSINON*(p2-p1).magnitude;
			float t2 = PointEPSINON*(p4-p3).magnitude;
			float d1 = Cross2D(p1, p2, p1, p3);
			float d2 = Cross2D(p1, p2, p1, p4);
			float d3 = Cross2D(p3, p4, p3, p1);
			float d4 = Cross2D(p3, p4, p3, p2);
			// Reject only when both endpoints of one segment sit clearly on the same side of the
			// other's line; an endpoint on the line keeps the pair.
			if((d1 > t1 && d2 > t1) || (d1 < -t1 && d2 < -t1))
				return false;
			if((d3 > t2 && d4 > t2) || (d3 < -t2 && d4 < -t2))
				return false;
			
			return true;
		}


		public static bool LineParallel(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
		{
			Vector2 p12 = p2-p1;
			Vector2 p34 = p4-p3;
			// The cross value divided by |p12| is the part of p34 perpendicular to p1p2. The pair
			// counts as parallel when p3-to-p4 drifts sideways by less than PointEPSINON, so a
			// long p34 needs a smaller angle. A zero-length p1p2 never counts as parallel.
			if(Mathf.Abs(p12.x*p34.y-p12.y*p34.x) < PointEPSINON*p12.magnitude)
			{
				return true;
			}
			return false;
		}


		public	static	float Cross2D(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
		{
			// Sign-flipped 2D cross product of (p2-p1) and (p4-p3): (1,0) against (0,1) gives -1,
			// and parallel directions give 0.
			return ((p2.y-p1.y)*(p4.x-p3.x)-(p2.x-p1.x)*(p4.y-p3.y));
		}


		public	static	float Dot2D(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
		{
			return ((p2.x-p1.x)*(p4.x-p3.x)+(p2.y-p1.y)*(p4.y-p3.y));
		}
		
		
		//绝对值大的点是否在矩形内
		public	static	bool IsInRectangle(Vector2 p, Vector2 p1, Vector2 p2)
		{
			// p1 and p2 may be any two opposite corners. The box is widened by PointEPSINON on
			// every side, with strict comparisons at the widened edges.
			if (p.x > Mathf.Min(p1.x, p2.x)-PointEPSINON
			 && p.x < Mathf.Max(p1.x, p2.x)+PointEPSINON
			 && p.y > Mathf.Min(p1.y, p2.y)-PointEPSINON
			 && p.y < Mathf.Max(p1.y, p2.y)+PointEPSINON)
			 {
				 return true;
			 }
			else
				return false;
		}
		
		
		//快速排斥
		public	static	bool IsRectangleOverlap(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
		{
			return (Mathf.Min(p1.x, p2.x) < Mathf.Max(p3.x, p4.x)+PointEPSINON
			&& Mathf.Min(p1.y, p2.y) < Mathf.Max(p3.y, p4.y)+PointEPSINON
			&& Mathf.Min(p3.x, p4.x) < Mathf.Max(p1.x, p2.x)+PointEPSINON
			&& Mathf.Min(p3.y, p4.y) < Mathf.Max(p1.y, p2.y)+PointEPSINON);
		}


		//p2为相交原点p3为线段终点与x轴坐标系的夹角
		public static float LineAngle(Vector2 p1, Vector2 p2, Vector2 p3, bool bClockwise)
		{
			// Both vectors start at p1. The 2D y becomes Z so that Vector3.SignedAngle can measure
			// around the up axis.
			Vector3 vFrom = new Vector3(p2.x-p1.x,0,p2.y-p1.y);
			Vector3 vTo = new Vector3(p3.x-p1.x,0,p3.y-p1.y);
			return VectorAngle(vFrom, vTo, bClockwise);
		}


		private static float VectorAngle(Vector3 from, Vector3 to, bool bClockwise)
		{
			float angle = Vector3.SignedAngle(from, to, Vector3.up);
			// Folds the signed angle into [0,360), so -90 becomes 270. With bClockwise false the
			// result is 360 minus that: -90 yields 90, and equal directions yield 360 rather than
			// 0.
			if (angle<0)angle = 360 + angle; 
			return bClockwise?angle:360-angle;
		}


		//两点插值
		public static float LineDistance(Vector2 p1, Vector2 p2)
		{
			// Chebyshev distance, the larger axis difference: (0,0) to (3,4) gives 4, not 5.
			return Mathf.Max(Mathf.Abs(p2.x-p1.x), Mathf.Abs(p2.y-p1.y));
		}


		public const float MeterUnit = 0.001f;
		/// <summary>
		/// Reciprocal of MeterUnit, so multiplying by one undoes the other.
		/// </summary>
		public const float MeterUnitInv = 1000;
		public const float EPSINON = 0.01f;
		//吸附距离
		private static float m_adsorptionDistance = 600;
		//防碰撞距离
		private static float m_collisionDistance = 750;
		//点重合判断精度
		private static float m_pointEPSINON = 1.0f;

		//临时求交点
		static Vector2 m_tmpIntersection;
	}


	/// <summary>
	/// Holds a mutable position plus, by reference, every CRLine that uses it as an endpoint.
	/// CRLine keeps that list in step through its constructor and ChangeP1/ChangeP2.
	/// </summary>
	public class CRPoint
	{
		//先这样设计，直线是可能拖动的， points是否副本
		private Vector2 m_point;
		private string m_name;
		private List<CRLine> m_Lines = new List<CRLine>();
		public bool debugShow = false;
		public int tempIdx = 0;
		

		public CRPoint(float X, float Y, string Name = "")
		{
			m_point.x = X;
			m_point.y = Y;
			m_name = Name;
		}


		public float x { get { return m_point.x; } }


		public float y { get { return m_point.y; } }


		public Vector2 point { get { return m_point; } }


		public string name { get { return m_name; } }


		/// <summary>
		/// Compares exactly and returns true only when a coordinate actually changed, so callers
		/// can skip work on a no-op move.
		/// </summary>
		public bool SetPoint(float X, float Y)
		{
			if(m_point.x != X || m_point.y != Y)
			{
				m_point.x = X;
				m_point.y = Y;

				return true;
			}
			return false;
		}


		//判断点相等
		public bool LikeEqual(CRPoint p2)
		{
			// Square tolerance: each axis must differ by less than PointEPSINON, so (0,0) matches
			// (0.9,0.9) but not (1,0).
			return (m_point.x > p2.x-CRUtility.PointEPSINON && m_point.x < p2.x+CRUtility.PointEPSINON
			&& m_point.y > p2.y-CRUtility.PointEPSINON && m_point.y < p2.y+CRUtility.PointEPSINON);
		}


		//搜索与当前点的相连的线段
		//一般调试用
		public CRLine GetLine(CRPoint p2)
		{
			CRLine findVal = null;
			// Matches by reference and returns the first line ending at p2, or null when none
			// does.
			foreach(CRLine line in withLines)
			{
				if(line.p1 == p2 || line.p2 == p2)
				{
					findVal = line;
					break;
				}
			}

			return findVal;
		}


		//点是否可以是否可以删除。共线点可以删除。
		public bool CanDelete()
		{
			// Two lines that both share this point always have overlapping boxes, so the answer
			// rests on the parallel test. A point with one line, or with three or more, is kept.
			if(withLines.Count == 0)
			{
				return true;
			}else if(withLines.Count == 2)
			{
				CRLine w1 = withLines[0];
				CRLine w2 = withLines[1];
				if((CRUtility.LineIntersection(w1.p1.point,w1.p2.point,w2.p1.point,w2.p2.point)==2))
				{
					return true;
				}
			}
			return false;
		}
		

		//与点相连的线段
		public List<CRLine> withLines { get { return m_Lines; } }


		public void WithLine(CRLine Line)
		{
			// Reference check, so a line is listed once even if registered twice.
			bool findVal = false;
			foreach(CRLine line in m_Lines)
			{
				if(line == Line)
				{
					findVal = true;
					break;
				}
			}
			if(!findVal)
			{
				m_Lines.Add(Line);
			}
		}


		public override string ToString()
		{
			return name + "(" + x + "," + y + ")";
		}
	}


	/// <summary>
	/// Segment between two shared CRPoint objects. The constructor and ChangeP1/ChangeP2 keep each
	/// endpoint's withLines list pointing back at this line.
	/// </summary>
	public class CRLine
	{
		private CRPoint m_p1;
		private CRPoint m_p2;
		
		private string m_name;

		private int m_WallType;
		private string m_DecoStyle;
		private string m_DecoStyle2;

		public bool isNewLine = true;
		public int tempNum = 0;
		public int tempSet = 0;

		public CRLine(CRPoint P1, CRPoint P2, string Name = "")
		{
			m_p1 = P1;
			m_p2 = P2;
			m_name = Name;

			m_p1.WithLine(this);
			m_p2.WithLine(this);
		}

		
		public CRPoint p1 { get { return m_p1; } }


		public CRPoint p2 { get { return m_p2; } }


		public string name { get { return m_name; } }


		public int wallType { get { return m_WallType; } set {m_WallType = value;} }


		public string decoStyle { get { return m_DecoStyle; } set {m_DecoStyle = value;} }


		public string decoStyle2 { get { return m_DecoStyle2; } set {m_DecoStyle2 = value;} }


		public void ChangeP1(CRPoint P1)
		{
			// Unregister from the old endpoint before adopting the new one; otherwise the old
			// point would still list this line, and its CanDelete and GetLine would see it.
			if(m_p1 != P1)
			{
				m_p1.withLines.Remove(this);
				m_p1 = P1;
				m_p1.WithLine(this);
			}
		}

		public void ChangeP2(CRPoint P2)
		{
			if(m_p2 != P2)
			{
				m_p2.withLines.Remove(this);
				m_p2 = P2;
				m_p2.WithLine(this);
			}
		}

		public bool HasPoint(CRPoint P)
		{
			return (m_p1 == P || m_p2 == P);
		}


		public bool IsHorizontal()
		{
			// True when the x span is larger than the y span; equal spans, including a zero-length
			// line, count as not horizontal.
			return Mathf.Abs(m_p1.x-m_p2.x) > Mathf.Abs(m_p1.y-m_p2.y);
		}


		public bool IsInvalid()
		{
			// Both axis spans must be under AdsorptionDistance (600): spans of 500 and 599 make
			// the line invalid, while 500 and 600 do not.
			return Mathf.Abs(m_p1.x-m_p2.x) < CRUtility.AdsorptionDistance
				&& Mathf.Abs(m_p1.y-m_p2.y) < CRUtility.AdsorptionDistance;
		}


		public override string ToString()
		{
			return "["+p1.ToString()+", "+p2.ToString()+"]";
		}
	}
}
