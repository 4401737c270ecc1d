/*
 * Runs each server operation as a coroutine on one shared instance, and callers poll flags on that
 * instance to learn the result. PostData checks the request, uploads a cover image, an XML asset
 * and optionally a painting image from fixed temporary files, then sends the record to one of four
 * typed endpoints. The others (favorite, QR code, share, password reset and debug report) each
 * send a single request. All of them except SubmitDebug share the
 * isUploading/isDone/isFailed/retInfo/retId fields, so only one can run at a time. The caller must
 * read IsDone() to release the lock before starting another.
 */
using LitJson;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class AsyncThingUpload
{
    /// <summary>
    /// Created lazily by Instance; every caller works with this one object, so all the shared
    /// status fields below are shared by the whole program.
    /// </summary>
    private static AsyncThingUpload _instance = null;
    /// <summary>
    /// Set when an operation starts. It is cleared only by IsDone() once isDone is true, or by
    /// ForceReset(). While it is set, every public operation except SubmitDebug returns at once
    /// without doing anything.
    /// </summary>
    private bool isUploading;
    /// <summary>
    /// Set to false when an operation starts and to true at its end, including after a failure, so
    /// it marks completion rather than success.
    /// </summary>
    private bool isDone;
    private bool isFailed;
    /// <summary>
    /// The message for the last operation. It is first set to a local success text and is then
    /// replaced by the server's "info" field or by a local error text.
    /// </summary>
    private string retInfo;
    /// <summary>
    /// The result of the last operation: a record id for the post methods, or a URL for CaseQRCode.
    /// </summary>
    private string retId;

    /// <summary>
    /// Server paths for the uploaded cover and asset. They are filled by UploadCoverFile and
    /// UploadAssetFile and then read by the Post* methods during the same PostData run.
    /// </summary>
    private string cover_file;
    private string asset_file;
    /// <summary>
    /// The painting path is set by UploadCoverFile in painting mode. When it is left empty,
    /// PostHallLayout may fill it from the request data instead.
    /// </summary>
    private string painting_file;
    private bool hasImportPaintingFile;
    /// <summary>
    /// A buffer between UploadDebugFile and SubmitDebug. It holds the server path of the most
    /// recent debug upload, or an empty string.
    /// </summary>
    private string debug_file;

    public static AsyncThingUpload Instance
    {
        get
        {
            // The Temp folder is created here, before the first use, because every temporary file
            // path below lives inside it and the upload methods only check whether the file
            // exists.
            if (null == _instance)
            {
                if (!Directory.Exists(UnityEngine.Application.persistentDataPath + "/Temp/"))
                {
                    Directory.CreateDirectory(UnityEngine.Application.persistentDataPath + "/Temp/");
                }

                _instance = new AsyncThingUpload();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Must be set before PostData is called. When it is true, PostData also uploads the file at
    /// TempHall2DPaintingFilePath() after the asset file.
    /// </summary>
    public bool importPaintingFile { get => hasImportPaintingFile; set => hasImportPaintingFile = value; }

    public string TempCoverFilePath()
    {
        // The name is fixed, so callers must write the cover image here before PostData runs when
        // the request has no cover path of its own.
        return UnityEngine.Application.persistentDataPath + "/Temp/testupload.png";
    }

    public string TempXmlFilePath()
    {
        // The XML asset that PostData always uploads. SubmitDebug also copies it into the debug
        // report when it exists.
        return UnityEngine.Application.persistentDataPath + "/Temp/testuploadxml.xml";
    }

    public string TempHall2DCoverFilePath()
    {
        return UnityEngine.Application.persistentDataPath + "/Temp/testhall2d.png";
    }

    public string TempHall2DPaintingFilePath()
    {
        return UnityEngine.Application.persistentDataPath + "/Temp/paintinghall2d.png";
    }

    // thing
    public IEnumerator PostData(PostDataItem data)
    {
        // When an operation is already running, or the name is empty, this returns without
        // touching any status field, so isDone keeps its value from the previous operation.
        if (isUploading)
        {
            yield break;
        }

        if (string.IsNullOrEmpty(data.name))
        {
            yield break;
        }

        isUploading = true;
        isDone = false;
        isFailed = false;
        // This success text remains only if every later step succeeds; any failing step, or the
        // server's reply, overwrites it.
        retInfo = "上传成功";
        retId = string.Empty;

        // A non-empty data.cover is used as the cover path as it is, and the cover image upload
        // further down is skipped.
        cover_file = data.cover;
        asset_file = string.Empty;
        painting_file = string.Empty;

        // The checks below do not stop execution; they only set isFailed. Every later step tests
        // that flag, so a rejected request falls straight through to isDone = true without any
        // network call.
        if (data.type == PDThingType.ThingSimple)
        {
            if (data.name.Length < 1 || data.category_id < 1 || string.IsNullOrEmpty(data.raw_id))
            {
                isFailed = true;
                retInfo = "参数错误";
            }
        }
        else if (data.type == PDThingType.ThingGroup)
        {
            // For example, a group with id "7" and childs {"3","7"} passes the count check but
            // fails the self-inclusion check below.
            if (data.name.Length < 1 || data.category_id < 1 || data.childs.Count < 1)
            {
                isFailed = true;
                retInfo = "参数错误";
            }
            else if (!string.IsNullOrEmpty(data.id) && data.childs.Contains(data.id))
            {
                // a group that includes itself would create an object cycle
                HBLog.Error("! ThingGroup can't include itself - " + data.id);
                // data.id is compared as a string against the child ids, so the ids must be
                // formatted the same way for the check to match.
                isFailed = true;
                retInfo = "不能将素材保存为组合素材";
            }
        }
        else if (data.type == PDThingType.WeddingCase)
        {
            if (data.name.Length < 1 || data.category_id < 1)
            {
                isFailed = true;
                retInfo = "参数错误";
            }
        }
        else if (data.type == PDThingType.HallLayout)
        {
            // Hall layouts are checked on the hotel name instead of the category, and no category
            // is sent for them later.
            if (data.name.Length < 1 || data.hotel_name.Length < 1)
            {
                isFailed = true;
                retInfo = "参数错误";
            }
        }

        // The order matters: the cover and asset paths must be known before the typed post method
        // builds its request from cover_file and asset_file.
        if (!isFailed && string.IsNullOrEmpty(cover_file))
        {
            // For a hall layout the cover comes from the hall 2D cover file; for every other type
            // it comes from the general cover file.
            yield return UploadCoverFile(data.type == PDThingType.HallLayout);
        }

        if (!isFailed)
        {
            yield return UploadAssetFile();
        }

        if (!isFailed && importPaintingFile)
        {
            // The painting upload goes through the same method; its second flag sends the result
            // into painting_file instead of cover_file.
            yield return UploadCoverFile(data.type == PDThingType.HallLayout, true);
        }

        if (!isFailed)
        {
            if (data.type == PDThingType.WeddingCase)
            {
                yield return PostCase(data);
            }
            else if (data.type == PDThingType.ThingGroup)
            {
                yield return PostThingGroup(data);
            }
            else if (data.type == PDThingType.ThingSimple)
            {
                yield return PostThingSimple(data);
            }
            else if (data.type == PDThingType.HallLayout)
            {
                yield return PostHallLayout(data);
            }
        }

        // This is reached on both success and failure; callers must check IsFailed() after
        // IsDone() returns true.
        isDone = true;
    }

    public bool IsUploading()
    {
        return isUploading;
    }

    /// <summary>
    /// Polling this has a side effect: the first call that sees isDone also clears isUploading, and
    /// that unlocks the next operation. Without this call, or ForceReset, no further operation can
    /// start.
    /// </summary>
    public bool IsDone()
    {
        if (isDone && isUploading)
        {
            isUploading = false;
        }
        return isDone;
    }

    public bool IsFailed()
    {
        return isFailed;
    }

    public string GetErrorInfo()
    {
        return retInfo;
    }

    public string GetReturnId()
    {
        return retId;
    }

    // post simple
    private IEnumerator PostThingSimple(PostDataItem data)
    {
        // When data.id is positive, the existing record is updated with PUT at base URL + id;
        // otherwise a new record is created with POST. int.Parse throws for an id that is not
        // numeric.
        bool isPut = false;
        string url = MyGlobal.API_ThingSimpleAddUrl;
        string id = data.id;
        if (!string.IsNullOrEmpty(id) && int.Parse(id) > 0)
        {
            isPut = true;
            url += id;
        }
        url += Utility.GetHttpExtraInfo(true);

        // The fields travel in the query string, not the body; the body is just a literal word.
        // Only the name goes through QueryValue; paths and ids are appended as they are. The
        // string starts with '&' and is appended straight after what GetHttpExtraInfo(true)
        // returned.
        string postData = "&type=1";
        postData += "&name=" + QueryValue(data.name);
        postData += "&category_id=" + data.category_id;
        postData += "&cover=" + cover_file;
        postData += "&asset_file=" + asset_file;
        postData += "&asset_name=uploadsimple.xml";
        postData += "&record_id=" + data.raw_id;

        // Each field string begins with "&" and is placed right after the URL text that
        // GetHttpExtraInfo(true) produced.
        UnityWebRequest www = isPut ? UnityWebRequest.Put(url + postData, "put") : UnityWebRequest.Post(url + postData, "post");
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);
        yield return www.SendWebRequest();

        // Only network errors are checked here. A response with an HTTP error status is parsed as
        // JSON like any other, and the catch below handles a body that cannot be read.
        if (www.isNetworkError)
        {
            HBLog.Error(www.error);
            isFailed = true;
            retInfo = "网络错误";
        }
        else
        {
            HBLog.Debug(">> " + www.downloadHandler.text);

            try
            {
                JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jsonObject["iRet"];

                // The server's info text always replaces retInfo, even on success, so GetErrorInfo
                // returns the server message in both cases.
                retInfo = (string)jsonObject["info"];
                if (1 != iRet)
                {
                    HBLog.Warning("error: " + (string)jsonObject["info"]);
                    isFailed = true;
                }
                else
                {
                    if (isPut)
                    {
                        retId = id;
                    }
                    else
                    {
                        // When a record is created, the new id is read as an int from data.id and
                        // turned into a string; for an update the request id is returned as it is.
                        retId = string.Empty + (int)jsonObject["data"]["id"];
                    }
                }
            }
            catch (Exception e)
            {
                HBLog.Error(e.Message);
                isFailed = true;
                retInfo = "素材上传返回异常";
            }
        }
    }

    // post group
    private IEnumerator PostThingGroup(PostDataItem data)
    {
        // Same flow as PostThingSimple, but it sends type 2 and, as record_id, the child ids
        // instead of a single raw id.
        bool isPut = false;
        string url = MyGlobal.API_ThingGroupAddUrl;
        string id = data.id;
        if (!string.IsNullOrEmpty(id) && int.Parse(id) > 0)
        {
            isPut = true;
            url += id;
        }
        url += Utility.GetHttpExtraInfo(true);

        // Joins the child ids with commas, so for example {"12","15","7"} becomes "12,15,7". An
        // empty list gives an empty string, but PostData has already rejected groups that have no
        // children.
        string child_ids = string.Empty;
        for (int i = 0; i < data.childs.Count; i++)
        {
            if (0 == i)
            {
                child_ids = data.childs[i];
            }
            else
            {
                child_ids += "," + data.childs[i];
            }
        }

        string postData = "&type=2";
        postData += "&name=" + QueryValue(data.name);
        postData += "&category_id=" + data.category_id;
        postData += "&cover=" + cover_file;
        postData += "&asset_file=" + asset_file;
        postData += "&asset_name=uploadgroup.xml";
        postData += "&record_id=" + child_ids;

        UnityWebRequest www = isPut ? UnityWebRequest.Put(url + postData, "put") : UnityWebRequest.Post(url + postData, "post");
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            HBLog.Error(www.error);
            isFailed = true;
            retInfo = "网络错误";
        }
        else
        {
            HBLog.Debug(">> " + www.downloadHandler.text);

            try
            {
                JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jsonObject["iRet"];

                retInfo = (string)jsonObject["info"];
                if (1 != iRet)
                {
                    HBLog.Warning("error: " + (string)jsonObject["info"]);
                    isFailed = true;
                }
                else
                {
                    if (isPut)
                    {
                        retId = id;
                    }
                    else
                    {
                        retId = string.Empty + (int)jsonObject["data"]["id"];
                    }
                }
            }
            catch (Exception e)
            {
                HBLog.Error(e.Message);
                isFailed = true;
                retInfo = "素材上传返回异常";
            }
        }
    }

    // post case
    private IEnumerator PostCase(PostDataItem data)
    {
        // The case type is the only one that checks its child list here rather than in PostData.
        // With no children it sets isFailed and returns before any request is sent.
        bool isPut = false;
        string url = MyGlobal.API_CaseAddUrl;
        if (data.childs.Count < 1)
        {
            isFailed = true;
            retInfo = "请增加素材到婚礼方案";
            yield break;
        }

        string id = data.id;
        if (!string.IsNullOrEmpty(id) && int.Parse(id) > 0)
        {
            isPut = true;
            url += id;
        }
        url += Utility.GetHttpExtraInfo(true);

        string child_ids = string.Empty;
        for (int i = 0; i < data.childs.Count; i++)
        {
            if (0 == i)
            {
                child_ids = data.childs[i];
            }
            else
            {
                child_ids += "," + data.childs[i];
            }
        }

        // The same data.hall_id goes into one of two fields. For example, with hall_is_layout true
        // and hall_id "42" the request sends hall_id=0, hall_type=1 and house_id=42; with it false
        // it sends hall_id=42, hall_type=0 and house_id=0.
        string hall_id = data.hall_is_layout ? "0" : data.hall_id;
        string house_id = data.hall_is_layout ? data.hall_id : "0";

        string postData = "&hall_id=" + hall_id;
        postData += "&hall_type=" + (data.hall_is_layout ? "1" : "0");
        postData += "&house_id=" + house_id;
        postData += "&name=" + QueryValue(data.name);
        postData += "&description=" + QueryValue(data.description);
        postData += "&category_id=" + data.category_id;
        postData += "&cover=" + cover_file;
        postData += "&asset_file=" + asset_file;
        postData += "&asset_name=uploadcase.xml";
        // The joined child ids are sent as material_id for cases, where the thing types use
        // record_id.
        postData += "&material_id=" + child_ids;

        UnityWebRequest www = isPut ? UnityWebRequest.Put(url + postData, "put") : UnityWebRequest.Post(url + postData, "post");
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            HBLog.Error(www.error);
            isFailed = true;
            retInfo = "网络错误";
        }
        else
        {
            HBLog.Debug(">> " + www.downloadHandler.text);

            try
            {
                JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jsonObject["iRet"];

                retInfo = (string)jsonObject["info"];
                if (1 != iRet)
                {
                    HBLog.Warning("error: " + (string)jsonObject["info"]);
                    isFailed = true;
                }
                else
                {
                    if (isPut)
                    {
                        retId = id;
                    }
                    else
                    {
                        retId = string.Empty + (int)jsonObject["data"]["id"];
                    }
                }
            }
            catch (Exception e)
            {
                HBLog.Error(e.Message);
                isFailed = true;
                retInfo = "方案上传返回异常";
            }   
        }
    }

    // post hall layout
    private IEnumerator PostHallLayout(PostDataItem data)
    {
        // The layout name is sent as "hall" and the hotel name as "hotel"; no category or type
        // field is sent.
        bool isPut = false;
        string url = MyGlobal.API_HallLayoutAddUrl;
        string id = data.id;
        if (!string.IsNullOrEmpty(id) && int.Parse(id) > 0)
        {
            isPut = true;
            url += id;
        }
        url += Utility.GetHttpExtraInfo(true);

        string child_ids = string.Empty;
        for (int i = 0; i < data.childs.Count; i++)
        {
            if (0 == i)
            {
                child_ids = data.childs[i];
            }
            else
            {
                child_ids += "," + data.childs[i];
            }
        }

        string postData = "&hall=" + QueryValue(data.name);
        postData += "&hotel=" + QueryValue(data.hotel_name);
        postData += "&description=" + QueryValue(data.description);
        postData += "&cover=" + cover_file;
        postData += "&asset_file=" + asset_file;
        postData += "&asset_name=uploadhalllayout.xml";
        // This applies only when no painting was uploaded in this run and a new record is being
        // created. In that case a path is taken from data.painting_file: the text after the first
        // ".com/" up to and including the last ".png". For example, prefix + ".com/" + "d/p.png" +
        // suffix gives "d/p.png".
        if (string.IsNullOrEmpty (painting_file) && !isPut && !string.IsNullOrEmpty (data.painting_file))
        { 
            int maskPic = data.painting_file.IndexOf(".com/");
            // When ".com/" is missing, painting_file stays empty and no painting field is sent.
            // When ".png" is missing, everything after ".com/" is kept.
            if (maskPic > 0)
            {
                painting_file = data.painting_file.Substring(maskPic + 5);
                int maskPng = painting_file.LastIndexOf(".png");
                if (maskPng > 0)
                {
                    painting_file = painting_file.Substring(0, maskPng + 4);
                }
            }
        }
        if (!string.IsNullOrEmpty(painting_file))
        {
            postData += "&painting_file=" + painting_file;
        }
        postData += "&material_id=" + child_ids;
        // The styles value is turned into a string before escaping, so whatever type data.styles
        // has is sent in its string form.
        postData += "&styles=" + QueryValue(string.Empty + data.styles);

        UnityWebRequest www = isPut ? UnityWebRequest.Put(url + postData, "put") : UnityWebRequest.Post(url + postData, "post");
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            HBLog.Error(www.error);
            isFailed = true;
            retInfo = "网络错误";
        }
        else
        {
            HBLog.Debug(">> " + www.downloadHandler.text);

            try
            {
                JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jsonObject["iRet"];

                retInfo = (string)jsonObject["info"];
                if (1 != iRet)
                {
                    HBLog.Warning("error: " + (string)jsonObject["info"]);
                    isFailed = true;
                }
                else
                {
                    if (isPut)
                    {
                        retId = id;
                    }
                    else
                    {
                        retId = string.Empty + (int)jsonObject["data"]["id"];
                    }
                }
            }
            catch (Exception e)
            {
                HBLog.Error(e.Message);
                isFailed = true;
                retInfo = "绘制户型上传返回异常";
            }
        }
    }

    /// <summary>
    /// Adds a favorite by sending a POST with no fields to base URL + thing id + "/favorite". A
    /// reply that cannot be parsed is only logged, so isFailed stays false and the preset success
    /// text remains.
    /// </summary>
    public IEnumerator FavoriteThing(string thing_id)
    {
        if (isUploading)
        {
            yield break;
        }

        if (string.IsNullOrEmpty(thing_id))
        {
            yield break;
        }

        isUploading = true;
        isDone = false;
        isFailed = false;
        retInfo = "收藏成功";

        // url
        string url = MyGlobal.API_ThingFavoriteAddUrl + thing_id + "/favorite";
        url += Utility.GetHttpExtraInfo(true);
        HBLog.Info("--> FavoriteThing : " + url);

        // net var
        UnityWebRequest www = UnityWebRequest.Post(url, "post");
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

        // do it now
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            HBLog.Warning("error: " + www.error);
            isFailed = true;
            retInfo = "网络错误";
        }
        else
        {
            HBLog.Debug(">> " + www.downloadHandler.text);

            try
            {
                JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jsonObject["iRet"];

                retInfo = (string)jsonObject["info"];
                if (1 != iRet)
                {
                    isFailed = true;
                    HBLog.Warning("error: " + (string)jsonObject["info"]);
                }
            }
            catch (Exception e)
            {
                HBLog.Error(e.Message);
            }
        }

        isDone = true;
    }

    /// <summary>
    /// Requests a case's QR code with a GET. On success the URL from data.url is stored in retId,
    /// which was cleared first so that a failed call returns an empty string.
    /// </summary>
    public IEnumerator CaseQRCode(string case_id)
    {
        if (isUploading)
        {
            yield break;
        }

        if (string.IsNullOrEmpty(case_id))
        {
            yield break;
        }

        isUploading = true;
        isDone = false;
        isFailed = false;
        retId = string.Empty;
        retInfo = "获取成功";

        // url
        string url = MyGlobal.API_CaseShareUrl + case_id + "/qrcode";
        url += Utility.GetHttpExtraInfo(true);
        HBLog.Info("--> CaseQRCode : " + url);

        // net var
        UnityWebRequest www = UnityWebRequest.Get(url);
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

        // do it now
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            HBLog.Warning("error: " + www.error);
            isFailed = true;
            retInfo = "网络错误";
        }
        else
        {
            HBLog.Debug(">> " + www.downloadHandler.text);

            try
            {
                JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jsonObject["iRet"];

                retInfo = (string)jsonObject["info"];
                if (1 != iRet)
                {
                    isFailed = true;
                    HBLog.Warning("error: " + (string)jsonObject["info"]);
                }
                else
                {
                    retId = (string)jsonObject["data"]["url"];
                }
            }
            catch (Exception e)
            {
                HBLog.Error(e.Message);
            }
        }

        isDone = true;
    }

    /// <summary>
    /// Unlike the post methods, this sends the phone number as a form field in the request body,
    /// not in the query string.
    /// </summary>
    public IEnumerator CaseShare(string case_id, string phone)
    {
        if (isUploading)
        {
            yield break;
        }

        if (string.IsNullOrEmpty(case_id))
        {
            yield break;
        }

        isUploading = true;
        isDone = false;
        isFailed = false;
        retInfo = "发送成功";

        // url
        string url = MyGlobal.API_CaseShareUrl + case_id + "/share";
        url += Utility.GetHttpExtraInfo(true);
        HBLog.Info("--> CaseShare : " + url);

        // form
        WWWForm form = new WWWForm();
        // A null or empty phone is not checked here; only the case id is.
        form.AddField("phone", phone);

        // net var
        UnityWebRequest www = UnityWebRequest.Post(url, form);
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

        // do it now
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            HBLog.Warning("error: " + www.error);
            isFailed = true;
            retInfo = "网络错误";
        }
        else
        {
            HBLog.Debug(">> " + www.downloadHandler.text);

            try
            {
                JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jsonObject["iRet"];

                retInfo = (string)jsonObject["info"];
                if (1 != iRet)
                {
                    isFailed = true;
                    HBLog.Warning("error: " + (string)jsonObject["info"]);
                }
            }
            catch (Exception e)
            {
                HBLog.Error(e.Message);
            }
        }

        isDone = true;
    }

    /// <summary>
    /// Runs one step of a three-step password reset. Step 1 sends the phone, step 2 adds the code,
    /// and step 3 adds the new password twice. Calls that do not have the data their step needs
    /// return without starting, for example step 2 with an empty code.
    /// </summary>
    public IEnumerator FogetPsw(int step, string phone, string code = "", string password = "", string password_confirm = "")
    {
        if (isUploading)
        {
            yield break;
        }

        if (string.IsNullOrEmpty(phone) || step < 1 || step > 3)
        {
            yield break;
        }

        if (step > 1 && string.IsNullOrEmpty(code))
        {
            yield break;
        }

        if (step > 2)
        {
            if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(password_confirm))
            {
                yield break;
            }
        }

        isUploading = true;
        isDone = false;
        isFailed = false;
        retInfo = "成功";

        // url
        bool isPut = false;
        // Each step has its own endpoint; step 3 alone uses PUT.
        string url = MyGlobal.API_ThingFogetPswCodeUrl;
        if (2 == step)
        {
            url = MyGlobal.API_ThingFogetPswCodeCheckUrl;
        }
        else if (3 == step)
        {
            url = MyGlobal.API_ThingFogetPswSetUrl;
            isPut = true;
        }

        url += Utility.GetHttpExtraInfo(true);
        HBLog.Info("--> ForgetPsw : " + url);

        // post data
        string postData = "&type=merchant_forget";
        // Every step sends the fixed type value and the escaped phone number; later steps add to
        // the same string.
        postData += "&phone=" + QueryValue(phone);
        if (step > 1)
        {
            postData += "&code=" + QueryValue(code);
        }
        if (step > 2)
        {
            postData += "&password=" + QueryValue(password);
            postData += "&password_confirmation=" + QueryValue(password_confirm);
        }

        // net var
        UnityWebRequest www = isPut ? UnityWebRequest.Put(url + postData, "put") : UnityWebRequest.Post(url + postData, "post");
        // No Authorization header is added here, unlike the other operations.
        www.SetRequestHeader("Halo-App", "client");

        // do it now
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            HBLog.Warning("error: " + www.error);
            isFailed = true;
            retInfo = "网络错误";
        }
        else
        {
            HBLog.Debug(">> " + www.downloadHandler.text);

            try
            {
                JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jsonObject["iRet"];

                retInfo = (string)jsonObject["info"];
                if (1 != iRet)
                {
                    isFailed = true;
                    HBLog.Warning("error: " + (string)jsonObject["info"]);
                }
                else
                {
                    // For step 2 the call also needs data.status to equal 1; any other value turns
                    // a reply with iRet 1 into a failure with the code-error message.
                    if (2 == step)
                    {
                        isFailed = 1 != (int)jsonObject["data"]["status"];
                        if (isFailed)
                        {
                            retInfo = "验证码错误";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HBLog.Error(e.Message);
                // Only step 2 treats a reply that cannot be parsed as a failure; for steps 1 and 3
                // the exception is logged and the call still counts as successful.
                if (2 == step)
                {
                    isFailed = true;
                    retInfo = "验证码错误";
                }
            }
        }

        isDone = true;
    }

    // upload cover
    private IEnumerator UploadCoverFile(bool isHall2D = false, bool isHall2DPainting = false)
    {
        // Chooses the local image: isHall2DPainting takes priority over isHall2D, and the general
        // cover file is used when neither is set. The upload is authorised by the uptoken form
        // field, not by a bearer header.
        string url = MyGlobal.API_UploadPictureUrl;
        string localImageFile = isHall2D ? TempHall2DCoverFilePath() : TempCoverFilePath();
        if (isHall2DPainting)
        {
            localImageFile = TempHall2DPaintingFilePath();
        }
        if (File.Exists(localImageFile))
        {
            FileStream fs = File.OpenRead(localImageFile);
            byte[] bytes = new byte[fs.Length];
            // The whole file is read into memory in one call. The cast to int limits the length
            // this read can handle to int.MaxValue bytes.
            fs.Read(bytes, 0, (int)fs.Length);
            fs.Close();

            WWWForm form = new WWWForm();
            form.AddBinaryData("file", bytes, "uploadcover.png", "image/png");
            form.AddField("token", MySettings.uptoken);

            using (UnityWebRequest www = UnityWebRequest.Post(url, form))
            {
                yield return www.SendWebRequest();
                // Here, unlike the Post* methods, HTTP error statuses are also treated as
                // failures.
                if (www.isNetworkError || www.isHttpError)
                {
                    HBLog.Error(www.error);
                    isFailed = true;
                    retInfo = "网络错误";
                }
                else
                {
                    HBLog.Debug(">> " + www.downloadHandler.text);

                    try
                    {
                        JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                        string retPath = (string)jsonObject["path"];
                        if (string.IsNullOrEmpty(retPath))
                        {
                            HBLog.Warning("error: " + www.downloadHandler.text);
                            isFailed = true;
                            retInfo = "图片上传失败";
                        }
                        // The returned path is stored even when it is empty; isFailed, already set
                        // above, is what stops PostData from using it.
                        if (isHall2DPainting)
                        {
                            this.painting_file = retPath;
                        }
                        else
                        {
                            this.cover_file = retPath;
                        }
                    }
                    catch (Exception e)
                    {
                        HBLog.Error(e.Message);
                        isFailed = true;
                        retInfo = "图片上传返回异常";
                    }
                }
            }
        }
        else
        {
            isFailed = true;
            retInfo = "图片不存在";
        }
    }

    // upload asset
    private IEnumerator UploadAssetFile()
    {
        // Uploads the fixed temporary XML file and puts the returned server path in asset_file. A
        // missing file sets isFailed and no request is made.
        string url = MyGlobal.API_UploadFileUrl;
        string localXmlFile = TempXmlFilePath();
        if (File.Exists(localXmlFile))
        {
            FileStream fs = File.OpenRead(localXmlFile);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, (int)fs.Length);
            fs.Close();

            WWWForm form = new WWWForm();
            form.AddBinaryData("file", bytes, "uploadxml.xml", "text/xml");
            form.AddField("token", MySettings.uptoken);

            using (UnityWebRequest www = UnityWebRequest.Post(url, form))
            {
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    HBLog.Error(www.error);
                    isFailed = true;
                    retInfo = "网络错误";
                }
                else
                {
                    HBLog.Debug(">> " + www.downloadHandler.text);

                    try
                    {
                        JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                        // An empty or missing "path" is treated as a failed upload, and PostData
                        // then skips its typed post step.
                        asset_file = (string)jsonObject["path"];
                        if (string.IsNullOrEmpty(asset_file))
                        {
                            HBLog.Warning("error: " + www.downloadHandler.text);
                            isFailed = true;
                            retInfo = "资源上传失败";
                        }
                    }
                    catch (Exception e)
                    {
                        HBLog.Error(e.Message);
                        isFailed = true;
                        retInfo = "资源上传返回异常";
                    }
                }
            }
        }
        else
        {
            isFailed = true;
            retInfo = "资源不存在";
        }
    }

    // query value
    private static string QueryValue(string value)
    {
        // Null and empty both become an empty string; anything else is percent-encoded, so "a b&c"
        // becomes "a%20b%26c" and cannot break the '&'-separated query string.
        return string.IsNullOrEmpty(value) ? string.Empty : Uri.EscapeDataString(value);
    }

    // add field
    private void AddFieldString(WWWForm form, string name, string value)
    {
        // Replaces a null value with an empty string and logs a warning naming the field, then
        // adds the field to the form.
        if (null == value)
        {
            HBLog.Warning("-- WWWForm value be null with " + name);
            value = string.Empty;
        }
        form.AddField(name, value);
    }

    /// <summary>
    /// Clears the three status flags without waiting for IsDone. It leaves retInfo and retId as
    /// they are, so those still hold the previous operation's values until the next operation
    /// resets them.
    /// </summary>
    public void ForceReset()
    {
        isUploading = false;
        isDone = false;
        isFailed = false;
    }

    // debug
    public IEnumerator SubmitDebug()
    {
        // prepare file
        string debugDir = UnityEngine.Application.persistentDataPath + "/Temp/Debug";
        // This does not use or change the shared status flags, so it can run alongside other
        // operations, and its failures are only logged.
        if (!Directory.Exists(debugDir))
        {
            Directory.CreateDirectory(debugDir);
        }

        // file output_log.txt
        string output_file = string.Empty;
        // Both paths stay empty when the source file is missing or its upload fails, and the
        // report is still sent with empty fields.
        string xml_file = string.Empty;

        // #1
        string outputSrcFile = UnityEngine.Application.persistentDataPath + "/output_log.txt";
        // The log is copied into the Debug folder before upload, overwriting any earlier copy, so
        // the file being read is not the one still being written.
        if (File.Exists(outputSrcFile))
        {
            string localOutputFile = debugDir + "/output_log.txt";
            File.Copy(outputSrcFile, localOutputFile, true);
            yield return UploadDebugFile(localOutputFile, 0);
            // debug_file has to be read right after each upload, because the next UploadDebugFile
            // call clears it.
            output_file = debug_file;
        }

        // #2
        string localXmlSrcFile = TempXmlFilePath();
        // The current temporary XML asset is sent as the second debug file, with fileType 1 so
        // that it gets the XML name and content type.
        if (File.Exists(localXmlSrcFile))
        {
            string localXmlFile = debugDir + "/testuploadxml.xml";
            File.Copy(localXmlSrcFile, localXmlFile, true);
            yield return UploadDebugFile(localXmlFile, 1);
            xml_file = debug_file;
        }

        // url
        string url = MyGlobal.API_SubmitDebugUrl;
        url += Utility.GetHttpExtraInfo(true);
        HBLog.Info("--> SubmitDebug : " + url);

        // send
        WWWForm form = new WWWForm();

        // The report holds the app version and the two server paths returned by the uploads above.
        form.AddField("version", MyGlobal.APP_Version);
        form.AddField("log", output_file);
        form.AddField("resource", xml_file);

        // net var
        UnityWebRequest www = UnityWebRequest.Post(url, form);
        // The report itself uses the bearer token, while the file uploads above use the uptoken
        // form field.
        www.SetRequestHeader("Halo-App", "client");
        www.SetRequestHeader("Authorization", "Bearer " + MySettings.token);

        // do it now
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            HBLog.Warning("error: " + www.error);
        }
        else
        {
            HBLog.Debug(">> " + www.downloadHandler.text);

            try
            {
                JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                int iRet = (int)jsonObject["iRet"];

                if (1 != iRet)
                {
                    HBLog.Warning("error: " + (string)jsonObject["info"]);
                }
            }
            catch (Exception e)
            {
                HBLog.Error(e.Message);
            }
        }
    }

    // upload file
    private IEnumerator UploadDebugFile(string localFile, int fileType)
    {
        // Clearing the field first means that a missing file, a failed request or a reply that
        // cannot be parsed all leave it empty.
        debug_file = string.Empty;
        string url = MyGlobal.API_UploadFileUrl;
        if (File.Exists(localFile))
        {
            FileStream fs = File.OpenRead(localFile);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, (int)fs.Length);
            fs.Close();

            WWWForm form = new WWWForm();
            // A fileType of 1 sends the file as XML; any other value sends it as plain text.
            if (1 == fileType)
            {
                form.AddBinaryData("file", bytes, "uploadxml.xml", "text/xml");
            }
            else
            {
                form.AddBinaryData("file", bytes, "outputlog.txt", "text/plain");
            }
            form.AddField("token", MySettings.uptoken);

            using (UnityWebRequest www = UnityWebRequest.Post(url, form))
            {
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    HBLog.Error(www.error);
                }
                else
                {
                    HBLog.Debug(">> " + www.downloadHandler.text);

                    try
                    {
                        JsonData jsonObject = JsonMapper.ToObject(www.downloadHandler.text);
                        // The returned path is stored as it is; an empty or missing value is not
                        // treated as an error.
                        debug_file = (string)jsonObject["path"];
                    }
                    catch (Exception e)
                    {
                        HBLog.Error(e.Message);
                    }
                }
            }
        }
    }
}
