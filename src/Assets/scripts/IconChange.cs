/*
 * While the pointer is over this object, the icon is resized to 20 × 20. When the pointer leaves,
 * the icon gets back the size captured in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class IconChange : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private RectTransform rect;
    public RectTransform icon;
    private Vector2 iconSize;
    // Use this for initialization
    void Start()
    {
        rect = icon.GetComponent<RectTransform>();
        iconSize = rect.sizeDelta;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        rect.sizeDelta=new Vector2(20, 20);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        rect.sizeDelta = iconSize;
    }
}
