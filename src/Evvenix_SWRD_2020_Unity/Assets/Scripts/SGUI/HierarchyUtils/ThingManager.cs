/*
 * Builds, loads, groups, saves and unloads the scene items that ThingObject components wrap, and
 * broadcasts their lifecycle changes to registered observers through one static event. Items come
 * from downloaded asset bundles and XML files that ThingDownload resolves to local paths. Loading
 * recurses through nested XML groups, and it caches each bundle by its local path in static
 * dictionaries until the matching Unload method runs. Grouping and ungrouping re-parent items and
 * raise MoveTo, Create and Delete events, and the save methods are coroutines that write a cover
 * image and XML before they post through AsyncThingUpload.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ThingManager : MonoBehaviour
{
	public delegate void ThingEventHandler(ThingObject to, ThingObject parent, ThingEventType type);
    /// <summary>
    /// Static, so handlers stay attached across scenes until UnregisterThingEvent removes them with
    /// the same delegate.
    /// </summary>
    private static event ThingEventHandler m_ThingEvent;

	/// <summary>
	/// Assigned only in MakeThingGroup and never cleared here, so GetLastError can return a message
	/// from an earlier failed call.
	/// </summary>
	private static string m_ErrorInfo = string.Empty;

	//----register & unregister
	public static void RegisterThingEvent(ThingEventHandler handler, string name)
	{
		m_ThingEvent += handler;
		// The name argument is used only in this log line and plays no part in matching handlers.
		HBLog.Debug("[+] Thing Event: " + name);
	}
	public static void UnregisterThingEvent(ThingEventHandler handler, string name)
	{
		m_ThingEvent -= handler;
		HBLog.Debug("[-] Thing Event: " + name);
	}

	//----raise event to all observers
	public static void DoThingEvent(ThingObject to, ThingObject parent, ThingEventType type, bool doInit = true)
	{
		// With doInit false, as UnpickThingGroup passes, a Create event skips this setup and only
		// notifies observers.
		if (type == ThingEventType.Create && doInit)
		{
			bool bIsHall = false;
			WeddingArea wa = WeddingAreaCase.GetThingArea(to);
			// The Hall, Stage, MainTable and GuestTable areas count as in-hall, and any other area
			// type marks the item as outside the hall.
			if (wa.AreaType == WeddingAreaType.Hall ||
				wa.AreaType == WeddingAreaType.Stage ||
				wa.AreaType == WeddingAreaType.MainTable ||
				wa.AreaType == WeddingAreaType.GuestTable)
			{
				bIsHall = true;
			}

			to.SetInHall(bIsHall, true);
			// Sets the object's current layer again with the second flag true, and for lights sets
			// the culling mask again, so the values are applied once the object has a place in the
			// scene.
			to.SetLayer(to.layer, true);

			if (to.IsLight)
			{
				to.SetLightCullingMask(to.cullingMask);
			}
		}

		if (m_ThingEvent != null)
		{
			// The profiler sample covers all handlers, so the cost of one event type is measured
			// as a whole.
			HBProfileManager.Instance.BeginSample("ThingManager::DoThingEvent - " + type);
			m_ThingEvent(to, parent, type);
			HBProfileManager.Instance.EndSample();
		}
	}

	public static string GetLastError()
	{
		return m_ErrorInfo;
	}

	//----basic
	public static ThingObject CreateEmpty(string name, string thingId = "", int category_id = 0)
	{
		// A null or empty name falls back to "Group".
		if (string.IsNullOrEmpty(name))
		{
			name = "Group";
		}

		GameObject trg = new GameObject(name);
		trg.layer = MyGlobal.Layer_3DThing;
		ThingObject to = trg.AddComponent<ThingObject>();

		// Groups carry no raw id or raw name; category_id defaults to 0.
		to.InitThing(name, thingId, ThingObjectType.Group, string.Empty, string.Empty, category_id);
        return to;
    }

	//------------------------------------------
	public static ThingObject CreateLight(string name, LightType type)
    {
        ThingObject to = null;
		GameObject go = null;
		// Only Point and Spot have prefabs, so any other LightType returns null.
		if (type == LightType.Point)
		{
			go = Resources.Load<GameObject>("Prefabs/ThingPointLight");
			go = GameObject.Instantiate(go);
		}
		else if (type == LightType.Spot)
		{
			go = Resources.Load<GameObject>("Prefabs/ThingSpotLight");
			go = GameObject.Instantiate(go);
		}

		if(go)
		{
			// In game mode the editor's light icon and its picking collider are switched off, so
			// the light cannot be seen or clicked as an object.
			if (MyGlobal.gameMode == MyGlobal.GameMode.Game)
			{
				Transform trLightIcon = go.transform.Find("LightIcon");
				if(trLightIcon)
				{
					trLightIcon.gameObject.SetActive(false);
				}

				SphereCollider iconCollider = go.GetComponent<SphereCollider>();
				if(iconCollider)
				{
					iconCollider.enabled = false;
				}
			}

			go.layer = MyGlobal.Layer_3DThing;
			go.tag = "Light";

			if (string.IsNullOrEmpty(name))
			{
				name = (type == LightType.Point) ? "PointLight" : "SpotLight";
			}

			to = go.AddComponent<ThingObject>();
			to.InitThing(name, string.Empty, ThingObjectType.Light, null, string.Empty, 0);

			to.LightEnable = true;
		}

		return to;
    }

	//-----
	public static ThingObject LoadThing(RDThingItem item, ThingObject parent)
	{
		HBLog.Debug("--> to load thing: " + item.id);

		ThingObject to = null;
		// ThingRaw items go straight to a bundle and read no XML, while simple and group items go
		// through the helpers. Any other type returns null.
		if (item.type == RDThingType.ThingRaw)
		{
			GameObject go = LoadThingGameObject(item.raw_id, item.asset_file);
			if (go)
			{
				go.name = item.name;
				to = go.AddComponent<ThingObject>();
				to.InitThing(item.name, item.id, ThingObjectType.ThingRaw, string.Empty, string.Empty, item.category_id);
				to.InitMaterialProperty();

				if (parent != null)
				{
					to.ParentThing = parent;
					to.gameOjbect.transform.parent = parent.gameOjbect.transform;
				}
			}
		}
		else if (item.type == RDThingType.ThingSimple)
		{
			to = LoadThingSimple(item.id, item.name, item.raw_id, item.raw_name, item.asset_file, item.xml_file, item.category_id, parent);
		}
		else if (item.type == RDThingType.ThingGroup)
		{
			to = LoadThingGroup(item.id, item.name, item.xml_file, item.category_id, item.assetList, parent);
		}

		return to;
	}

	public static ThingObject LoadThingFromAsset(string thingId, Dictionary<string, RDThingAsset> assetList, ThingObject parent)
	{
		ThingObject to = null;
		RDThingAsset asset = null;
		// A missing id logs a warning and returns null. An asset whose type is neither simple nor
		// group returns null without a log.
		assetList.TryGetValue(thingId, out asset);
		if(asset != null)
		{
			if(asset.type == RDThingType.ThingSimple)
			{
				to = LoadThingSimple(thingId, asset.name, asset.raw_id, asset.raw_name, asset.asset_file, asset.xml_file, asset.category_id, parent);
			}
			else if (asset.type == RDThingType.ThingGroup)
			{
				// The same assetList goes down into the group so that nested children can be found
				// in it.
				to = LoadThingGroup(thingId, asset.name, asset.xml_file, asset.category_id, assetList ,parent);
			}
		}
		else
		{
			HBLog.Warning("Warnning: miss thing " + thingId);
		}
		return to;
	}

	private static ThingObject LoadThingSimple(string id, string name, string raw_id, string raw_name, string asset_file, string xml_file, int category_id, ThingObject parent)
	{
		ThingObject to = null;
		// Returns null when the bundle file is absent or fails to load, and then the method
		// returns null with no XML or collider work.
		GameObject go = LoadThingGameObject(raw_id, asset_file);

		if (go)
		{
			go.name = name;
			to = go.AddComponent<ThingObject>();
			to.InitThing(name, id, ThingObjectType.Thing, raw_id, raw_name, category_id);
			to.InitMaterialProperty();

			if (parent != null)
			{
				to.ParentThing = parent;
				// Sets the logical parent and then the transform parent; every load path in this
				// class repeats this pair.
				to.gameOjbect.transform.parent = parent.gameOjbect.transform;
			}

			//hack: if there is Xml as material property
			string xmlFile = ThingDownload.GetThingLocalFile(id, xml_file, RDThingType.ThingSimple);
			if (File.Exists(xmlFile))
			{
				XmlDocument xmlDoc = new XmlDocument();
				// A null resolver means external resources such as DTDs are not fetched while the
				// file loads.
				xmlDoc.XmlResolver = null;
				try
				{
					xmlDoc.Load(xmlFile);
					XmlNodeList xnChildlist = xmlDoc.SelectSingleNode("ThingSimple").ChildNodes;
					foreach (XmlElement xchild in xnChildlist)
					{
						if (xchild.Name == "ThingList")
						{
							foreach (XmlElement xmlElem in xchild)
							{
								// Applies only elements named "T_" plus this item's raw id; for
								// example, with raw_id "abc" only <T_abc> is applied, with the
								// true flag.
								if (xmlElem.Name.IndexOf("T_") == 0)
								{
									string trId = xmlElem.Name.Substring(2);
									if (trId == raw_id)
									{
										to.LoadFromXml(xmlElem, true);
									}
								}
							}
						}
						else if (xchild.Name == "Version")
						{
							// A non-numeric Version throws; the catch logs it and skips any
							// remaining children, but attributes already applied stay.
							to.DataVersion = Int32.Parse(xchild.InnerText);
						}
					}
				}
				catch (System.Exception e)
				{
					HBLog.Error("Error : " + e.Message);
				}
			}

			// The collider is only disabled, not removed, so bounds checks stay possible and edit
			// mode is untouched.
			if (MyGlobal.gameMode == MyGlobal.GameMode.Game)
			{
				//remove some split line !!! temp process
				MeshCollider mcToRemove = go.GetComponent<MeshCollider>();
				if (mcToRemove)
				{
					bool bRemove = false;
					Vector3 size = mcToRemove.bounds.size;

					if (to != null && to.CategoryId > 0)
					{
						//10034--地毯, 10043--墙纸
						if (to.CategoryId == 34 || to.CategoryId == 43)
						{
							//keep this carpet or wallpaper collider
						}
						else
						{
							ThingCategoryItem item = ThingCategoryManager.GetCategoryItem(to.CategoryId);
							if (item.Parent != null)
							{
								int parentId = item.Parent.Id;
								// Any category whose parent id lies in 15..20 inclusive loses its
								// collider whatever its size.
								if (parentId >= 15 && parentId <= 20)
								{
									bRemove = true;
								}
							}
						}
					}

					if (!bRemove)
					{
						// Thin or small items lose the collider: bounds (2, 0.02, 1) give min 0.02
						// < 0.05, and (0.5, 0.4, 0.3) give max 0.5 < 0.6, so both are disabled,
						// while (1, 0.1, 0.8) keeps it.
						float fMin = Mathf.Min(Mathf.Min(size.x, size.y), size.z);
						float fMax = Mathf.Max(Mathf.Max(size.x, size.y), size.z);
						if (fMin < 0.05f || fMax < 0.6f)
						{
							bRemove = true;
						}
					}

					if (bRemove)
					{
						mcToRemove.enabled = false;
					}
				}
			}
		}

		return to;
	}

	private static ThingObject LoadThingGroup(string id, string name, string xml_file, int category_id, Dictionary<string, RDThingAsset> assetList, ThingObject parent)
	{
		// The group root is created even when its XML file is missing, and then it is returned
		// empty.
		ThingObject to = CreateEmpty(name, id, category_id);
		if (parent != null)
		{
			to.ParentThing = parent;
			to.gameOjbect.transform.parent = parent.gameOjbect.transform;
		}

		string xmlFile = ThingDownload.GetThingLocalFile(id, xml_file, RDThingType.ThingGroup);
		if (File.Exists(xmlFile))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.Load(xmlFile);
				XmlNodeList xnChildlist = xmlDoc.SelectSingleNode("ThingGroup").ChildNodes;
				foreach (XmlElement xchild in xnChildlist)
				{
					if (xchild.Name == "ThingList")
					{
						foreach (XmlElement xmlElem in xchild)
						{
							// Each entry may be a nested Group, a Light or a "T_<id>" item;
							// entries are parented to this root as they load.
							LoadThingFromXml(xmlElem, assetList, to);
						}
					}
					else if (xchild.Name == "Version")
					{
						to.DataVersion = Int32.Parse(xchild.InnerText);
					}
				}
			}
			catch (System.Exception e)
			{
				HBLog.Error("Error : " + e.Message);
			}
		}

		return to;
	}

	/// <summary>
	/// Keyed by local file path, so each bundle file is opened once and shared by every later item
	/// that uses it.
	/// </summary>
	private static Dictionary<string, AssetBundle> m_LoadedAssetBundles = new Dictionary<string, AssetBundle>();
	private static GameObject LoadThingGameObject(string thingId, string url)
	{
		GameObject go = null;

		string abLocalFile = ThingDownload.GetThingLocalFile(thingId, url, RDThingType.ThingRaw);
		if (File.Exists(abLocalFile))
		{
			AssetBundle ab = null;
			// A bundle that fails to load is not cached, so the next call tries the file again.
			if(!m_LoadedAssetBundles.ContainsKey(abLocalFile))
			{
				ab = AssetBundle.LoadFromFile(abLocalFile);
                if (ab)
                {
                    m_LoadedAssetBundles.Add(abLocalFile, ab);
                }
			}
			else
			{
				m_LoadedAssetBundles.TryGetValue(abLocalFile, out ab);
			}

			if (ab != null)
			{
				Vector3 pos = new Vector3(0, 0, 0);
				string[] assetNames = ab.GetAllAssetNames();
				// Instantiates only the first asset name the bundle reports, at the origin with no
				// rotation; the others are ignored.
				foreach (string assetName in assetNames)
				{
					GameObject goPrefab = ab.LoadAsset(assetName) as GameObject;
					go = (GameObject)GameObject.Instantiate(goPrefab, pos, Quaternion.identity);
					go.layer = MyGlobal.Layer_3DThing;
					break;
				}
			}
			else
			{
				HBLog.Warning("Warnning: load thing failed " + thingId);
			}
		}

		return go;
	}

	//---load thing from xml
	private static ThingObject LoadThingFromXml(XmlElement thingNode, Dictionary<string, RDThingAsset> assetList, ThingObject parent)
	{
		ThingObject to = null;
		// Element names pick the kind: "Group", "Light" or a "T_" prefix. Any other name returns
		// null and creates nothing.
		if (thingNode.Name == "Group")
		{
			string groupName = thingNode.GetAttribute("name");

			// Nested groups take their name from the "name" attribute and have no thing id or
			// category.
			ThingObject toGroup = CreateEmpty(groupName);
			if (parent != null)
			{
				toGroup.ParentThing = parent;
				toGroup.gameOjbect.transform.parent = parent.gameOjbect.transform;
			}

			// Attributes are read after parenting, with the false flag, unlike the true flag in
			// LoadThingSimple's own XML.
			toGroup.LoadFromXml(thingNode, false);

			foreach (XmlElement xmlSubNode in thingNode)
			{
				if (xmlSubNode.Name == "ThingList")
				{
					foreach (XmlElement xmlElem in xmlSubNode)
					{
						LoadThingFromXml(xmlElem, assetList, toGroup);
					}
				}
			}

			to = toGroup;
		}
		else if (thingNode.Name == "Light")
		{
			LightType type = LightType.Point;
			// Only the exact value "Spot" gives a spot light; a missing or other value gives a
			// point light.
			if (thingNode.GetAttribute("type") == "Spot")
			{
				type = LightType.Spot;
			}

			ThingObject toLight = ThingManager.CreateLight(thingNode.GetAttribute("name"), type);
			if (parent != null)
			{
				toLight.ParentThing = parent;
				toLight.gameOjbect.transform.parent = parent.gameOjbect.transform;
			}

			toLight.LoadFromXml(thingNode, false);

			to = toLight;
		}
		else if (thingNode.Name.IndexOf("T_") == 0)
		{
			string thingId = thingNode.Name.Substring(2);

			RDThingAsset asset = null;
			if(assetList.TryGetValue(thingId, out asset))
			{
				// An id missing from assetList logs a warning and adds nothing, so the rest of the
				// list still loads.
				to = LoadThingSimple(thingId, asset.name, asset.raw_id, asset.raw_name, asset.asset_file, asset.xml_file, asset.category_id, parent);

				if(to != null)
				{
					to.LoadFromXml(thingNode, false);
				}
			}
			else
			{
				HBLog.Warning("Warnning: miss child " + thingId);
			}
		}
		
		return to;
	}
	//-----destroy
	public static void DestroyThing(ThingObject to)
	{
		// The logical link is cleared at once, while Unity destroys the GameObject at the end of
		// the frame, along with any child transforms still under it.
		to.ParentThing = null;
		MonoBehaviour.Destroy(to.gameObject);
	}

    public static void UnloadAssetBundles()
    {
        foreach (KeyValuePair<string, AssetBundle> kvp in m_LoadedAssetBundles)
        {
            AssetBundle ab = kvp.Value;
            // Unload(false) frees bundle data but keeps objects already loaded or instantiated
            // from it.
            ab.Unload(false);
        }
        m_LoadedAssetBundles.Clear();
    }

	//-----save thing group/simple to server
	public static IEnumerator SaveThingSimple(ThingObject thingObject, string name, int cate_id, string id = "", string cover = "")
	{
		//save thumb file
		RTShowThing.SaveToPng(AsyncThingUpload.Instance.TempCoverFilePath());//save showThing

		//save xml config file
		SaveThingSimpleToXml(thingObject, AsyncThingUpload.Instance.TempXmlFilePath());

		//post data
		PostDataItem data = new PostDataItem(PDThingType.ThingSimple);
		// The id is sent only when the object is of type Thing; other types keep the data item's
		// default id.
		if (thingObject.ObjectType == ThingObjectType.Thing)
		{
			data.id = id;
		}
		data.name = name;
		data.cover = cover;
		data.category_id = cate_id;
		data.raw_id = thingObject.ThingRawId;
			
		yield return AsyncThingUpload.Instance.PostData(data);
	}

	private static bool SaveThingSimpleToXml(ThingObject thingObject, string filePath)
	{
		XmlDocument xmlDoc = new XmlDocument();
		XmlElement xmlRoot = xmlDoc.CreateElement("ThingSimple");

		XmlElement xmlVersion = xmlDoc.CreateElement("Version");
		xmlVersion.InnerText = MyGlobal.DATA_Version;
		xmlRoot.AppendChild(xmlVersion);

		XmlElement xmlList = xmlDoc.CreateElement("ThingList");
		// The object is written as the single entry of ThingList, which is the layout
		// LoadThingSimple reads back.
		XmlElement xmlThingElem = thingObject.SaveToXml(xmlDoc, true, true);
		xmlList.AppendChild(xmlThingElem);
		xmlRoot.AppendChild(xmlList);

		xmlDoc.AppendChild(xmlRoot);

		xmlDoc.Save(filePath);
		HBLog.Debug("save xml: " + filePath);

		return true;
	}

	public static ThingObject MakeThingGroup(List<ThingObject> selectedThings, bool bUndoGroup = false)
	{
		ThingObject tRoot = null;
		// One item is returned unchanged, and an empty list gives null with no error message set.
		if(selectedThings.Count > 1)
		{
			WeddingArea wArea = WeddingAreaCase.GetThingArea(selectedThings[0]);
			bool bSameArea = true;
			for (int i = 1; i < selectedThings.Count; i ++)
			{
				if(wArea != WeddingAreaCase.GetThingArea(selectedThings[i]))
				{
					bSameArea = false;
					break;
				}
			}

			ThingObject tParent = selectedThings[0].ParentThing;
            // Fails when the first item has no parent or the items lie in different wedding areas.
            // The parent of later items is not compared.
            if (tParent == null || !bSameArea)
            {
                m_ErrorInfo = "请选择同一婚礼区域的素材!";
                return null;
            }

            List<ThingObject> thingObjs = new List<ThingObject>();
            // The loop runs over this copy, so it is unaffected if event handlers change
            // selectedThings during grouping.
            foreach (ThingObject to in selectedThings)
            {
                thingObjs.Add(to);
            }
			
            // The new root is created at the world origin and announced as Create, with the area
            // setup, before any child moves under it.
            tRoot = ThingManager.CreateEmpty(string.Empty);
            tRoot.ParentThing = tParent;
            tRoot.gameOjbect.transform.SetParent(tParent.gameOjbect.transform);
            ThingManager.DoThingEvent(tRoot, tParent, ThingEventType.Create);
			
            Vector3 posAll = Vector3.zero;
            float fMinY = 10f;
            foreach (ThingObject to in thingObjs)
            {
                // With bUndoGroup, a selected normal group is dissolved: its children move to the
                // new root, and then the old group is deleted and destroyed.
                if (bUndoGroup && to.IsNormalGroup)  //---undo many/empty groups when creating a new group
                {
                    // A snapshot is walked, so the loop still holds if reparenting alters
                    // to.ChildThings.
                    ArrayList childrenThings = new ArrayList();
                    foreach (ThingObject toChild in to.ChildThings)
                    {
                        childrenThings.Add(toChild);
                    }

                    foreach (ThingObject toChild in childrenThings)
                    {
                        toChild.ParentThing = tRoot;

                        ThingManager.DoThingEvent(toChild, tRoot, ThingEventType.MoveTo);
                        posAll += toChild.gameOjbect.transform.position;
                        fMinY = Mathf.Min(fMinY, toChild.gameOjbect.transform.position.y);
                    }

                    ThingManager.DoThingEvent(to, tParent, ThingEventType.Delete);
                    ThingManager.DestroyThing(to);
                }
                else
                {
                    to.ParentThing = tRoot;

                    ThingManager.DoThingEvent(to, tRoot, ThingEventType.MoveTo);
                    posAll += to.gameOjbect.transform.position;
                    fMinY = Mathf.Min(fMinY, to.gameOjbect.transform.position.y);
                }
            }

            // The pivot is the children's average position, with y set to their lowest y but not
            // below 0. For example, children at (1,0.5,2) and (3,1.5,4) give (2,0.5,3). Since
            // fMinY starts at 10, y is capped at 10.
            posAll /= tRoot.ChildThings.Count;
            posAll.y = Mathf.Max(fMinY, 0.0f);
            tRoot.gameOjbect.transform.position = posAll;

            foreach (ThingObject toChild in tRoot.ChildThings)
            {
                // Transforms are re-parented only after the root moves, and SetParent keeps world
                // positions, so the children stay where they were.
                toChild.gameOjbect.transform.SetParent(tRoot.gameOjbect.transform);
            }

            wArea.HasEdited = true;
        }
        else if (selectedThings.Count > 0)
        {
            tRoot = selectedThings[0];
        }

		return tRoot;
	}

	public static List<ThingObject> UndoThingGroup(ThingObject toRoot)
	{
		List<ThingObject> ungroupThings = new List<ThingObject>();
		// Any other input returns an empty list and changes nothing.
		if (toRoot != null && toRoot.ParentThing != null && toRoot.IsNormalGroup)
		{
			//if pick a whole group

			WeddingArea wArea = WeddingAreaCase.GetThingArea(toRoot);
			wArea.HasEdited = true;

			foreach (ThingObject toChild in toRoot.ChildThings)
			{
				ungroupThings.Add(toChild);
			}

			ThingObject tNewParent = toRoot.ParentThing;
			// Children move under the old parent before the root is destroyed; otherwise Destroy
			// would also take their GameObjects.
			foreach (ThingObject toChild in ungroupThings)
			{
				toChild.ParentThing = tNewParent;
				toChild.gameOjbect.transform.SetParent(tNewParent.gameOjbect.transform);

				ThingManager.DoThingEvent(toChild, tNewParent, ThingEventType.MoveTo);
			}

            ThingManager.DoThingEvent(toRoot, tNewParent, ThingEventType.Delete);
			ThingManager.DestroyThing(toRoot);
		}
		return ungroupThings;
	}

	public static bool UnpickThingGroup(ThingObject toRoot)
	{
		bool bSucceeded = toRoot.UnpickThingGroup();
		if (bSucceeded)
		{
			// GetComponentsInChildren walks the whole subtree, so every descendant except the root
			// gets a Create event without setup.
			ThingObject[] tos = toRoot.GetComponentsInChildren<ThingObject>();
			foreach (ThingObject to in tos)
            {
				if(to != toRoot)
                {
					ThingManager.DoThingEvent(to, to.ParentThing, ThingEventType.Create, false);
                }
			}
		}

		return bSucceeded;
	}

	/// <summary>
	/// Coroutine like SaveThingSimple; it also sends every thing id in the subtree as the group's
	/// child list.
	/// </summary>
	public static IEnumerator SaveThingGroup(ThingObject thingObject, string name, int cate_id, string id = "")
	{
		//save thumb file
		RTShowThing.SaveToPng(AsyncThingUpload.Instance.TempCoverFilePath());  //save showThing

        //save xml config file
		SaveThingGroupToXml(thingObject, AsyncThingUpload.Instance.TempXmlFilePath());

		//post data
		PostDataItem data = new PostDataItem(PDThingType.ThingGroup);
		data.id = id;
		data.name = name;
		data.category_id = cate_id;

		List<string> allThingIds = new List<string>();
		thingObject.GetThingAllIds(allThingIds, true);
		data.childs = allThingIds;

		yield return AsyncThingUpload.Instance.PostData(data);
	}

	private static bool SaveThingGroupToXml(ThingObject thingObject, string filePath)
	{
		XmlDocument xmlDoc = new XmlDocument();
		XmlElement xmlRoot = xmlDoc.CreateElement("ThingGroup");

		XmlElement xmlVersion = xmlDoc.CreateElement("Version");
		xmlVersion.InnerText = MyGlobal.DATA_Version;
		xmlRoot.AppendChild(xmlVersion);

		XmlElement xmlList = xmlDoc.CreateElement("ThingList");

		List<ThingObject> childList = thingObject.ChildThings;
		// A group with no children is written as a list holding only itself, so the file always
		// has at least one entry.
		if (childList.Count < 1)
		{
			childList = new List<ThingObject>();
			childList.Add(thingObject);
		}

		foreach (ThingObject thingChild in childList)
		{
			XmlElement xmlThingElem = thingChild.SaveToXml(xmlDoc, true, false);
			xmlList.AppendChild(xmlThingElem);
		}
		xmlRoot.AppendChild(xmlList);

		xmlDoc.AppendChild(xmlRoot);

		xmlDoc.Save(filePath);
		HBLog.Debug("save xml: " + filePath);

		return true;
	}

	//---common things
	public static IEnumerator LoadHaloCommon()
	{
		// The common item list must be fetched before the loop, and house things are requested
		// only after the common bundles are loaded.
		yield return RequestData.RequestCommon(false);

		List<RDCommonItem> commonList = RequestData.GetCommonList();
		foreach(RDCommonItem item in commonList)
		{
			string abLocalFile = ThingDownload.GetThingLocalFile(item.id, item.asset_file, item.type);
			if (File.Exists(abLocalFile))
			{
				// Only items named shader, tex, mat or mesh are loaded here, and they stay cached
				// in m_LoadedCommonAssetBundles until UnloadCommonAssetBundles.
				if(item.name == "shader" || item.name == "tex" || item.name == "mat" || item.name == "mesh")
				{
					if(!m_LoadedCommonAssetBundles.ContainsKey(abLocalFile))
					{
						AssetBundle ab = AssetBundle.LoadFromFile(abLocalFile);
						m_LoadedCommonAssetBundles.Add(abLocalFile, ab);
					}
				}
			}
		}

		yield return RequestData.RequestHouseThing(false);
	}

	private static Dictionary<string, AssetBundle> m_LoadedCommonAssetBundles = new Dictionary<string, AssetBundle>();
	private static Dictionary<string, AssetBundle> m_LoadedHouseAssetBundles = new Dictionary<string, AssetBundle>();

	public static void UnloadCommonAssetBundles()
	{
		// Clears the house bundles as well as the common ones, so house assets need loading again
		// after this call.
		foreach (KeyValuePair<string, AssetBundle> kvp in m_LoadedHouseAssetBundles)
		{
			AssetBundle ab = kvp.Value;
			ab.Unload(false);
		}
		m_LoadedHouseAssetBundles.Clear();

		foreach (KeyValuePair<string, AssetBundle> kvp in m_LoadedCommonAssetBundles)
		{
			AssetBundle ab = kvp.Value;
			ab.Unload(false);
		}
		m_LoadedCommonAssetBundles.Clear();
	}

	//----house things
	public static string GetHouseStyleConfigFile()
	{
		string key = "styleconfig";
		string url = RequestData.GetHouseThingUrl(key);
		// Returns the local path only; the file may not exist yet.
		string filePath = ThingDownload.GetThingLocalFile(key, url, RDThingType.HouseThing);
		return filePath;
	}

	public static GameObject LoadHouseThingFromAsset(string assetName, string assetRoot)
	{
		GameObject go = null;
		if(string.IsNullOrEmpty(assetName))
        {
			return null;
        }

		// The text before the first '/' names the bundle. For example, "wall/door" with root
		// "Assets/X/" gives bundle "wall" and asset "Assets/X/wall/door.prefab". A name with no
		// slash, or one that starts with a slash, gives null and a warning.
		int pos = assetName.IndexOf('/');
		if (pos > 0)
		{
			string abName = assetName.Substring(0, pos);
			go = LoadHouseThingGameObject(abName, assetRoot + assetName + ".prefab");
		}

		if (go == null)
		{
			HBLog.Warning("Warnning: == house style AB == house thing is not exist - " + assetName);
		}

		return go;
	}

	private static GameObject LoadHouseThingGameObject(string abName, string assetName)
	{
		GameObject go = null;

		string url = RequestData.GetHouseThingUrl(abName);
		string abLocalFile = ThingDownload.GetThingLocalFile(abName, url, RDThingType.HouseThing);
		if (File.Exists(abLocalFile))
		{
			AssetBundle ab = null;
			if (!m_LoadedHouseAssetBundles.ContainsKey(abLocalFile))
			{
				ab = AssetBundle.LoadFromFile(abLocalFile);
				if (ab)
				{
					m_LoadedHouseAssetBundles.Add(abLocalFile, ab);
				}
			}
			else
			{
				m_LoadedHouseAssetBundles.TryGetValue(abLocalFile, out ab);
			}

			if (ab != null)
			{
				// Returns the prefab asset itself, not an instance; the caller must instantiate
				// it.
				go = ab.LoadAsset(assetName) as GameObject;
			}
		}

		return go;
	}
	/////////
	public static Texture2D LoadHouseImageFromAsset(string assetName, string assetRoot)
	{
		Texture2D tex = null;
		if (string.IsNullOrEmpty(assetName))
		{
			return null;
		}

		int pos = assetName.IndexOf('/');
		if (pos > 0)
		{
			string abName = assetName.Substring(0, pos);
			// Uses the same bundle-name rule as LoadHouseThingFromAsset but loads a ".png"
			// texture.
			tex = LoadHouseThingImage(abName, assetRoot + assetName + ".png");
		}

		if (tex == null)
		{
			HBLog.Warning("Warnning: load house image failed - " + assetName);
		}

		return tex;
	}
	private static Texture2D LoadHouseThingImage(string abName, string assetName)
	{
		Texture2D tex = null;

		string url = RequestData.GetHouseThingUrl(abName);
		string abLocalFile = ThingDownload.GetThingLocalFile(abName, url, RDThingType.HouseThing);
		if (File.Exists(abLocalFile))
		{
			AssetBundle ab = null;
			// Shares the house bundle cache with prefab loading, so a bundle opened for one kind
			// serves the other.
			if (!m_LoadedHouseAssetBundles.ContainsKey(abLocalFile))
			{
				ab = AssetBundle.LoadFromFile(abLocalFile);
				if (ab)
				{
					m_LoadedHouseAssetBundles.Add(abLocalFile, ab);
				}
			}
			else
			{
				m_LoadedHouseAssetBundles.TryGetValue(abLocalFile, out ab);
			}

			if (ab != null)
			{
				tex = ab.LoadAsset(assetName) as Texture2D;
			}
		}

		return tex;
	}
}
