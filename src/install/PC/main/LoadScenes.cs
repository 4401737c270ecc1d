/*
 * Runs as the loader scene's start-up object. It reads the scene, document and hotel names from
 * PlayerPrefs, switches VR to the SelectVR device, hands the case's settings and materials text to
 * autoscene, then loads the scene from its downloaded asset bundle. In hotel mode the hotel scene
 * loads first and the case scene is added to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using System.Collections;

// 加载场景 c0-loader：按启动器（或VR案例菜单）写下的参数，从下载目录打开案例的场景（酒店模式下先打开酒店的场景）
public class LoadScenes : MonoBehaviour
{
    // 启动器选的VR设备：0 HTC Vive，1 Oculus，2 无
    public static int SelectVR = 0;
    /// <summary>
    /// The index matches SelectVR: 0 loads OpenVR, 1 Oculus; 2 falls outside the array and turns VR
    /// off.
    /// </summary>
    private static readonly string[] vrDevices = { "OpenVR", "Oculus" };

    void Start()
    {
        DontDestroyOnLoad(gameObject);  // 换场景后还要接着加载和卸载场景包
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        string sceneName = PlayerPrefs.GetString("scenename", string.Empty);
        string docPath = PlayerPrefs.GetString("docpath", string.Empty);
        string hotelName = PlayerPrefs.GetString("hotelname", string.Empty);
        Debug.Log("loader -- scene name: " + sceneName + " -- doc path: " + docPath + " -- hotel: " + hotelName + " -- vr: " + SelectVR);

        // 启动器里关掉了VR，这里按选的设备打开
        if (SelectVR >= 0 && SelectVR < vrDevices.Length)
        {
            // Unity loads the named device on the next frame, so enabling waits one yield.
            VRSettings.LoadDeviceByName(vrDevices[SelectVR]);
            yield return null;
            VRSettings.enabled = true;
        }
        else
        {
            VRSettings.enabled = false;
        }
        // SteamVR is switched on only for the Vive choice.
        SteamVR.enabled = (SelectVR == 0);

        // 案例的设置和材质文件，交给场景里的 autoscene
        string sceneDir = docPath + "/Windows/" + sceneName + "/";
        WWW www = new WWW(sceneDir + "settings.txt");
        yield return www;
        // A failed read is logged and autoscene receives null.
        autoscene.SceneSettingsAsset = LoadText(www, "settings");
        www = new WWW(sceneDir + "materials.txt");
        yield return www;
        autoscene.SceneMatsAsset = LoadText(www, "materials");
        string localDir = docPath.StartsWith("file:///") ? docPath.Substring("file:///".Length) : docPath;
        autoscene.SceneName = sceneName;
        autoscene.DocumentDir = localDir + "/Windows/" + sceneName;

        // 场景包：酒店的和案例的
        AssetBundle hotelBundle = null;
        if (hotelName.Length > 0)
        {
            hotelBundle = AssetBundle.LoadFromFile(localDir + "/Windows/" + hotelName + "/" + hotelName + ".unity3d");
        }
        AssetBundle sceneBundle = AssetBundle.LoadFromFile(localDir + "/Windows/" + sceneName + "/" + sceneName + ".unity3d");
        // If either needed bundle fails to open, no scene loads: the error button shows, and after
        // two seconds the back button.
        if (sceneBundle == null || (hotelName.Length > 0 && hotelBundle == null))
        {
            SDK.ActivateButton0("loaderror");
            yield return new WaitForSeconds(2f);
            SDK.ActivateButton0("back");
        }
        else if (hotelName.Length > 0)
        {
            // The hotel scene replaces the loader, then the case scene is added and made active,
            // so new objects and lighting settings come from it.
            yield return SceneManager.LoadSceneAsync(hotelName);
            yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
        }
        else
        {
            yield return SceneManager.LoadSceneAsync(sceneName);
        }
        // Unload(false) frees the bundle data but keeps what the loaded scenes already use.
        if (hotelBundle != null)
        {
            hotelBundle.Unload(false);
        }
        if (sceneBundle != null)
        {
            sceneBundle.Unload(false);
        }
        Destroy(gameObject);
    }

    private TextAsset LoadText(WWW www, string name)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("warning -- can't load: " + www.url);
            return null;
        }
        TextAsset asset = new TextAsset(www.text);
        asset.name = name;
        return asset;
    }
}
