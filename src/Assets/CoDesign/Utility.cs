/*
 * Builds shared strings: query suffixes for HTTP requests, the download cache root under Unity's
 * persistent data path, and the per-platform folder name.
 */
using UnityEngine;

/// <summary>
/// 通用工具：HTTP 请求的附加参数、下载缓存目录、平台资源目录
/// </summary>
public static class Utility
{
    /// <summary>
    /// HTTP 请求的附加参数：客户端、版本、令牌，以及分页（pageSize > 0 时）
    /// isFirst 为 true 时以 "?" 开头，否则以 "&" 接在已有参数后
    /// </summary>
    public static string GetHttpExtraInfo(bool isFirst = true, int page = 0, int pageSize = 0)
    {
        // Example: GetHttpExtraInfo(false, 2, 20) with a token set gives "&client=pc&version=" +
        // APP_Version + "&token=" + token + "&page=2&page_size=20". With pageSize 0 the page
        // argument is ignored.
        string info = isFirst ? "?" : "&";
        info += "client=pc&version=" + MyGlobal.APP_Version;
        if (!string.IsNullOrEmpty(MySettings.token))
        {
            info += "&token=" + MySettings.token;
        }
        if (pageSize > 0)
        {
            info += "&page=" + page + "&page_size=" + pageSize;
        }
        return info;
    }

    /// <summary>
    /// 下载缓存的根目录（以 "/" 结尾），其下分 Thing、ThingRaw、ThingGroup、WeddingCase、WeddingHall、Common、HouseThing
    /// </summary>
    public static string GetDLCPakPath()
    {
        return Application.persistentDataPath + "/DLC/";
    }

    /// <summary>
    /// StreamingAssets 下按平台存放资源的目录名
    /// </summary>
    public static string GetPlatformName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                return "OSX";
            // Every RuntimePlatform value not listed above, editor or player, maps to "Windows".
            default:
                return "Windows";
        }
    }
}
