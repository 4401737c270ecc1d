/*
 * Downloads an XML list of trigger zones, parses each Item into a TriggerTransInfo and then builds
 * one trigger-collider GameObject per entry under a fresh TriggerRoot. Awake caches the scene's
 * trigger audio source, background music source and play button, and Start launches the download
 * coroutine. ReadFileInfo fills the static triggerTransInfoList, and LoadTriggerObject then turns
 * that list into colliders and fills audioUrl, keyed by object name. Every frame, Update lowers
 * the background music while trigger audio plays.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReadTriggerInfo : MonoBehaviour {
    static string readPath = "TriggerInfo/TriggerInfo";
    /// <summary>
    /// Holds one parsed Item; fields not found in the XML keep their defaults, so an Item without a
    /// Type child ends up as Stage (value 0).
    /// </summary>
    public struct TriggerTransInfo
    {
        public TriggerType type;
        public Vector3 pos;
        public Quaternion rotate;
        public Vector3 scale;
        public string audioPath;
    }
    /// <summary>
    /// The string constants below map XML Type text to these values, and the same strings become
    /// the spawned objects' names.
    /// </summary>
    public enum TriggerType
    {
        Stage = 0,
        TStage,
        MainTable,
        GuestTable,
        Food,
        Welcome,
        Sign,
        Hall
    }
    /// <summary>
    /// Cleared and refilled only after a successful download; LoadTriggerObject reads it
    /// afterwards.
    /// </summary>
    public static List<TriggerTransInfo> triggerTransInfoList = new List<TriggerTransInfo>();

    static string netWorkPath = "http://case3d.example/test10/music/getCaseAudio.php";
    /// <summary>
    /// Maps a trigger object name to its audio path, so two entries of the same type share a key
    /// and the later one wins.
    /// </summary>
    public static Dictionary<string, string> audioUrl = new Dictionary<string, string>();

    public const string stage_tg = "Stage";
    public const string tstage_tg = "TStage";
    public const string mainTable_tg = "MainTable";
    public const string guestTable_tg = "GuestTable";
    public const string food_tg = "Food";
    public const string welcome_tg = "Welcome";
    public const string sign_tg = "Sign";
    public const string hall_tg = "Hall";

    static AudioSource audioSource;
    //背景音乐
    static AudioSource backSource;
    public static bool isTriggerAudio = true;
    public static AudioClip updataClip;
    public static Button playerButton;
    public static Text playerText;

    /// <summary>
    /// Runs before Start, so playerButton is already resolved when Start hides it; each lookup
    /// throws if its scene path is missing.
    /// </summary>
    void Awake()
    {
        audioSource = GameObject.Find("GamePlay/TriggerAudio").GetComponent<AudioSource>();
        playerButton = GameObject.Find("GamePlay/Canvas/PlayerAudio").GetComponent<Button>();
        playerText = playerButton.transform.Find("Text").GetComponent<Text>();
        backSource = GameObject.Find("GamePlay/LightOffMusic").GetComponent<AudioSource>();
        playerButton.onClick.AddListener(OnPlayerAudio);
    }

    // Use this for initialization
    void Start ()
    {
        LoadAllTrigger();
        playerButton.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Ducks the background music to 10% volume while trigger audio is playing and restores
        // full volume once it stops.
        if (audioSource != null && backSource != null)
        {
            if (audioSource.isPlaying)
            {
                backSource.volume = 0.1f;
            }
            else
            {
                backSource.volume = 1.0f;
            }
        }
    }

    void OnDestroy()
    {
        playerButton.onClick.RemoveListener(OnPlayerAudio);
    }

    /// <summary>
    /// Swaps in updataClip only when it is set; otherwise it replays whatever clip the source
    /// already holds.
    /// </summary>
    public void OnPlayerAudio()
    {
        if (updataClip != null)
        {
            audioSource.clip = updataClip;
        }
        audioSource.Play();
    }

    /// <summary>
    /// 加载触发区信息
    /// </summary>
    public void LoadAllTrigger()
    {
        StartCoroutine(ReadFileInfo());
    }

    public static IEnumerator ReadFileInfo()
    {
        // The coroutine resumes only after the request finishes, whether it succeeded or failed.
        WWW www = new WWW(netWorkPath);
        //加载xml文件
        yield return www;
        
        if (string.IsNullOrEmpty(www.error))
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With a null resolver the parser does not fetch external entities or DTDs named in
            // the response.
            xmlDoc.XmlResolver = null;
            if (www.text == null)
            {
                Debug.Log(readPath + "is not exist.");
                yield return null;
            }
            StringReader stringReader = new StringReader(www.text);
            // Discards the first character of the response, so parsing starts at the second
            // character.
            stringReader.Read();
            xmlDoc.LoadXml(stringReader.ReadToEnd());
            // Cleared here rather than at the start of the coroutine, so a failed download leaves
            // the previous list intact.
            triggerTransInfoList.Clear();

            // Expects a root element named TriggerInfo; child nodes other than Item elements are
            // ignored.
            XmlNodeList transformTable = xmlDoc.SelectSingleNode("TriggerInfo").ChildNodes;
            foreach (XmlElement element in transformTable)
            {
                if (element.Name == "Item")
                {
                    TriggerTransInfo triggerInfo = new TriggerTransInfo();
                    //读取type,position,scale,audioclip节点
                    foreach (XmlElement childElement in element.ChildNodes)
                    {
                        if (childElement.Name == "Type")
                        {
                            string triggerType = childElement.InnerText;
                            // Type text that matches none of the constants leaves the type at its
                            // default, Stage.
                            switch (triggerType)
                            {
                                case stage_tg:
                                    triggerInfo.type = TriggerType.Stage;
                                    break;
                                case tstage_tg:
                                    triggerInfo.type = TriggerType.TStage;
                                    break;
                                case mainTable_tg:
                                    triggerInfo.type = TriggerType.MainTable;
                                    break;
                                case guestTable_tg:
                                    triggerInfo.type = TriggerType.GuestTable;
                                    break;
                                case food_tg:
                                    triggerInfo.type = TriggerType.Food;
                                    break;
                                case welcome_tg:
                                    triggerInfo.type = TriggerType.Welcome;
                                    break;
                                case sign_tg:
                                    triggerInfo.type = TriggerType.Sign;
                                    break;
                                case hall_tg:
                                    triggerInfo.type = TriggerType.Hall;
                                    break;
                            }
                        }
                        else if (childElement.Name == "Position")
                        {
                            // A missing attribute yields an empty string, which float.Parse
                            // rejects with an exception; parsing also follows the current
                            // culture's decimal separator.
                            float x = float.Parse(childElement.GetAttribute("x"));
                            float y = float.Parse(childElement.GetAttribute("y"));
                            float z = float.Parse(childElement.GetAttribute("z"));
                            triggerInfo.pos = new Vector3(x, y, z);
                        }
                        else if (childElement.Name == "Scale")
                        {
                            float x = float.Parse(childElement.GetAttribute("x"));
                            float z = float.Parse(childElement.GetAttribute("z"));
                            // The Y component is fixed at 1 here because LoadTriggerObject
                            // replaces it with a per-type height anyway.
                            triggerInfo.scale = new Vector3(x, 1, z);
                        }
                        else if (childElement.Name == "AudioClip")
                        {
                            triggerInfo.audioPath = childElement.GetAttribute("path");
                        }
                    }
                    triggerTransInfoList.Add(triggerInfo);
                }
            }
        }
        else
        {
            Debug.LogError("loading xml error " + www.error);
        }
        // Runs on both branches, so after a failed first download an empty TriggerRoot is still
        // created.
        LoadTriggerObject();
    }

    /// <summary>
    /// Each call creates another TriggerRoot without removing earlier ones, but audioUrl is rebuilt
    /// from scratch.
    /// </summary>
    public static void LoadTriggerObject()
    {
        GameObject triggerRoot = new GameObject("TriggerRoot");
        // Keeping the root at the origin with identity rotation and unit scale makes each child's
        // world position equal its local position.
        triggerRoot.transform.localPosition = Vector3.zero;
        triggerRoot.transform.localRotation = Quaternion.identity;
        triggerRoot.transform.localScale = Vector3.one;
        float scaleY = 1;
        audioUrl.Clear();
        for (int i = 0; i < triggerTransInfoList.Count; i++)
        {
            TriggerTransInfo triggerInfo = triggerTransInfoList[i];
            // Reset on every pass so a table's height of 3 does not carry over to the next entry.
            scaleY = 1;
            GameObject triggerObject = new GameObject();
            triggerObject.transform.SetParent(triggerRoot.transform);

            switch (triggerInfo.type)
            {
                case TriggerType.Stage:
                    triggerObject.name = stage_tg;
                    BoxCollider stageCollider = triggerObject.AddComponent<BoxCollider>();
                    stageCollider.isTrigger = true;
                    break;
                case TriggerType.TStage:
                    triggerObject.name = tstage_tg;
                    BoxCollider tStageCollider = triggerObject.AddComponent<BoxCollider>();
                    tStageCollider.isTrigger = true;
                    break;
                case TriggerType.MainTable:
                    triggerObject.name = mainTable_tg;
                    SphereCollider mainTableCollider = triggerObject.AddComponent<SphereCollider>();
                    mainTableCollider.isTrigger = true;
                    // A SphereCollider's radius follows the largest scale axis, so with an XML
                    // scale of x=2 and z=2 the Y of 3 dominates and the radius becomes 0.5 × 3 =
                    // 1.5.
                    scaleY = 3;
                    break;
                case TriggerType.GuestTable:
                    triggerObject.name = guestTable_tg;
                    SphereCollider gusetttableCollider = triggerObject.AddComponent<SphereCollider>();
                    gusetttableCollider.isTrigger = true;
                    scaleY = 3;
                    break;
                case TriggerType.Food:
                    triggerObject.name = food_tg;
                    BoxCollider foodCollider = triggerObject.AddComponent<BoxCollider>();
                    foodCollider.isTrigger = true;
                    break;
                case TriggerType.Sign:
                    triggerObject.name = sign_tg;
                    BoxCollider signCollider = triggerObject.AddComponent<BoxCollider>();
                    signCollider.isTrigger = true;
                    break;
                case TriggerType.Welcome:
                    triggerObject.name = welcome_tg;
                    BoxCollider welcomeCollider = triggerObject.AddComponent<BoxCollider>();
                    welcomeCollider.isTrigger = true;
                    break;
                case TriggerType.Hall:
                    triggerObject.name = hall_tg;
                    BoxCollider hallCollider = triggerObject.AddComponent<BoxCollider>();
                    hallCollider.isTrigger = true;
                    break;
            }
            // Written after the switch so the key is the name the switch assigned; two Food
            // entries with paths a and b leave audioUrl["Food"] = b.
            audioUrl[triggerObject.name] = triggerInfo.audioPath;
            triggerObject.transform.position = triggerInfo.pos;
            // The rotate field is never read from the XML, so every trigger is axis-aligned.
            triggerObject.transform.rotation = Quaternion.identity;
            triggerObject.transform.localScale = new Vector3(triggerInfo.scale.x, scaleY, triggerInfo.scale.z);
        }
    }
}
