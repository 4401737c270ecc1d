/*
 * Represents one category entry in the case library menu row. InitData binds the category, joins
 * the shared toggle group and labels the toggle. Switching the toggle on starts page 1 of that
 * category through CaseItemManage.LoadCaseListData, scrolls back to the top and records the id in
 * CaseFuctionManage.caseClassfiyId.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseMenuItem : MonoBehaviour
{
    public ThingCategoryItem caseCategoryItem;//当前分类item的内容
    private Toggle caseMenuToggle;
    private Text menuText;//菜单显示的文字
    private bool isListen = false;//是否监听

    public void InitData(ThingCategoryItem caseItem, ToggleGroup toggleGroup)
    {
        // Handling stays off until the listener and label are in place. It is turned back on
        // before the Id 0 entry is switched on, so that switch does load the first page.
        isListen = false;
        this.caseCategoryItem = caseItem;
        caseMenuToggle = transform.GetComponent<Toggle>();
        caseMenuToggle.group = toggleGroup;
        //初始化数据前先清空监听
        caseMenuToggle.onValueChanged.RemoveAllListeners();
        caseMenuToggle.onValueChanged.AddListener(OnChangeToggleClick);

        menuText = transform.Find("Text").GetComponent<Text>();
        menuText.text = caseCategoryItem.Name;
        isListen = true;
        //默认第0个为选中状态
        if (caseCategoryItem.Id == 0)
        {
            // Only the "全部" entry has Id 0, so each menu rebuild immediately loads every case.
            caseMenuToggle.isOn = true;
        }
    }


    /// <summary>
    /// 开关值改变时候监听
    /// </summary>
    /// <param name="value"></param>
    public void OnChangeToggleClick(bool value)
    {
        if (isListen)
        {
            if (value)
            {
                //这里面需要向服务器继续发送请求信息
                StartCoroutine(CaseFuctionManage.caseItemManage.LoadCaseListData(caseCategoryItem.Id, 1));
                //改变条数
                CaseFuctionManage.scrollBar.value = 1;
                // Stored statically so other code can tell which category is showing;
                // CaseFuctionManage resets it to 0 on Awake and OnDestroy.
                CaseFuctionManage.caseClassfiyId = caseCategoryItem.Id;
            }
        }

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        if (caseMenuToggle != null)
        {
            caseMenuToggle.onValueChanged.RemoveListener(OnChangeToggleClick);
        }
    }

}
