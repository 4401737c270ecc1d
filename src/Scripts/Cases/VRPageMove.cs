/*
 * Start loads the case list, creates a Round child carrying VRCaseParentAnim, and fills page 0
 * through TurnPage. While the shared pageMove is Stop, Update reads the hand direction and starts
 * TurnPage to the neighbouring page if one exists. TurnPage keeps pageMove non-Stop until its
 * animation wait ends, so input is ignored meanwhile. onItemButtonClick takes an index over the
 * whole case list, not the page, stores the chosen case in PlayerPrefs and loads c0-loader.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// VR 案例菜单（场景 VRMainPage）：启动器输出的案例围成一圈，一页一圈，整圈沉下、升起来翻页，选中案例后启动加载场景
/// </summary>
public class VRPageMove : MonoBehaviour {
    public enum PageMove
    {
        /// <summary>
        /// 静止，可以选择
        /// </summary>
        Stop,
        /// <summary>
        /// 翻到上一页
        /// </summary>
        Left,
        /// <summary>
        /// 翻到下一页
        /// </summary>
        Right
    }

    public static PageMove pageMove = PageMove.Stop;
    //案例离相机（圆心）的距离
    public static float recordRadius = 10f;
    //相邻两个案例的夹角
    public static float ricticalAngle = 36f;
    //沉下去和升起来后的高度
    public static float undergroundPosY = -8f;
    public static float overGroundPosY = 0f;
    //相邻两个案例升降的间隔和每个案例升降的时间
    public static float recordupDownMoveDelay = 0.05f;
    public static float recordMoveDutaion = 0.5f;

    Transform rootRound;
    MICaseData[] caseData;
    int pageIndex = 0;

	// Use this for initialization
	void Start () {
        caseData = MyInterfaceData.getInstance().GetCaseData();
        rootRound = new GameObject("Round").transform;
        rootRound.SetParent(transform, false);
        rootRound.gameObject.AddComponent<VRCaseParentAnim>();
        StartCoroutine(TurnPage(0, PageMove.Right));
	}

	// Update is called once per frame
	void Update () {
        if (pageMove != PageMove.Stop)
        {
            return;
        }
        if (HandDirectionController.controllIndex == HandDirectionController.ControllIndex.Left && pageIndex > 0)
        {
            StartCoroutine(TurnPage(pageIndex - 1, PageMove.Left));
        }
        else if (HandDirectionController.controllIndex == HandDirectionController.ControllIndex.Right && (pageIndex + 1) * PageCount() < caseData.Length)
        {
            StartCoroutine(TurnPage(pageIndex + 1, PageMove.Right));
        }
	}

    //一圈放得下的案例数
    int PageCount()
    {
        // 360/36 gives 10 cases per page. The cast truncates, so 50° gives 7, and Max keeps at
        // least one so paging always advances.
        return Mathf.Max(1, (int)(360f / ricticalAngle));
    }

    //整圈沉下去，换成另一页的案例后从看着的那个开始依次升起来
    IEnumerator TurnPage(int page, PageMove move)
    {
        pageMove = move;
        VRCaseParentAnim parentAnim = rootRound.GetComponent<VRCaseParentAnim>();
        int count = rootRound.childCount;
        if (count > 0)
        {
            // The looked-at index is clamped to 0..count-1 before it is passed on.
            parentAnim.AllChildDownSinkMoveY(Mathf.Clamp(HeadLookSelect.lookCaseIndex, 0, count - 1));
            // The wait follows the stagger and duration fields: 10 children wait 9×0.05+0.5 = 0.95
            // s.
            yield return new WaitForSeconds((count - 1) * recordupDownMoveDelay + recordMoveDutaion);
            for (int i = count - 1; i >= 0; i--)
            {
                Destroy(rootRound.GetChild(i).gameObject);
            }
            // Destroy takes effect at the end of the frame, so waiting one frame keeps the old
            // items out of the childCount read after the new ones are built.
            yield return null;
        }
        pageIndex = page;
        int begin = page * PageCount();
        for (int i = begin; i < caseData.Length && i < begin + PageCount(); i++)
        {
            CreateCaseItem(i, i - begin);
        }
        count = rootRound.childCount;
        if (count > 0)
        {
            parentAnim.AllChildUpFloatMoveY(0, Mathf.Clamp(HeadLookSelect.lookCaseIndex, 0, count - 1));
            yield return new WaitForSeconds((count - 1) * recordupDownMoveDelay + recordMoveDutaion);
        }
        pageMove = PageMove.Stop;
    }

    //案例 VRCaseItem<序号>：在地下的圆上，面朝外，子物体 Image 显示封面
    void CreateCaseItem(int caseIndex, int i)
    {
        //错开半个夹角，正前方落在两个案例中间的缝上之外的地方都能看到一个案例
        float angle = (i + 0.5f) * ricticalAngle;
        GameObject item = new GameObject("VRCaseItem" + caseIndex);
        item.transform.SetParent(rootRound, false);
        // With radius 10, slot 0 sits at 18°, about (3.09, -8, 9.51), and is turned 18° about Y.
        item.transform.position = new Vector3(recordRadius * Mathf.Sin(angle * Mathf.PI / 180f), undergroundPosY, recordRadius * Mathf.Cos(angle * Mathf.PI / 180f));
        item.transform.eulerAngles = new Vector3(0, angle, 0);
        item.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        item.AddComponent<BoxCollider>().size = new Vector3(4f, 3f, 0.1f);
        item.AddComponent<ShowAndVanishAnimat>();

        GameObject imageObj = new GameObject("Image");
        imageObj.transform.SetParent(item.transform, false);
        Image image = imageObj.AddComponent<Image>();
        // The grey, semi-transparent tint stays after the cover arrives, since setting the sprite
        // doesn't change the color.
        image.color = new Color(100f / 255f, 100f / 255f, 100f / 255f, 100f / 255f);
        StartCoroutine(LoadCover(image, caseData[caseIndex].cover));
    }

    IEnumerator LoadCover(Image image, string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;
        // On an empty URL or a failed load, the item keeps its placeholder. The null check skips
        // an image destroyed by a page turn during the download.
        if (string.IsNullOrEmpty(www.error) && image != null)
        {
            Texture2D tex = www.texture;
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }

    //选中第 index 个案例：和启动器一样记下场景名、文档路径和酒店名，进入加载场景，返回时回到本菜单
    public static void onItemButtonClick(int index)
    {
        MyInterfaceData interfaceData = MyInterfaceData.getInstance();
        MICaseData[] datas = interfaceData.GetCaseData();
        if (index < 0 || index >= datas.Length)
        {
            Debug.Log("invalid case index: " + index);
            return;
        }
        SDK.MenuSceneName = "VRMainPage";
        PlayerPrefs.SetString("scenename", datas[index].scenename);
        PlayerPrefs.SetString("docpath", "file:///" + Application.persistentDataPath);
        PlayerPrefs.SetString("hotelname", interfaceData.hotelname);
        SceneManager.LoadScene("c0-loader");
    }
}
