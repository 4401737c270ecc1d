using UnityEngine;
# if UNITY_EDITOR
using UnityEditor;
# endif 


[AddComponentMenu("Effects/LayoutDecProperty")]
public class LayoutDecProperty : MonoBehaviour
{
    [Header("整体高度")]
    public float Height = 0f;
    [Header("整体宽度")]
    public float Width = 5f;
    [Header("整体厚度")]
    public float Thick = 1f;
    string topNode = "Top";
    string middleNode = "Middle";
    string bottomNode = "Bottom";

    Quaternion startRotate = Quaternion.identity;
    void Start()
    {
    }
    void Update()
    {
        
    }
    public void ComputePut()
    {
        startRotate = this.transform.rotation;
        this.transform.rotation = Quaternion.identity;
        if (this.transform.childCount == 3)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                Transform item = this.transform.GetChild(i);

                if (item.name == topNode)
                {
                    item.localPosition = new Vector3(0, Height, 0);
                }
                else if (item.name == middleNode)
                {// 中间节点
                    item.localPosition = new Vector3(0, 0, 0);
                }
                else if (item.name == bottomNode)
                {
                    item.localPosition = new Vector3(0, 0, 0);
                }
                item.localRotation = Quaternion.identity;
                item.localScale = Vector3.one;
            }
        }
        Transform middle = this.transform.Find(middleNode);
        if (middle)
        {
            for (int i = 0; i < middle.childCount; i++)
            {
                MiddleProperty middleProperty = middle.GetChild(i).GetComponent<MiddleProperty>();
                if (middleProperty)
                {
                    switch (middleProperty.direction)
                    {
                        case MiddleProperty.DirectionType.XAxis:
                            ComputXAxisSort(middleProperty, this);
                            break;
                        case MiddleProperty.DirectionType.YAxis:
                            ComputeSortPut(middleProperty, this);
                            break;
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("中层节点不存在");
        }
        this.transform.rotation = startRotate;
    }
    /// <summary>
    /// 按X轴排布排布
    /// </summary>
    /// <param name="property"></param>
    /// <param name="layoutDec"></param>
    public void ComputXAxisSort(MiddleProperty property, LayoutDecProperty layoutDec, bool IsEditor = false)
    {
        // 先清除之前克隆的对象,克隆的对象以(clone)结尾
        ClearMiddleCloneObj(property.transform);
        // 获取中层结构体
        MiddleProperty.LayoutStruct layoutStruct = property.layoutStruct;
        // 计算中层的长度(整体长度)
        float MiddleWith = layoutDec.Height - layoutStruct.top - property.transform.localPosition.x;
        switch (property.layoutType)
        {
            case MiddleProperty.LayoutType.Fixed:
                {
                    if (layoutStruct.FixedObj != null && layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.FixedObj == tempObj || layoutStruct.fillObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float fixedSize = layoutStruct.fixedSize;
                        float fixedSpace = layoutStruct.fixedSpace;
                        int fixedNumber = (int)(MiddleWith / (fixedSize + fixedSpace));
                        float overPlus = MiddleWith - fixedNumber * (fixedSize + fixedSpace);
                        // 第一个位置
                        float tempPos = 0f;
                        for (int i = 0; i < fixedNumber; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                tempPos += (fixedSize + fixedSpace);
                            }
                            else
                            {
                                GameObject fixedObj = GameObject.Instantiate(layoutStruct.FixedObj, property.transform);
                                fixedObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                tempPos += (fixedSize + fixedSpace);
                            }
                        }
                        // 余出来的大小用fillObj填充
                        if (overPlus > 0f)
                        {
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                        if (fixedNumber == 0)// 如果中层的长度比【中层】的结构体的fixedSize还小的话,就不显示fixedObj
                        {
                            layoutStruct.FixedObj.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.Change:
                {
                    if (layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                    {
                        // 变长模式
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.ChangeObj == tempObj || layoutStruct.fillObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float changSize = layoutStruct.changSize;
                        float changSpace = layoutStruct.changSpace;
                        int changNumber = (int)(MiddleWith / (changSize + changSpace));
                        // 无法放下一份changSize的大小
                        float overPlus = MiddleWith - changNumber * (changSize + changSpace);
                        // 第一个位置
                        float tempPos = 0f;
                        for (int i = 0; i < changNumber; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.ChangeObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                tempPos += (changSize + changSpace);
                            }
                            else
                            {
                                GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                changeObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                tempPos += (changSize + changSpace);
                            }
                        }
                        if (changNumber == 0)// 如果中层的长度比【中层】的结构体的changSize还小的话,就不显示ChangeObj
                        {
                            layoutStruct.ChangeObj.SetActive(false);
                        }
                        float partNum = overPlus / layoutStruct.changSize;
                        float useSize = partNum * layoutStruct.changSize;
                        if (useSize >= layoutStruct.min)
                        {
                            if (layoutStruct.isLimiteMax)
                            {
                                if (useSize <= layoutStruct.max)
                                {
                                    // 剩余大小不大于最大限制
                                    if (partNum > 0f)
                                    {
                                        GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                        changeObj.SetActive(true);
                                        Vector3 orignScale = changeObj.transform.localScale;
                                        changeObj.transform.localScale = new Vector3(partNum, 1f, 1f);
                                        SetMaterialTexture(changeObj.transform, orignScale, new Vector3(partNum, 1f, 1f), IsEditor);
                                        changeObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                                    }
                                    layoutStruct.fillObj.SetActive(false);
                                }
                                else if (overPlus > 0f) // 剩余大小大于最大限制
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else // 不限制最大
                            {
                                if (partNum > 0f)
                                {
                                    GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                    changeObj.SetActive(true);
                                    Vector3 orignScale = changeObj.transform.localScale;
                                    changeObj.transform.localScale = new Vector3(partNum, 1f, 1f);
                                    SetMaterialTexture(changeObj.transform, orignScale, new Vector3(partNum, 1f, 1f), IsEditor);
                                    changeObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                                }
                                layoutStruct.fillObj.SetActive(false);
                            }

                        }
                        else if (overPlus > 0f) // 剩余大小小于最小限制
                        {
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.OnlyChange:
                {
                    if (layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.ChangeObj == tempObj || layoutStruct.fillObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float useNum = (MiddleWith / layoutStruct.changSize);
                        float useSize = useNum * layoutStruct.changSize;
                        if (layoutStruct.isLimiteMax == false)
                        {
                            if (useSize < layoutStruct.min)  // 使用的长度小于最小长度
                            {
                                float partNum = layoutStruct.min / layoutStruct.changSize;
                                if (partNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(partNum, 1f, 1f);
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(partNum, 1f, 1f), IsEditor);
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                            }
                            else
                            {
                                if (useNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(useNum, 1f, 1f);
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(useNum, 1f, 1f), IsEditor);
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                            }
                            layoutStruct.fillObj.SetActive(false);
                        }
                        else
                        {
                            if (useSize < layoutStruct.min)  // 使用的长度小于最小长度
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                                if (useNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(MiddleWith, 1f, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(MiddleWith, 1f, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else if (useSize > layoutStruct.max)// 使用的长度大于最大长度
                            {
                                float partNum = layoutStruct.max / layoutStruct.changSize;
                                if (partNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(partNum, 1f, 1f);
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(partNum, 1f, 1f), IsEditor);
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                                float overPlus = MiddleWith - layoutStruct.max;
                                if (overPlus > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(layoutStruct.max, 0f, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else // 使用的长度在【min,max】之间
                            {
                                if (useNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(useNum, 1f, 1f);
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(useNum, 1f, 1f), IsEditor);
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.Across:
                {
                    if (layoutStruct.FixedObj != null && layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.ChangeObj == tempObj || layoutStruct.fillObj == tempObj || layoutStruct.FixedObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float fixedSize = layoutStruct.fixedSize;
                        float changSize = layoutStruct.changSize;
                        float changSpace = layoutStruct.changSpace;
                        int acrossNumber = (int)(MiddleWith / (fixedSize + changSize + changSpace));
                        float overPlus = MiddleWith - acrossNumber * (fixedSize + changSize + changSpace);
                        // 第一个位置
                        float tempPos = 0f;
                        if (layoutStruct.isFixedFirst)
                        {
                            for (int i = 0; i < acrossNumber; i++)
                            {
                                if (i == 0)
                                {
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                    layoutStruct.ChangeObj.transform.localPosition = new Vector3(tempPos + layoutStruct.fixedSize, 0, 0);
                                    tempPos += (fixedSize + changSize + changSpace);
                                }
                                else
                                {
                                    GameObject fixedObj = GameObject.Instantiate(layoutStruct.FixedObj, property.transform);
                                    GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                    fixedObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                    changeObj.transform.localPosition = new Vector3(tempPos + layoutStruct.fixedSize, 0, 0);
                                    tempPos += (fixedSize + changSize + changSpace);
                                }
                            }
                            if (acrossNumber == 0)// 如果中层的长度比【中层】的结构体的fixedSize还小的话,就不显示fixedObj
                            {
                                // 如果剩余空间大于结构体设置的
                                if (overPlus > fixedSize)
                                {
                                    // 如果剩余空间减去固定刚度的长度足够放下min的长度
                                    if (overPlus > (fixedSize + layoutStruct.min))
                                    {
                                        layoutStruct.FixedObj.SetActive(true);
                                        layoutStruct.ChangeObj.SetActive(true);
                                        layoutStruct.FixedObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                        tempPos += fixedSize;
                                        float changeNum = (overPlus - fixedSize) / layoutStruct.changSize;
                                        if (changeNum > 0f)
                                        {
                                            Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                            layoutStruct.ChangeObj.transform.localScale = new Vector3(changeNum, 1f, 1f);
                                            SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(changeNum, 1f, 1f), IsEditor);
                                            layoutStruct.ChangeObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.ChangeObj.SetActive(false);
                                        }
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                    else
                                    {
                                        // 不够的话就只显示固定大小
                                        layoutStruct.FixedObj.SetActive(true);
                                        layoutStruct.ChangeObj.SetActive(false);
                                        layoutStruct.FixedObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                        tempPos += fixedSize;
                                        if ((overPlus - fixedSize) > 0)
                                        {
                                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                            layoutStruct.fillObj.transform.localScale = new Vector3(overPlus - fixedSize, 1f, 1f);
                                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus - fixedSize, 1f, 1f), IsEditor);
                                            layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                    }
                                }
                                else  // 如果剩余空间不大于固定大小
                                {
                                    layoutStruct.FixedObj.SetActive(false);
                                    layoutStruct.ChangeObj.SetActive(false);
                                    if (overPlus > 0)
                                    {
                                        Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                        layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                                        SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                                        layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                            }
                            else
                            {
                                // 余出来的大小用fillObj填充
                                if (overPlus > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                        }
                        else if (layoutStruct.isChangeFirst)
                        {
                            for (int i = 0; i < acrossNumber; i++)
                            {
                                if (i == 0)
                                {
                                    layoutStruct.ChangeObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(tempPos + layoutStruct.changSize, 0, 0);
                                    tempPos += (fixedSize + changSize + changSpace);
                                }
                                else
                                {
                                    GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                    GameObject fixedObj = GameObject.Instantiate(layoutStruct.FixedObj, property.transform);
                                    changeObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                    fixedObj.transform.localPosition = new Vector3(tempPos + layoutStruct.changSize, 0, 0);
                                    tempPos += (fixedSize + changSize + changSpace);
                                }
                            }
                            if (acrossNumber == 0)// 如果中层的长度比【中层】的结构体的fixedSize还小的话,就不显示fixedObj
                            {
                                // 如果剩余空间小于结构体设置的
                                if (overPlus < layoutStruct.min)
                                {
                                    layoutStruct.FixedObj.SetActive(false);
                                    layoutStruct.ChangeObj.SetActive(false);
                                    if (overPlus > 0)
                                    {
                                        Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                        layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                                        SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                                        layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                                else if (overPlus < (layoutStruct.min + layoutStruct.fixedSize))
                                {
                                    if (overPlus > layoutStruct.max)
                                    {
                                        layoutStruct.FixedObj.SetActive(false);
                                        layoutStruct.ChangeObj.SetActive(true);
                                        float partNum = layoutStruct.max / layoutStruct.changSize;
                                        if (partNum > 0f)
                                        {
                                            Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                            layoutStruct.ChangeObj.transform.localScale = new Vector3(partNum, 1f, 1f);
                                            SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(partNum, 1f, 1f), IsEditor);
                                            layoutStruct.ChangeObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                            tempPos += layoutStruct.max;
                                        }
                                        else
                                        {
                                            layoutStruct.ChangeObj.SetActive(false);
                                        }
                                        if ((overPlus - tempPos) > 0)
                                        {
                                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                            layoutStruct.fillObj.transform.localScale = new Vector3(overPlus - tempPos, 1f, 1f);
                                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus - tempPos, 1f, 1f), IsEditor);
                                            layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                    }
                                    else
                                    {
                                        layoutStruct.FixedObj.SetActive(false);
                                        layoutStruct.ChangeObj.SetActive(true);
                                        float partNum = overPlus / layoutStruct.changSize;
                                        if (partNum > 0f)
                                        {
                                            Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                            layoutStruct.ChangeObj.transform.localScale = new Vector3(partNum, 1f, 1f);
                                            SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(partNum, 1f, 1f), IsEditor);
                                            layoutStruct.ChangeObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.ChangeObj.SetActive(false);
                                        }
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                                else
                                {
                                    layoutStruct.FixedObj.SetActive(true);
                                    layoutStruct.ChangeObj.SetActive(true);
                                    float tempNum = overPlus - layoutStruct.fixedSize;
                                    float partNum = tempNum / layoutStruct.changSize;
                                    if (partNum > 0f)
                                    {
                                        Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                        layoutStruct.ChangeObj.transform.localScale = new Vector3(partNum, 1f, 1f);
                                        SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(partNum, 1f, 1f), IsEditor);
                                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                        tempPos += tempNum;
                                    }
                                    else
                                    {
                                        layoutStruct.ChangeObj.SetActive(false);
                                    }
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else
                            {
                                float useNum = (overPlus / layoutStruct.changSize);
                                float useSize = useNum * layoutStruct.changSize;
                                if (useSize >= layoutStruct.min)  // 使用的长度不小于最小长度
                                {
                                    if (layoutStruct.isLimiteMax)
                                    {
                                        if (useSize <= layoutStruct.max)
                                        {
                                            if (useNum > 0f)
                                            {
                                                GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                                Vector3 orignScale = changeObj.transform.localScale;
                                                changeObj.transform.localScale = new Vector3(useNum, 1f, 1f);
                                                SetMaterialTexture(changeObj.transform, orignScale, new Vector3(useNum, 1f, 1f), IsEditor);
                                                changeObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                                            }
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                        else if (overPlus > 0f)
                                        {
                                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                            layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                                            layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                                        }
                                        else
                                        {
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                    }
                                    else // 不限制最大
                                    {
                                        if (useNum > 0f)
                                        {
                                            GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                            Vector3 orignScale = changeObj.transform.localScale;
                                            changeObj.transform.localScale = new Vector3(useNum, 1f, 1f);
                                            SetMaterialTexture(changeObj.transform, orignScale, new Vector3(useNum, 1f, 1f), IsEditor);
                                            changeObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                                        }
                                        layoutStruct.fillObj.SetActive(false);
                                    }

                                }
                                else if (overPlus > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.Fill:
                {
                    if (layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.fillObj == tempObj )
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float dright = 0f;
                        // 直接用fillObj填充
                        if (MiddleWith > 0f)
                        {
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(MiddleWith, 1f, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(MiddleWith, 1f, 1f), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(dright, 0f, 0f);
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.TwoEdgeFill:// 两边填充,中间用fixedSize和FixedObj填充
                {
                    if (layoutStruct.FixedObj != null && layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.FixedObj == tempObj || layoutStruct.fillObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float fixedSize = layoutStruct.fixedSize;
                        float fixedSpace = layoutStruct.fixedSpace;
                        int fixedNumber = (int)(MiddleWith / (fixedSize + fixedSpace));
                        float overPlus = (MiddleWith - fixedNumber * (fixedSize + fixedSpace)) * 0.5f;
                        float tempPos = 0f;
                        // 余出来的大小用fillObj填充
                        if (overPlus > 0f)
                        {
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(overPlus, 1f, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                            tempPos += overPlus;
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                        // 第一个位置
                        for (int i = 0; i < fixedNumber; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                tempPos += (fixedSize + fixedSpace);
                            }
                            else
                            {
                                GameObject fixedObj = GameObject.Instantiate(layoutStruct.FixedObj, property.transform);
                                fixedObj.transform.localPosition = new Vector3(tempPos, 0, 0);
                                tempPos += (fixedSize + fixedSpace);
                            }
                        }
                        // 余出来的大小用fillObj填充
                        if (overPlus > 0f)
                        {
                            GameObject fillObjClone = GameObject.Instantiate(layoutStruct.fillObj, property.transform);
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            fillObjClone.transform.localScale = new Vector3(overPlus, 1f, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(overPlus, 1f, 1f), IsEditor);
                            fillObjClone.transform.localPosition = new Vector3(tempPos, 0f, 0f);
                        }
                        if (fixedNumber == 0)// 如果中层的长度比【中层】的结构体的fixedSize还小的话,就不显示fixedObj
                        {
                            layoutStruct.FixedObj.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 按Y轴排布排布
    /// </summary>
    /// <param name="property"></param>
    /// <param name="layoutDec"></param>
    public void ComputeSortPut(MiddleProperty property, LayoutDecProperty layoutDec, bool IsEditor = false)
    {
        // 先清除之前克隆的对象,克隆的对象以(clone)结尾
        ClearMiddleCloneObj(property.transform);
        // 获取中层结构体
        MiddleProperty.LayoutStruct layoutStruct = property.layoutStruct;
        // 计算中层的长度(整体长度)
        float MiddleWith = layoutDec.Height - layoutStruct.top - property.transform.localPosition.y;
        switch (property.layoutType)
        {
            case MiddleProperty.LayoutType.Fixed:
                {
                    if (layoutStruct.FixedObj != null && layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.FixedObj == tempObj || layoutStruct.fillObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float fixedSize = layoutStruct.fixedSize;
                        float fixedSpace = layoutStruct.fixedSpace;
                        int fixedNumber = (int)(MiddleWith / (fixedSize + fixedSpace));
                        float overPlus = MiddleWith - fixedNumber * (fixedSize + fixedSpace);
                        // 第一个位置
                        float tempPos = 0f;
                        for (int i = 0; i < fixedNumber; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                tempPos += (fixedSize + fixedSpace);
                            }
                            else
                            {
                                GameObject fixedObj = GameObject.Instantiate(layoutStruct.FixedObj, property.transform);
                                fixedObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                tempPos += (fixedSize + fixedSpace);
                            }
                        }
                        // 余出来的大小用fillObj填充
                        if (overPlus > 0f)
                        {
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0);
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                        if (fixedNumber == 0)// 如果中层的长度比【中层】的结构体的fixedSize还小的话,就不显示fixedObj
                        {
                            layoutStruct.FixedObj.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.Change:
                {
                    if (layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                    {
                        // 变长模式
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.ChangeObj == tempObj || layoutStruct.fillObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float changSize = layoutStruct.changSize;
                        float changSpace = layoutStruct.changSpace;
                        int changNumber = (int)(MiddleWith / (changSize + changSpace));
                        // 无法放下一份changSize的大小
                        float overPlus = MiddleWith - changNumber * (changSize + changSpace);
                        // 第一个位置
                        float tempPos = 0f;
                        for (int i = 0; i < changNumber; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                tempPos += (changSize + changSpace);
                            }
                            else
                            {
                                GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                changeObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                tempPos += (changSize + changSpace);
                            }
                        }
                        if (changNumber == 0)// 如果中层的长度比【中层】的结构体的changSize还小的话,就不显示ChangeObj
                        {
                            layoutStruct.ChangeObj.SetActive(false);
                        }
                        float partNum = overPlus / layoutStruct.changSize;
                        float useSize = partNum * layoutStruct.changSize;
                        if (useSize >= layoutStruct.min)
                        {
                            if (layoutStruct.isLimiteMax)
                            {
                                if (useSize <= layoutStruct.max)
                                {
                                    // 剩余大小不大于最大限制
                                    if (partNum > 0f)
                                    {
                                        GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                        changeObj.SetActive(true);
                                        Vector3 orignScale = changeObj.transform.localScale;
                                        changeObj.transform.localScale = new Vector3(1f, partNum, 1f);
                                        SetMaterialTexture(changeObj.transform, orignScale, new Vector3(1f, partNum, 1f), IsEditor);
                                        changeObj.transform.localPosition = new Vector3(0f, tempPos, 0f);
                                    }
                                    layoutStruct.fillObj.SetActive(false);
                                }
                                else if (overPlus > 0f) // 剩余大小大于最大限制
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else // 不限制最大
                            {
                                if (partNum > 0f)
                                {
                                    GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                    changeObj.SetActive(true);
                                    Vector3 orignScale = changeObj.transform.localScale;
                                    changeObj.transform.localScale = new Vector3(1f, partNum, 1f);
                                    SetMaterialTexture(changeObj.transform, orignScale, new Vector3(1f, partNum, 1f), IsEditor);
                                    changeObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                }
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                        else if (overPlus > 0f) // 剩余大小小于最小限制
                        {
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0f);
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.OnlyChange:
                {
                    if (layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.ChangeObj == tempObj || layoutStruct.fillObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float useNum = (MiddleWith / layoutStruct.changSize);
                        float useSize = useNum * layoutStruct.changSize;
                        if (layoutStruct.isLimiteMax == false)
                        {
                            if (useSize < layoutStruct.min)  // 使用的长度小于最小长度
                            {
                                float partNum = layoutStruct.min / layoutStruct.changSize;
                                if (partNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(1f, partNum, 1f);
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(1f, partNum, 1f), IsEditor);
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                            }
                            else
                            {
                                if (useNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(1f, useNum, 1f);
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(1f, useNum, 1f), IsEditor);
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                            }
                            layoutStruct.fillObj.SetActive(false);
                        }
                        else
                        {
                            if (useSize < layoutStruct.min)  // 使用的长度小于最小长度
                            {
                                layoutStruct.ChangeObj.SetActive(false);
                                if (useNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(1f, MiddleWith, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, MiddleWith, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else if (useSize > layoutStruct.max)// 使用的长度大于最大长度
                            {
                                float partNum = layoutStruct.max / layoutStruct.changSize;
                                if (partNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(1f, partNum, 1f);
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(1f, partNum, 1f), IsEditor);
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                                float overPlus = MiddleWith - layoutStruct.max;
                                if (overPlus > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0, layoutStruct.max, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else // 使用的长度在【min,max】之间
                            {
                                if (useNum > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                    layoutStruct.ChangeObj.transform.localScale = new Vector3(1f, useNum, 1f);
                                    SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(1f, useNum, 1f), IsEditor);
                                }
                                else
                                {
                                    layoutStruct.ChangeObj.SetActive(false);
                                }
                                layoutStruct.fillObj.SetActive(false);
                            }
                        }
                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, 0f, 0f);
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.Across:
                {
                    if (layoutStruct.FixedObj != null && layoutStruct.ChangeObj != null && layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.ChangeObj == tempObj || layoutStruct.fillObj == tempObj || layoutStruct.FixedObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float fixedSize = layoutStruct.fixedSize;
                        float changSize = layoutStruct.changSize;
                        float changSpace = layoutStruct.changSpace;
                        int acrossNumber = (int)(MiddleWith / (fixedSize + changSize + changSpace));
                        float overPlus = MiddleWith - acrossNumber * (fixedSize + changSize + changSpace);
                        // 第一个位置
                        float tempPos = 0f;
                        if (layoutStruct.isFixedFirst)
                        {
                            for (int i = 0; i < acrossNumber; i++)
                            {
                                if (i == 0)
                                {
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                    layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, tempPos + layoutStruct.fixedSize, 0);
                                    tempPos += (fixedSize + changSize + changSpace);
                                }
                                else
                                {
                                    GameObject fixedObj = GameObject.Instantiate(layoutStruct.FixedObj, property.transform);
                                    GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                    fixedObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                    changeObj.transform.localPosition = new Vector3(0, tempPos + layoutStruct.fixedSize, 0);
                                    tempPos += (fixedSize + changSize + changSpace);
                                }
                            }
                            if (acrossNumber == 0)// 如果中层的长度比【中层】的结构体的fixedSize还小的话,就不显示fixedObj
                            {
                                // 如果剩余空间大于结构体设置的
                                if (overPlus > fixedSize)
                                {
                                    // 如果剩余空间减去固定刚度的长度足够放下min的长度
                                    if (overPlus > (fixedSize + layoutStruct.min))
                                    {
                                        layoutStruct.FixedObj.SetActive(true);
                                        layoutStruct.ChangeObj.SetActive(true);
                                        layoutStruct.FixedObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                        tempPos += fixedSize;
                                        float changeNum = (overPlus - fixedSize) / layoutStruct.changSize;
                                        if (changeNum > 0f)
                                        {
                                            Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                            layoutStruct.ChangeObj.transform.localScale = new Vector3(1f, changeNum, 1f);
                                            SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(1f, changeNum, 1f), IsEditor);
                                            layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.ChangeObj.SetActive(false);
                                        }
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                    else
                                    {
                                        // 不够的话就只显示固定大小
                                        layoutStruct.FixedObj.SetActive(true);
                                        layoutStruct.ChangeObj.SetActive(false);
                                        layoutStruct.FixedObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                        tempPos += fixedSize;
                                        if ((overPlus - fixedSize) > 0)
                                        {
                                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                            layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus - fixedSize, 1f);
                                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus - fixedSize, 1f), IsEditor);
                                            layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                    }
                                }
                                else  // 如果剩余空间不大于固定大小
                                {
                                    layoutStruct.FixedObj.SetActive(false);
                                    layoutStruct.ChangeObj.SetActive(false);
                                    if (overPlus > 0)
                                    {
                                        Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                        layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                                        SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                                        layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                            }
                            else
                            {
                                // 余出来的大小用fillObj填充
                                if (overPlus > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                        }
                        else if (layoutStruct.isChangeFirst)
                        {
                            for (int i = 0; i < acrossNumber; i++)
                            {
                                if (i == 0)
                                {
                                    layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(0, tempPos + layoutStruct.changSize, 0);
                                    tempPos += (fixedSize + changSize + changSpace);
                                }
                                else
                                {
                                    GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                    GameObject fixedObj = GameObject.Instantiate(layoutStruct.FixedObj, property.transform);
                                    changeObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                    fixedObj.transform.localPosition = new Vector3(0, tempPos + layoutStruct.changSize, 0);
                                    tempPos += (fixedSize + changSize + changSpace);
                                }
                            }
                            if (acrossNumber == 0)// 如果中层的长度比【中层】的结构体的fixedSize还小的话,就不显示fixedObj
                            {
                                // 如果剩余空间小于结构体设置的
                                if (overPlus < layoutStruct.min)
                                {
                                    layoutStruct.FixedObj.SetActive(false);
                                    layoutStruct.ChangeObj.SetActive(false);
                                    if (overPlus > 0)
                                    {
                                        Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                        layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                                        SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                                        layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                    }
                                    else
                                    {
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                                else if (overPlus < (layoutStruct.min + layoutStruct.fixedSize))
                                {
                                    if (overPlus > layoutStruct.max)
                                    {
                                        layoutStruct.FixedObj.SetActive(false);
                                        layoutStruct.ChangeObj.SetActive(true);
                                        float partNum = layoutStruct.max / layoutStruct.changSize;
                                        if (partNum > 0f)
                                        {
                                            Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                            layoutStruct.ChangeObj.transform.localScale = new Vector3(1f, partNum, 1f);
                                            SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(1f, partNum, 1f), IsEditor);
                                            layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                            tempPos += layoutStruct.max;
                                        }
                                        else
                                        {
                                            layoutStruct.ChangeObj.SetActive(false);
                                        }
                                        if ((overPlus - tempPos) > 0)
                                        {
                                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                            layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus - tempPos, 1f);
                                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus - tempPos, 1f), IsEditor);
                                            layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                    }
                                    else
                                    {
                                        layoutStruct.FixedObj.SetActive(false);
                                        layoutStruct.ChangeObj.SetActive(true);
                                        float partNum = overPlus / layoutStruct.changSize;
                                        if (partNum > 0f)
                                        {
                                            Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                            layoutStruct.ChangeObj.transform.localScale = new Vector3(1f, partNum, 1f);
                                            SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(1f, partNum, 1f), IsEditor);
                                            layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                        }
                                        else
                                        {
                                            layoutStruct.ChangeObj.SetActive(false);
                                        }
                                        layoutStruct.fillObj.SetActive(false);
                                    }
                                }
                                else
                                {
                                    layoutStruct.FixedObj.SetActive(true);
                                    layoutStruct.ChangeObj.SetActive(true);
                                    float tempNum = overPlus - layoutStruct.fixedSize;
                                    float partNum = tempNum / layoutStruct.changSize;
                                    if (partNum > 0f)
                                    {
                                        Vector3 orignScale = layoutStruct.ChangeObj.transform.localScale;
                                        layoutStruct.ChangeObj.transform.localScale = new Vector3(1f, partNum, 1f);
                                        SetMaterialTexture(layoutStruct.ChangeObj.transform, orignScale, new Vector3(1f, partNum, 1f), IsEditor);
                                        layoutStruct.ChangeObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                        tempPos += tempNum;
                                    }
                                    else
                                    {
                                        layoutStruct.ChangeObj.SetActive(false);
                                    }
                                    layoutStruct.FixedObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                            else
                            {
                                float useNum = (overPlus / layoutStruct.changSize);
                                float useSize = useNum * layoutStruct.changSize;
                                if (useSize >= layoutStruct.min)  // 使用的长度不小于最小长度
                                {
                                    if (layoutStruct.isLimiteMax)
                                    {
                                        if (useSize <= layoutStruct.max)
                                        {
                                            if (useNum > 0f)
                                            {
                                                GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                                Vector3 orignScale = changeObj.transform.localScale;
                                                changeObj.transform.localScale = new Vector3(1f, useNum, 1f);
                                                SetMaterialTexture(changeObj.transform, orignScale, new Vector3(1f, useNum, 1f), IsEditor);
                                                changeObj.transform.localPosition = new Vector3(0f, tempPos, 0f);
                                            }
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                        else if (overPlus > 0f)
                                        {
                                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                            layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                                            layoutStruct.fillObj.transform.localPosition = new Vector3(0f, tempPos, 0f);
                                        }
                                        else
                                        {
                                            layoutStruct.fillObj.SetActive(false);
                                        }
                                    }
                                    else // 不限制最大
                                    {
                                        if (useNum > 0f)
                                        {
                                            GameObject changeObj = GameObject.Instantiate(layoutStruct.ChangeObj, property.transform);
                                            Vector3 orignScale = changeObj.transform.localScale;
                                            changeObj.transform.localScale = new Vector3(1f, useNum, 1f);
                                            SetMaterialTexture(changeObj.transform, orignScale, new Vector3(1f, useNum, 1f), IsEditor);
                                            changeObj.transform.localPosition = new Vector3(0, tempPos, 0f);
                                        }
                                        layoutStruct.fillObj.SetActive(false);
                                    }

                                }
                                else if (overPlus > 0f)
                                {
                                    Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                                    layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                                    SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                                    layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0f);
                                }
                                else
                                {
                                    layoutStruct.fillObj.SetActive(false);
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.Fill:
                {
                    if (layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.fillObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float dright = 0f;
                        // 直接用fillObj填充
                        if (MiddleWith > 0f)
                        {
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(1f, MiddleWith, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, MiddleWith, 1f), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(0, dright, 0f);
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象fillObj不存在");
                    }
                }
                break;
            case MiddleProperty.LayoutType.TwoEdgeFill:// 两边填充,中间用fixedSize和FixedObj填充
                {
                    if (layoutStruct.FixedObj != null && layoutStruct.fillObj != null)
                    {
                        for (int i = 0; i < property.transform.childCount; i++)
                        {
                            var tempObj = property.transform.GetChild(i).gameObject;
                            if (layoutStruct.FixedObj == tempObj || layoutStruct.fillObj == tempObj)
                                tempObj.SetActive(true);
                            else
                                tempObj.SetActive(false);
                        }
                        float fixedSize = layoutStruct.fixedSize;
                        float fixedSpace = layoutStruct.fixedSpace;
                        int fixedNumber = (int)(MiddleWith / (fixedSize + fixedSpace));
                        float overPlus = (MiddleWith - fixedNumber * (fixedSize + fixedSpace)) * 0.5f;
                        float tempPos = 0f;
                        // 余出来的大小用fillObj填充
                        if (overPlus > 0f)
                        {
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            layoutStruct.fillObj.transform.localScale = new Vector3(1f, overPlus, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                            layoutStruct.fillObj.transform.localPosition = new Vector3(0, tempPos, 0f);
                            tempPos += overPlus;
                        }
                        else
                        {
                            layoutStruct.fillObj.SetActive(false);
                        }
                        // 第一个位置
                        for (int i = 0; i < fixedNumber; i++)
                        {
                            if (i == 0)
                            {
                                layoutStruct.FixedObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                tempPos += (fixedSize + fixedSpace);
                            }
                            else
                            {
                                GameObject fixedObj = GameObject.Instantiate(layoutStruct.FixedObj, property.transform);
                                fixedObj.transform.localPosition = new Vector3(0, tempPos, 0);
                                tempPos += (fixedSize + fixedSpace);
                            }
                        }
                        // 余出来的大小用fillObj填充
                        if (overPlus > 0f)
                        {
                            GameObject fillObjClone = GameObject.Instantiate(layoutStruct.fillObj, property.transform);
                            Vector3 orignScale = layoutStruct.fillObj.transform.localScale;
                            fillObjClone.transform.localScale = new Vector3(1f, overPlus, 1f);
                            SetMaterialTexture(layoutStruct.fillObj.transform, orignScale, new Vector3(1f, overPlus, 1f), IsEditor);
                            fillObjClone.transform.localPosition = new Vector3(0, tempPos, 0f);
                        }
                        if (fixedNumber == 0)// 如果中层的长度比【中层】的结构体的fixedSize还小的话,就不显示fixedObj
                        {
                            layoutStruct.FixedObj.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.LogError("请检测【" + property.transform.name + "】对象FixedObj、ChangeObj、fillObj不存在");
                    }
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 设置材质纹理
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="orgScale"></param>
    /// <param name="scale"></param>
    private void SetMaterialTexture(Transform trans, Vector3 orgScale, Vector3 scale, bool isEditor = true)
    {
        MeshRenderer[] renders = trans.GetComponentsInChildren<MeshRenderer>();
        if (isEditor)
        {
            for (int j = 0; j < renders.Length; j++)
            {
                for (int k = 0; k < renders[j].sharedMaterials.Length; k++)
                {
                    Material mat = renders[j].sharedMaterials[k];
                    if (mat.IsKeywordEnabled("Use_Detail"))
                    {
                        Vector4 vector = mat.GetVector("_Tiling");
                        Vector2 tiling = new Vector2(vector.x / orgScale.x, vector.y / orgScale.y);
                        mat.SetVector("_Tiling", new Vector4(tiling.x * scale.x, tiling.y * scale.y, vector.z, vector.w));
                    }
                }
            }
        }
        else
        {
            for (int j = 0; j < renders.Length; j++)
            {
                for (int k = 0; k < renders[j].materials.Length; k++)
                {
                    Material mat = renders[j].materials[k];
                    if (mat.IsKeywordEnabled("Use_Detail"))
                    {
                        Vector4 vector = mat.GetVector("_Tiling");
                        Vector2 tiling = new Vector2(vector.x / orgScale.x, vector.y / orgScale.y);
                        mat.SetVector("_Tiling", new Vector4(tiling.x * scale.x, tiling.y * scale.y, vector.z, vector.w));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 清除中层克隆的子对象
    /// </summary>
    /// <param name="trans"></param>
    private void ClearMiddleCloneObj(Transform trans)
    {
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            var childObj = trans.GetChild(i).gameObject;
            if (childObj.name.EndsWith("(Clone)"))
            {
                DestroyImmediate(trans.GetChild(i).gameObject);
            }
            else
            {
                childObj.transform.rotation = Quaternion.identity;
            }
        }
    }
}
