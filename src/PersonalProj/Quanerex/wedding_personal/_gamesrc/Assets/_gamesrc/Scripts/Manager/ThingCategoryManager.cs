/*
 * Keeps three static category trees (raw items, things and cases) in memory and fills them from a
 * web API. RequestCategory picks the list and URL for a type, skips the request when that list
 * already has entries unless forced, and sends an authorized GET. On iRet 1 it rebuilds the list
 * from the JSON and saves the raw response text to a per-type file. Lookups by id search top-level
 * items and their direct children only. Both request methods are coroutines, and
 * RequestAllCategory runs the three types in order.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 分类管理
/// </summary>
public class ThingCategoryManager
{
    /// <summary>
    /// Used for Thing and for any type other than ThingRaw or Case. The getters return these list
    /// objects themselves, so callers see them being cleared and refilled.
    /// </summary>
    private static List<ThingCategoryItem> m_CategoryList = new List<ThingCategoryItem>();
    private static List<ThingCategoryItem> m_RawCategoryList = new List<ThingCategoryItem>();
    private static List<ThingCategoryItem> m_CaseCategoryList = new List<ThingCategoryItem>();

    public ThingCategoryManager()
    {

    }

    /// <summary>
    /// Any type that is not ThingRaw or Case falls back to the Thing list.
    /// </summary>
    public static List<ThingCategoryItem> GetCategoryList(ThingCategoryType type)
    {
        if (type == ThingCategoryType.ThingRaw)
            return m_RawCategoryList;
        if (type == ThingCategoryType.Case)
            return m_CaseCategoryList;

        return m_CategoryList;
    }

    public static List<ThingCategoryItem> GetCategoryList()
    {
        return m_CategoryList;
    }

    public static List<ThingCategoryItem> GetRawCategoryList()
    {
        return m_RawCategoryList;
    }

    public static List<ThingCategoryItem> GetCaseCategoryList()
    {
        return m_CaseCategoryList;
    }

    public static ThingCategoryItem GetCategoryItem(ThingCategoryType type, int id)
    {
        List<ThingCategoryItem> categoryList = GetCategoryList(type);
        return FindItemFromList(categoryList, id);
    }

    public static ThingCategoryItem GetCategoryItem(int id)
    {
        return FindItemFromList(m_CategoryList, id);
    }

    public static ThingCategoryItem GetRawCategoryItem(int id)
    {
        return FindItemFromList(m_RawCategoryList, id);
    }

    public static ThingCategoryItem GetCaseCategoryItem(int id)
    {
        return FindItemFromList(m_CaseCategoryList, id);
    }

    /// <summary>
    /// Searches two levels only: each top-level item, then its Childs. A grandchild id gives null,
    /// and with duplicate ids the first match in list order wins.
    /// </summary>
    private static ThingCategoryItem FindItemFromList(List<ThingCategoryItem> categoryList, int id)
    {
        foreach (ThingCategoryItem elm in categoryList)
        {
            if (elm.Id == id)
                return elm;

            foreach (ThingCategoryItem felm in elm.Childs)
            {
                if (felm.Id == id)
                    return felm;
            }
        }

        return null;
    }

    /// <summary>
    /// 请求分类列表信息
    /// </summary>
    public static IEnumerator RequestAllCategory(bool bForce = false)
    {
        // Yielding a nested IEnumerator inside a Unity coroutine runs it to completion, so the
        // three requests happen one after another.
        yield return RequestCategory(ThingCategoryType.ThingRaw, bForce);
        yield return RequestCategory(ThingCategoryType.Thing, bForce);
        yield return RequestCategory(ThingCategoryType.Case, bForce);
    }

	public static IEnumerator RequestCategory(ThingCategoryType type, bool bForce = false)
    {
        List<ThingCategoryItem> categoryList = GetCategoryList(type);
        // A non-empty list counts as already loaded. An empty list, whether never loaded or left
        // empty by a failed request, is always fetched.
        if (categoryList.Count > 0)
        {
            if (!bForce)
                yield break;
        }

        string url = (type == ThingCategoryType.ThingRaw)? MyGlobal.API_ThingRawCategoryUrl : ((type == ThingCategoryType.Case)? MyGlobal.API_CaseCategoryUrl : MyGlobal.API_ThingCategoryUrl);
        url += Utility.GetHttpExtraInfo();
        HBLog.Info("--> GetThingCategory : " + url);

        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);
        yield return www.SendWebRequest();

        // A 422 status is not treated as a transport failure, so its body is still parsed for
        // iRet. On any other failure the existing list is left as it was.
        if (www.isNetworkError || (www.isHttpError && www.responseCode != 422))
        {
            HBLog.Warning("error: " + www.error);
            yield break;
        }

        try
        {
	        JsonData rootData = JsonMapper.ToObject(www.downloadHandler.text);
	        int iRet = (int)rootData["iRet"];
	        if (iRet == 1)
	        {
                // The list is cleared only once iRet is 1, so an error reply keeps the previous
                // contents.
                categoryList.Clear();

                int catId, parentId;
                string catName;
                Dictionary<ThingCategoryItem, int> dictParent = new Dictionary<ThingCategoryItem, int>();
        		
        		JsonData thingListData = rootData["data"]["list"];
        		// Each entry has its own try, so a malformed entry is logged and skipped while the
        		// loop continues.
        		for (int i = 0; i < thingListData.Count; i++)
        		{
	                try
	                {
	                    catId = (int)thingListData[i]["id"];
	                    catName = (string)thingListData[i]["name"];
	                    // Case categories are flat: no parent_id is read, and every entry is
	                    // top-level.
	                    if (type == ThingCategoryType.Case)
	                    {
	                        parentId = 0;
	                    }
	                    else
	                    {
	                        parentId = (int)thingListData[i]["parent_id"];
	                    }

	                    ThingCategoryItem catItem = new ThingCategoryItem(catName, catId);
	                    // A child whose parent is not yet in the list, for example because the
	                    // parent comes later in the array, is parked in dictParent and linked
	                    // after the loop.
	                    if (parentId > 0)
	                    {
	                        ThingCategoryItem parentItem = FindItemFromList(categoryList, parentId);
	                        if (parentItem != null)
	                        {
	                            catItem.Parent = parentItem;
	                        }
	                        else
	                        {
	                            dictParent.Add(catItem, parentId);
	                        }
	                    }
	                    else if (MySettings.CanEditThing || catItem.Name.IndexOf("测试") != 0)
	                    {
	                        // This branch is reached for top-level items only when CanEditThing is
	                        // true or the name does not start with 测试. Filtered items and their
	                        // nested children are skipped.
	                        categoryList.Add(catItem);

                            if (type != ThingCategoryType.Case)
                            {
                                JsonData childData = thingListData[i]["child"];
                                for (int j = 0; j < childData.Count; j++)
                                {
                                    catId = (int)childData[j]["id"];
                                    catName = (string)childData[j]["name"];
                                    parentId = (int)childData[j]["parent_id"];
                                    // Nested children are attached through Parent only when their
                                    // parent_id matches this item. Other nested children are
                                    // dropped.
                                    if (parentId == catItem.Id)
                                    {
                                        ThingCategoryItem childItem = new ThingCategoryItem(catName, catId);
                                        childItem.Parent = catItem;
                                    }
                                }
                            }
	                    }
	                }
	                catch (Exception exception)
	                {
	                    HBLog.Error(exception.Message);
	                }
	            }

                // The second pass resolves the parked items against the finished list. A parent
                // that is still missing, filtered out or deeper than one level leaves the item
                // unlinked.
                foreach (KeyValuePair<ThingCategoryItem, int> kv in dictParent)
                {
                    ThingCategoryItem parentItem = FindItemFromList(categoryList, kv.Value);
                    if (parentItem != null)
                    {
                        kv.Key.Parent = parentItem;
                    }
                    else
                    {
                        HBLog.Warning("Warnning: invalid parent Id, ignore : " + kv.Key.Id + "|" + kv.Value);
                    }
                }

                // Example: the Thing type is saved as category_Thing.json, overwriting the
                // previous file.
                string fileName = Application.persistentDataPath + "/category_" + type.ToString() + ".json";
                System.IO.File.WriteAllText(fileName, www.downloadHandler.text);
	        }
	        else
	        {
	            // For any iRet other than 1, the server's info text is logged and the list is
	            // untouched.
	            HBLog.Warning("error: " + (string)rootData["info"]);
	        }
	    }
	    catch (Exception exception)
	    {
            // Catches a missing iRet, data or list and file write errors. If the failure comes
            // after the clear, the list stays partly filled.
            HBLog.Error(exception.Message);
	    }
	}
}
