/*
 * Drives a debug IMGUI panel that fetches a case's file list, times several ways of downloading
 * those files, and posts a login form. The case button runs LoadScene, which clears both file maps
 * and has DownloadCase fill them with local-path to source-URL pairs. The four download buttons
 * then read those maps, so the case must be fetched first or they download nothing. Each run wipes
 * the download folders, records elapsed milliseconds in timeDown1 and timeDown2, then converts
 * them to seconds for loadingInfo. Threaded runs signal completion through doneDown1 and
 * doneDown2, which their coroutines poll once a second.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using LitJson;
using UnityEngine.Networking;

public class testDownloadScene : MonoBehaviour
{
	
	#region - params -
	public string caseId = "22";
	/// <summary>
	/// When true, GetThingTestFile hands back the case's own URLs unchanged; when false it rewrites
	/// them onto the fixed test base URL.
	/// </summary>
	public bool useQiniu = false;
	public string userName = string.Empty;		
	public string userPsw = string.Empty;
	public string retInfo = string.Empty;
	
	public string fileInfo = string.Empty;
	public string loadingInfo = string.Empty;
	
	/// <summary>
	/// Maps local file path to source URL for the case and thing XML files; keyed by local path so
	/// a file shared by several things is fetched once.
	/// </summary>
	private Dictionary<string, string> xmlFileList = new Dictionary<string, string>();
	/// <summary>
	/// Same mapping for the raw asset bundles behind simple things, filled only for ThingSimple
	/// entries.
	/// </summary>
	private Dictionary<string, string> abFileList = new Dictionary<string, string>();
	
	/// <summary>
	/// Elapsed time of the XML batch, stored as whole milliseconds by the worker and divided by
	/// 1000 into seconds by the coroutine that reports it.
	/// </summary>
	private float timeDown1;
	private float timeDown2;
	/// <summary>
	/// Set by the worker methods when their batch finishes; the threaded coroutines spin on these,
	/// so they are reset to false before any thread starts.
	/// </summary>
	private bool doneDown1;
	private bool doneDown2;
	
	#endregion
	
	#region - load case -
	
	private RDCaseItem m_EditCaseItem = null;
	
	#endregion
	
	#region - common init func -
	
	void Awake ()
	{
		// Sets the global mode and shader property table before Start or any button can trigger
		// loading.
		MyGlobal.gameMode = MyGlobal.GameMode.Game;
		
		ShaderPropertyTable.InitShaderProperty();
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void OnGUI()
	{
		GUILayout.Space(20f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.BeginVertical();

		GUILayoutOption gl = GUILayout.Width(300f);
		GUILayoutOption gh = GUILayout.Height(50f);
		GUILayoutOption[] opts = new GUILayoutOption[2] { gl, gh };
		
		GUILayout.Space(20f);
		// IMGUI redraws every frame, so the returned text is written back each time; input is
		// capped at 30 characters.
		caseId = GUILayout.TextField(caseId, 30, opts);
		
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("get DIY", opts))
		{
			StartCoroutine(LoadScene());
		}
		GUILayout.Space(10f);
		this.useQiniu = GUILayout.Toggle(this.useQiniu, "Use Test File", opts);
		GUILayout.EndHorizontal();
		GUILayout.Label(this.fileInfo, opts);
		
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("download file", opts))
		{
			StartCoroutine(FileDownload());
		}
		GUILayout.Space(10f);
		if (GUILayout.Button("download www", opts))
		{
			StartCoroutine(WWWDownload());
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("file thread 1", opts))
		{
			StartCoroutine(FileDownloadThreadOne());
		}
		GUILayout.Space(10f);
		if (GUILayout.Button("file thread 2", opts))
		{
			StartCoroutine(FileDownloadThreadTwo());
		}
		GUILayout.EndHorizontal();

		GUILayout.Label(this.loadingInfo, opts);
		GUILayout.Space(20f);
		GUILayout.BeginHorizontal();
		userName = GUILayout.TextField(userName, 30, opts);
		GUILayout.Space(10f);
		userPsw = GUILayout.TextField(userPsw, 30, opts);
		GUILayout.Space(20f);
		if (GUILayout.Button("Login", opts))
		{
			retInfo = string.Empty;
			StartCoroutine(PostLogin(userName, userPsw));
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label(retInfo, opts);
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnDestroy()
	{
		// Releases loaded bundles and cancels in-flight downloads when the panel is destroyed.
		ThingManager.UnloadAssetBundles();
		ThingManager.UnloadCommonAssetBundles();
		
		ThingDownload.CancelAllDownload();
	}
	
	#endregion
	
	#region - login -
	
	IEnumerator PostLogin(string username, string password)
	{
		yield return new WaitForSeconds(0.2f);
		
		string urlstr = MyGlobal.API_LoginUrl + Utility.GetHttpExtraInfo(true);
		HBLog.Info("--> login : " + urlstr);
		
		WWWForm form = new WWWForm();
		form.AddField("account", username);
		form.AddField("password", password);
		
		UnityWebRequest www = UnityWebRequest.Post(urlstr, form);
		www.SetRequestHeader("Halo-App", "client");
		
		yield return www.SendWebRequest();
		
		// A 422 reply is not treated as a failure: its body is still parsed so the server's info
		// message can be shown.
		if (www.isNetworkError || (www.isHttpError && www.responseCode != 422))
		{
			HBLog.Warning("error: " + www.error);
			retInfo = "网络异常";
		}
		else
		{
			try
			{
				string responseText = www.downloadHandler.text;
				JsonData json = JsonMapper.ToObject(responseText);
				int iRet = (int)json["iRet"];
				// Only iRet 1 counts as success; the token is kept both in memory and in
				// PlayerPrefs, while any other code just shows the info text.
				if (iRet == 1)
				{
					JsonData jdata = json["data"];
					MySettings.token = (string)jdata["token"];
					PlayerPrefs.SetString("token", MySettings.token);
				}
				retInfo = (string)json["info"];
			}
			catch (Exception e)
			{
				HBLog.Error(e.Message);
				retInfo = "数据错误";
			}
		}
	}
	
	#endregion
	
	#region - test download -
	
	IEnumerator CopyStreamingAssets()
	{
		string dstPath = Utility.GetDLCPakPath();
		string[] fileList = new string[6];
		string srcPath = Application.streamingAssetsPath + "/" + Utility.GetPlatformName() + "/";
		fileList[0] = "Common/Common_3_lhh1o5Z5EhRUh_EXKDyeG8ULCG5v.unity3d";
		fileList[1] = "Common/Common_4_FilqOGGwZxtjNpxu56GrcpPEtC9j.unity3d";
		fileList[2] = "Common/Common_5_FkBiCbVM-u0GG8f4pQ46c5qLA4cG.unity3d";
		fileList[3] = "Common/Common_6_Fv3Lg4ICsNOxLcLx_rk7Qa0uJ4ig.unity3d";
		fileList[4] = "WeddingHall/WH_11_FsihUmx_OTw0ULOzi0IOjA2Fr32M.unity3d";
		fileList[5] = "WeddingHall/WH_11_lrobSD8VUU7Z9z6wYdlYxyz3pi1C.unity3d";
		
		// File.Create below needs the target folders to exist, so both are created up front.
		if (!Directory.Exists(dstPath + "Common"))
		{
			Directory.CreateDirectory(dstPath + "Common");
		}
		if (!Directory.Exists(dstPath + "WeddingHall"))
		{
			Directory.CreateDirectory(dstPath + "WeddingHall");
		}
		
		foreach (string file in fileList)
		{
			// Files already present are skipped, so repeated runs copy only what is missing.
			if (!File.Exists(dstPath + file))
			{
				yield return www_copy(srcPath + file, dstPath + file);
			}
		}
		
		yield return null;
	}
	
	IEnumerator www_copy(string srcfile, string dstfile)
	{
		// Reads the source through WWW, which accepts both StreamingAssets paths and http URLs.
		WWW www = new WWW(srcfile);
		
		yield return www;
		
		// On error nothing is written, so the destination keeps whatever it had before.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("error: " + www.error);
		}
		else
		{
			// File.Create truncates an existing file, so a successful copy always overwrites.
			FileStream fileStream = File.Create(dstfile);
			fileStream.Write(www.bytes, 0, www.bytes.Length);
			fileStream.Flush();
			fileStream.Close();
		}
	}
	
	IEnumerator LoadScene()
	{
		HBLog.Info("-- to load case: " + caseId);
		
		m_EditCaseItem = new RDCaseItem(false);
		m_EditCaseItem.id = caseId;
		
		// Clearing first means a second press rebuilds the lists for the current caseId instead of
		// appending.
		xmlFileList.Clear();
		abFileList.Clear();
		
		yield return DownloadCase();
	}
	
	IEnumerator DownloadCase()
	{
		// Asks the download layer for the case's metadata; an empty xml_file afterwards is taken
		// as failure.
		yield return ThingDownload.CaseCheckForUpdate(m_EditCaseItem);
		
		if (string.IsNullOrEmpty(m_EditCaseItem.xml_file))
		{
			fileInfo = "get case fail!";
		}
		else
		{	
			RDCaseItem rditem = m_EditCaseItem;
			
			string localfile = ThingDownload.GetThingLocalFile(rditem.id, rditem.xml_file, rditem.type);
			string testfile = GetThingTestFile(rditem.id, rditem.xml_file, rditem.type);
			if (!string.IsNullOrEmpty(localfile))
			{
				// Plain Add is enough here because the maps were just cleared and this is the
				// first entry.
				xmlFileList.Add(localfile, testfile);
			}
			
			foreach (KeyValuePair<string, RDThingAsset> kv in rditem.thingList)
			{
				RDThingAsset rdasset = kv.Value;
				localfile = ThingDownload.GetThingLocalFile(kv.Key, rdasset.xml_file, rdasset.type);
				testfile = GetThingTestFile(kv.Key, rdasset.xml_file, rdasset.type);
				if (!string.IsNullOrEmpty(localfile))
				{
					if (!xmlFileList.ContainsKey(localfile))
					{
						xmlFileList.Add(localfile, testfile);
					}
				}
				// Simple things also depend on a raw bundle, looked up by raw_id and filed as
				// ThingRaw.
				if (rdasset.type == RDThingType.ThingSimple)
				{
					localfile = ThingDownload.GetThingLocalFile(rdasset.raw_id, rdasset.asset_file, RDThingType.ThingRaw);
					testfile = GetThingTestFile(rdasset.raw_id, rdasset.asset_file, RDThingType.ThingRaw);
					if (!string.IsNullOrEmpty(localfile))
					{
						if (!abFileList.ContainsKey(localfile))
						{
							abFileList.Add(localfile, testfile);
						}
					}
				}
			}
			
			// Reports the total then the split, for example "files num: 7 | 4 + 3" for four XML
			// files and three bundles.
			fileInfo = "files num: " + (xmlFileList.Count + abFileList.Count) + " | "
				+ (xmlFileList.Count) + " + " + (abFileList.Count);
			
			Debug.Log("==> " + fileInfo);
		}
	}
	
	private string GetThingTestFile(string id, string url, RDThingType type)
	{
		// Bypasses every rewrite rule and returns the original URL, even if empty.
		if (this.useQiniu)
		{
			return url;
		}
		
		if (string.IsNullOrEmpty(url))
		{
			HBLog.Warning("asset file url is null, " + type + ", " + id);
			return string.Empty;
		}
		
		string testUrl = "http://case3d.example/test10/tt/DLCPAK-iOS_22/";
		// Types other than the six listed add no folder or prefix, leaving just the base plus the
		// file name.
		if (type == RDThingType.ThingSimple)
		{
			testUrl += "Thing/T_" + id + "_";
		}
		else if (type == RDThingType.ThingRaw)
		{
			testUrl += "ThingRaw/TR_" + id + "_";
		}
		else if (type == RDThingType.ThingGroup)
		{		
			testUrl += "ThingGroup/TG_" + id + "_";
		}
		else if (type == RDThingType.WeddingCase)
		{
			testUrl += "WeddingCase/WC_" + id + "_";
		}
		else if (type == RDThingType.WeddingHall)
		{
			testUrl += "WeddingHall/WH_" + id + "_";
		}
		else if (type == RDThingType.Common)
		{
			testUrl += "Common/Common_" + id + "_";
		}
		
		// Keeps only the last path segment and drops a trailing "?e=..." query. Example: id 5,
		// ThingRaw, ".../abc.unity3d?e=9" gives base + "ThingRaw/TR_5_abc.unity3d". A URL with no
		// slash, or one only at index 0, is appended whole.
		int plast = url.LastIndexOf('/');
		if (plast > 0)
		{
			int pend = url.LastIndexOf("?e=");
			if (pend > 0)
			{
				testUrl += url.Substring(plast + 1, pend - plast - 1);
			}
			else
			{
				testUrl += url.Substring(plast + 1);
			}
		}
		else
		{
			testUrl += url;
		}
		
		return testUrl;
	}
	
	public IEnumerator FileDownload()
	{
		timeDown1 = timeDown2 = 0;
		ClearDownloadFiles();
		HBProfileManager.Instance.StartProfile();
		
		loadingInfo = "FileDownload - 1";
		// Yielding a frame lets OnGUI show the new label before the blocking download starts on
		// the main thread.
		yield return null;
		FileDownload1();
		loadingInfo = "FileDownload - 2";
		yield return null;
		FileDownload2();
		
		HBProfileManager.Instance.EndProfile();
		HBProfileManager.Instance.ShowProfile();
		
		yield return null;
		
		// Converts the stored milliseconds to seconds; the label then shows the sum, since the two
		// batches ran one after the other.
		timeDown1 /= 1000;
		timeDown2 /= 1000;
		loadingInfo = "file: " + (timeDown1 + timeDown2) + " | " + timeDown1 + " + " + timeDown2;
		Debug.Log("==> " + loadingInfo);
	}
	
	public IEnumerator WWWDownload()
	{
		timeDown1 = timeDown2 = 0;
		ClearDownloadFiles();
		HBProfileManager.Instance.StartProfile();
		
		loadingInfo = "WWWDownload - 1";
		yield return null;
		// Waiting on the nested coroutine makes the XML batch finish before the bundle batch
		// starts.
		yield return WWWDownload1();
		loadingInfo = "WWWDownload - 2";
		yield return null;
		yield return WWWDownload2();
		
		HBProfileManager.Instance.EndProfile();
		HBProfileManager.Instance.ShowProfile();
		
		yield return null;
		
		timeDown1 /= 1000;
		timeDown2 /= 1000;
		loadingInfo = "www: " + (timeDown1 + timeDown2) + " | " + timeDown1 + " + " + timeDown2;
		Debug.Log("==> " + loadingInfo);
	}
	
	public IEnumerator FileDownloadThreadOne()
	{
		timeDown1 = timeDown2 = 0.0f;
		doneDown1 = doneDown2 = false;
		ClearDownloadFiles();
		HBProfileManager.Instance.StartProfile();
		
		// One background thread runs both batches back to back, so the reported time is again a
		// sum.
		Thread thread1 = new Thread(FileDownloadAll);
		thread1.Start();
		
		// Polling once a second frees the main thread, but the result appears up to a second after
		// the threads finish; the timings themselves come from DateTime.
		while (!doneDown1 || !doneDown2)
		{
			yield return new WaitForSeconds(1.0f);
		}
		
		HBProfileManager.Instance.EndProfile();
		HBProfileManager.Instance.ShowProfile();
		
		yield return null;
		
		timeDown1 /= 1000;
		timeDown2 /= 1000;
		loadingInfo = "file thread 1: " + (timeDown1 + timeDown2) + " | " + timeDown1 + " + " + timeDown2;
		Debug.Log("==> " + loadingInfo);
	}
	
	public IEnumerator FileDownloadThreadTwo()
	{
		timeDown1 = timeDown2 = 0.0f;
		doneDown1 = doneDown2 = false;
		ClearDownloadFiles();
		HBProfileManager.Instance.StartProfile();
		
		// Two threads run the batches at once, so the label reports the longer one, for example 3
		// s and 5 s report 5.
		Thread thread1 = new Thread(FileDownload1);
		thread1.Start();
		Thread thread2 = new Thread(FileDownload2);
		thread2.Start();
		
		while (!doneDown1 || !doneDown2)
		{
			yield return new WaitForSeconds(1.0f);
		}
		
		HBProfileManager.Instance.EndProfile();
		HBProfileManager.Instance.ShowProfile();
		
		yield return null;
		
		timeDown1 /= 1000;
		timeDown2 /= 1000;
		loadingInfo = "file thread 2: " + (Mathf.Max(timeDown1, timeDown2)) + " | " + timeDown1 + " - " + timeDown2;
		Debug.Log("==> " + loadingInfo);
	}
	
	private void ClearDownloadFiles()
	{
		string dldir = Utility.GetDLCPakPath();
		if (!Directory.Exists(dldir))
		{
			Directory.CreateDirectory(dldir);
		}
		// Only these four folders are deleted and recreated empty, so every timing run downloads
		// from scratch; Common and WeddingHall are left alone.
		string[] dicArr = new string[] { "Thing", "ThingRaw", "ThingGroup", "WeddingCase" };
		foreach (string dic in dicArr)
		{
			string dlcdir = dldir + dic;
			if (Directory.Exists(dlcdir))
			{
				Directory.Delete(dlcdir, true);
			}
			Directory.CreateDirectory(dlcdir);
		}
	}
	
	#region - file download -
	
	void FileDownloadAll()
	{
		FileDownload1();
		FileDownload2();
	}
	
	void FileDownload1()
	{
		loadingInfo = "FileDownload - 1 start";
		DateTime starttime = DateTime.Now;
		foreach (KeyValuePair<string, string> keyValue in xmlFileList)
		{
			DownFile df = new DownFile(keyValue.Key, keyValue.Value, true);
			df.ToDownload();
		}
		doneDown1 = true;
		// The flag is set before the time is written, so a poller may briefly see done with the
		// old value.
		timeDown1 = (int)(DateTime.Now - starttime).TotalMilliseconds;
		loadingInfo = "FileDownload - 1 end";
	}
	
	void FileDownload2()
	{
		loadingInfo = "FileDownload - 2 start";
		DateTime starttime = DateTime.Now;
		foreach (KeyValuePair<string, string> keyValue in abFileList)
		{
			DownFile df = new DownFile(keyValue.Key, keyValue.Value, true);
			df.ToDownload();
		}
		doneDown2 = true;
		timeDown2 = (int)(DateTime.Now - starttime).TotalMilliseconds;
		loadingInfo = "FileDownload - 2 end";
	}
	
	#endregion
	
	#region - www download -
	
	IEnumerator WWWDownload1()
	{
		loadingInfo = "WWWDownload - 1 start";
		DateTime starttime = DateTime.Now;
		foreach (KeyValuePair<string, string> keyValue in xmlFileList)
		{
			// www_copy takes source first, so Value and Key are swapped relative to DownFile.
			yield return www_copy(keyValue.Value, keyValue.Key);
		}
		timeDown1 = (int)(DateTime.Now - starttime).TotalMilliseconds;
		loadingInfo = "WWWDownload - 1 end";
	}
	
	IEnumerator WWWDownload2()
	{
		loadingInfo = "WWWDownload - 2 start";
		DateTime starttime = DateTime.Now;
		foreach (KeyValuePair<string, string> keyValue in abFileList)
		{
			yield return www_copy(keyValue.Value, keyValue.Key);
		}
		timeDown2 = (int)(DateTime.Now - starttime).TotalMilliseconds;
		loadingInfo = "WWWDownload - 2 end";
	}
	
	#endregion
	
	#endregion
	
}
