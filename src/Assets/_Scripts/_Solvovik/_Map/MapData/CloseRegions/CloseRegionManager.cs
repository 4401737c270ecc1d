/*
 * Keeps an editable floor plan made of shared points, lines (walls), closed regions and placed
 * things, plus two separate table lists, behind one instance created on first use. Drawing a line
 * snaps its ends to existing points. It splits any wall a new end lands on, and when the line
 * closes a loop it either splits the region it was drawn in or traces new regions from the loop.
 * Every edit raises add, modify or delete events to handlers registered under string keys, sets
 * the edited flag and, when asked, records an undo step. GetUndoSlice and SetUndoSlice capture and
 * rebuild the whole plan. The XML methods save and load it, with points referred to by their index
 * in the point list. Moving a wall is a three-call sequence: StartMoveLine, then any number of
 * MovingLine calls, then EndMoveLine.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

namespace FenvoVan
{
	// 户型图：点、线、封闭区域（顺时针）和摆放物体，单位毫米
	public class CloseRegionManager
	{
		private static CloseRegionManager m_Instance;

		/// <summary>
		/// Lines and regions hold references to these same point objects. Saving and snapshots
		/// refer to a point by its position in this list, stored in tempIdx.
		/// </summary>
		private List<CRPoint> m_PointList = new List<CRPoint>();
		private List<CRLine> m_LineList = new List<CRLine>();
		private List<CRRegion> m_RegionList = new List<CRRegion>();
		private List<CRThing> m_ThingList = new List<CRThing>();
		private List<CRThing> m_TableList = new List<CRThing>();
		private List<CRThing> m_TableMaxList = new List<CRThing>();
		/// <summary>
		/// Counters that name new points "P0", "P1"… and lines "L0", "L1"…. Clear resets them, so
		/// names are unique only since the last clear or load.
		/// </summary>
		private int m_PointIndex;
		private int m_LineIndex;
		/// <summary>
		/// Set by every edit through SetEdited. Cleared only by ClearAll and LoadFromXml.
		/// </summary>
		private bool m_IsEdited;

		// 正在平移的墙和墙上的门
		private CRLine m_MoveLine;
		private List<CRThing> m_MoveThings = new List<CRThing>();

		/// <summary>
		/// Each key holds one multicast delegate, so several handlers can share a key. OnEvent
		/// calls the handlers of every key.
		/// </summary>
		private Dictionary<string, Action<CRLine, CREventType>> m_LineEvents = new Dictionary<string, Action<CRLine, CREventType>>();
		private Dictionary<string, Action<CRPoint, CREventType>> m_PointEvents = new Dictionary<string, Action<CRPoint, CREventType>>();
		private Dictionary<string, Action<CRRegion, CREventType>> m_RegionEvents = new Dictionary<string, Action<CRRegion, CREventType>>();
		private Dictionary<string, Action<CRThing, CREventType>> m_ThingEvents = new Dictionary<string, Action<CRThing, CREventType>>();

		// 临摹图尺寸
		public Vector2 paintingImageSize;

		public static CloseRegionManager Instance
		{
			get
			{
				if( m_Instance == null )
				{
					m_Instance = new CloseRegionManager();
				}
				return m_Instance;
			}
		}

		public List<CRRegion> regionList { get { return m_RegionList; } }
		public List<CRThing> thingList { get { return m_ThingList; } }
		// 最佳桌数的桌子
		public List<CRThing> tableList { get { return m_TableList; } }
		// 最多桌数的桌子
		public List<CRThing> tableMaxList { get { return m_TableMaxList; } }
		public bool isEdited { get { return m_IsEdited; } }

		// 户型用到的风格
		public List<string> houseStyleList
		{
			get
			{
				List<string> styles = new List<string>();
				foreach( CRLine line in m_LineList )
				{
					AddStyle( styles, line.decoStyle );
					AddStyle( styles, line.decoStyle2 );
				}
				foreach( CRRegion region in m_RegionList )
				{
					AddStyle( styles, region.decoStyleTop );
					AddStyle( styles, region.floorStyle );
				}
				foreach( CRThing thing in m_ThingList )
				{
					AddStyle( styles, thing.decoStyle );
				}
				return styles;
			}
		}

		public void SetEdited()
		{
			m_IsEdited = true;
		}

		public void RegisterLineEvent( Action<CRLine, CREventType> handler, string key ) { AddHandler( m_LineEvents, handler, key ); }
		public void UnregisterLineEvent( Action<CRLine, CREventType> handler, string key ) { RemoveHandler( m_LineEvents, handler, key ); }
		public void RegisterPointEvent( Action<CRPoint, CREventType> handler, string key ) { AddHandler( m_PointEvents, handler, key ); }
		public void UnregisterPointEvent( Action<CRPoint, CREventType> handler, string key ) { RemoveHandler( m_PointEvents, handler, key ); }
		public void RegisterRegionEvent( Action<CRRegion, CREventType> handler, string key ) { AddHandler( m_RegionEvents, handler, key ); }
		public void UnregisterRegionEvent( Action<CRRegion, CREventType> handler, string key ) { RemoveHandler( m_RegionEvents, handler, key ); }
		public void RegisterThingEvent( Action<CRThing, CREventType> handler, string key ) { AddHandler( m_ThingEvents, handler, key ); }
		public void UnregisterThingEvent( Action<CRThing, CREventType> handler, string key ) { RemoveHandler( m_ThingEvents, handler, key ); }

		/// <summary>
		/// Returns the first region in list order whose IsInRegion accepts the point, or null.
		/// </summary>
		public CRRegion GetRegionIncludePoint( Vector2 point )
		{
			foreach( CRRegion region in m_RegionList )
			{
				if( region.IsInRegion( point ) )
				{
					return region;
				}
			}
			return null;
		}
		public CRLine GetLineIncludePoint( Vector2 point )
		{
			foreach( CRLine line in m_LineList )
			{
				if( IsPointOnLine( point, line.p1.point, line.p2.point ) )
				{
					return line;
				}
			}
			return null;
		}
		/// <summary>
		/// The argument order does not matter; the first line having both points is returned.
		/// </summary>
		public CRLine GetLineFromPoint( CRPoint p1, CRPoint p2 )
		{
			foreach( CRLine line in m_LineList )
			{
				if( line.HasPoint( p1 ) && line.HasPoint( p2 ) )
				{
					return line;
				}
			}
			return null;
		}
		// true: 宴会厅
		public CRRegion GetRegionWithType( bool isHall )
		{
			foreach( CRRegion region in m_RegionList )
			{
				if( ( region.hallClass == 1 ) == isHall )
				{
					return region;
				}
			}
			return null;
		}

		// 画一条线，返回null表示不能画；线成环时生成新区域或拆分所在区域
		public CRLine StartLine( float x1, float y1, float x2, float y2 )
		{
			Vector2 s1 = SnapPoint( new Vector2( x1, y1 ) );
			Vector2 s2 = SnapPoint( new Vector2( x2, y2 ) );
			if( !CanAddLine( s1, s2 ) )
			{
				return null;
			}
			CRPoint p1 = AddPoint( s1 );
			CRPoint p2 = AddPoint( s2 );
			CRLine line = new CRLine( p1, p2, "L" + m_LineIndex++ );
			m_LineList.Add( line );
			OnEvent( m_LineEvents, line, CREventType.Add );

			CloseRegion( line );
			SetEdited();
			CRUndoManager.Instance.Record();
			return line;
		}

		/// <summary>
		/// Move state is reset first, so a refused move leaves MovingLine and EndMoveLine as
		/// no-ops. A wall sharing an endpoint with a parallel wall would tear that straight run
		/// apart, so it is refused. Things lying on the wall are collected once here, and only
		/// these follow the wall.
		/// </summary>
		public void StartMoveLine( CRLine line )
		{
			m_MoveLine = null;
			m_MoveThings.Clear();
			if( line == null )
			{
				return;
			}
			// 端点上接着共线的墙时不能平移
			foreach( CRLine other in m_LineList )
			{
				if( other != line && ( other.HasPoint( line.p1 ) || other.HasPoint( line.p2 ) )
					&& CRUtility.LineParallel( line.p1.point, line.p2.point, other.p1.point, other.p2.point ) )
				{
					return;
				}
			}
			m_MoveLine = line;
			foreach( CRThing thing in m_ThingList )
			{
				if( IsPointOnLine( thing.position, line.p1.point, line.p2.point ) )
				{
					m_MoveThings.Add( thing );
				}
			}
		}
		// 沿墙的法向平移
		public void MovingLine( float delta )
		{
			if( m_MoveLine == null )
			{
				return;
			}
			Vector2 offset = m_MoveLine.IsHorizontal() ? new Vector2( 0f, delta ) : new Vector2( delta, 0f );
			foreach( CRPoint point in new CRPoint[] { m_MoveLine.p1, m_MoveLine.p2 } )
			{
				point.SetPoint( point.x + offset.x, point.y + offset.y );
				OnEvent( m_PointEvents, point, CREventType.Modify );
			}
			foreach( CRThing thing in m_MoveThings )
			{
				thing.position += offset;
			}
			foreach( CRRegion region in m_RegionList )
			{
				if( region.HasPoint( m_MoveLine.p1 ) >= 0 || region.HasPoint( m_MoveLine.p2 ) >= 0 )
				{
					OnEvent( m_RegionEvents, region, CREventType.Modify );
				}
			}
		}
		/// <summary>
		/// Recomputes the area of every region using either end of the moved wall, then drops the
		/// move state.
		/// </summary>
		public void EndMoveLine( bool bUndo )
		{
			if( m_MoveLine == null )
			{
				return;
			}
			foreach( CRRegion region in m_RegionList )
			{
				if( region.HasPoint( m_MoveLine.p1 ) >= 0 || region.HasPoint( m_MoveLine.p2 ) >= 0 )
				{
					UpdateRegion( region );
				}
			}
			m_MoveLine = null;
			m_MoveThings.Clear();
			SetEdited();
			if( bUndo )
			{
				CRUndoManager.Instance.Record();
			}
		}

		// 删点：只能删孤立点和两条共线墙之间的点，两段墙合成一段
		public bool RemovePoint( CRPoint point, bool bUndo )
		{
			if( point == null || !m_PointList.Contains( point ) || !point.CanDelete() )
			{
				return false;
			}
			if( point.withLines.Count == 2 )
			{
				CRLine line = point.withLines[0];
				CRLine line2 = point.withLines[1];
				CRPoint other = line2.p1 == point ? line2.p2 : line2.p1;
				if( line.p1 == point )
				{
					line.ChangeP1( other );
				}
				else
				{
					line.ChangeP2( other );
				}
				point.withLines.Remove( line2 );
				other.withLines.Remove( line2 );
				m_LineList.Remove( line2 );
				OnEvent( m_LineEvents, line, CREventType.Modify );
				OnEvent( m_LineEvents, line2, CREventType.Delete );
			}
			m_PointList.Remove( point );
			OnEvent( m_PointEvents, point, CREventType.Delete );
			foreach( CRRegion region in m_RegionList )
			{
				if( region.RemovePoint( point ) )
				{
					UpdateRegion( region );
				}
			}
			SetEdited();
			if( bUndo )
			{
				CRUndoManager.Instance.Record();
			}
			return true;
		}

		// 删墙（OperationControll 删除选中的线）：两边的区域合并，外墙删掉后区域不再封闭
		public bool RemoveLine( CRLine line, bool bUndo )
		{
			if( line == null || !m_LineList.Contains( line ) )
			{
				return false;
			}
			List<CRRegion> regions = new List<CRRegion>();
			foreach( CRRegion region in m_RegionList )
			{
				if( region.HasLine( line.p1, line.p2 ) >= 0 )
				{
					regions.Add( region );
				}
			}
			if( regions.Count == 2 )
			{
				if( !regions[0].MergeRegion( regions[1], line ) )
				{
					return false;
				}
				UpdateRegion( regions[0] );
				regions.RemoveAt( 0 );
			}
			foreach( CRRegion region in regions )
			{
				m_RegionList.Remove( region );
				OnEvent( m_RegionEvents, region, CREventType.Delete );
			}
			m_LineList.Remove( line );
			line.p1.withLines.Remove( line );
			line.p2.withLines.Remove( line );
			OnEvent( m_LineEvents, line, CREventType.Delete );
			foreach( CRPoint point in new CRPoint[] { line.p1, line.p2 } )
			{
				if( point.withLines.Count == 0 )
				{
					m_PointList.Remove( point );
					OnEvent( m_PointEvents, point, CREventType.Delete );
				}
			}
			SetEdited();
			if( bUndo )
			{
				CRUndoManager.Instance.Record();
			}
			return true;
		}

		/// <summary>
		/// The thing is put in m_ThingList before AddThing, which only notifies, marks the plan
		/// edited and records undo.
		/// </summary>
		public CRThing AddThingAnchor( CRThingType type, float x, float y, float angle, Vector2 scale, float size, bool bNotify, bool bUndo )
		{
			CRThing thing = new CRThing( type );
			thing.position = new Vector2( x, y );
			thing.rotateAngle = angle;
			thing.scale = scale;
			thing.size = size;
			m_ThingList.Add( thing );
			return AddThing( thing, bNotify, bUndo );
		}
		// isBest: 最佳桌数，否则最多桌数
		public CRThing AddTableAnchor( float x, float y, bool isMain, bool isBest, int number, bool bNotify, bool bUndo )
		{
			CRThing thing = new CRThing( isMain ? CRThingType.MainTable : CRThingType.GuestTable );
			thing.position = new Vector2( x, y );
			thing.number = number;
			if( isBest )
			{
				m_TableList.Add( thing );
			}
			else
			{
				m_TableMaxList.Add( thing );
			}
			return AddThing( thing, bNotify, bUndo );
		}
		/// <summary>
		/// Table types are searched in the list chosen by isBest; every other type is searched in
		/// m_ThingList. Returns the first match or null.
		/// </summary>
		public CRThing GetThingAnchor( CRThingType type, bool isBest )
		{
			List<CRThing> list = m_ThingList;
			if( type == CRThingType.MainTable || type == CRThingType.GuestTable )
			{
				list = isBest ? m_TableList : m_TableMaxList;
			}
			foreach( CRThing thing in list )
			{
				if( thing.type == type )
				{
					return thing;
				}
			}
			return null;
		}
		public void DeleteThing( CRThing thing, bool bUndo = false )
		{
			// The || stops at the first list that held the thing, so it is removed from at most
			// one list.
			if( m_ThingList.Remove( thing ) || m_TableList.Remove( thing ) || m_TableMaxList.Remove( thing ) )
			{
				OnEvent( m_ThingEvents, thing, CREventType.Delete );
				SetEdited();
				if( bUndo )
				{
					CRUndoManager.Instance.Record();
				}
			}
		}
		/// <summary>
		/// Raises no delete events and records no undo step.
		/// </summary>
		public void ClearAllTables( bool best, bool max )
		{
			if( best )
			{
				m_TableList.Clear();
			}
			if( max )
			{
				m_TableMaxList.Clear();
			}
			SetEdited();
		}

		// 墙的风格；wallVisableType 0可见 1不生成墙 2不生成墙只加碰撞
		public string GetWallDecoStyle( CRPoint p1, CRPoint p2, out int wallVisableType )
		{
			wallVisableType = 0;
			CRLine line = GetLineFromPoint( p1, p2 );
			if( line == null )
			{
				return string.Empty;
			}
			wallVisableType = line.wallType;
			// 顺着画线方向一面用风格1，另一面用风格2
			if( line.p1 == p1 || string.IsNullOrEmpty( line.decoStyle2 ) )
			{
				return line.decoStyle;
			}
			return line.decoStyle2;
		}

		// 直角多边形按水平条带切成矩形，Rect 的 x y 为左下角
		public List<Rect> SplitRegionToRectangles( CRRegion region )
		{
			List<Rect> rects = new List<Rect>();
			List<CRPoint> points = region.withPoints;
			List<float> ys = new List<float>();
			foreach( CRPoint p in points )
			{
				bool found = false;
				foreach( float y in ys )
				{
					found = found || CRUtility.PointLikeEqual( y, p.y );
				}
				if( !found )
				{
					ys.Add( p.y );
				}
			}
			ys.Sort();
			for( int k = 0; k < ys.Count - 1; ++k )
			{
				// 条带中线穿过的边
				float midY = ( ys[k] + ys[k + 1] ) * 0.5f;
				List<float> xs = new List<float>();
				for( int i = 0; i < points.Count; ++i )
				{
					Vector2 pA = points[i].point;
					Vector2 pB = points[( i + 1 ) % points.Count].point;
					if( midY >= Mathf.Min( pA.y, pB.y ) && midY < Mathf.Max( pA.y, pB.y ) )
					{
						xs.Add( pA.x + ( midY - pA.y ) * ( pB.x - pA.x ) / ( pB.y - pA.y ) );
					}
				}
				xs.Sort();
				for( int i = 0; i + 1 < xs.Count; i += 2 )
				{
					Rect rect = Rect.MinMaxRect( xs[i], ys[k], xs[i + 1], ys[k + 1] );
					// 和下面同宽的矩形合成一个
					int j = rects.Count - 1;
					// Searches backwards for a rectangle with the same left and right edges whose
					// top meets this band's bottom.
					while( j >= 0 && !( CRUtility.PointLikeEqual( rects[j].xMin, rect.xMin ) && CRUtility.PointLikeEqual( rects[j].xMax, rect.xMax )
						&& CRUtility.PointLikeEqual( rects[j].yMax, rect.yMin ) ) )
					{
						--j;
					}
					if( j >= 0 )
					{
						rects[j] = Rect.MinMaxRect( rect.xMin, rects[j].yMin, rect.xMax, rect.yMax );
					}
					else
					{
						rects.Add( rect );
					}
				}
			}
			return rects;
		}

		// 生成3D大厅前：门所在的区域墙数，Hall3D 每切一个门洞减一
		public void PrepareFor3DHall()
		{
			foreach( CRThing thing in m_ThingList )
			{
				thing.tempNum = 0;
				if( thing.type != CRThingType.DoorOpening && thing.type != CRThingType.SingleDoor
					&& thing.type != CRThingType.DoubleDoor && thing.type != CRThingType.MultipDoor )
				{
					continue;
				}
				foreach( CRRegion region in m_RegionList )
				{
					List<CRPoint> points = region.withPoints;
					for( int i = 0; i < points.Count; ++i )
					{
						if( CRUtility.IsInRectangle( thing.position, points[i].point, points[( i + 1 ) % points.Count].point ) )
						{
							++thing.tempNum;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Raises delete events for everything before emptying, and leaves the plan marked
		/// unedited.
		/// </summary>
		public void ClearAll()
		{
			Clear( true );
			m_IsEdited = false;
		}

		/// <summary>
		/// Point indices are assigned first because the Lines and Regions elements written after
		/// them refer to points by tempIdx. Numbers use float.ToString with the current culture,
		/// matching the float.Parse calls in LoadFromXml.
		/// </summary>
		public void SaveToXml( XmlDocument xmlDoc, XmlElement parent )
		{
			XmlElement node = xmlDoc.CreateElement( "Points" );
			for( int i = 0; i < m_PointList.Count; ++i )
			{
				CRPoint point = m_PointList[i];
				point.tempIdx = i;
				XmlElement child = xmlDoc.CreateElement( "Point" );
				child.SetAttribute( "x", point.x.ToString() );
				child.SetAttribute( "y", point.y.ToString() );
				node.AppendChild( child );
			}
			parent.AppendChild( node );

			node = xmlDoc.CreateElement( "Lines" );
			foreach( CRLine line in m_LineList )
			{
				XmlElement child = xmlDoc.CreateElement( "Line" );
				// Concatenating with string.Empty turns a null style into "", so every attribute
				// is always written.
				child.SetAttribute( "p1", string.Empty + line.p1.tempIdx );
				child.SetAttribute( "p2", string.Empty + line.p2.tempIdx );
				child.SetAttribute( "wallType", string.Empty + line.wallType );
				child.SetAttribute( "decoStyle", string.Empty + line.decoStyle );
				child.SetAttribute( "decoStyle2", string.Empty + line.decoStyle2 );
				node.AppendChild( child );
			}
			parent.AppendChild( node );

			node = xmlDoc.CreateElement( "Regions" );
			foreach( CRRegion region in m_RegionList )
			{
				string points = string.Empty;
				foreach( CRPoint point in region.withPoints )
				{
					points += ( points.Length > 0 ? "," : string.Empty ) + point.tempIdx;
				}
				XmlElement child = xmlDoc.CreateElement( "Region" );
				child.SetAttribute( "points", points );
				child.SetAttribute( "hallClass", string.Empty + region.hallClass );
				child.SetAttribute( "hallHeight", region.hallHeight.ToString() );
				child.SetAttribute( "decoStyleTop", string.Empty + region.decoStyleTop );
				child.SetAttribute( "floorStyle", string.Empty + region.floorStyle );
				node.AppendChild( child );
			}
			parent.AppendChild( node );

			SaveThingsToXml( xmlDoc, parent, "Things", m_ThingList );
			SaveThingsToXml( xmlDoc, parent, "Tables", m_TableList );
			SaveThingsToXml( xmlDoc, parent, "MaxTables", m_TableMaxList );

			node = xmlDoc.CreateElement( "Painting" );
			node.SetAttribute( "x", paintingImageSize.x.ToString() );
			node.SetAttribute( "y", paintingImageSize.y.ToString() );
			parent.AppendChild( node );
		}

		// nodeList: <WeddingHall> 的子节点，其他节点跳过
		public void LoadFromXml( XmlNodeList nodeList, bool bNotify )
		{
			Clear( bNotify );
			foreach( XmlElement xe in nodeList )
			{
				if( xe.Name == "Points" )
				{
					foreach( XmlElement child in xe )
					{
						m_PointList.Add( new CRPoint( float.Parse( child.GetAttribute( "x" ) ), float.Parse( child.GetAttribute( "y" ) ), "P" + m_PointIndex++ ) );
					}
				}
				else if( xe.Name == "Lines" )
				{
					foreach( XmlElement child in xe )
					{
						CRLine line = new CRLine( m_PointList[int.Parse( child.GetAttribute( "p1" ) )], m_PointList[int.Parse( child.GetAttribute( "p2" ) )], "L" + m_LineIndex++ );
						line.wallType = int.Parse( child.GetAttribute( "wallType" ) );
						line.decoStyle = child.GetAttribute( "decoStyle" );
						line.decoStyle2 = child.GetAttribute( "decoStyle2" );
						m_LineList.Add( line );
					}
				}
				else if( xe.Name == "Regions" )
				{
					foreach( XmlElement child in xe )
					{
						CRRegion region = new CRRegion();
						foreach( string index in child.GetAttribute( "points" ).Split( ',' ) )
						{
							region.AddPoint( m_PointList[int.Parse( index )] );
						}
						region.hallClass = int.Parse( child.GetAttribute( "hallClass" ) );
						region.hallHeight = float.Parse( child.GetAttribute( "hallHeight" ) );
						region.decoStyleTop = child.GetAttribute( "decoStyleTop" );
						region.floorStyle = child.GetAttribute( "floorStyle" );
						region.CalculateArea();
						m_RegionList.Add( region );
					}
				}
				else if( xe.Name == "Things" || xe.Name == "Tables" || xe.Name == "MaxTables" )
				{
					List<CRThing> list = xe.Name == "Things" ? m_ThingList : xe.Name == "Tables" ? m_TableList : m_TableMaxList;
					foreach( XmlElement child in xe )
					{
						CRThing thing = new CRThing( (CRThingType)Enum.Parse( typeof( CRThingType ), child.GetAttribute( "type" ) ) );
						thing.position = new Vector2( float.Parse( child.GetAttribute( "x" ) ), float.Parse( child.GetAttribute( "y" ) ) );
						thing.rotateAngle = float.Parse( child.GetAttribute( "rotateAngle" ) );
						thing.size = float.Parse( child.GetAttribute( "size" ) );
						thing.scale = new Vector2( float.Parse( child.GetAttribute( "scaleX" ) ), float.Parse( child.GetAttribute( "scaleY" ) ) );
						thing.number = int.Parse( child.GetAttribute( "number" ) );
						thing.decoStyle = child.GetAttribute( "decoStyle" );
						list.Add( thing );
					}
				}
				else if( xe.Name == "Painting" )
				{
					paintingImageSize = new Vector2( float.Parse( xe.GetAttribute( "x" ) ), float.Parse( xe.GetAttribute( "y" ) ) );
				}
			}
			if( bNotify )
			{
				NotifyAll( CREventType.Add );
			}
			m_IsEdited = false;
			CRUndoManager.Instance.Reset();
		}

		// 撤销快照
		internal CRUndoSlice GetUndoSlice()
		{
			CRUndoSlice slice = new CRUndoSlice();
			slice.m_points = new Vector2[m_PointList.Count];
			for( int i = 0; i < m_PointList.Count; ++i )
			{
				m_PointList[i].tempIdx = i;
				slice.m_points[i] = m_PointList[i].point;
			}
			slice.m_linesP1 = new int[m_LineList.Count];
			slice.m_linesP2 = new int[m_LineList.Count];
			for( int i = 0; i < m_LineList.Count; ++i )
			{
				slice.m_linesP1[i] = m_LineList[i].p1.tempIdx;
				slice.m_linesP2[i] = m_LineList[i].p2.tempIdx;
			}
			slice.m_regions = new CRUndoRegion[m_RegionList.Count];
			for( int i = 0; i < m_RegionList.Count; ++i )
			{
				CRRegion region = m_RegionList[i];
				CRUndoRegion undoRegion = new CRUndoRegion();
				undoRegion.m_points = new int[region.withPoints.Count];
				for( int j = 0; j < region.withPoints.Count; ++j )
				{
					undoRegion.m_points[j] = region.withPoints[j].tempIdx;
				}
				undoRegion.m_HallClass = region.hallClass;
				undoRegion.m_HallHeight = region.hallHeight;
				slice.m_regions[i] = undoRegion;
			}
			slice.m_things = CloneThings( m_ThingList ).ToArray();
			slice.m_tables = CloneThings( m_TableList ).ToArray();
			slice.m_maxTables = CloneThings( m_TableMaxList ).ToArray();
			return slice;
		}
		// 恢复快照；快照里没有的墙类型和风格从位置相同的旧墙、旧区域带过来
		internal void SetUndoSlice( CRUndoSlice slice )
		{
			List<CRLine> oldLines = new List<CRLine>( m_LineList );
			List<CRRegion> oldRegions = new List<CRRegion>( m_RegionList );
			Clear( true );
			if( slice.isValid )
			{
				foreach( Vector2 pos in slice.m_points )
				{
					m_PointList.Add( new CRPoint( pos.x, pos.y, "P" + m_PointIndex++ ) );
				}
				for( int i = 0; i < slice.m_linesP1.Length; ++i )
				{
					CRLine line = new CRLine( m_PointList[slice.m_linesP1[i]], m_PointList[slice.m_linesP2[i]], "L" + m_LineIndex++ );
					foreach( CRLine old in oldLines )
					{
						// Endpoints must match in the same order, so a wall drawn the other way
						// gets no styles. With several matches, the last one wins.
						if( old.p1.LikeEqual( line.p1 ) && old.p2.LikeEqual( line.p2 ) )
						{
							line.wallType = old.wallType;
							line.decoStyle = old.decoStyle;
							line.decoStyle2 = old.decoStyle2;
						}
					}
					m_LineList.Add( line );
				}
				foreach( CRUndoRegion undoRegion in slice.m_regions )
				{
					CRRegion region = new CRRegion();
					foreach( int index in undoRegion.m_points )
					{
						region.AddPoint( m_PointList[index] );
					}
					region.hallClass = undoRegion.m_HallClass;
					region.hallHeight = undoRegion.m_HallHeight;
					region.CalculateArea();
					foreach( CRRegion old in oldRegions )
					{
						// Regions are matched by exact bounding box; the last match wins.
						if( old.boxMin == region.boxMin && old.boxMax == region.boxMax )
						{
							region.decoStyleTop = old.decoStyleTop;
							region.floorStyle = old.floorStyle;
						}
					}
					m_RegionList.Add( region );
				}
			}
			m_ThingList.AddRange( CloneThings( new List<CRThing>( slice.m_things ) ) );
			m_TableList.AddRange( CloneThings( new List<CRThing>( slice.m_tables ) ) );
			m_TableMaxList.AddRange( CloneThings( new List<CRThing>( slice.m_maxTables ) ) );
			NotifyAll( CREventType.Add );
			SetEdited();
		}

		/// <summary>
		/// Delete events are raised before the lists are emptied, so handlers still see the items.
		/// </summary>
		private void Clear( bool bNotify )
		{
			if( bNotify )
			{
				NotifyAll( CREventType.Delete );
			}
			m_PointList.Clear();
			m_LineList.Clear();
			m_RegionList.Clear();
			m_ThingList.Clear();
			m_TableList.Clear();
			m_TableMaxList.Clear();
			m_PointIndex = 0;
			m_LineIndex = 0;
			m_MoveLine = null;
			m_MoveThings.Clear();
		}

		// 界面按点、线、区域、物体的顺序生成，删除时先删区域和线再删点
		private void NotifyAll( CREventType type )
		{
			if( type == CREventType.Add )
			{
				foreach( CRPoint point in m_PointList )
				{
					OnEvent( m_PointEvents, point, type );
				}
				foreach( CRLine line in m_LineList )
				{
					OnEvent( m_LineEvents, line, type );
				}
			}
			foreach( CRRegion region in m_RegionList )
			{
				OnEvent( m_RegionEvents, region, type );
			}
			if( type == CREventType.Delete )
			{
				foreach( CRLine line in m_LineList )
				{
					OnEvent( m_LineEvents, line, type );
				}
				foreach( CRPoint point in m_PointList )
				{
					OnEvent( m_PointEvents, point, type );
				}
			}
			foreach( CRThing thing in m_ThingList )
			{
				OnEvent( m_ThingEvents, thing, type );
			}
		}

		/// <summary>
		/// Does not put the thing in any list; callers do that first.
		/// </summary>
		private CRThing AddThing( CRThing thing, bool bNotify, bool bUndo )
		{
			if( bNotify )
			{
				OnEvent( m_ThingEvents, thing, CREventType.Add );
			}
			SetEdited();
			if( bUndo )
			{
				CRUndoManager.Instance.Record();
			}
			return thing;
		}

		/// <summary>
		/// Returns the first point within PointLikeEqual tolerance on both axes.
		/// </summary>
		private CRPoint FindPoint( Vector2 pos )
		{
			foreach( CRPoint point in m_PointList )
			{
				if( IsSamePoint( point.point, pos ) )
				{
					return point;
				}
			}
			return null;
		}
		// 吸附到已有的点
		private Vector2 SnapPoint( Vector2 pos )
		{
			CRPoint point = FindPoint( pos );
			return point != null ? point.point : pos;
		}

		// 新线不能太短、不能穿过已有的点、不能和已有的线重叠或交叉
		private bool CanAddLine( Vector2 s1, Vector2 s2 )
		{
			if( IsSamePoint( s1, s2 ) )
			{
				return false;
			}
			foreach( CRPoint point in m_PointList )
			{
				if( IsPointOnLine( point.point, s1, s2 ) && !IsSamePoint( point.point, s1 ) && !IsSamePoint( point.point, s2 ) )
				{
					return false;
				}
			}
			foreach( CRLine line in m_LineList )
			{
				if( IsPointOnLine( ( s1 + s2 ) * 0.5f, line.p1.point, line.p2.point ) )
				{
					return false;
				}
				if( CRUtility.LineIntersection( s1, s2, line.p1.point, line.p2.point ) == 1 )
				{
					Vector2 cross = CRUtility.GetLastIntersection();
					if( !IsSamePoint( cross, s1 ) && !IsSamePoint( cross, s2 )
						&& CRUtility.IsInRectangle( cross, s1, s2 ) && CRUtility.IsInRectangle( cross, line.p1.point, line.p2.point ) )
					{
						return false;
					}
				}
			}
			return true;
		}

		// 新点落在线上时把线拆成两段，所在区域也插入这个点
		private CRPoint AddPoint( Vector2 pos )
		{
			CRPoint point = FindPoint( pos );
			if( point != null )
			{
				return point;
			}
			point = new CRPoint( pos.x, pos.y, "P" + m_PointIndex++ );
			m_PointList.Add( point );
			OnEvent( m_PointEvents, point, CREventType.Add );

			CRLine line = GetLineIncludePoint( pos );
			if( line != null )
			{
				CRPoint p1 = line.p1;
				CRPoint p2 = line.p2;
				line.ChangeP2( point );
				CRLine line2 = new CRLine( point, p2, "L" + m_LineIndex++ );
				line2.wallType = line.wallType;
				line2.decoStyle = line.decoStyle;
				line2.decoStyle2 = line.decoStyle2;
				m_LineList.Add( line2 );
				OnEvent( m_LineEvents, line, CREventType.Modify );
				OnEvent( m_LineEvents, line2, CREventType.Add );
				foreach( CRRegion region in m_RegionList )
				{
					if( region.InsertPoint( p1, p2, point ) )
					{
						UpdateRegion( region );
					}
				}
			}
			return point;
		}

		// 新线成环：在区域内则拆分该区域，否则环就是新区域
		private void CloseRegion( CRLine line )
		{
			List<CRLine> lines = GetLoopLines();
			if( !lines.Contains( line ) )
			{
				return;
			}
			CRRegion region = GetRegionIncludePoint( ( line.p1.point + line.p2.point ) * 0.5f );
			List<CRPoint> face = TraceFace( line.p1, line.p2, lines );
			if( region != null && face != null && SplitRegion( region, face ) )
			{
				return;
			}
			AddRegion( face );
			AddRegion( TraceFace( line.p2, line.p1, lines ) );
		}

		// 去掉悬空的线，剩下的线都在环上
		private List<CRLine> GetLoopLines()
		{
			List<CRLine> lines = new List<CRLine>( m_LineList );
			bool removed = true;
			while( removed )
			{
				removed = false;
				for( int i = lines.Count - 1; i >= 0; --i )
				{
					if( LineCount( lines[i].p1, lines ) < 2 || LineCount( lines[i].p2, lines ) < 2 )
					{
						lines.RemoveAt( i );
						removed = true;
					}
				}
			}
			return lines;
		}

		// 从 from→to 出发沿线的右侧走一圈（每个点右转最急），回到起点得到一个环；环上有重复点返回null
		private static List<CRPoint> TraceFace( CRPoint from, CRPoint to, List<CRLine> lines )
		{
			List<CRPoint> face = new List<CRPoint>();
			face.Add( from );
			CRPoint prev = from;
			CRPoint point = to;
			while( face.Count <= lines.Count )
			{
				CRPoint next = null;
				float minAngle = 361f;
				foreach( CRLine line in point.withLines )
				{
					CRPoint other = line.p1 == point ? line.p2 : line.p1;
					if( other != prev && lines.Contains( line ) )
					{
						float angle = CRUtility.LineAngle( point.point, prev.point, other.point, false );
						if( angle < minAngle )
						{
							minAngle = angle;
							next = other;
						}
					}
				}
				if( next == null )
				{
					return null;
				}
				if( point == from )
				{
					return next == to ? face : null;
				}
				if( face.Contains( point ) )
				{
					return null;
				}
				face.Add( point );
				prev = point;
				point = next;
			}
			return null;
		}

		// 顺时针的环才是有界的新区域
		private void AddRegion( List<CRPoint> face )
		{
			if( face == null || face.Count < 3 || SignedArea( face ) >= 0f )
			{
				return;
			}
			CRRegion region = new CRRegion();
			region.AddPoint( face[1] );
			region.AddPoint( face[0] );
			region.AddPointsWithLine( face[1], face[0], face.GetRange( 2, face.Count - 2 ) );
			region.CalculateArea();
			m_RegionList.Add( region );
			OnEvent( m_RegionEvents, region, CREventType.Add );
		}

		// 区域内从边界点a到边界点b画的墙（环face里a、b之间的新点）把区域一分为二
		private bool SplitRegion( CRRegion region, List<CRPoint> face )
		{
			int n = face.Count;
			int ia = 0;
			while( region.HasPoint( face[ia] ) < 0 )
			{
				ia = ( ia + n - 1 ) % n;
				if( ia == 0 )
				{
					return false;
				}
			}
			int ib = 1;
			while( region.HasPoint( face[ib] ) < 0 )
			{
				ib = ( ib + 1 ) % n;
			}
			CRPoint a = face[ia];
			CRPoint b = face[ib];
			if( a == b )
			{
				return false;
			}
			List<CRPoint> chain = new List<CRPoint>();
			for( int i = ( ia + 1 ) % n; i != ib; i = ( i + 1 ) % n )
			{
				chain.Add( face[i] );
			}

			CRRegion newRegion;
			if( region.HasLine( a, b ) >= 0 )
			{
				// a b 是相邻点：新墙和原来的边围成新区域
				CRPoint first = region.withPoints[( region.HasPoint( a ) + 1 ) % region.withPoints.Count] == b ? a : b;
				newRegion = new CRRegion();
				newRegion.AddPoint( first == a ? b : a );
				newRegion.AddPoint( first );
				newRegion.AddPointsWithLine( first == a ? b : a, first, chain );
			}
			else
			{
				List<CRRegion> outRegions = region.SplitRegion( new List<CRPoint> { a, b } );
				if( outRegions.Count == 0 )
				{
					return false;
				}
				newRegion = outRegions[0];
				// 折线墙时 a-b 是斜边，IsInRegion 只数竖边会判错而留下这些点
				foreach( CRPoint point in newRegion.withPoints )
				{
					if( point != a && point != b )
					{
						region.RemovePoint( point );
					}
				}
				InsertChain( newRegion, a, b, chain );
			}
			InsertChain( region, a, b, chain );
			newRegion.hallHeight = region.hallHeight;
			newRegion.decoStyleTop = region.decoStyleTop;
			newRegion.floorStyle = region.floorStyle;
			newRegion.CalculateArea();
			UpdateRegion( region );
			m_RegionList.Add( newRegion );
			OnEvent( m_RegionEvents, newRegion, CREventType.Add );
			return true;
		}

		// 按区域的走向把 a→b 之间的新点插在相邻的 a b 之间
		private static void InsertChain( CRRegion region, CRPoint a, CRPoint b, List<CRPoint> chain )
		{
			bool forward = region.withPoints[( region.HasPoint( a ) + 1 ) % region.withPoints.Count] == b;
			CRPoint prev = forward ? a : b;
			CRPoint next = forward ? b : a;
			for( int i = 0; i < chain.Count; ++i )
			{
				CRPoint point = chain[forward ? i : chain.Count - 1 - i];
				region.InsertPoint( prev, next, point );
				prev = point;
			}
		}

		/// <summary>
		/// Every change to an existing region's shape goes through here, so its area is recomputed
		/// before listeners hear Modify.
		/// </summary>
		private void UpdateRegion( CRRegion region )
		{
			region.CalculateArea();
			OnEvent( m_RegionEvents, region, CREventType.Modify );
		}

		private static bool IsSamePoint( Vector2 p1, Vector2 p2 )
		{
			return CRUtility.PointLikeEqual( p1.x, p2.x ) && CRUtility.PointLikeEqual( p1.y, p2.y );
		}

		/// <summary>
		/// The cross product equals the perpendicular distance times the segment length, so this
		/// tests distance &lt; PointEPSINON inside the segment's bounding box. Example: segment
		/// (0,0)-(1000,0) and point (500,h) give 1000·|h| &lt; EPS·1000, that is |h| &lt; EPS. A
		/// zero-length segment never matches.
		/// </summary>
		private static bool IsPointOnLine( Vector2 point, Vector2 p1, Vector2 p2 )
		{
			Vector2 p12 = p2 - p1;
			Vector2 p1p = point - p1;
			return CRUtility.IsInRectangle( point, p1, p2 )
				&& Mathf.Abs( p12.x * p1p.y - p12.y * p1p.x ) < CRUtility.PointEPSINON * p12.magnitude;
		}

		/// <summary>
		/// Counts only the lines of this point that are in the given subset.
		/// </summary>
		private static int LineCount( CRPoint point, List<CRLine> lines )
		{
			int count = 0;
			foreach( CRLine line in point.withLines )
			{
				if( lines.Contains( line ) )
				{
					++count;
				}
			}
			return count;
		}

		/// <summary>
		/// Shoelace formula. Example: (0,0),(0,1),(1,1),(1,0) gives terms 0, -1, -1, 0, so the area
		/// is -1.
		/// </summary>
		private static float SignedArea( List<CRPoint> points )
		{
			float area = 0f;
			for( int i = 0; i < points.Count; ++i )
			{
				CRPoint pB = points[( i + 1 ) % points.Count];
				area += points[i].x * pB.y - pB.x * points[i].y;
			}
			return area * 0.5f;
		}

		private static List<CRThing> CloneThings( List<CRThing> things )
		{
			List<CRThing> clones = new List<CRThing>();
			foreach( CRThing thing in things )
			{
				clones.Add( thing.Clone() );
			}
			return clones;
		}

		/// <summary>
		/// Every child is named "Thing"; the parent element's name tells which list it belongs to.
		/// The type is written as its enum name for Enum.Parse on load.
		/// </summary>
		private static void SaveThingsToXml( XmlDocument xmlDoc, XmlElement parent, string name, List<CRThing> things )
		{
			XmlElement node = xmlDoc.CreateElement( name );
			foreach( CRThing thing in things )
			{
				XmlElement child = xmlDoc.CreateElement( "Thing" );
				child.SetAttribute( "type", thing.type.ToString() );
				child.SetAttribute( "x", thing.position.x.ToString() );
				child.SetAttribute( "y", thing.position.y.ToString() );
				child.SetAttribute( "rotateAngle", thing.rotateAngle.ToString() );
				child.SetAttribute( "size", thing.size.ToString() );
				child.SetAttribute( "scaleX", thing.scale.x.ToString() );
				child.SetAttribute( "scaleY", thing.scale.y.ToString() );
				child.SetAttribute( "number", string.Empty + thing.number );
				child.SetAttribute( "decoStyle", string.Empty + thing.decoStyle );
				node.AppendChild( child );
			}
			parent.AppendChild( node );
		}

		/// <summary>
		/// Skips null or empty names and ones already listed.
		/// </summary>
		private static void AddStyle( List<string> styles, string style )
		{
			if( !string.IsNullOrEmpty( style ) && !styles.Contains( style ) )
			{
				styles.Add( style );
			}
		}

		/// <summary>
		/// TryGetValue leaves handlers null for a new key, and adding a null delegate yields the
		/// handler itself. Adding the same handler twice makes it run twice.
		/// </summary>
		private static void AddHandler<T>( Dictionary<string, Action<T, CREventType>> events, Action<T, CREventType> handler, string key )
		{
			Action<T, CREventType> handlers;
			events.TryGetValue( key, out handlers );
			events[key] = handlers + handler;
		}
		/// <summary>
		/// The key is kept even when its delegate becomes null; OnEvent skips nulls.
		/// </summary>
		private static void RemoveHandler<T>( Dictionary<string, Action<T, CREventType>> events, Action<T, CREventType> handler, string key )
		{
			Action<T, CREventType> handlers;
			if( events.TryGetValue( key, out handlers ) )
			{
				events[key] = handlers - handler;
			}
		}
		private static void OnEvent<T>( Dictionary<string, Action<T, CREventType>> events, T item, CREventType type )
		{
			// Dispatches over a copy of the values, so a handler may register or unregister during
			// the call without changing the dictionary being enumerated.
			foreach( Action<T, CREventType> handlers in new List<Action<T, CREventType>>( events.Values ) )
			{
				if( handlers != null )
				{
					handlers( item, type );
				}
			}
		}
	}
}
