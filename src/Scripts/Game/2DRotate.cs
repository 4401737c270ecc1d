/*
 * Rotates the selected element in 90-degree steps using two child buttons named "left" and
 * "right". On Awake it wires the buttons and subscribes to propertyManage.onPropertyChange. Each
 * selection change copies the element's Angle into currAngle and enables clicks. A click adds or
 * subtracts 90, wraps the result back into the range from -360 to 360, and sends it through
 * propertyManage.AssignmentValue. Clicks do nothing until the first selection change has arrived.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI2DRotate : MonoBehaviour
{
    /// <summary>
    /// 属性管理界面
    /// </summary>
    public Show2DPropertyManage propertyManage;

    /// <summary>
    /// 左旋转按钮
    /// </summary>
    Button leftButton;
    /// <summary>
    /// 右旋转按钮
    /// </summary>
    Button rightButton;


    /// <summary>
    /// 当前角度
    /// </summary>
    private float currAngle;
    /// <summary>
    /// 设置被管理界面属性
    /// </summary>
    private bool isListen = false;


    /// <summary>
    /// 当前属性
    /// </summary>
    ShowValueType type = ShowValueType.Angle;

    void Awake()
    {
        // propertyManage is used here without a check, so it must be assigned in the Inspector
        // before Awake runs.
        InitData();
        //获取被管理界面信号
        propertyManage.onPropertyChange.AddListener(OnPropertyManageChange);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        //初始设定0度
        currAngle = 0;
        // Both children must exist under this transform; Find returns null for a missing name, and
        // GetComponent on that null throws.
        leftButton = transform.Find("left").GetComponent<Button>();
        rightButton = transform.Find("right").GetComponent<Button>();
        //卸载监听事件
        leftButton.onClick.RemoveAllListeners();
        rightButton.onClick.RemoveAllListeners();
        //监听当前界面信号
        leftButton.onClick.AddListener(OnLeftRotate);
        rightButton.onClick.AddListener(OnRightRotate);
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnDestroy() {
        leftButton.onClick.RemoveListener(OnLeftRotate);
        rightButton.onClick.RemoveListener(OnRightRotate);
        propertyManage.onPropertyChange.RemoveListener(OnPropertyManageChange);
        currAngle = 0;

    }
    /// <summary>
    /// 被管理界面信号改变
    /// </summary>
    /// <param name="trans"></param>
    public void OnPropertyManageChange(Transform trans)
    {
        // Clicks are blocked while the cached angle is refreshed, then allowed once the handler
        // finishes.
        isListen = false;
        switch (type)
        {
            // type is fixed at Angle, so this is the only branch that runs.
            case ShowValueType.Angle:
                UIThingElement thing = trans.GetComponent<UIThingElement>();
                // Targets without a UIThingElement keep the previous currAngle, yet clicks are
                // still enabled afterwards.
                if (thing)
                {
                    currAngle = thing.Angle;
                }
                break;
        }
        isListen = true;
    }
    /// <summary>
    /// 向左旋转
    /// </summary>
    public void OnLeftRotate()
    {
        if (isListen)
        {
            // Left adds 90; for example, currAngle 300 gives 390, which is above 360 and becomes
            // 30.
            float targetAngle = currAngle + 90;
            //控制按钮旋转360度旋转
            if (targetAngle < -360)
            {
                // Exactly 360 or -360 is not wrapped, because both tests are strict.
                targetAngle += 360;
            }
            else if (targetAngle > 360)
            {
                targetAngle -= 360;
            }
            //进行赋值信号
            propertyManage.AssignmentValue(type, targetAngle);
        }
    }

    /// <summary>
    /// 向右旋转
    /// </summary>
    public void OnRightRotate()
    {
        if (isListen)
        {
            // Right subtracts 90; for example, currAngle -300 gives -390, which is below -360 and
            // becomes -30.
            float targetAngle = currAngle - 90;
            //控制按钮旋转360度旋转
            if (targetAngle < -360)
            {
                targetAngle += 360;
            }
            else if (targetAngle > 360)
            {
                targetAngle -= 360;
            }
            //进行赋值信号
            propertyManage.AssignmentValue(type, targetAngle);
        }
    }
}
