/*
 * Holds the style catalogue of one hall element type. StyleHallTyple lists the available styles
 * and finds one by name, and StylePrefab records each style's preview image, template asset paths
 * and tiling order.
 */
using System.Collections.Generic;

/// <summary>
/// 大厅某类元素（墙、门、柱、天花、地面、室外）的全部风格
/// </summary>
public class StyleHallTyple
{
	public HallElementType elementType;
	public List<StylePrefab> multiStyles = new List<StylePrefab>();

	/// <summary>
	/// 按风格名查找；找不到且 useDefault 时返回第一个风格（默认风格），否则返回 null
	/// </summary>
	public StylePrefab GetStylePrefab(string styleName, bool useDefault = false)
	{
		// Linear search that returns the first match, so among duplicate names the earlier style
		// wins.
		for (int i = 0; i < multiStyles.Count; i++)
		{
			if (multiStyles[i].styleName == styleName)
			{
				return multiStyles[i];
			}
		}
		if (useDefault && multiStyles.Count > 0)
		{
			return multiStyles[0];
		}
		return null;
	}
}

/// <summary>
/// 一种风格：预览图和模板预制体的路径（"资源包名/..."）
/// </summary>
public class StylePrefab
{
	public string styleName = string.Empty;
	public string byStyleName = string.Empty;   // 显示名
	public string styleImagePath = string.Empty;
	public string template1Path = string.Empty;
	public string template2Path = string.Empty;
	public string pillarTemp1Path = string.Empty;
	public string pillarTemp2Path = string.Empty;
	public string fillTempPath = string.Empty;
	public SortTyple sortTyple = SortTyple.SquareTiling;
}
