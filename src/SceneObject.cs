/*
 * Loads a scene from an asset bundle file into the running game additively, reports how far the
 * load has got, and then drives that scene's lighting. LoadFromFile first waits on UnloadScene,
 * then reads the bundle and loads its first scene. InitData then caches tagged light, roof and
 * cookie objects, optional lightmap data is applied through LightmapSet, and the bundles are
 * released. The fields load_step, load_abRequest and load_operation are shared with LoadProgresss,
 * which turns them into a 0–1 value while the coroutine runs. The switch and colour methods act on
 * what InitData cached, and SaveToXml and LoadFromXml persist the four light colours and the
 * cookie texture name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;

public class SceneObject : MonoBehaviour
{

	/// <summary>
	/// Captured from LightmapSettings on the first LoadFromFile only, so UnloadScene can restore
	/// the lighting that was active before any scene from a bundle was loaded.
	/// </summary>
	LightmapData[] InitialLightmap;
	LightProbes InitialLightProbes;

	string m_SceneName;
	Scene m_Scene;

	GameObject[] lightonObjs;
	GameObject[] lightoffObjs;
	GameObject[] hallroofObjs;

	Light m_LightOnInhall;
	Light m_LightOnOuthall;
	Light m_LightOffInhall;
	Light m_LightOffOuthall;

	GameObject cookieLight;

	LightmapSet m_LightmapSet = new LightmapSet();
	string m_LightOffMusicName = string.Empty;

	/// <summary>
	/// Starts true so LoadProgresss reports 1 before any load; it is false only while LoadFromFile
	/// runs.
	/// </summary>
	bool m_IsLoadDone = true;

	/// <summary>
	/// Stage marker read by LoadProgresss: 0 unloading, 1 file check, 2 bundle read, 3 scene load,
	/// 4 InitData, 5 lightmap, 7 cleanup.
	/// </summary>
	int load_step;
	AssetBundleCreateRequest load_abRequest;
	AsyncOperation load_operation;

	bool m_HasPrintbox;
	Vector3 m_PrintboxPosition;

	public string SceneName
	{
		get
		{
			return m_SceneName;
		}
	}

	public string lightOffMusicName
	{
		get
		{
			return m_LightOffMusicName;
		}
	}

	public bool IsLoadDone
	{
		get
		{
			return m_IsLoadDone;
		}
	}

	public bool hasPrintbox
	{
		get
		{
			return m_HasPrintbox;
		}
	}

	public Vector3 printboxPosition
	{
		get
		{
			return m_PrintboxPosition;
		}
	}

	/// <summary>
	/// Coroutine: callers must run it with StartCoroutine or yield on it. Passing a null or empty
	/// lmd_filePath skips the lightmap stage.
	/// </summary>
	public IEnumerator LoadFromFile(string filePath, string lmd_filePath = null)
    {
		if (InitialLightmap == null)
		{
			InitialLightmap = LightmapSettings.lightmaps;
		}
		if (InitialLightProbes == null)
		{
			InitialLightProbes = LightmapSettings.lightProbes;
		}

		HBProfileManager.Instance.BeginSample("SceneObject::LoadFromFile");

		m_IsLoadDone = false;
		load_step = 0;

		// Waits for the previous scene to finish unloading, so the global tag searches in InitData
		// do not also pick up its objects.
		yield return UnloadScene();

		load_step = 1;
		if (System.IO.File.Exists(filePath))
		{
			HBProfileManager.Instance.BeginSample("SceneObject::LoadFromFile - load file");

			load_abRequest = AssetBundle.LoadFromFileAsync(filePath);
			load_step = 2;
			yield return load_abRequest;

			AssetBundle ab = load_abRequest.assetBundle;
			HBProfileManager.Instance.EndSample();

			HBProfileManager.Instance.BeginSample("SceneObject::LoadFromFile - load scene");

			if (ab != null)
            {
				string[] assetNames = ab.GetAllScenePaths();
				for (int i = 0; i < assetNames.Length; i++)
				{
					string name = assetNames[i];
					// Only the first scene path in the bundle is loaded; any further paths are
					// ignored.
					if (i == 0)
                    {
						m_SceneName = ThingDownload.GetResourceName(name);
						HBLog.Debug(">> load scene: " + m_SceneName);
						load_operation = SceneManager.LoadSceneAsync(m_SceneName, LoadSceneMode.Additive);
						load_step = 3;
						yield return load_operation;
					}
				}
			}
            else
            {
				// A bundle that fails to open still falls through to InitData, which then searches
				// whatever scenes are already open.
				HBLog.Warning("load scene failed: " + filePath);
			}
			yield return null;
			HBProfileManager.Instance.EndSample();

			HBProfileManager.Instance.BeginSample("SceneObject::LoadFromFile - set");
			load_step = 4;
			InitData();
			// Unload(false) frees the bundle but keeps the objects it loaded, since the scene is
			// still in use.
			if (ab != null)
				ab.Unload(false);
			yield return null;

			if (!string.IsNullOrEmpty(lmd_filePath))
            {
				load_step = 5;
				m_LightmapSet.SetLightmap(lmd_filePath);
				yield return null;
			}

			load_step = 7;
			m_LightmapSet.UnloadAssetBundle();

			HBProfileManager.Instance.EndSample();
		}
        else
        {
			HBLog.Warning("-- can't find scene file: " + filePath);
		}

		// Reached both after a load and when the file is missing, so IsLoadDone becoming true does
		// not mean a scene was loaded.
		load_operation = null;
		load_abRequest = null;
		m_IsLoadDone = true;
		yield return null;

		HBProfileManager.Instance.EndSample();
	}

	/// <summary>
	/// Picks m_Scene by matching m_SceneName among all open scenes; the tag and name searches below
	/// are global and are not limited to that scene.
	/// </summary>
	void InitData()
	{
		//find scene object
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			Scene s = SceneManager.GetSceneAt(i);
			if (s.name == m_SceneName)
			{
				m_Scene = s;
			}
		}

		//find lighton/off object
		lightonObjs = GameObject.FindGameObjectsWithTag("lighton");
		lightoffObjs = GameObject.FindGameObjectsWithTag("lightoff");
		if (lightonObjs != null)
		{
			foreach (GameObject obj in lightonObjs)
			{
				// Only objects named exactly "lighton" supply the lights; if several match, the
				// last one found wins.
				if (obj.name == "lighton")
				{
					Transform lightTrans = obj.transform.Find("hall_light");
					if (lightTrans)
						m_LightOnInhall = lightTrans.GetComponent<Light>();
					lightTrans = obj.transform.Find("corrider_light");
					if (lightTrans)
						m_LightOnOuthall = lightTrans.GetComponent<Light>();
				}
			}
		}
		if (lightoffObjs != null)
		{
			foreach (GameObject obj in lightoffObjs)
			{
				if (obj.name == "lightoff")
				{
					Transform lightTrans = obj.transform.Find("hall_light");
					if (lightTrans)
						m_LightOffInhall = lightTrans.GetComponent<Light>();
					lightTrans = obj.transform.Find("corrider_light");
					if (lightTrans)
						m_LightOffOuthall = lightTrans.GetComponent<Light>();
				}
			}
		}

		cookieLight = GameObject.FindGameObjectWithTag("cooklight");
		if (cookieLight == null)
		{
			HBLog.Warning("Warnning -- cookieLight can't find");
		}

		hallroofObjs = GameObject.FindGameObjectsWithTag("hallroof");

		// find printbox
		GameObject obj_printbox = GameObject.Find("printbox");
		if (obj_printbox != null)
        {
			m_HasPrintbox = true;
			// localPosition is relative to the printbox's parent, not a world position.
			m_PrintboxPosition = obj_printbox.transform.localPosition;
		}
        else
        {
			m_HasPrintbox = false;
			m_PrintboxPosition = Vector3.zero;
		}
		HBLog.Info("-- printbox: " + m_PrintboxPosition);
	}

	//获取资源加载进度0~1
	public float LoadProgresss()
    {
		float progress = 1.0f;

		if (!IsLoadDone)
        {
			progress = 0.0f;
			if (load_step == 1)
			{
				progress += 0.1f;
			}
			else if (load_step == 2)
            {
				progress += 0.1f + 0.5f * (load_abRequest != null ? load_abRequest.progress : 0.0f);
			}
			else if (load_step == 3)
			{
				progress += 0.6f + 0.3f * (load_operation != null ? load_operation.progress : 0.0f);
			}
			else if (load_step == 4)
            {
				progress += 0.9f;
			}
			else if (load_step == 5)
			{
				progress += 0.92f;
			}
			else if (load_step == 6)
			{
				progress += 0.95f;
			}
			else if (load_step == 7)
			{
				progress += 0.98f;
			}
		}
        
		return progress;
	}

	/// <summary>
	/// Clears the cached object arrays and lightmap data, but not the cached Light fields or
	/// cookieLight.
	/// </summary>
	public IEnumerator UnloadScene()
	{
		lightonObjs = null;
		lightoffObjs = null;
		hallroofObjs = null;
		m_LightmapSet.Clear();
		if (!string.IsNullOrEmpty(m_SceneName) && m_Scene.IsValid())
		{
			AsyncOperation operation = SceneManager.UnloadSceneAsync(m_Scene);
            // Cleared before waiting, so a second call made during the wait skips the unload.
            m_SceneName = string.Empty;
            yield return operation;
		}
		
		// If nothing was captured yet, these assignments set null.
		LightmapSettings.lightmaps = InitialLightmap;
		LightmapSettings.lightProbes = InitialLightProbes;
		yield return null;
	}

	/// <summary>
	/// Swaps the lightmaps, sets the global flag, then activates the lightoff group and deactivates
	/// the lighton group, or the reverse.
	/// </summary>
	public void SwitchLightOff(bool bLightOff)
	{
		// switch light map
		m_LightmapSet.SwapLightmap(bLightOff);

		HBLightSwitchItem.g_isLightOn = !bLightOff;
		if (lightoffObjs != null)
		{
			for (int i = 0; i < lightoffObjs.Length; i++)
			{
				lightoffObjs[i].gameObject.SetActive(bLightOff);
			}
		}
		if (lightonObjs != null)
		{
			for (int i = 0; i < lightonObjs.Length; i++)
			{
				lightonObjs[i].gameObject.SetActive(!bLightOff);
			}
		}
	}

	/// <summary>
	/// Turning the cookie light on disables the lightoff hall light, and turning it off enables it.
	/// cookieLight must carry a Light component.
	/// </summary>
	public void SwitchCookieLight(bool bCookieLight)
	{
		if(cookieLight != null)
			cookieLight.GetComponent<Light>().enabled = bCookieLight;

		if (m_LightOffInhall != null)
			m_LightOffInhall.enabled = !bCookieLight;
	}

	/// <summary>
	/// Meant to be called every frame. Intensity swings between 0.4 and about 1.2. Each colour
	/// channel oscillates up to its startColor component at its own speed; for example, red goes
	/// 0→1→0 every 2 / 0.15 ≈ 13.3 s. The light turns 2°/s about world up and 8°/s about its own
	/// right and forward axes.
	/// </summary>
	public void CookieLightUpdate()
	{
		Color startColor = new Color(1,0.5f,1);
		if (cookieLight != null)
		{
			float dt = Time.deltaTime;
			Transform cookieTrans = cookieLight.transform;
			cookieTrans.GetComponent<Light>().intensity = Mathf.PingPong(Time.time, 0.8000001f) + 0.4f;
			cookieTrans.GetComponent<Light>().color = new Color(Mathf.PingPong(Time.time * 0.15F, startColor.r), Mathf.PingPong(Time.time * 0.2F, startColor.g), Mathf.PingPong(Time.time * 0.25F, startColor.b));
			cookieTrans.Rotate(Vector3.up * 2.0f * dt, Space.World);
			cookieTrans.Rotate(Vector3.right * 2.0f * 4.0f * dt, Space.Self);
			cookieTrans.Rotate(Vector3.forward * 2.0f * 4.0f * dt, Space.Self);
		}
	}

	public void ShowHallRoof(bool bShow)//展览厅的屋顶
	{
		if (hallroofObjs != null)
		{
			for (int i = 0; i < hallroofObjs.Length; i++)
			{
				hallroofObjs[i].gameObject.SetActive(bShow);
			}
		}
	}

	/// <summary>
	/// Indoors, the hall light of the chosen state is used. Outdoors, the corridor light is used
	/// when it exists, otherwise the hall light. Example: bLightOn true, bInhall false, no corridor
	/// light → m_LightOnInhall is coloured.
	/// </summary>
	public void SetLightColor(Color color, bool bLightOn, bool bInhall)
	{
        Light light = bLightOn ? m_LightOnInhall : m_LightOffInhall;
        if (!bInhall)
        {
            if (bLightOn && m_LightOnOuthall != null)
            {
                light = m_LightOnOuthall;
            }
			if(!bLightOn && m_LightOffOuthall != null)
            {
				light = m_LightOffOuthall;
			}
        }

        if (light != null)
        {
            light.color = color;
        }
    }

    /// <summary>
    /// Uses the same selection as SetLightColor and returns white when no light is found.
    /// </summary>
    public Color GetLightColor(bool bLightOn, bool bInhall)
    {
        Light light = bLightOn ? m_LightOnInhall : m_LightOffInhall;
        if (!bInhall)
        {
            if (bLightOn && m_LightOnOuthall != null)
            {
                light = m_LightOnOuthall;
            }
            if (!bLightOn && m_LightOffOuthall != null)
            {
                light = m_LightOffOuthall;
            }
        }

        if (light != null)
        {
            return light.color;
        }
		return Color.white;
    }

	public XmlElement SaveToXml(XmlDocument xmlDoc)
	{
		XmlElement sceneElem = xmlDoc.CreateElement("Scene");

		XmlElement lightonElem = xmlDoc.CreateElement("DLOnIn");
		// Unity's Color.ToString writes "RGBA(r, g, b, a)", which is the form LoadFromXml parses
		// back.
		lightonElem.SetAttribute("color", GetLightColor(true,true).ToString());
		sceneElem.AppendChild(lightonElem);

		lightonElem = xmlDoc.CreateElement("DLOnOut");
		lightonElem.SetAttribute("color", GetLightColor(true, false).ToString());
		sceneElem.AppendChild(lightonElem);

		XmlElement lightoffElem = xmlDoc.CreateElement("DLOffIn");
		lightoffElem.SetAttribute("color", GetLightColor(false,true).ToString());
		sceneElem.AppendChild(lightoffElem);

		lightoffElem = xmlDoc.CreateElement("DLOffOut");
		lightoffElem.SetAttribute("color", GetLightColor(false, false).ToString());
		sceneElem.AppendChild(lightoffElem);

		if (cookieLight != null)
		{
			Texture tex = cookieLight.GetComponent<Light>().cookie;
			if (tex)
            {
				XmlElement cookieElem = xmlDoc.CreateElement("CL");
				cookieElem.SetAttribute("name", tex.name);
				sceneElem.AppendChild(cookieElem);
			}
		}

		return sceneElem;
	}

	public void LoadFromXml(XmlElement nodeList)
	{
		char[] sp = new char[] { ',' };
		foreach (XmlElement typenode in nodeList)
		{
			if (typenode.Name == "DLOnIn" || typenode.Name == "DLOnOut" || typenode.Name == "DLOffIn" || typenode.Name == "DLOffOut")
			{
				foreach (XmlAttribute attr in typenode.Attributes)
				{
					if (attr.Name == "color")
					{
						// Strips the 5-character "RGBA(" prefix and the closing ")". Example:
						// "RGBA(1.000, 0.500, 0.000, 1.000)" becomes "1.000, 0.500, 0.000, 1.000".
						// The leading spaces left by Split are accepted by float.Parse. A value
						// shorter than 6 characters makes Substring throw.
						string cs = attr.Value.Substring(5, attr.Value.Length - 6);
						string[] rgba = cs.Split(sp);
						if (rgba.Length == 4)
						{
							System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
							Color color = new Color(float.Parse(rgba[0], ci), float.Parse(rgba[1], ci), float.Parse(rgba[2], ci), float.Parse(rgba[3], ci));
							if (typenode.Name == "DLOnIn")
                            {
								SetLightColor(color, true, true);
							}
                            else if (typenode.Name == "DLOnOut")
                            {
								SetLightColor(color, true, false);
							}
                            else if (typenode.Name == "DLOffIn")
                            {
								SetLightColor(color, false, true);
							}
                            else if (typenode.Name == "DLOffOut")
                            {
								SetLightColor(color, false, false);
							}
						}
					}
				}
			}else if (typenode.Name == "CL")
			{
				foreach (XmlAttribute attr in typenode.Attributes)
				{
					if (attr.Name == "name")
					{
						// The saved name is the texture's own name, so restoring it needs a
						// texture of that name under Resources/CookieTex.
						Texture2D tex = Resources.Load<Texture2D>("CookieTex/"+ attr.Value);
						if (tex && cookieLight)
						{
							cookieLight.GetComponent<Light>().cookie = tex;
							HBLog.Info("-- CookieTex: " + attr.Value);
						}
					}
				}
			}else if (typenode.Name == "music")
			{
				foreach (XmlAttribute attr in typenode.Attributes)
				{
					if (attr.Name == "lightoff")
					{
						// Changes only when a music element is present; otherwise the earlier
						// value is kept.
						m_LightOffMusicName = attr.Value;
					}
				}
			}
		}
	}
}
