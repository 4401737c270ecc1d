/*
 * Holds the fixed description of one tween: its kind, its start time within the sequence, its
 * duration, its ease and a payload whose type depends on the kind. The animation components use
 * instances as dictionary keys, compared by reference.
 */
using UnityEngine;
using AnimatSpace;
using DG.Tweening;

namespace AnimatSpace {
    /// <summary>
    /// 动画类
    /// </summary>
    public class AnimateClass {
        //动画执行类型
        AnimatExcuteType m_excuteType;
        //动画执行开始时间
        float m_startTime;
        //动画执行持续时间
        float m_duratTime;
        //执行内容
        object m_paramType;
        private Ease m_ease;

        /// <summary>
        /// Ease falls back to InCubic when the caller gives none.
        /// </summary>
        public AnimateClass(AnimatExcuteType type, float duratTime, object param, float startTime, Ease ease = Ease.InCubic) {
            this.m_excuteType = type;
            this.m_duratTime = duratTime;
            this.m_startTime = startTime;
            this.m_paramType = param;
            m_ease = ease;
        }

        /// <summary>
        /// 动画执行类型
        /// </summary>
        public AnimatExcuteType AnimType {
            get {
                return m_excuteType;
            }
        }

        /// <summary>
        /// 动画执行开始时间
        /// </summary>
        public float StartTime {
            get {
                return m_startTime;
            }
        }

        /// <summary>
        /// 动画执行持续时间
        /// </summary>
        public float Duration {
            get {
                return m_duratTime;
            }
        }

        /// <summary>
        /// 执行内容
        /// </summary>
        public object paramType {
            // Consumers cast the payload according to AnimType: a boxed bool for Fade, a target
            // Vector3 for Move, Rotate and Scale.
            get {
                return m_paramType;
            }
        }

        public Ease Ease {
            get {
                return m_ease;
            }
        }
    }
}
