/*
 * Fetches catalogue data for the design client from the web API and turns each JSON reply into
 * item objects that the UI reads back later. Every Request method is a coroutine that follows the
 * same steps: build a GET URL, attach the app and bearer-token headers, wait on SendWebRequest,
 * check that the reply has iRet == 1, then parse data.list one entry at a time. The list-style
 * requests replace their list field and total when they start, and the matching Get methods return
 * the list and a page count. The info requests fill in the item they are given instead. The
 * house-thing and common lists are static caches that are shared by every instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using HBLib;

/// <summary>
/// Holds the most recent paged results for three families: things (raw, normal and favourite share
/// one list), halls (plain and layout share one list) and cases. Read a result with a getter only
/// after the matching coroutine has run to the end. Until then the list is empty, because each
/// request replaces it first.
/// </summary>
public class RequestData
{
	/// <summary>
	/// Page size for every thing request. It is passed to GetHttpExtraInfo and also used as the
	/// divisor in GetThingPages, so the two stay in step.
	/// </summary>
	private static int PerPageNum = 50;
	/// <summary>
	/// Page size shared by the hall, hall-layout and case requests, and by GetHallPages and
	/// GetCasePages.
	/// </summary>
	private static int PerPageNumCase = 20;

	/// <summary>
	/// Null until the first thing request runs. RequestRawThing, RequestThing and
	/// RequestFavoriteThing each replace it with a new list, so the last request started owns the
	/// result.
	/// </summary>
	private List<RDThingItem> m_ThingList = null;
	/// <summary>
	/// Set only when a reply succeeds. After a failed request it keeps the previous total, while
	/// the list has already been emptied.
	/// </summary>
	private int m_ThingTotal;
	public List<RDThingItem> GetThingList() { return m_ThingList; }
	/// <summary>
	/// Ceiling division of the total by the page size. For example, total 101 gives (101 + 49) / 50
	/// = 3 pages, total 50 gives 99 / 50 = 1, and total 0 gives 0.
	/// </summary>
	public int GetThingPages() { return (m_ThingTotal + PerPageNum - 1) / PerPageNum; }

	/// <summary>
	/// Lists raw (source) things for one category. With a parent category the query becomes the
	/// parent id plus category_id=cate_id; otherwise it uses cate_id alone.
	/// </summary>
	public IEnumerator RequestRawThing(int cate_id, int page = 0, string name = "")
	{
		// A new list is made before the request is sent, so a caller that reads GetThingList while
		// the request is in flight, or after it fails, gets an empty list rather than the previous
		// page.
		m_ThingList = new List<RDThingItem>();

		string url = MyGlobal.API_ThingRawListUrl;
		// The raw category tree is looked up here. RequestThing uses GetCategoryItem instead, so
		// the same id can resolve differently in the two requests.
		ThingCategoryItem cateItem = ThingCategoryManager.GetRawCategoryItem(cate_id);
		if (cateItem != null && cateItem.Parent != null) {
			url += cateItem.Parent.Id + "&category_id=" + cate_id;
		} else {
			url += cate_id;
		}
		if (!string.IsNullOrEmpty(name)) {
			url += "&name=" + name;
		}
		// Paging data is appended last. The first argument is false because the URL at this point
		// already carries query parameters.
		url += Utility.GetHttpExtraInfo(false, page, PerPageNum);
		HBLog.Info("--> GetRawThing : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();
		// A 422 reply is not treated as a transport failure. Its body is parsed like a normal
		// reply, so the server's iRet and info fields decide the outcome.
		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				// iRet == 1 means success. Any other value logs the server's info text and leaves
				// the list empty.
				int iRet = (int)root["iRet"];
				if (iRet == 1) {
					// The total is read before the list. If data.total is missing, the outer catch
					// skips the whole page and the total is not updated.
					m_ThingTotal = (int)root["data"]["total"];
					JsonData list = root["data"]["list"];
					if (list != null) {
						for (int i = 0; i < list.Count; i++) {
							// Each entry has its own try, so one malformed entry is logged and
							// dropped while the rest are still added.
							try {
								RDThingItem item = new RDThingItem(true, false);
								// An id can come as a JSON number or a string. Both are stored as
								// a string. For example, 42 becomes "42".
								if (list[i]["id"].IsInt) {
									item.id = "" + (int)list[i]["id"];
								} else {
									item.id = (string)list[i]["id"];
								}
								// A raw thing is its own original, so raw_id and raw_name repeat
								// its own id and name.
								item.raw_id = item.id;
								item.name = (string)list[i]["name"];
								item.raw_name = item.name;
								item.cover = (string)list[i]["cover"];
								item.asset_file = (string)list[i]["asset_file"];

								item.category_id = (int)list[i]["category_id"];
								// A category id of zero or less falls back to parent_category_id.
								// For example, category_id 0 with parent_category_id 7 stores 7.
								if (item.category_id <= 0) {
									item.category_id = (int)list[i]["parent_category_id"];
								}
								// Marks items already present locally so the UI can show them as
								// downloaded. The false argument is passed through unchanged.
								if (ThingDownload.HasDownload(item, false)) {
									item.downstate = RDThingState.HasDown;
								}

								m_ThingList.Add(item);
							} catch (System.Exception e) {
								HBLog.Error(e.Message);
							}
						}
					}
				} else {
					HBLog.Warning("error: " + (string)root["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error(e.Message);
			}
		}
	}

	/// <summary>
	/// Lists the user's designed things, both single and group, for one category. is_own is sent as
	/// 1 or 0, and the category and parent query is built the same way as in RequestRawThing.
	/// </summary>
	public IEnumerator RequestThing(int cate_id, int page=0, bool is_own = false, string name="")
	{
		m_ThingList = new List<RDThingItem>();
		string url = MyGlobal.API_ThingListUrl;
		ThingCategoryItem cateItem = ThingCategoryManager.GetCategoryItem(cate_id);
		if (cateItem != null && cateItem.Parent != null) {
			url += cateItem.Parent.Id + "&category_id=" + cate_id;
		} else {
			url += cate_id;
		}
		url += "&is_own=" + (is_own?1:0);
		if(!string.IsNullOrEmpty(name)){
			url += "&name="+name;
		}
		url += Utility.GetHttpExtraInfo(false, page, PerPageNum);
		HBLog.Info("--> GetThing : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();

		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				int iRet = (int)root["iRet"];
				if(iRet == 1) {
					m_ThingTotal = (int)root["data"]["total"];
					JsonData list = root["data"]["list"];
					if (list != null) {
						int nThingType;
						for (int i = 0; i < list.Count; i++) {
							try {
								// The type field picks the parse path. 1 is a single thing and 2
								// is a group. Entries of any other type match no case and are
								// skipped without a log.
								nThingType = (int)list[i]["type"];
								switch (nThingType) {
									case 1: //普通物体
									case 2: //组合物体
									{
										bool isGroup = (nThingType == 2);
										RDThingItem item = new RDThingItem(false, isGroup);
										if (list[i]["id"].IsInt) {
											item.id = "" + (int)list[i]["id"];
										} else {
											item.id = (string)list[i]["id"];
										}

										item.name = (string)list[i]["name"];
										// This inner try catches bad fields of an entry that was
										// already made and logs its name and id. The entry is then
										// left out of the list.
										try {
											item.cover = (string)list[i]["cover"];
											item.xml_file = (string)list[i]["asset_file"];
											item.category_id = (int)list[i]["category_id"];
											// is_favorite must be present as an int. Only 1 counts
											// as a favourite.
											item.is_favorite = ((int)list[i]["is_favorite"]==1)?true:false;

											if (!isGroup) {
												// A single thing links to its raw original.
												// original_id is cast as an int, so a string id here
												// throws and the entry is dropped. original_name is
												// optional.
												item.raw_id = "" + (int)list[i]["original_id"];
												if (list[i].Keys.Contains("original_name")) {
													item.raw_name = (string)list[i]["original_name"];
												}
												item.asset_file = (string)list[i]["original_asset_file"];
											} else {
												// A group's children fill assetList keyed by child
												// id. When a child id repeats, the first one is kept
												// and later copies are ignored. Each child must
												// carry category_id.
												for(int j=0; j<list[i]["child"].Count; j++){
													JsonData tmp = list[i]["child"][j];
													string tmp_id = "" + (int)tmp["id"];
													if(!item.assetList.ContainsKey(tmp_id)) {
														RDThingAsset theChild = new RDThingAsset(false);
														theChild.name = (string)tmp["name"];
														theChild.xml_file = (string)tmp["asset_file"];
														theChild.raw_id = "" + (int)tmp["original_id"];
														if (tmp.Keys.Contains("original_name")) {
															theChild.raw_name = (string)tmp["original_name"];
														}
														theChild.asset_file = (string)tmp["original_asset_file"];
														theChild.category_id = (int)tmp["category_id"];
														item.assetList.Add(tmp_id, theChild);
													}
												}
											}
											if (ThingDownload.HasDownload (item, false)) {
												item.downstate = RDThingState.HasDown;
											}
											m_ThingList.Add (item);
										} catch (System.Exception e) {
											HBLog.Error (e.Message + " -- invalid thing: " + item.name + " | " + item.id);
										}
									}
									break;
								}
							} catch (System.Exception e) {
								HBLog.Error(e.Message);
							}
						}
					}
				}
				else {
					HBLog.Warning("error: " + (string)root["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error(e.Message);
			}
		}
	}

	/// <summary>
	/// Lists the user's favourite things. Parsing matches RequestThing except that is_favorite is
	/// set to true, and a child's category_id is optional here.
	/// </summary>
	public IEnumerator RequestFavoriteThing(int cate_id = 0, int page=0, string name="")
	{
		m_ThingList = new List<RDThingItem>();
		string url = MyGlobal.API_ThingFavoriteListUrl ;
		// With a name filter, the URL gets a "?name=" query and paging is appended with false.
		// Without one, paging is appended with true. So the first argument follows whether a query
		// string has already started.
		if(!string.IsNullOrEmpty(name)){
			url += "?name="+name;
			url += Utility.GetHttpExtraInfo(false, page, PerPageNum);
		} else {
			url += Utility.GetHttpExtraInfo(true, page, PerPageNum);
		}
		HBLog.Info("--> GetFavoriteThing : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();

		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				int iRet = (int)root["iRet"];
				if(iRet == 1) {
					m_ThingTotal = (int)root["data"]["total"];
					JsonData list = root["data"]["list"];
					if (list != null) {
						int nThingType;
						for (int i = 0; i < list.Count; i++) {
							try {
								nThingType = (int)list[i]["type"];
								switch (nThingType) {
									case 1: //普通物体
									case 2: //组合物体
									{
										bool isGroup = (nThingType == 2);
										// There is no inner try here. A missing field falls to the
										// per-entry catch below, which logs only the message,
										// without the entry's name.
										RDThingItem item = new RDThingItem(false, isGroup);
										if (list[i]["id"].IsInt) {
											item.id = "" + (int)list[i]["id"];
										} else {
											item.id = (string)list[i]["id"];
										}
										item.name = (string)list[i]["name"];
										item.cover = (string)list[i]["cover"];
										item.xml_file = (string)list[i]["asset_file"];
										item.category_id = (int)list[i]["category_id"];
										item.is_favorite = true;

										if (!isGroup) {
											item.raw_id = "" + (int)list[i]["original_id"];
											if (list[i].Keys.Contains("original_name")) {
												item.raw_name = (string)list[i]["original_name"];
											}
											item.asset_file = (string)list[i]["original_asset_file"];
										} else {
											for(int j=0; j<list[i]["child"].Count; j++){
												JsonData tmp = list[i]["child"][j];
												string tmp_id = "" + (int)tmp["id"];
												if(!item.assetList.ContainsKey(tmp_id)) {
													RDThingAsset theChild = new RDThingAsset(false);
													theChild.name = (string)tmp["name"];
													theChild.xml_file = (string)tmp["asset_file"];
													theChild.raw_id = "" + (int)tmp["original_id"];
													if (tmp.Keys.Contains("original_name")) {
														theChild.raw_name = (string)tmp["original_name"];
													}
													theChild.asset_file = (string)tmp["original_asset_file"];
													// A missing category_id leaves the child's
													// category_id at whatever RDThingAsset starts with,
													// instead of dropping the entry.
													if (tmp.Keys.Contains("category_id")) {
														theChild.category_id = (int)tmp["category_id"];
													}
													item.assetList.Add(tmp_id, theChild);
												}
											}
										}
										if (ThingDownload.HasDownload (item, false)) {
											item.downstate = RDThingState.HasDown;
										}
										m_ThingList.Add (item);
									}
									break;
								}
							} catch (System.Exception e) {
								HBLog.Error(e.Message);
							}
						}
					}
				}
				else {
					HBLog.Warning("error: " + (string)root["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error(e.Message);
			}
		}
	}

	/// <summary>
	/// Shared by RequestHall and RequestHallLayout. Each replaces it, and the last one started owns
	/// the result.
	/// </summary>
	private List<RDHallItem> m_HallList = null;
	private int m_HallTotal;
	public List<RDHallItem> GetHallList() { return m_HallList; }
	/// <summary>
	/// Ceiling division by 20. For example, total 41 gives (41 + 19) / 20 = 3 pages.
	/// </summary>
	public int GetHallPages() { return (m_HallTotal + PerPageNumCase - 1) / PerPageNumCase; }

	/// <summary>
	/// Lists plain halls, paged by PerPageNumCase. Each entry's lightmap file is read from
	/// asset_lmd.
	/// </summary>
	public IEnumerator RequestHall(int page = 0)
	{
		m_HallList = new List<RDHallItem>();
		string url = MyGlobal.API_HallListUrl + Utility.GetHttpExtraInfo(true, page, PerPageNumCase);
		HBLog.Info("--> GetHall : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();
		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				int iRet = (int)root["iRet"];
				if (iRet == 1) {
					m_HallTotal = (int)root["data"]["total"];
					JsonData list = root["data"]["list"];
					if (list != null) {
						for (int i = 0; i < list.Count; i++) {
							try {
								// The false flag sets up a plain hall. RequestCaseInfo builds its
								// hall with this flag set from hall_type == 1 and then branches on
								// is_layout.
								RDHallItem item = new RDHallItem(false);
								if (list [i] ["id"].IsInt) {
									item.id = "" + (int)list [i] ["id"];
								} else {
									item.id = (string)list [i] ["id"];
								}
								item.name = (string)list [i] ["name"];
								item.cover = (string)list [i] ["cover"];
								item.asset_file = (string)list [i] ["asset_file"];
								item.asset_file_lm = (string)list [i] ["asset_lmd"];

								if (ThingDownload.HallHasDownload (item, false)) {
									item.downstate = RDThingState.HasDown;
								}
								m_HallList.Add (item);
							} catch (System.Exception e) {
								HBLog.Error (e.Message);
							}
						}
					}
				} else {
					HBLog.Warning ("error: " + (string)root ["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error (e.Message);
			}
		}

	}

	/// <summary>
	/// Lists house layouts into the same hall list. Here the name comes from the "hall" field, and
	/// hotel name, painting file and description are read as well.
	/// </summary>
	public IEnumerator RequestHallLayout(int page = 0)
	{
		m_HallList = new List<RDHallItem>();
		string url = MyGlobal.API_HallLayoutListUrl + Utility.GetHttpExtraInfo(true, page, PerPageNumCase);
		HBLog.Info("--> GetHallLayout : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();
		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				int iRet = (int)root["iRet"];
				if (iRet == 1) {
					m_HallTotal = (int)root["data"]["total"];
					JsonData list = root["data"]["list"];
					if (list != null) {
						for (int i = 0; i < list.Count; i++) {
							try {
								// The true flag marks a layout entry, as opposed to the plain
								// halls from RequestHall.
								RDHallItem item = new RDHallItem(true);
								if (list [i] ["id"].IsInt) {
									item.id = "" + (int)list [i] ["id"];
								} else {
									item.id = (string)list [i] ["id"];
								}
								item.name = (string)list [i] ["hall"];
								item.hotel_name = (string)list [i] ["hotel"];
								item.cover = (string)list [i] ["cover"];
								item.asset_file = (string)list [i] ["asset_file"];
								item.painting_file = (string)list[i] ["painting_file"];
								item.description = (string)list[i] ["description"];

								if (ThingDownload.HallHasDownload (item, false)) {
									item.downstate = RDThingState.HasDown;
								}
								m_HallList.Add (item);
							} catch (System.Exception e) {
								HBLog.Error (e.Message);
							}
						}
					}
				} else {
					HBLog.Warning ("error: " + (string)root ["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error (e.Message);
			}
		}
	}

	/// <summary>
	/// Filled by RequestCase. RequestCaseInfo updates single case items in place and does not touch
	/// this list.
	/// </summary>
	private List<RDCaseItem> m_CaseList = null;
	private int m_CaseTotal;
	public List<RDCaseItem> GetCaseList() { return m_CaseList; }
	public int GetCasePages() { return (m_CaseTotal + PerPageNumCase - 1) / PerPageNumCase; }

	/// <summary>
	/// Lists cases for a category, paged by PerPageNumCase. The query's is_own follows the argument
	/// only.
	/// </summary>
	public IEnumerator RequestCase(int cate_id = 0, int page = 0, bool is_own = false)
	{
		// The ownership flag given to each RDCaseItem is true when is_own is set or when
		// MySettings.CanEditThing is true. So editors get owned-case items even from a non-own
		// query.
		bool isOwnCase = is_own;
		if (!is_own) {
			isOwnCase = MySettings.CanEditThing;
		}
		m_CaseList = new List<RDCaseItem>();
		// cate_id is appended directly, so the base URL is expected to end with the category
		// parameter. Paging is appended with false.
		string url = MyGlobal.API_CaseListUrl + cate_id;
		url += "&is_own="+(is_own?1:0);
		url += Utility.GetHttpExtraInfo(false, page, PerPageNumCase);
		HBLog.Info("--> GetCase : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();
		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				int iRet = (int)root["iRet"];
				if (iRet == 1) {
					m_CaseTotal = (int)root["data"]["total"];
					JsonData list = root["data"]["list"];
					if (list != null) {
						for (int i = 0; i < list.Count; i++) {
							try {
								RDCaseItem item = new RDCaseItem(isOwnCase);
								if (list [i] ["id"].IsInt) {
									item.id = "" + (int)list [i] ["id"];
								} else {
									item.id = (string)list [i] ["id"];
								}
								item.name = (string)list [i] ["name"];
								item.description = (string)list [i] ["description"];
								item.cover = (string)list [i] ["cover"];
								item.xml_file = (string)list [i] ["asset_file"];
								item.category_id = (int)list [i] ["category_id"];

								if (ThingDownload.CaseHasDownload (item, false)) {
									item.downstate = RDThingState.HasDown;
								}
								m_CaseList.Add (item);
							} catch (System.Exception e) {
								HBLog.Error (e.Message);
							}
						}
					}
				} else {
					HBLog.Warning ("error: " + (string)root ["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error (e.Message);
			}
		}
	}

	/// <summary>
	/// Fills an existing case with its program, its hall or layout, and its things. It does not
	/// return data. Results go into caseItem directly.
	/// </summary>
	public IEnumerator RequestCaseInfo(RDCaseItem caseItem, int house_id = 0, bool isAppHouseId=false)
	{
		string url = MyGlobal.API_CaseInfoUrl + "mobile/" + caseItem.id;
		// A house_id above zero adds either house_id or hall_id, chosen by isAppHouseId, and then
		// paging with false because a '?' is already present. Otherwise paging is appended with
		// true.
		if (house_id > 0) {
			if (isAppHouseId) {
				url += "?house_id=" + house_id;
			} else {
				url += "?hall_id=" + house_id;
			}
			url += Utility.GetHttpExtraInfo (false, 0, 0);
		} else {
			url += Utility.GetHttpExtraInfo (true, 0, 0);
		}
		HBLog.Info("--> GetCaseInfo : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();
		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				int iRet = (int)root["iRet"];
				if (iRet == 1) {
					JsonData thedata = root["data"]["program"];
					caseItem.name = (string)thedata["name"];
					caseItem.cover = (string)thedata["cover"];
					caseItem.xml_file = (string)thedata["asset_file"];
					// hall_type defaults to 0 when absent. Only a value of 1 counts as a layout.
					int hallType = 0;
					if (thedata.Keys.Contains ("hall_type")) {
						hallType = (int)thedata ["hall_type"];
					}
					// hallItem is replaced on every successful call, so values from an earlier
					// call do not carry over. thingList, below, is not cleared.
					caseItem.hallItem = new RDHallItem (hallType == 1);
					if (caseItem.hallItem.is_layout) {
						//户型
						JsonData data_house = thedata ["house"];
						if (data_house != null) {
							if (data_house ["id"].IsInt) {
								caseItem.hallItem.id = "" + (int)data_house ["id"];
							} else {
								caseItem.hallItem.id = (string)data_house ["id"];
							}
							caseItem.hallItem.name = (string)data_house ["hall"];
							caseItem.hallItem.hotel_name = (string)data_house ["hotel"];
							caseItem.hallItem.description = (string)data_house ["description"];
							caseItem.hallItem.asset_file = (string)data_house ["asset_file"];
							if (data_house.Keys.Contains("painting_file")) {
								caseItem.hallItem.painting_file = (string)data_house ["painting_file"];
							}
						}
					} else {
						//厅房
						JsonData data_hall = thedata ["hall"];
						if (data_hall != null) {
							if (data_hall ["id"].IsInt) {
								caseItem.hallItem.id = "" + (int)data_hall ["id"];
							} else {
								caseItem.hallItem.id = (string)data_hall ["id"];
							}
							caseItem.hallItem.name = (string)data_hall ["name"];
							caseItem.hallItem.asset_file = (string)data_hall ["asset_file"];
							// The hall detail uses the key asset_lmd_file, while the hall list in
							// RequestHall reads asset_lmd.
							caseItem.hallItem.asset_file_lm = (string)data_hall ["asset_lmd_file"];
						}
					}
					// Group things are added before single ones. A simple entry whose id already
					// exists in thingList is skipped, so on an id clash the group wins.
					JsonData combination = root ["data"] ["combination"];
					if (combination != null) {
						for (int i = 0; i < combination.Count; i++) {
							try {
								string id;
								if (combination [i] ["id"].IsInt) {
									id = "" + (int)combination [i] ["id"];
								} else {
									id = (string)combination [i] ["id"];
								}
								RDThingAsset thingAsset = null;
								// thingList is not cleared, so ids kept from an earlier call are
								// left as they are and not overwritten.
								if (!caseItem.thingList.TryGetValue (id, out thingAsset)) {
									thingAsset = new RDThingAsset (true);
									thingAsset.name = (string)combination [i] ["name"];
									thingAsset.xml_file = (string)combination [i] ["asset_file"];
									thingAsset.category_id = (int)combination [i] ["category_id"];
									caseItem.thingList.Add (id, thingAsset);
								}
							} catch (System.Exception e) {
								HBLog.Error (e.Message);
							}
						}
					}
					// Single things also carry their raw original's id, name and file. As in
					// RequestThing, original_id must be an int.
					combination = root ["data"] ["simple"];
					if (combination != null) {
						for (int i = 0; i < combination.Count; i++) {
							try {
								string id;
								if (combination [i] ["id"].IsInt) {
									id = "" + (int)combination [i] ["id"];
								} else {
									id = (string)combination [i] ["id"];
								}
								if (!caseItem.thingList.ContainsKey (id)) {
									RDThingAsset thingAsset = new RDThingAsset (false);
									thingAsset.name = (string)combination [i] ["name"];
									thingAsset.xml_file = (string)combination [i] ["asset_file"];
									thingAsset.raw_id = "" + (int)combination [i] ["original_id"];
									if (combination [i].Keys.Contains ("original_name")) {
										thingAsset.raw_name = (string)combination [i] ["original_name"];
									}
									thingAsset.asset_file = (string)combination [i] ["original_asset_file"];
									thingAsset.category_id = (int)combination [i] ["category_id"];
									caseItem.thingList.Add (id, thingAsset);
								}
							} catch (System.Exception e) {
								HBLog.Error (e.Message);
							}
						}
					}
				} else {
					HBLog.Warning("error: " + (string)root["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error (e.Message);
			}
		}
	}

	/// <summary>
	/// Fills a layout's details and furnishing things into hallItem in place. The id may be
	/// replaced by the id the server returns.
	/// </summary>
	public IEnumerator RequestHallLayoutInfo(RDHallItem hallItem)
	{
		string url = MyGlobal.API_HallLayoutInfoUrl + "mobile/" + hallItem.id;
        url += Utility.GetHttpExtraInfo(true, 0, 0);
        // styles is required. If it is missing, the outer catch stops parsing after the house
        // fields and no things are added.
        HBLog.Info("--> GetHallLayoutInfo : " + url);

        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

        yield return www.SendWebRequest();
        if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
            HBLog.Warning("error: " + www.error);
        } else {
            try {
                JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)root["iRet"];
                if (iRet == 1) {
                    JsonData houseData = root["data"]["house"];
                    if (houseData["id"].IsInt) {
                        hallItem.id = "" + (int)houseData["id"];
                    } else {
                        hallItem.id = (string)houseData["id"];
                    }
                    hallItem.name = (string)houseData["hall"];
                    hallItem.hotel_name = (string)houseData["hotel"];
                    hallItem.description = (string)houseData["description"];
                    hallItem.asset_file = (string)houseData["asset_file"];
                    if (houseData.Keys.Contains("painting_file")) {
                        hallItem.painting_file = (string)houseData["painting_file"];
                    }
                    hallItem.house_styles = (string)houseData["styles"];

                    // Things are merged the same way as in RequestCaseInfo: group things first,
                    // then simple ones. Ids already in thingList are kept.
                    JsonData list = root["data"]["combination"];
                    if (list != null) {
                        for (int i = 0; i < list.Count; i++) {
                            try {
                                string id;
                                if (list[i]["id"].IsInt) {
                                    id = "" + (int)list[i]["id"];
                                } else {
                                    id = (string)list[i]["id"];
                                }
                                RDThingAsset thingAsset = null;
                                if (!hallItem.thingList.TryGetValue(id, out thingAsset)) {
                                    thingAsset = new RDThingAsset (true);
                                    thingAsset.name = (string)list[i]["name"];
                                    thingAsset.xml_file = (string)list[i]["asset_file"];
                                    thingAsset.category_id = (int)list[i]["category_id"];
                                    hallItem.thingList.Add (id, thingAsset);
                                }
                            } catch (System.Exception e) {
                                HBLog.Error (e.Message);
                            }
                        }
                    }
                    list = root["data"]["simple"];
                    if (list != null) {
                        for (int i = 0; i < list.Count; i++) {
                            try {
                                string id;
                                if (list[i]["id"].IsInt) {
                                    id = "" + (int)list[i]["id"];
                                } else {
                                    id = (string)list[i]["id"];
                                }
                                if (!hallItem.thingList.ContainsKey(id)) {
                                    RDThingAsset thingAsset = new RDThingAsset (false);
                                    thingAsset.name = (string)list[i]["name"];
                                    thingAsset.xml_file = (string)list[i]["asset_file"];
                                    thingAsset.raw_id = "" + (int)list[i]["original_id"];
                                    if (list[i].Keys.Contains("original_name")) {
                                        thingAsset.raw_name = (string)list[i]["original_name"];
                                    }
                                    thingAsset.asset_file = (string)list[i]["original_asset_file"];
                                    thingAsset.category_id = (int)list[i]["category_id"];
                                    hallItem.thingList.Add (id, thingAsset);
                                }
                            } catch (System.Exception e) {
                                HBLog.Error (e.Message);
                            }
                        }
                    }
                } else {
                    HBLog.Warning("error: " + (string)root["info"]);
                }
            } catch (System.Exception e) {
                HBLog.Error (e.Message);
            }
        }
    }

	/// <summary>
	/// Static cache shared by every instance. It stays filled until a forced refresh.
	/// </summary>
	private static List<RDHouseThingItem> m_HouseThingList=new List<RDHouseThingItem>();
	/// <summary>
	/// Maps a house thing's name to its asset_file. It is rebuilt together with m_HouseThingList.
	/// </summary>
	private static Dictionary<string, string> m_HouseThingUrls=new Dictionary<string, string>();
	public static List<RDHouseThingItem> GetHouseThingList() { return m_HouseThingList; }
	/// <summary>
	/// Returns string.Empty for a null or empty name. For a name that is not mapped, TryGetValue
	/// sets url to null, so null is returned.
	/// </summary>
	public static string GetHouseThingUrl(string name)
	{
		string url = string.Empty;
		if (!string.IsNullOrEmpty (name)) {
			m_HouseThingUrls.TryGetValue (name, out url);
		}
		return url;
	}

	/// <summary>
	/// Loads the house-thing list once. Later calls return at once unless bForce is set. A forced
	/// call clears both caches before sending, so they stay empty if the request fails.
	/// </summary>
	public static IEnumerator RequestHouseThing(bool bForce = false)
	{
		// A list that is still empty after an earlier failed or empty reply is fetched again on
		// the next call, even without bForce.
		if (m_HouseThingList.Count > 0) {
			if (bForce) {
				m_HouseThingList.Clear ();
				m_HouseThingUrls.Clear ();
			} else {
				yield break;
			}
		}
		string url = MyGlobal.API_HouseThingListUrl + Utility.GetHttpExtraInfo(true, 0, 0);
		HBLog.Info("--> GetHouseThing : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();

		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				int iRet = (int)root["iRet"];
				if(iRet == 1) {
					JsonData list = root["data"]["list"];
					if (list != null) {
						for (int i = 0; i < list.Count; i++) {
							try {
								RDHouseThingItem item = new RDHouseThingItem();
								if (list[i]["id"].IsInt) {
									item.id = "" + (int)list[i]["id"];
								} else {
									item.id = (string)list[i]["id"];
								}
								item.name = (string)list[i]["name"];
								item.asset_file = (string)list[i]["asset_file"];
								m_HouseThingList.Add(item);
							} catch (System.Exception e) {
								HBLog.Error (e.Message);
							}
						}
						// Dictionary.Add throws on a repeated name. The outer catch then logs it,
						// and the names after it get no URL entry while the list stays complete.
						if (m_HouseThingList.Count > 0) {
							foreach (RDHouseThingItem houseThingItem in m_HouseThingList) {
								m_HouseThingUrls.Add (houseThingItem.name, houseThingItem.asset_file);
							}
						}
					}
				}
				else {
					HBLog.Warning("error: " + (string)root["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error (e.Message);
			}
		}
	}

	/// <summary>
	/// Static cache of common items with the same load-once rule as the house-thing list.
	/// </summary>
	private static List<RDCommonItem> m_CommonList=new List<RDCommonItem>();
	public static List<RDCommonItem> GetCommonList() { return m_CommonList; }
	/// <summary>
	/// Returns at once when items are already cached unless bForce is set. A forced call clears the
	/// list first.
	/// </summary>
	public static IEnumerator RequestCommon(bool bForce = false)
	{
		if (m_CommonList.Count > 0) {
			if (bForce) {
				m_CommonList.Clear ();
			} else {
				yield break;
			}
		}
		string url = MyGlobal.API_CommonListUrl + Utility.GetHttpExtraInfo(true, 0, 0);
		HBLog.Info("--> GetCommon : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();

		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				int iRet = (int)root["iRet"];
				if(iRet == 1) {
					JsonData list = root["data"]["list"];
					if (list != null) {
						for (int i = 0; i < list.Count; i++) {
							try {
								RDCommonItem item = new RDCommonItem();
								// Every entry is tagged as RDThingType.Common here, since the
								// reply does not carry a type.
								item.type = RDThingType.Common;
								if (list[i]["id"].IsInt) {
									item.id = "" + (int)list[i]["id"];
								} else {
									item.id = (string)list[i]["id"];
								}
								item.name = (string)list[i]["name"];
								item.asset_file = (string)list[i]["asset_file"];
								m_CommonList.Add(item);
							} catch (System.Exception e) {
								HBLog.Error (e.Message);
							}
						}
					}
				}
				else {
					HBLog.Warning("error: " + (string)root["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error (e.Message);
			}
		}
	}

	/// <summary>
	/// Fetches an upload token and stores it for later use. The caller gets nothing back directly.
	/// </summary>
	public static IEnumerator RequestUpToken()
	{
		string url = MyGlobal.API_UpTokenUrl + Utility.GetHttpExtraInfo(true, 0, 0);
		HBLog.Info("--> GetUpToken : " + url);

		UnityWebRequest www = UnityWebRequest.Get(url);
		www.SetRequestHeader("Halo-App", "client");
		www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

		yield return www.SendWebRequest();

		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422)) {
			HBLog.Warning("error: " + www.error);
		} else {
			try {
				JsonData root = JsonMapper.ToObject(www.downloadHandler.text);
				int iRet = (int)root["iRet"];
				if(iRet == 1) {
					JsonData data = root["data"];
					if (data != null) {
						// The token is written both to MySettings and to PlayerPrefs under
						// "uptoken", so it outlasts the session. A null data object leaves both
						// unchanged.
						MySettings.uptoken = (string)data["token"];
						PlayerPrefs.SetString("uptoken", MySettings.uptoken);
					}
				}
				else {
					HBLog.Warning("error: " + (string)root["info"]);
				}
			} catch (System.Exception e) {
				HBLog.Error (e.Message);
			}
		}
	}
}
