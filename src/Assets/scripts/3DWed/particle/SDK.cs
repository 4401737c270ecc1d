/*
 * Handles a named button event. A "back" event loads MenuSceneName when it is set: always on
 * Android, and elsewhere only while LoadFromPad is false. Every event is then passed to the
 * Android activity's performEvents method.
 */
using UnityEngine;

public class SDK {
    public static string MenuSceneName = string.Empty;
    public static bool LoadFromPad = false;
    public static void ActivateButton0(string info){
		Debug.Log ("activate: "+info);
		if (!LoadFromPad || Application.platform == RuntimePlatform.Android) {
			if (info == "back" && MenuSceneName.Length > 0) {
				UnityEngine.SceneManagement.SceneManager.LoadScene (MenuSceneName);
			}
		}
		try {
			using (AndroidJavaClass cls = new AndroidJavaClass ("com.meldelix.lcdiy.UnityPlayerActivity")) {
				using (AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject> ("currentActivity")) {
					obj.Call ("performEvents", info);
				}
			}
		} catch (System.Exception e) {
			// A failed Java bridge call is only logged, so the scene change above still stands.
			Debug.Log ("ActivateButton0 error: " + e.Message);
		}
    }
}
