/*
 * Table of standard sizes per CRThingType. CRThing divides its own length by the x value here to
 * scale width and T-stage size. Types without a case get Vector3.zero, which makes CRThing's
 * derived width 0.
 */
using UnityEngine;

namespace FenvoVan
{
	// 各类物体的标准尺寸，单位毫米：x长 y宽 z高
	public class CRThingRule
	{
		// 圆桌直径
		public static Vector3 TableSize { get { return m_TableSize; } }

		// T台：x宽 y高 z长，对应标准舞台
		public static Vector3 TStageSize { get { return m_TStageSize; } }

		public static Vector3 GetThingRuleSize( CRThingType type )
		{
			switch( type )
			{
				case CRThingType.Stage:
					return new Vector3( 8000f, 4000f, 600f );
				case CRThingType.Welcome:
					return new Vector3( 4000f, 2000f, 2500f );
				case CRThingType.Sign:
				case CRThingType.Food:
					return new Vector3( 3000f, 1500f, 2500f );
				case CRThingType.MainTable:
				case CRThingType.GuestTable:
					// Both table kinds share one size. Vector3 is a struct, so callers receive a
					// copy and cannot change the stored value.
					return m_TableSize;
				case CRThingType.DoorOpening:
				case CRThingType.SingleDoor:
					// A door opening and a single door share the same size.
					return new Vector3( 1500f, 300f, 3000f );
				case CRThingType.DoubleDoor:
					return new Vector3( 3000f, 300f, 3000f );
				case CRThingType.MultipDoor:
					return new Vector3( 4500f, 300f, 3000f );
				case CRThingType.TrussLight:
					return new Vector3( 20000f, 400f, 6000f );
				case CRThingType.Pillar:
					return new Vector3( 600f, 600f, 5000f );
			}
			return Vector3.zero;
		}

		private static Vector3 m_TableSize = new Vector3( 1800f, 1800f, 750f );
		private static Vector3 m_TStageSize = new Vector3( 2000f, 600f, 6000f );
	}
}
