/*
 * Keeps a linear snapshot history with a cursor, where m_Slices[m_Index] is the state currently
 * shown. Record drops each slice after the cursor and appends a fresh snapshot from
 * CloseRegionManager. Undo and Redo move the cursor and push that slice back with SetUndoSlice,
 * which marks the plan edited but records nothing. Example: with slices A, B, C at index 2, Undo
 * shows B at index 1; Record then removes C and appends D at index 2.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FenvoVan
{
	// 户型图的撤销恢复：每次修改后保存一份快照
	public class CRUndoManager
	{
		private static CRUndoManager m_Instance;

		private List<CRUndoSlice> m_Slices = new List<CRUndoSlice>();
		private int m_Index;

		public static CRUndoManager Instance
		{
			get
			{
				if( m_Instance == null )
				{
					m_Instance = new CRUndoManager();
				}
				return m_Instance;
			}
		}

		private CRUndoManager()
		{
			// 初始为空户型
			CRUndoSlice empty = new CRUndoSlice();
			empty.m_points = new Vector2[0];
			empty.m_linesP1 = new int[0];
			empty.m_linesP2 = new int[0];
			empty.m_regions = new CRUndoRegion[0];
			empty.m_things = new CRThing[0];
			empty.m_tables = new CRThing[0];
			empty.m_maxTables = new CRThing[0];
			m_Slices.Add( empty );
			m_Index = 0;
		}

		// 以当前户型为起点，清空撤销记录
		public void Reset()
		{
			m_Slices.Clear();
			// LoadFromXml calls this, so the loaded plan becomes the base state that cannot be
			// undone past.
			m_Slices.Add( CloseRegionManager.Instance.GetUndoSlice() );
			m_Index = 0;
		}

		// 修改后记录
		public void Record()
		{
			if( m_Index < m_Slices.Count - 1 )
			{
				m_Slices.RemoveRange( m_Index + 1, m_Slices.Count - m_Index - 1 );
			}
			m_Slices.Add( CloseRegionManager.Instance.GetUndoSlice() );
			m_Index = m_Slices.Count - 1;
		}

		public bool Undo()
		{
			// Index 0 is the base state, so there is nothing before it to restore.
			if( m_Index <= 0 )
			{
				return false;
			}
			--m_Index;
			CloseRegionManager.Instance.SetUndoSlice( m_Slices[m_Index] );
			return true;
		}

		public bool Redo()
		{
			if( m_Index >= m_Slices.Count - 1 )
			{
				return false;
			}
			++m_Index;
			CloseRegionManager.Instance.SetUndoSlice( m_Slices[m_Index] );
			return true;
		}
	}
}
