/*
 * Loads the hall style catalogue into a lazily created singleton and tells the download module
 * which asset bundles each style uses. LoadStyleData is a coroutine: it requests the house asset
 * list, downloads those assets if the config file is not on disk yet, then parses the XML, falling
 * back to the copy under Resources. A successful parse replaces styleHallTyples as a whole and
 * re-registers each style's bundles; a failed parse leaves the previous table in place. Preview
 * images come from the house asset bundle first, then from Resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// 大厅风格表：从服务器的 "styleconfig" 户型资源读取（没有或读不了时用 Resources 里的 HouseStyle/styleconfig），
/// 并告诉下载模块每个风格要用到哪些户型资源包
/// </summary>
public class UtilityStruct
{
	private static UtilityStruct m_Instance;

	public static UtilityStruct Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new UtilityStruct();
			}
			return m_Instance;
		}
	}

	private const string StyleConfigKey = "styleconfig";

	public List<StyleHallTyple> styleHallTyples = new List<StyleHallTyple>();
	public string AssetRoot = "Assets/HouseStyle/";   // 户型资源包内的资源路径前缀
	public string ResRoot = "HouseStyle/";            // 资源包里没有时，Resources 下的路径前缀

	public StyleHallTyple GetHallTyple(HallElementType elementType)
	{
		for (int i = 0; i < styleHallTyples.Count; i++)
		{
			if (styleHallTyples[i].elementType == elementType)
			{
				return styleHallTyples[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 风格预览图：先从户型资源包读，没有时用 Resources 里的
	/// </summary>
	public Texture2D LoadAssetOfImage(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		Texture2D tex = ThingManager.LoadHouseImageFromAsset(path, AssetRoot);
		if (tex == null)
		{
			tex = Resources.Load<Texture2D>(ResRoot + path);
		}
		return tex;
	}

	public IEnumerator LoadStyleData()
	{
		yield return RequestData.RequestHouseThing(false);

		string filePath = ThingManager.GetHouseStyleConfigFile();
		// An empty path skips the download; File.Exists is then false below, so the Resources copy
		// is parsed.
		if (!string.IsNullOrEmpty(filePath) && !File.Exists(filePath))
		{
			DownloadFileQueue downloadQueue = ThingDownload.DownloadHouseThing(RequestData.GetHouseThingList(), false);
			// The coroutine drives the queue itself, calling Update once per frame until IsDone; a
			// queue that never started is already done.
			while (!downloadQueue.IsDone)
			{
				downloadQueue.Update();
				yield return null;
			}
		}

		// Existence is checked again because a failed download leaves no file.
		bool loaded = File.Exists(filePath) && ParseStyleData(File.ReadAllText(filePath), filePath);
		if (!loaded)
		{
			TextAsset xml = Resources.Load<TextAsset>(ResRoot + StyleConfigKey);
			if (xml == null || !ParseStyleData(xml.text, ResRoot + StyleConfigKey))
			{
				HBLog.Error("error -- no house style config");
			}
		}
	}

	private bool ParseStyleData(string text, string from)
	{
		List<StyleHallTyple> types = new List<StyleHallTyple>();
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text);
			// Malformed XML, a missing StyleConfig root or an unknown enum name all throw and are
			// caught below, so a partly built list is discarded.
			foreach (XmlElement elem in doc.SelectSingleNode("StyleConfig").ChildNodes)
			{
				StyleHallTyple type = new StyleHallTyple();
				type.elementType = (HallElementType)Enum.Parse(typeof(HallElementType), elem.GetAttribute("elementType"));
				foreach (XmlElement node in elem.ChildNodes)
				{
					StylePrefab style = new StylePrefab();
					style.styleName = node.GetAttribute("styleName");
					style.byStyleName = node.GetAttribute("byStyleName");
					style.styleImagePath = node.GetAttribute("styleImagePath");
					style.template1Path = node.GetAttribute("template1Path");
					style.template2Path = node.GetAttribute("template2Path");
					style.pillarTemp1Path = node.GetAttribute("pillarTemp1Path");
					style.pillarTemp2Path = node.GetAttribute("pillarTemp2Path");
					style.fillTempPath = node.GetAttribute("fillTempPath");
					// Without this attribute, the style keeps the SquareTiling default.
					if (node.HasAttribute("sortTyple"))
					{
						style.sortTyple = (SortTyple)Enum.Parse(typeof(SortTyple), node.GetAttribute("sortTyple"));
					}
					type.multiStyles.Add(style);
				}
				types.Add(type);
			}
		}
		catch (Exception e)
		{
			HBLog.Warning("house style config unreadable (" + from + "): " + e.Message);
			return false;
		}

		// Assigned only after the whole parse succeeds, so a half-filled table is never published.
		styleHallTyples = types;
		AddStyleABFiles();
		return true;
	}

	/// <summary>
	/// 每个风格的模板所在的户型资源包（路径中 "/" 前的部分），下载户型方案时按其风格下载
	/// </summary>
	private void AddStyleABFiles()
	{
		Dictionary<string, List<string>> styleFiles = new Dictionary<string, List<string>>();
		foreach (StyleHallTyple type in styleHallTyples)
		{
			foreach (StylePrefab style in type.multiStyles)
			{
				List<string> files;
				// Styles that share a name across element types share one list, so their bundles
				// are merged.
				if (!styleFiles.TryGetValue(style.styleName, out files))
				{
					files = new List<string>();
					styleFiles.Add(style.styleName, files);
				}
				string[] paths = { style.template1Path, style.template2Path, style.pillarTemp1Path, style.pillarTemp2Path, style.fillTempPath };
				foreach (string path in paths)
				{
					// pos > 0 skips empty paths and paths starting with '/'. For example,
					// "bundleA/wall/a.prefab" adds "bundleA", once per style.
					int pos = path.IndexOf('/');
					if (pos > 0 && !files.Contains(path.Substring(0, pos)))
					{
						files.Add(path.Substring(0, pos));
					}
				}
			}
		}

		// Cleared first, so bundles from a previously loaded config do not remain registered.
		ThingDownload.ClearHouseStyleABList();
		foreach (KeyValuePair<string, List<string>> kv in styleFiles)
		{
			ThingDownload.AddHouseStyleABFiles(kv.Key, kv.Value);
		}
	}
}
