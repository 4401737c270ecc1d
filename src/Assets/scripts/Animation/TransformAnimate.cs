/*
 * Turns an AnimateClass into a world move, local rotation or scale tween on this object's
 * transform. The tween runs from the transform's value at call time to the Vector3 in paramType
 * and is stored for ManageAnimate to insert into the sequence. Other kinds are ignored.
 */
using AnimatSpace;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 执行动画类
/// </summary>
public class TransformAnimate : BaseAnimate {
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public override void AddTweener(AnimateClass excuteType) {
        //移动
        if (excuteType.AnimType == AnimatExcuteType.Move) {
            // AnimateClass keys compare by reference, so this only skips the same instance added
            // twice, which Dictionary.Add would otherwise reject with an exception.
            if (!m_animatList.ContainsKey(excuteType)) {
                m_animatList.Add(excuteType, transform.DOMove((Vector3)excuteType.paramType, excuteType.Duration).SetEase(excuteType.Ease));
            }
        }
        //旋转
        else if (excuteType.AnimType == AnimatExcuteType.Rotate) {
            if (!m_animatList.ContainsKey(excuteType)) {
                m_animatList.Add(excuteType, transform.DOLocalRotate((Vector3)excuteType.paramType, excuteType.Duration).SetEase(excuteType.Ease));
            }
        }
        //缩放
        else if (excuteType.AnimType == AnimatExcuteType.Scale) {
            if (!m_animatList.ContainsKey(excuteType)) {
                m_animatList.Add(excuteType, transform.DOScale((Vector3)excuteType.paramType, excuteType.Duration).SetEase(excuteType.Ease));
            }
        }
    }
}
