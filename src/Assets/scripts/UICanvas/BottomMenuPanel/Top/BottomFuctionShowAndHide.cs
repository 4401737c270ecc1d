/*
 * Keeps a popup background open while its toggle is on, and closes it when a left or middle click
 * lands outside both this panel and the popup. Awake finds the parts, hides the popup and wires
 * the toggle to show or hide it. Update watches clicks, and OnDestroy removes the listener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HBLib;
using HBClasses;
using DG.Tweening;

public class BottomFuctionShowAndHide : MonoBehaviour
{
    Toggle showToggle;
    GameObject showBackObj;
    RectTransform rectTrans;

    void Awake()
    {
        rectTrans = this.transform.GetComponent<RectTransform>();
        showToggle = this.transform.Find("Toggle").GetComponent<Toggle>();
        showBackObj = this.transform.Find("ShowBackGround").gameObject;
        showBackObj.SetActive(false);

        showToggle.onValueChanged.AddListener(OnToggleChange);
        // Set after the listener is added, so that if the toggle started on, turning it off runs
        // OnToggleChange and hides the background.
        showToggle.isOn = false;
    }
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(2))
        {
            if (!RectTransformUtility.RectangleContainsScreenPoint(rectTrans, Input.mousePosition))
            {
                // A click outside this panel closes the popup only when the popup is open and the
                // click also misses the popup's own rect. Clearing isOn then fires OnToggleChange
                // as well.
                if (!showBackObj.activeSelf)
                {
                    showBackObj.SetActive(false);
                }
                else if (!RectTransformUtility.RectangleContainsScreenPoint(showBackObj.GetComponent<RectTransform>(), Input.mousePosition))
                {
                    showBackObj.SetActive(false);
                    showToggle.isOn = false;
                }
            }
        }
    }

    private void OnDestroy()
    {
        showToggle.onValueChanged.RemoveListener(OnToggleChange);
    }

    private void OnToggleChange(bool value)
    {
        if (value)
        {
            showBackObj.SetActive(true);
        }
        else
        {
            showBackObj.SetActive(false);
        }
    }
}
