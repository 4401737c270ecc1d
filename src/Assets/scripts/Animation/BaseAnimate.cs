/*
 * Base for components that turn an AnimateClass into a DOTween tween: subclasses override
 * AddTweener to build the tween and store it in m_animatList, keyed by that AnimateClass, where
 * ManageAnimate reads it back.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace AnimatSpace {
    /// <summary>
    /// 动画基础类
    /// </summary>
    public abstract class BaseAnimate : MonoBehaviour {
        //动画列表集合，一个动画类型，对应多个动画
        public Dictionary<AnimateClass, Tweener> m_animatList = new Dictionary<AnimateClass, Tweener>();

        //添加动画执行类型，将动画添加到对象列表内
        public virtual void AddTweener(AnimateClass excuteType) {

        }

        //获取当前动画集合
        public Dictionary<AnimateClass, Tweener> GetTweener() {
            return m_animatList;
        }

        //清除对象集合
        public void Clear() {
            m_animatList.Clear();
        }
    }
}
