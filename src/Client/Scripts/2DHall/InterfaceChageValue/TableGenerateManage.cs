/*
 * Drives a panel that lays out tables inside a hall plane. InitData must run before the other
 * members, because it finds the child toggles, count text, sliders and button by path and hooks
 * their events; OnDestroy unhooks them. ShowHallTableManage stores the target plane and shows how
 * many desk elements sit under FindUIObject.thingElement. The two case toggles set
 * FindUIObject.isBestTable and rebuild desks from CloseRegionManager's tableList or tableMaxList.
 * The button sends the slider values and the plane's bounds to AutoCalculationPos.CalculatePos and
 * then recounts.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 创建桌位
/// </summary>
public class TableGenerateManage : MonoBehaviour
{
    private Toggle caseToggle1;
    private Toggle caseToggle2;

    private Text tableNumText;
    private UI2DRange tableNumRange;
    private UI2DRange hSpaceRange;
    private UI2DRange vSpaceRange;
    private Button generateBut;

    UIPlane currPlane = null;

    /// <summary>
    /// Gates both toggle handlers so that setting isOn from code does not rebuild desks. It stays
    /// false until SetInitBestToggle runs, so toggle clicks before that do nothing.
    /// </summary>
    private bool isListen = false;

    public void InitData()
    {
        caseToggle1 = transform.Find("Case" + "/Node/Case1").GetComponent<Toggle>();
        caseToggle2 = transform.Find("Case" + "/Node/Case2").GetComponent<Toggle>();

        tableNumText = transform.Find("Num" + "/Node/Num").GetComponent<Text>();
        tableNumRange = transform.Find("TableNum").GetComponent<UI2DRange>();
        hSpaceRange = transform.Find("XLength").GetComponent<UI2DRange>();
        vSpaceRange = transform.Find("YWidth").GetComponent<UI2DRange>();
        generateBut = transform.Find("Generate" + "/Node/Generate").GetComponent<Button>();

        caseToggle1.onValueChanged.AddListener(OnCase1Change);
        caseToggle2.onValueChanged.AddListener(OnCase2Change);
        generateBut.onClick.AddListener(OnButtonClick);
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
        caseToggle1.onValueChanged.RemoveListener(OnCase1Change);
        caseToggle2.onValueChanged.RemoveListener(OnCase2Change);
        generateBut.onClick.RemoveListener(OnButtonClick);
    }

    /// <summary>
    /// Counts only direct children of thingElement whose UIThingElement is GuestDesk or MainDesk,
    /// and skips children without that component. For example, 3 guest desks, 1 main desk and 2
    /// other elements give the text "4".
    /// </summary>
    public void GetCurrentTableNum()
    {
        int num = 0;
        for (int i = 0; i < FindUIObject.thingElement.childCount ; i++)
        {
            Transform thTransform = FindUIObject.thingElement.GetChild(i);
            UIThingElement uIThingElement = thTransform.GetComponent<UIThingElement>();
            if (uIThingElement)
            {
                if (uIThingElement.elementType == UIThingElement.ElementType.GuestDesk
                    || uIThingElement.elementType == UIThingElement.ElementType.MainDesk)
                {
                    num++;
                }
            }
        }
        tableNumText.text = num.ToString();
    }

    public void ShowHallTableManage(UIPlane uIPlane)
    {
        currPlane = uIPlane;
        GetCurrentTableNum();
    }

    public void SetInitBestToggle()
    {
        // Listening is off while isOn is assigned, so OnCase1Change and OnCase2Change return at
        // once for these two changes. It is turned back on afterwards.
        isListen = false;
        FindUIObject.isBestTable = true;
        caseToggle1.isOn = true;
        caseToggle2.isOn = false;
        isListen = true;
    }

    public void OnCase1Change(bool value)
    {
        if(!isListen)
        {
            return;
        }

        // Only a call with value true does anything, so the toggle being switched off leaves the
        // desks alone.
        if (value)
        {
            FindUIObject.isBestTable = true;
            OperationControll.SaveTableData(false, true);
			AutoCalculationPos.DestroyDeskItem (FindUIObject.thingElement,false,true);

            // Each thing in tableList is re-added through UIThingEvent with Add. The count text is
            // then taken from the list's Count instead of recounting children.
            List<FenvoVan.CRThing> atwThings = FenvoVan.CloseRegionManager.Instance.tableList;
            for (int i = 0; i < atwThings.Count; i++)
            {
                PointLineManage.UIThingEvent(atwThings[i], FenvoVan.CREventType.Add);
            }

            tableNumText.text = FenvoVan.CloseRegionManager.Instance.tableList.Count.ToString();
        }
    }

    public void OnCase2Change(bool value)
    {
        if (!isListen)
        {
            return;
        }

        // Mirrors OnCase1Change, but clears isBestTable, passes the SaveTableData flags the other
        // way round and uses tableMaxList.
        if (value)
        {
            FindUIObject.isBestTable = false;
            OperationControll.SaveTableData(true, false);
			AutoCalculationPos.DestroyDeskItem (FindUIObject.thingElement,false,true);

            List<FenvoVan.CRThing> atwThings = FenvoVan.CloseRegionManager.Instance.tableMaxList;
            for (int i = 0; i < atwThings.Count; i++)
            {
                PointLineManage.UIThingEvent(atwThings[i], FenvoVan.CREventType.Add);
            }

            tableNumText.text = FenvoVan.CloseRegionManager.Instance.tableMaxList.Count.ToString();
        }
    }

    public bool IsCurrentCase1()
    {
        return caseToggle1.isOn;
    }

    public void OnButtonClick()
    {
        // Without a plane from ShowHallTableManage, the click does nothing.
        if(currPlane != null)
        {
            //寻找餐桌模板
            RectTransform uiAtw = null;
            // The template is the first child of type GuestDesk. If there is none, uiAtw stays
            // null and is passed to CalculatePos as it is.
            for (int i = 0; i < FindUIObject.thingElement.childCount ; i++)
            {
                UIThingElement uIThingElement = FindUIObject.thingElement.GetChild(i).GetComponent<UIThingElement>();
                if (uIThingElement && uIThingElement.elementType == UIThingElement.ElementType.GuestDesk)
                {
                    uiAtw = uIThingElement.GetComponent<RectTransform>();
                    break;
                }
            }

            Vector2 localMin = currPlane.GetMinPosOfPolgonBox();
            Vector2 localMax = currPlane.GetMaxPosOfPolgonBox();
            List<Vector2> wall = currPlane.GetVectorWithUIPlane();

            AutoCalculationPos autoCalculationPos = FindUIObject.uiRoot.GetComponent<AutoCalculationPos>();
            // Slider values are scaled by narrowConversion and stored in AutoCalculationPos's
            // static item sizes before CalculatePos is called.
            AutoCalculationPos.itemWidth = hSpaceRange.GetSliderValue() * PointLineManage.narrowConversion;
            AutoCalculationPos.itemHeight = vSpaceRange.GetSliderValue() * PointLineManage.narrowConversion;
            // The cast truncates, so a slider value of 7.8 asks for 7 tables.
            int tableNum = (int)tableNumRange.GetSliderValue();
            autoCalculationPos.CalculatePos(FindUIObject.thingElement, localMin, localMax, wall, tableNum, uiAtw, true, FindUIObject.isBestTable);
            // Recounting afterwards makes the text match the desk children that are actually
            // present.
            GetCurrentTableNum();
        }
    }
}
