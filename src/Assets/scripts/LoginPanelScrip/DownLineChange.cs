/*
 * Swaps between a normal image and a highlighted image as the pointer enters and leaves this UI
 * element, starting in the normal state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DownLineChange : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public RectTransform InpuField;
    public Image normalImage;
    public Image selectImage;

    void Start()
    {
        SelectShowState(false);
    }

    void Update()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        SelectShowState(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SelectShowState(false);
    }

    /// <summary>
    /// Exactly one of the two images is active at any time.
    /// </summary>
    private void SelectShowState(bool isSelect)
    {
        normalImage.gameObject.SetActive(!isSelect);
        selectImage.gameObject.SetActive(isSelect);
    }
}
