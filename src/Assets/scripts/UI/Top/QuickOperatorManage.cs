/*
 * Shows a quick-operation panel. Each button handler runs one DropItemList or top-panel action and
 * then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickOperatorManage : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowQuickOperatorPanel()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Deactivating the GameObject also stops this component's Update until ShowQuickOperatorPanel
    /// turns it back on.
    /// </summary>
    public void HidePanel()
    {
        gameObject.SetActive(false);
    }

    public void OnCreateHall()
    {
        DropItemList.createCase();
        HidePanel();
    }

    public void OnCreateCase()
    {
        DropItemList.openCase();
        HidePanel();
    }

    public void OnShareCase()
    {
        FindUIObject.topPanelManage.OnSyncIphoneClick();
        HidePanel();
    }

    public void OnChangeHall()
    {
        DropItemList.changeHall();
        HidePanel();
    }

}
