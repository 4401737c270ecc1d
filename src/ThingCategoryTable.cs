/*
 * Builds a tree of named, numbered categories in which each item knows its parent and children,
 * and can write its subtree as indented lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThingCategoryItem
{
	private int m_Id;
	private string m_Name;
	private ThingCategoryItem m_Parent;
	private List<ThingCategoryItem> m_Childs = new List<ThingCategoryItem>();

	public ThingCategoryItem(string name, int id)
	{
		m_Name = name;
		m_Id = id;
	}

	public string Name
	{
		get
		{
			return m_Name;
		}
	}

	public string WholeName
	{
		get
		{
			// Only one parent level is prefixed. For example, parent "A" with child "B" gives "A
			// B".
			return (m_Parent != null) ? m_Parent.Name + " " + m_Name : m_Name;
		}
	}

	public int Id
	{
		get
		{
			return m_Id;
		}
	}

	public ThingCategoryItem Parent
	{
		get
		{
			return m_Parent;
		}

		set
		{
			// Each assignment appends this item to the new parent's Childs. Nothing is removed
			// from an earlier parent's list.
			m_Parent = value;
			if (m_Parent != null)
			{
				m_Parent.m_Childs.Add(this);
			}
		}
	}

	public List<ThingCategoryItem> Childs
	{
		get
		{
			return m_Childs;
		}
	}

	public void DebugInfo(int level = 0)
	{
		// Level 2 with Id 5 and Name "X" gives "--/ 5 - X". Children are written one level deeper.
		string s0 = string.Empty;
		for(int i = 0; i < level; i++)
		{
			s0 += "-";
		}
		s0 += "/ ";
		HBLog.Debug(s0 + Id + " - " + Name);

		level++;
		foreach (ThingCategoryItem item in Childs)
		{
			item.DebugInfo(level);
		}
	}
}
