/*
 * Stores one plan object's placement: type, position, angle, length, mirror scale, number and
 * style. Only the length is stored. Width and T-stage size come from the CRThingRule size for the
 * type, scaled by length, and height is fixed. Example: a Stage with size 6000 has width 6000 ×
 * 4000 / 8000 = 3000 and a T-stage 1500 wide and 4500 long. Clone copies every field except
 * tempNum.
 */
using UnityEngine;

namespace FenvoVan
{
	// 户型图上摆放的物体：舞台、迎宾区、桌子、门、立柱、桁架，单位毫米
	public class CRThing
	{
		private CRThingType m_Type;
		private Vector2 m_Position;
		private float m_RotateAngle;
		private float m_Size;
		private Vector2 m_Scale = Vector2.one;
		private int m_Number;
		private string m_DecoStyle;

		// 生成3D大厅时门还要开洞的墙数
		public int tempNum = 0;

		public CRThing( CRThingType Type )
		{
			m_Type = Type;
			// Starts at the type's standard length; types with no rule start at 0.
			m_Size = CRThingRule.GetThingRuleSize( Type ).x;
		}

		public CRThingType type { get { return m_Type; } }
		public Vector2 position { get { return m_Position; } set { m_Position = value; } }
		// 0-360度
		public float rotateAngle { get { return m_RotateAngle; } set { m_RotateAngle = value; } }
		// 长度
		public float size { get { return m_Size; } set { m_Size = value; } }
		// 宽度随长度按标准尺寸缩放
		public float width { get { return m_Size * Ratio( CRThingRule.GetThingRuleSize( m_Type ).y ); } }
		/// <summary>
		/// Height is not scaled by size.
		/// </summary>
		public float height { get { return CRThingRule.GetThingRuleSize( m_Type ).z; } }
		// 镜像 ±1
		public Vector2 scale { get { return m_Scale; } set { m_Scale = value; } }
		public int number { get { return m_Number; } set { m_Number = value; } }
		public string decoStyle { get { return m_DecoStyle; } set { m_DecoStyle = value; } }

		// 舞台前的T台：x宽 y高 z长
		public Vector3 GetTStageSize()
		{
			Vector3 tstage = CRThingRule.TStageSize;
			return new Vector3( m_Size * Ratio( tstage.x ), tstage.y, m_Size * Ratio( tstage.z ) );
		}

		public CRThing Clone()
		{
			CRThing thing = new CRThing( m_Type );
			thing.m_Position = m_Position;
			thing.m_RotateAngle = m_RotateAngle;
			thing.m_Size = m_Size;
			thing.m_Scale = m_Scale;
			thing.m_Number = m_Number;
			thing.m_DecoStyle = m_DecoStyle;
			return thing;
		}

		private float Ratio( float v )
		{
			float length = CRThingRule.GetThingRuleSize( m_Type ).x;
			// Returns 0 instead of dividing when the rule length is 0, so width and T-stage sizes
			// become 0.
			return length > 0f ? v / length : 0f;
		}
	}
}
