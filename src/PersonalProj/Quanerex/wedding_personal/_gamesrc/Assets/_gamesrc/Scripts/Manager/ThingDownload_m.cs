/*
 * Works out which remote files a thing, hall, case, common item or house item needs, turns each
 * remote URL into a local path under the DLC pak folder, and queues the missing files for
 * download. The Has*Download methods check File.Exists on the same paths that the Download*
 * methods build, so the two always agree on what counts as present. DownloadThing, DownloadHall
 * and DownloadCase fill a DownloadFileQueue, start it and register it in a static dictionary keyed
 * by item, and callers then poll UpdateThing or UpdateCase until it returns false.
 * GameDownloadCase instead splits a case over three static queues that GameUpdateCase polls, and
 * the house-style lists set through AddHouseStyleABFiles decide which house bundles a layout hall
 * pulls in.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class ThingDownload
{
    public ThingDownload()
    {

    }

    /// <summary>
    /// Starts from true, so a type it does not handle, or a file whose URL is empty
    /// (GetThingLocalFile returns ""), counts as downloaded. ThingRaw needs only its raw asset;
    /// ThingSimple needs the raw asset and then its own xml. ThingGroup needs its xml, and its
    /// assetList entries are checked only when bWhole is set.
    /// </summary>
    public static bool HasDownload(RDThingItem item, bool bWhole = false)
    {
        bool hasDown = true;
        if (item.type == RDThingType.ThingRaw || item.type == RDThingType.ThingSimple)
        {
            string fileName = GetThingLocalFile(item.raw_id, item.asset_file, RDThingType.ThingRaw);
            if (!string.IsNullOrEmpty(fileName))
            {
                hasDown = File.Exists(fileName);
            }
            // The xml is only checked while the raw asset exists, so one missing file is enough to
            // return false.
            if(hasDown && item.type == RDThingType.ThingSimple)
            {
                fileName = GetThingLocalFile(item.id, item.xml_file, RDThingType.ThingSimple);
                if (!string.IsNullOrEmpty(fileName))
                {
                    hasDown = File.Exists(fileName);
                }
            }
        }
        else if(item.type == RDThingType.ThingGroup)
        {
            string fileName = GetThingLocalFile(item.id, item.xml_file, item.type);
            if (!string.IsNullOrEmpty(fileName))
            {
                hasDown = File.Exists(fileName);
            }
            
            if(hasDown && bWhole)
            {
                // Each group member is checked the same way as a ThingSimple: raw asset under
                // raw_id, then xml under the dictionary key. The loop stops at the first missing
                // file.
                foreach (KeyValuePair<string, RDThingAsset> kv in item.assetList)
                { 
                    RDThingAsset assetItem = kv.Value;
                    fileName = GetThingLocalFile(assetItem.raw_id, assetItem.asset_file, RDThingType.ThingRaw);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        hasDown = File.Exists(fileName);
                    }

                    if(hasDown)
                    {
                        fileName = GetThingLocalFile(kv.Key, assetItem.xml_file, RDThingType.ThingSimple);
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            hasDown = File.Exists(fileName);
                        }
                    }

                    if (!hasDown)
                        break;
                }
            }
        }

        return hasDown;
    }

    /// <summary>
    /// Maps each item whose files are downloading to its queue. It stops a second download of the
    /// same item from starting, and UpdateThing removes an entry once its queue is done.
    /// CancelAllDownload empties it. Hall and case items are stored here too, so every item type
    /// used as a key converts to RequestDataItem.
    /// </summary>
    private static Dictionary<RequestDataItem, DownloadFileQueue> m_DownloadingRDQueue = new Dictionary<RequestDataItem, DownloadFileQueue>();
    
    /// <summary>
    /// Returns false when the item has neither URL, or when every needed file already exists on
    /// disk; in that case downstate is left unchanged. Returns true when a download is started or
    /// already running.
    /// </summary>
    public static bool DownloadThing(RDThingItem item)
    {
        if (string.IsNullOrEmpty(item.asset_file) && string.IsNullOrEmpty(item.xml_file))
        {
            HBLog.Warning("Warnning -- invalid thing: " + item.id);
            return false;
        }

        if(m_DownloadingRDQueue.ContainsKey(item))
        {
            HBLog.Warning("Warnning -- already downloading thing: " + item.id);
            return true;
        }

        HBLog.Debug("--> to download thing: " + item.id);

        DownloadFileQueue fileQueue = new DownloadFileQueue("thing");
        DownloadThingFilesToQueue(item, fileQueue);

        // A queue is registered and the state set to Downloading only when at least one file is
        // missing, so a fully present item never reaches UpdateThing's dictionary.
        if (fileQueue.GetFileNum() > 0)
        {
            item.downstate = RDThingState.Downloading;
            fileQueue.StartDownloadAsync();

            m_DownloadingRDQueue.Add(item, fileQueue);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Meant to be called repeatedly after a Download* call. It advances the item's queue, copies
    /// its progress onto the item and, when the queue is done, marks the item HasDown and forgets
    /// the queue. An item with no queue here is left as it is. The return value is the item's
    /// current downstate compared with Downloading, so it also covers states set somewhere else.
    /// </summary>
    public static bool UpdateThing(RequestDataItem item)
    {
        DownloadFileQueue fileQueue = null;
        if(m_DownloadingRDQueue.TryGetValue(item, out fileQueue))
        {
            fileQueue.Update();
            item.downprogress = fileQueue.downloadProgresss;

            if (fileQueue.IsDone)
            {
                item.downstate = RDThingState.HasDown;

                // to remove from queue
                m_DownloadingRDQueue.Remove(item);
            }
        }   

        return item.downstate == RDThingState.Downloading;
    }

    /// <summary>
    /// Adds the same files that HasDownload checks with bWhole set, skipping any whose local path
    /// is empty or already exists. For a ThingGroup the member xml is queued even when its raw
    /// asset is also missing, because this method, unlike the check, does not stop early.
    /// </summary>
    private static void DownloadThingFilesToQueue(RDThingItem item, DownloadFileQueue fileQueue)
    {
        if(item.type == RDThingType.ThingRaw)
        {
            string fileName = GetThingLocalFile(item.raw_id, item.asset_file, RDThingType.ThingRaw);
            if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
            {
                fileQueue.AddFile(fileName, item.asset_file);
            }
        }
        else if(item.type == RDThingType.ThingSimple)
        {
            string fileName = GetThingLocalFile(item.raw_id, item.asset_file, RDThingType.ThingRaw);
            if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
            {
                fileQueue.AddFile(fileName, item.asset_file);
            }

            fileName = GetThingLocalFile(item.id, item.xml_file, RDThingType.ThingSimple);
            if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
            {
                fileQueue.AddFile(fileName, item.xml_file);
            }
        }
        else if(item.type == RDThingType.ThingGroup)
        {
            string fileName = GetThingLocalFile(item.id, item.xml_file, item.type);
            if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
            {
                fileQueue.AddFile(fileName, item.xml_file);
            }

            foreach (KeyValuePair<string, RDThingAsset> kv in item.assetList)
            {
                RDThingAsset assetItem = kv.Value;
                fileName = GetThingLocalFile(assetItem.raw_id, assetItem.asset_file, RDThingType.ThingRaw);
                if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
                {
                    fileQueue.AddFile(fileName, assetItem.asset_file);
                }

                fileName = GetThingLocalFile(kv.Key, assetItem.xml_file, RDThingType.ThingSimple);
                if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
                {
                    fileQueue.AddFile(fileName, assetItem.xml_file);
                }
            }
        }
    }
    
    /// <summary>
    /// Builds the local path as pak path + type folder + prefix + id + "_" + the last segment of
    /// the URL. Example: id "42", type ThingRaw, url "a/b/chair.ab?e=9" gives pak path +
    /// "ThingRaw/TR_42_chair.ab". An empty URL logs a warning and returns "", which every caller
    /// reads as a file that needs no check and no download.
    /// </summary>
    public static string GetThingLocalFile(string id, string url, RDThingType type)
    {
        if(string.IsNullOrEmpty(url))
        {
            HBLog.Warning("asset file url is null, " + type + ", " + id);
            return string.Empty;
        }
        
        string fileName = Utility.GetDLCPakPath();
        // A type that is not listed here adds no folder, prefix or id, so only the file name is
        // appended to the pak path.
        if (type == RDThingType.ThingSimple)
            fileName += "Thing/T_" + id + "_";
        else if (type == RDThingType.ThingRaw)
            fileName += "ThingRaw/TR_" + id + "_";
        else if (type == RDThingType.ThingGroup)
            fileName += "ThingGroup/TG_" + id + "_";
        else if (type == RDThingType.WeddingCase)
            fileName += "WeddingCase/WC_" + id + "_";
        else if (type == RDThingType.WeddingHall)
            fileName += "WeddingHall/WH_" + id + "_";
		else if (type == RDThingType.Common)
        	fileName += "Common/Common_" + id + "_";
        else if (type == RDThingType.HouseThing)
            fileName += "HouseThing/HT_" + id + "_";

        // The query is cut only when it starts with "?e="; any other query string stays in the
        // file name. When the last '/' is at index 0 or absent, the whole URL is appended,
        // including a leading slash.
        int pos = url.LastIndexOf('/');
        if (pos > 0)
        {
            int pz = url.LastIndexOf("?e=");
            if (pz > 0)
            {
                fileName += url.Substring(pos+1, pz-pos-1);
            }
            else
            {
                fileName += url.Substring(pos+1);
            }
        }
        else
        {
            fileName += url;
        }

        return fileName;
    }
    
    /// <summary>
    /// Returns the last path segment without its final extension. For example "dir/T_5_chair.ab"
    /// gives "T_5_chair". Because the extension is only cut when pos &gt; 0, a name such as ".ab"
    /// is returned whole.
    /// </summary>
    public static string GetResourceName(string filePath)
    {
        int pos = filePath.LastIndexOf('/');
        pos = pos >= 0 ? pos + 1 : 0;
        string resourceName = filePath.Substring(pos);
        pos = resourceName.LastIndexOf('.');
        if (pos > 0)
        {
            resourceName = resourceName.Substring(0, pos);
        }
        return resourceName;
    }
    
    /// <summary>
    /// Checks the hall's main asset and, only with bWhole set and for a WeddingHall, also
    /// asset_file_lm under the same id and type. Things listed in thingList are not checked here;
    /// CaseHasDownload checks those for cases.
    /// </summary>
    public static bool HallHasDownload(RDHallItem item, bool bWhole = false)
    {
        bool hasDown = true;
        
        string fileName = GetThingLocalFile(item.id, item.asset_file, item.type);
        if (!string.IsNullOrEmpty(fileName))
        {
            hasDown = File.Exists(fileName);
        }

        // The second file is checked only while the first exists, so hasDown ends up true only if
        // both are present.
        if (bWhole && hasDown && item.type == RDThingType.WeddingHall)
        {
            fileName = GetThingLocalFile(item.id, item.asset_file_lm, item.type);
            if (!string.IsNullOrEmpty(fileName))
            {
                hasDown = File.Exists(fileName);
            }
        }

        return hasDown;
    }
    
    /// <summary>
    /// Follows the same register-and-start steps as DownloadThing, under the "hall" queue name.
    /// Unlike DownloadThing it rejects the item only when asset_file is empty.
    /// </summary>
    public static bool DownloadHall(RDHallItem item)
    {
        if (string.IsNullOrEmpty(item.asset_file))
        {
            HBLog.Warning("Warnning -- invalid thing: " + item.id);
            return false;
        }

        if (m_DownloadingRDQueue.ContainsKey(item))
        {
            HBLog.Warning("Warnning -- already downloading hall: " + item.id);
            return true;
        }

        HBLog.Debug("--> to download hall: " + item.id);

        DownloadFileQueue fileQueue = new DownloadFileQueue("hall");
        DownloadHallFilesToQueue(item, fileQueue);

        if (fileQueue.GetFileNum() > 0)
        {
            item.downstate = RDThingState.Downloading;
            fileQueue.StartDownloadAsync();

            m_DownloadingRDQueue.Add(item, fileQueue);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Used by DownloadHall, DownloadCase and GameDownloadCase. The hall's things are queued by
    /// their own type: xml under the dictionary key, and for ThingSimple the raw asset under raw_id
    /// as well. House bundles are added only when forHouseAsset is set and the hall is a layout
    /// hall.
    /// </summary>
    private static void DownloadHallFilesToQueue(RDHallItem item, DownloadFileQueue fileQueue, bool forHouseAsset = false)
    {
        string fileName = GetThingLocalFile(item.id, item.asset_file, item.type);
        if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
        {
            fileQueue.AddFile(fileName, item.asset_file);
        }
        // A layout hall does not fetch asset_file_lm here, although HallHasDownload with bWhole
        // still checks it for any WeddingHall.
        if (item.type == RDThingType.WeddingHall && !item.is_layout)
        {
            fileName = GetThingLocalFile(item.id, item.asset_file_lm, item.type);
            if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
            {
                fileQueue.AddFile(fileName, item.asset_file_lm);
            }
        }

        foreach (KeyValuePair<string, RDThingAsset> kv in item.thingList)
        {
            RDThingAsset thingAsset = kv.Value;

            fileName = GetThingLocalFile(kv.Key, thingAsset.xml_file, thingAsset.type);
            if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
            {
                fileQueue.AddFile(fileName, thingAsset.xml_file);
            }

            if (thingAsset.type == RDThingType.ThingSimple)
            {
                fileName = GetThingLocalFile(thingAsset.raw_id, thingAsset.asset_file, RDThingType.ThingRaw);
                if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
                {
                    fileQueue.AddFile(fileName, thingAsset.asset_file);
                }
            }
        }

        if(forHouseAsset && item.is_layout)
        {
            // add assetbundle
            List<string> houseABList = new List<string>();
            // house_styles is a comma-separated list of style names. Each name is looked up in
            // houseStyleABList, and its bundle names are merged without duplicates. Names with no
            // registered list are skipped.
            if (!string.IsNullOrEmpty(item.house_styles))
            {
                string[] styles = item.house_styles.Split(',');
                foreach(string sty in styles)
                {
                    List<string> files;
                    if(houseStyleABList.TryGetValue(sty, out files))
                    {
                        foreach(string normf in files)
                        {
                            if (!houseABList.Contains(normf))
                                houseABList.Add(normf);
                        }
                    }
                }
            }

            // "norm" is always added, so a layout hall with no styles still gets one bundle.
            // Example: styles "a,b" with a→[x, norm] and b→[x, y] give [x, norm, y].
            if (!houseABList.Contains("norm"))
                houseABList.Add("norm");
            
            foreach(string ht in houseABList)
            {
                HBLog.Info("- house thing ab: " + ht);
                // The bundle name is used both as the id in the local file name and as the key for
                // fetching its URL.
                string houseAssetUrl = RequestData.GetHouseThingUrl(ht);
                fileName = GetThingLocalFile(ht, houseAssetUrl, RDThingType.HouseThing);
                if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
                {
                    fileQueue.AddFile(fileName, houseAssetUrl);
                }
            }
        }
    }

    /// <summary>
    /// With bWhole set, a WeddingCase counts as downloaded only when its xml, its whole hall
    /// (through HallHasDownload with bWhole) and every thing in thingList are present. The loop
    /// stops at the first missing file.
    /// </summary>
    public static bool CaseHasDownload(RDCaseItem item, bool bWhole = false)
    {
        bool hasDown = true;

        string fileName = GetThingLocalFile(item.id, item.xml_file, item.type);
        if (!string.IsNullOrEmpty(fileName))
        {
            hasDown = File.Exists(fileName);
        }

        if (bWhole && hasDown && item.type == RDThingType.WeddingCase)
        {
            hasDown = HallHasDownload(item.hallItem, true);

            if (hasDown)
            {
                foreach (KeyValuePair<string, RDThingAsset> kv in item.thingList)
                {
                    RDThingAsset assetItem = kv.Value;

                    fileName = GetThingLocalFile(kv.Key, assetItem.xml_file, assetItem.type);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        hasDown = File.Exists(fileName);
                    }

                    // Only ThingSimple entries also need a raw asset; other types need just their
                    // xml.
                    if(hasDown && assetItem.type == RDThingType.ThingSimple)
                    {
                        fileName = GetThingLocalFile(assetItem.raw_id, assetItem.asset_file, RDThingType.ThingRaw);
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            hasDown = File.Exists(fileName);
                        }
                    }

                    if (!hasDown)
                        break;
                }
            }
        }

        return hasDown;
    }

    /// <summary>
    /// Coroutine that fetches case details only while thingList is empty. It treats a filled
    /// thingList as proof the details were already loaded, so a case is not requested again.
    /// house_id and isAppHouseId are passed through to RequestCaseInfo unchanged.
    /// </summary>
    public static IEnumerator CaseCheckForUpdate(RDCaseItem item, int house_id = 0, bool isAppHouseId = false)
    {
        HBLog.Debug("--> to check case update: " + item.id + " house: " + house_id);
        if (item.thingList.Count == 0)
        {
            RequestData rd = new RequestData();
            yield return rd.RequestCaseInfo(item, house_id, isAppHouseId);

            // 婚宴shell，判断是否完整布局模式的
            if(item.hallItem != null && item.hallItem.is_layout)
            {
                // hallItem is tested after RequestCaseInfo is yielded, so the layout flag it reads
                // is the one present once that request has been yielded.
                yield return rd.RequestHallLayoutInfo(item.hallItem);
            }
        }
        else
        {
            // Yields once with no work, so callers that yield on this coroutine get the same shape
            // either way.
            yield return null;
        }
    }

    /// <summary>
    /// Same pattern as CaseCheckForUpdate, for a hall alone: layout info is requested only while
    /// the hall's thingList is empty.
    /// </summary>
    public static IEnumerator HallLayoutForUpdate(RDHallItem item)
    {
        HBLog.Debug("--> to check hall layout update: " + item.id);
        if (item.thingList.Count == 0)
        {
            RequestData rd = new RequestData();
            yield return rd.RequestHallLayoutInfo(item);
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// Puts the case xml, the hall's files (without house bundles) and every thing of the case into
    /// one "case" queue, registered like DownloadThing. Returns false when the case has no xml URL
    /// or nothing is missing, and true when a download is started or already running.
    /// </summary>
    public static bool DownloadCase(RDCaseItem item)
    {
        if (string.IsNullOrEmpty(item.xml_file))
        {
            HBLog.Warning("Warnning -- invalid thing: " + item.id);
            return false;
        }

        if (m_DownloadingRDQueue.ContainsKey(item))
        {
            HBLog.Warning("Warnning -- already downloading case: " + item.id);
            return true;
        }

        HBLog.Debug("--> to download case: " + item.id + " | " + item.thingList.Count);

        DownloadFileQueue fileQueue = new DownloadFileQueue("case");
        string fileName = GetThingLocalFile(item.id, item.xml_file, item.type);
        if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
        {
            fileQueue.AddFile(fileName, item.xml_file);
        }

        DownloadHallFilesToQueue(item.hallItem, fileQueue);

        foreach (KeyValuePair<string, RDThingAsset> kv in item.thingList)
        {
            RDThingAsset thingAsset = kv.Value;

            fileName = GetThingLocalFile(kv.Key, thingAsset.xml_file, thingAsset.type);
            if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
            {
                fileQueue.AddFile(fileName, thingAsset.xml_file);
            }
            
            if (thingAsset.type == RDThingType.ThingSimple)
            {
                fileName = GetThingLocalFile(thingAsset.raw_id, thingAsset.asset_file, RDThingType.ThingRaw);
                if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
                {
                    fileQueue.AddFile(fileName, thingAsset.asset_file);
                }
            }
        }

        if (fileQueue.GetFileNum() > 0)
        {
            item.downstate = RDThingState.Downloading;
            fileQueue.StartDownloadAsync();

            m_DownloadingRDQueue.Add(item, fileQueue);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Cases share UpdateThing's polling, because DownloadCase registers them in the same
    /// dictionary.
    /// </summary>
    public static bool UpdateCase(RDCaseItem item)
    {
        return UpdateThing(item);
    }

    /// <summary>
    /// Queues owned by GameDownloadCase: case and thing xml, raw thing assets, and hall files with
    /// house bundles. They are separate from m_DownloadingRDQueue and are replaced on each
    /// GameDownloadCase call, so only the most recent game case is tracked.
    /// </summary>
    private static DownloadFileQueue gameFileQueue1 = null;
    private static DownloadFileQueue gameFileQueue2 = null;
    private static DownloadFileQueue gameFileQueue3 = null;

    /// <summary>
    /// Splits a case's files over the three static queues and starts only the ones that are
    /// non-empty. The "already downloading" check reads m_DownloadingRDQueue, which this method
    /// does not add to, so it only catches cases started by DownloadCase.
    /// </summary>
    public static bool GameDownloadCase(RDCaseItem item)
    {
        if (string.IsNullOrEmpty(item.xml_file))
        {
            HBLog.Warning("Warnning -- invalid thing: " + item.id);
            return false;
        }

        if (m_DownloadingRDQueue.ContainsKey(item))
        {
            HBLog.Warning("Warnning -- already downloading case: " + item.id);
            return true;
        }

        HBLog.Debug("--> to download case: " + item.id + " | " + item.thingList.Count);

        gameFileQueue1 = new DownloadFileQueue("xml");
        gameFileQueue2 = new DownloadFileQueue("asset");
        gameFileQueue3 = new DownloadFileQueue("hall");

        string fileName = GetThingLocalFile(item.id, item.xml_file, item.type);
        if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
        {
            gameFileQueue1.AddFile(fileName, item.xml_file);
        }

        DownloadHallFilesToQueue(item.hallItem, gameFileQueue3, true);

        foreach (KeyValuePair<string, RDThingAsset> kv in item.thingList)
        {
            RDThingAsset thingAsset = kv.Value;

            fileName = GetThingLocalFile(kv.Key, thingAsset.xml_file, thingAsset.type);
            if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
            {
                gameFileQueue1.AddFile(fileName, thingAsset.xml_file);
            }

            if (thingAsset.type == RDThingType.ThingSimple)
            {
                fileName = GetThingLocalFile(thingAsset.raw_id, thingAsset.asset_file, RDThingType.ThingRaw);
                if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
                {
                    gameFileQueue2.AddFile(fileName, thingAsset.asset_file);
                }
            }
        }

        // Returns false with downstate unchanged when all three queues are empty.
        if (gameFileQueue1.GetFileNum() > 0 || gameFileQueue2.GetFileNum() > 0 || gameFileQueue3.GetFileNum() > 0)
        {
            item.downstate = RDThingState.Downloading;
            if(gameFileQueue1.GetFileNum() > 0)
            {
                gameFileQueue1.StartDownloadAsync();
            }
            if (gameFileQueue2.GetFileNum() > 0)
            {
                gameFileQueue2.StartDownloadAsync();
            }
            if (gameFileQueue3.GetFileNum() > 0)
            {
                gameFileQueue3.StartDownloadAsync();
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the three static queues directly, so GameDownloadCase must have run first. Each
    /// non-empty queue adds 1 when done, or its current progress otherwise, and the sum is divided
    /// by the number of non-empty queues. Example: xml queue done (1) and hall queue at 0.5 give (1
    /// + 0.5) / 2 = 0.75. When all three are empty, progress is left alone and the item is marked
    /// HasDown.
    /// </summary>
    public static bool GameUpdateCase(RDCaseItem item)
    {
        float downprogress = 0;
        int totalCount = 0;
        bool isAllDone = true;
        if (gameFileQueue1.GetFileNum() > 0)
        {
            // A queue that is already done is not updated again and counts as fully complete.
            if (gameFileQueue1.IsDone)
            {
                downprogress += 1;
            }
            else
            {
                gameFileQueue1.Update();
                downprogress += gameFileQueue1.downloadProgresss;

                // IsDone is read again after Update, so a queue that finishes during this call
                // already counts toward isAllDone.
                if (!gameFileQueue1.IsDone)
                    isAllDone = false;
            }
            totalCount += 1;
        }
        if (gameFileQueue2.GetFileNum() > 0)
        {
            if (gameFileQueue2.IsDone)
            {
                downprogress += 1;
            }
            else
            {
                gameFileQueue2.Update();
                downprogress += gameFileQueue2.downloadProgresss;

                if (!gameFileQueue2.IsDone)
                    isAllDone = false;
            }
            totalCount += 1;
        }
        if (gameFileQueue3.GetFileNum() > 0)
        {
            if (gameFileQueue3.IsDone)
            {
                downprogress += 1;
            }
            else
            {
                gameFileQueue3.Update();
                downprogress += gameFileQueue3.downloadProgresss;

                if (!gameFileQueue3.IsDone)
                    isAllDone = false;
            }
            totalCount += 1;
        }

        if (totalCount > 0)
            item.downprogress = downprogress / totalCount;

        if (isAllDone)
        {
            item.downstate = RDThingState.HasDown;
        }

        return item.downstate == RDThingState.Downloading;
    }
    
    /// <summary>
    /// Cancels and forgets every queue in m_DownloadingRDQueue. Item downstate values are not
    /// reset, and the three game queues are not touched.
    /// </summary>
    public static void CancelAllDownload()
    { 
        foreach(KeyValuePair<RequestDataItem, DownloadFileQueue> kv in m_DownloadingRDQueue)
        {
            DownloadFileQueue work = kv.Value;
            work.ToCancel();
        }
        m_DownloadingRDQueue.Clear();
    }

    /// <summary>
    /// Unlike the item downloads, this returns the queue itself and does not register it, so the
    /// caller polls it directly. An empty queue is returned without being started.
    /// </summary>
    public static DownloadFileQueue DownloadCommon(List<RDCommonItem> itemList)
    {
        DownloadFileQueue fileQueue = new DownloadFileQueue("common");

        foreach(RDCommonItem item in itemList)
        {
            string fileName = GetThingLocalFile(item.id, item.asset_file, item.type);
            if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
            {
                fileQueue.AddFile(fileName, item.asset_file);
            }
        }

        HBLog.Info("--> to download common: " + itemList.Count + " | " + fileQueue.GetFileNum());

        if(fileQueue.GetFileNum() > 0)
        {
            fileQueue.StartDownloadAsync();
        }
        return fileQueue;
    }
    
    /// <summary>
    /// With isWhole false, only the items named "styleconfig" and "outside" are considered. The
    /// item name, not an id, goes into the local file name, which matches how
    /// DownloadHallFilesToQueue names house bundles.
    /// </summary>
    public static DownloadFileQueue DownloadHouseThing(List<RDHouseThingItem> itemList, bool isWhole = true)
    {
        DownloadFileQueue fileQueue = new DownloadFileQueue("house");

        foreach(RDHouseThingItem item in itemList)
        {
            if (isWhole || item.name == "styleconfig" || item.name == "outside")
            {
                string fileName = GetThingLocalFile(item.name, item.asset_file, item.type);
                if (!string.IsNullOrEmpty(fileName) && !File.Exists(fileName))
                {
                    fileQueue.AddFile(fileName, item.asset_file);
                }
            }
        }

        HBLog.Info("--> to download house thing: " + itemList.Count + " | " + fileQueue.GetFileNum());

        if (fileQueue.GetFileNum() > 0)
        {
            fileQueue.StartDownloadAsync();
        }
        return fileQueue;
    }

    /// <summary>
    /// Style name to bundle names, read by DownloadHallFilesToQueue when it builds a layout hall's
    /// house bundle list.
    /// </summary>
    private static Dictionary<string, List<string>> houseStyleABList = new Dictionary<string, List<string>>();

    public static void ClearHouseStyleABList()
    {
        houseStyleABList.Clear();
    }
    /// <summary>
    /// The first list registered for a style is kept; later calls for the same style are ignored
    /// until ClearHouseStyleABList empties the map. The list object itself is stored, so later
    /// changes to it by the caller show up here.
    /// </summary>
    public static void AddHouseStyleABFiles(string styleName, List<string> abFiles)
    {
        if (!houseStyleABList.ContainsKey(styleName))
        {
            houseStyleABList.Add(styleName, abFiles);
        }
    }
}
