/*
 * SetLightmap records the lightmaps active at call time as the lights-on set and builds a parallel
 * lights-off set from the bundle. SwapLightmap installs one of the two, so SetLightmap must run
 * while the scene's own lightmaps are applied.
 */
using UnityEngine;

// 灯光贴图：场景自带亮灯的光照贴图，_lmd 资源包中是灭灯的光照贴图（Lightmap-<序号>_comp_light / _comp_dir），开关灯时切换
public class LightmapSet
{
	AssetBundle m_AssetBundle;
	LightmapData[] m_LightOnMaps;
	LightmapData[] m_LightOffMaps;

	public void SetLightmap(string lmdBundlePath)
	{
		Clear();
		m_AssetBundle = AssetBundle.LoadFromFile(lmdBundlePath);
		if (m_AssetBundle == null)
		{
			HBLog.Warning("load lightmap failed: " + lmdBundlePath);
			return;
		}

		m_LightOnMaps = LightmapSettings.lightmaps;
		m_LightOffMaps = new LightmapData[m_LightOnMaps.Length];
		for (int i = 0; i < m_LightOnMaps.Length; i++)
		{
			LightmapData data = new LightmapData();
			Texture2D color = m_AssetBundle.LoadAsset<Texture2D>("Lightmap-" + i + "_comp_light");
			Texture2D dir = m_AssetBundle.LoadAsset<Texture2D>("Lightmap-" + i + "_comp_dir");
			// A missing texture for index i falls back to that slot's lights-on texture, so that
			// slot looks the same in both states.
			data.lightmapColor = color != null ? color : m_LightOnMaps[i].lightmapColor;
			data.lightmapDir = dir != null ? dir : m_LightOnMaps[i].lightmapDir;
			m_LightOffMaps[i] = data;
		}
	}

	// 贴图已读出，释放资源包（保留已加载的贴图）
	public void UnloadAssetBundle()
	{
		if (m_AssetBundle != null)
		{
			m_AssetBundle.Unload(false);
			m_AssetBundle = null;
		}
	}

	public void Clear()
	{
		UnloadAssetBundle();
		m_LightOnMaps = null;
		m_LightOffMaps = null;
	}

	public void SwapLightmap(bool lightOff)
	{
		// Before a successful SetLightmap, after Clear, or after a failed load, swapping does
		// nothing.
		if (m_LightOnMaps == null || m_LightOffMaps == null)
		{
			return;
		}
		LightmapSettings.lightmaps = lightOff ? m_LightOffMaps : m_LightOnMaps;
	}
}
