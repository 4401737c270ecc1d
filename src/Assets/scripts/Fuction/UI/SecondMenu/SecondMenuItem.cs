/*
 * Drives one entry of the second-level category menu. Hover recolors its label, and a click hides
 * the second menu, loads things for this entry's category at the default page and records the menu
 * ids that paging later reads from the static fields of LeftPanelFuctionManage. SecondMenuMange
 * must set thingCategoryItem and oneMenuItem before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SecondMenuItem : MonoBehaviour,IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler {
    public ThingCategoryItem thingCategoryItem;
    public OneMenuItem oneMenuItem;
    public Color heightColor = new Color(253f/255f,62f/255f,98f/255f);
    /// <summary>
    /// Captured in Awake, so pointer exit restores whatever color the prefab's label started with.
    /// </summary>
    private Color normalColor;
    // Use this for initialization
    void Awake () {
        normalColor = GetComponentInChildren<Text>().color;
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    #region IPointerEnterHandler
    public void OnPointerClick(PointerEventData eventData)
    {
        LeftPanelFuctionManage.secondMenu.SetActive(false);
        LeftPanelFuctionManage.showImageManage.LoadThingDataAndShowImageItem(thingCategoryItem.Id, LeftPanelFuctionManage.defaultPagNum,string.Empty);
        // Page changes read this id, so they keep reloading this second-level category rather than
        // its parent.
        LeftPanelFuctionManage.secondMenuId = thingCategoryItem.Id;

        LeftPanelFuctionManage.currSelectItem = oneMenuItem;
        LeftPanelFuctionManage.oneMenuId= oneMenuItem.thingCategoryItem.Id;
        // The previous item loses its highlight, then the current first-level item gains it and
        // becomes the previous item for the next click.
        if (LeftPanelFuctionManage.preSelectItem != null)
        {
            LeftPanelFuctionManage.preSelectItem.HideHightLight();
        }

        if (LeftPanelFuctionManage.currSelectItem != null)
        {
           
            LeftPanelFuctionManage.currSelectItem.ShowHightLight();
            LeftPanelFuctionManage.preSelectItem = LeftPanelFuctionManage.currSelectItem;
        }
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GetComponentInChildren<Text>().color = heightColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponentInChildren<Text>().color = normalColor;
    }
    #endregion
}
