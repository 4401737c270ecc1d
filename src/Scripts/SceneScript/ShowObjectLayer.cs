/*
 * Fills a dropdown with five layer options and uses it to both show and change the layer of a
 * selected ThingObject. ShowThingLayer must run first: it stores the object and syncs the
 * dropdown, and only after that do dropdown changes call SetLayer on it.
 */
using UnityEngine;
using UnityEngine.UI;
using HBLib.Utils;

public class ShowObjectLayer:MonoBehaviour {

    //显示Layer
    Dropdown dropdown;
    ThingObject currThingObj;
    /// <summary>
    /// Stays false while ShowThingLayer sets dropdown.value, so that change is not written back as
    /// a layer change.
    /// </summary>
    bool isListen=false;

    private void Awake() {
        InitData();
    }

    public void InitData() {
        this.dropdown = this.transform.Find("Dropdown").GetComponent<Dropdown>();
        this.dropdown.ClearOptions();
        // Indices 0 to 4 give five options labelled from 1, so an option's index equals the layer
        // value.
        for (int i = 0; i <= 4; i++) {
            Dropdown.OptionData optionData = new Dropdown.OptionData(string.Format("物件层{0}", i + 1));
            this.dropdown.options.Add(optionData);
        }
        dropdown.value = 0;
        this.dropdown.captionText.text = this.dropdown.options[this.dropdown.value].text;
        dropdown.onValueChanged.RemoveAllListeners();
        dropdown.onValueChanged.AddListener(OnDropDownChange);
    }


    void Update() {

    }

    private void OnDestroy() {
        this.dropdown.onValueChanged.RemoveListener(OnDropDownChange);
    }

    public void OnDropDownChange(int value) {
        if (isListen) {
            if (currThingObj != null) {
                currThingObj.SetLayer(value, true);
            }
        }
    }

    public void ShowThingLayer(ThingObject thingObject ) {
        this.isListen = false;
        if (thingObject!=null) {
            currThingObj = thingObject;
            this.dropdown.value = this.currThingObj.layer;
            this.dropdown.captionText.text = this.dropdown.options[this.dropdown.value].text;
        } else {
            HBLog.Error("thingObject is not exist, Don't set layer");
        }
        this.isListen = true;
    }
}
