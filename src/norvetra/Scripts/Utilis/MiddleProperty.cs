/*
 * Declares serialized layout settings edited in the Inspector: a layout mode, a direction and one
 * LayoutStruct pairing a fixed-size object and a variable-size object with sizes, spacing, bounds
 * and a filler. Start and Update are empty, so the component has no runtime behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// 如果采用Init方式刷新恢复布局，则该脚本必须启用
/// </summary>
[AddComponentMenu("Effects/MiddleProperty")]
public class MiddleProperty : MonoBehaviour
{
    [System.Serializable]
    public struct LayoutStruct
    {
        [Header("当前模块离上边距离")]
        public float top;

        [Tooltip("固定尺寸对象")]
        public GameObject FixedObj;
        public bool isFixedFirst;//是否第一个缓动对象
        [Tooltip("固定对象的尺寸")]
        public float fixedSize;
        public float fixedSpace;

        [Tooltip("可变尺寸对象")]
        public GameObject ChangeObj;
        public bool isChangeFirst;//是否第一个缓动对象
        [Tooltip("可变对象的尺寸")]
        public float changSize;
        public float changSpace;

        public float min;

        [Tooltip("是否限制最大值，false则无限")]
        public bool isLimiteMax;
        public float max;

        [Tooltip("空间不够用来填充的对象")]
        public GameObject fillObj;
    }
    public enum DirectionType
    {
        /// <summary>
        /// Explicit values keep serialized settings stable, since Unity stores enum fields as their
        /// integer value.
        /// </summary>
        XAxis = 0,
        YAxis = 1,
    }

    [Tooltip("Fixed是固定排列后补\nAcross是固定和可拉伸的交错 \nChange是可拉伸的排列")]
    public LayoutType layoutType;
    public LayoutStruct layoutStruct;
    /// <summary>
    /// New components default to vertical layout.
    /// </summary>
    public DirectionType direction=DirectionType.YAxis;

    public enum LayoutType
    {
        Fixed,//前固定、后加载
        Change,//计算长度后再加载，可能会抖动
        Across,//交错排列，可能抖动
        Fill,//即使空间不够也显示
        OnlyChange,//除首尾外的其它元素都向中心汇聚
        TwoEdgeFill,//加载为两端满格样式
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
