// Stand-in for DOTween's UI shortcuts (ShortcutExtensions46: RectTransform, namespace DG.Tweening); written for this project from DOTween's documented behaviour, no DOTween code.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
        }
    }
}
