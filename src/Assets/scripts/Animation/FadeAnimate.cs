/*
 * Provides a timed reveal for Fade entries only: the tween lasts the given duration and, on
 * completion, sets the active state of the object's direct children, leaving any child whose name
 * ends in "_view" as it was.
 */
using AnimatSpace;
using DG.Tweening;
using UnityEngine;

public class FadeAnimate : BaseAnimate {
    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public override void AddTweener(AnimateClass excuteType) {
        if (excuteType.AnimType == AnimatExcuteType.Fade) {
            var go = gameObject;
            // A DOMove to the current position changes nothing visible; it only gives the sequence
            // a tween of the right length to carry the callback.
            var tweener = transform.DOMove(transform.position, excuteType.Duration).SetEase(excuteType.Ease);
            // paramType must be a boxed bool; SetAnimateByType passes true, so the children
            // reappear.
            tweener.onComplete = () => { Hide(go, (bool)excuteType.paramType); };
            m_animatList.Add(excuteType, tweener);
        }
    }

    public void Hide(GameObject go, bool isShow) {
        for (int i = 0; i < go.transform.childCount; i++) {
            var child = go.transform.GetChild(i).gameObject;
            if (!child.name.EndsWith("_view")) {
                go.transform.GetChild(i).gameObject.SetActive(isShow);
            }
        }
    }
}
