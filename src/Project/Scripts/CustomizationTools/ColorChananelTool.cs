/*
 * Builds a toggle list with one entry per material of the object ShowMaterialPreview is showing,
 * and turns toggle changes into a new current material index. InitData destroys every child except
 * the "Item" template, then clones the template for each material and wires each clone's toggle to
 * OnMaterialIDChange. The chosen index is written to ShowMaterialPreview.Instance.currMatIndex,
 * which the preview's shader-flag setters and LoadShowUIData also read.
 */
using System.Collections;
using UnityEngine;

public class SelectCurrMaterialWithUIShow : MonoBehaviour
{
    private GameObject prefab;
    private bool isListen = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitData()
    {
        prefab = transform.Find("Item").gameObject;

        //删除之前大于one的物体
        ClearChilidOfContent();

        if (ShowMaterialPreview.Instance && ShowMaterialPreview.Instance.currentThing != null)
        {
            // Items are only built when the current index lies inside the material range, so with
            // zero materials or an out-of-range index the list stays empty.
            if (ShowMaterialPreview.Instance.currentThing.materialCount > ShowMaterialPreview.Instance.currMatIndex
                && ShowMaterialPreview.Instance.currMatIndex >= 0)
            {
                isListen = false;
                //add listener
                UnityEngine.UI.ToggleGroup toggleGroup = transform.GetComponent<UnityEngine.UI.ToggleGroup>();
                for (int i = 0; i < ShowMaterialPreview.Instance.currentThing.materialCount; i++)
                {
                    var go = Instantiate(prefab);
                    go.SetActive(true);
                    go.transform.SetParent(transform);
                    // The name holds the zero-based material index, and OnMaterialIDChange parses
                    // it back with int.Parse, so it must stay numeric.
                    go.name = i.ToString();
                    var toggle = go.transform.Find("Toggle").GetComponent<UnityEngine.UI.Toggle>();
                    var text = go.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
                    text.text = "材质" + (i + 1).ToString();
                    toggle.group = toggleGroup;
                    toggle.isOn = false;
                    toggle.onValueChanged.AddListener(value =>
                    {
                        OnMaterialIDChange(value, go);
                    });

                }
                isListen = true;
                ShowMaterialPreview.Instance.SetPreviewSelectMat(true);
            }
        }

    }
    void OnDestroy()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (prefab)
            {
                if (transform.GetChild(i) != prefab.transform)
                {
                    var go = transform.GetChild(i).gameObject;
                    var toggle = go.transform.Find("Toggle").GetComponent<UnityEngine.UI.Toggle>();
                    toggle.onValueChanged.RemoveListener(value =>
                    {
                        OnMaterialIDChange(value, go);
                    });
                }
            }
        }
    }
    private void OnMaterialIDChange(bool value, GameObject go)
    {
        if (isListen)
        {
            if (value)
            {
                if (go && ShowMaterialPreview.Instance && ShowMaterialPreview.Instance.currentThing != null)
                {
                    if (ShowMaterialPreview.Instance.currentThing.materialCount > ShowMaterialPreview.Instance.currMatIndex
                        && ShowMaterialPreview.Instance.currMatIndex >= 0)
                    {
                        // The range check tests the old index, and the new one comes from the
                        // clicked item's name: item "2" sets index 2 and reloads the property
                        // panels for that material.
                        ShowMaterialPreview.Instance.currMatIndex = int.Parse(go.name);
                        ShowMaterialPreview.Instance.LoadShowUIData();
                    }
                    //开始先开材质球
                    ShowMaterialPreview.Instance.SetPreviewSelectMat(value);
                }
            }
            else
            {
                // A toggle turning off clears the select, mask and channel flags on whichever
                // material currMatIndex names at that moment.
                ShowMaterialPreview.Instance.SetPreviewSelectMat(value);
                ShowMaterialPreview.Instance.SetPreviewUseMask(value);
                ShowMaterialPreview.Instance.ClosePreviewAllChnananel();
            }
        }

    }
    private void ClearChilidOfContent()
    {
        ArrayList array = new ArrayList();
        // Children are gathered first and destroyed afterwards, because destroying inside the
        // index loop would shift later children down and skip some. For children Item, 0, 1, only
        // 0 and 1 are removed, and DestroyImmediate removes them at once.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i) != prefab.transform)
            {
                array.Add(transform.GetChild(i).gameObject);
            }
        }
        for (int i = 0; i < array.Count; i++)
        {
            GameObject child = (GameObject)array[i];
            DestroyImmediate(child);
        }
        array.Clear();
        array = null;
    }
}
