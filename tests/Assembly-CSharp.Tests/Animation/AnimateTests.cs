using AnimatSpace;
using DG.Tweening;
using UnityEngine;
using Xunit;

namespace Tests.Animation
{
    // ANIM-3: the step makers' tweens reach their end values after their duration, on their ease; the fade step
    // shows or hides the children (not *_view) when its step ends. The steps are timed in one sequence as
    // ManageAnimate (ANIM-2, CaseAniManageTime) times them: inserted at their StartTime.
    public class AnimateTests
    {
        [Fact]
        public void MoveRotateAndScaleEndOnTheirValuesAlongTheirEase()
        {
            TestHost.Init();
            TransformAnimate anim = new GameObject("thing").AddComponent<TransformAnimate>();
            Transform t = anim.transform;
            AnimateClass move = new AnimateClass(AnimatExcuteType.Move, 1f, new Vector3(0, 4, 0), 0f);
            anim.AddTweener(move);
            anim.AddTweener(new AnimateClass(AnimatExcuteType.Rotate, 1f, new Vector3(0, 90, 0), 0f, Ease.Linear));
            anim.AddTweener(new AnimateClass(AnimatExcuteType.Scale, 1f, new Vector3(2, 2, 2), 0f, Ease.Linear));
            anim.AddTweener(move);
            Assert.Equal(3, anim.GetTweener().Count);

            EngineHost.RunFrames(30);
            Assert.Equal(4f * 0.125f, t.position.y, 2);          // InCubic, AnimateClass's default: 1/8 of the way at half time
            Assert.Equal(45f, t.localEulerAngles.y, 1);
            Assert.Equal(1.5f, t.localScale.x, 2);
            EngineHost.RunFrames(31);
            Assert.Equal(new Vector3(0, 4, 0), t.position);
            Assert.Equal(90f, t.localEulerAngles.y, 2);
            Assert.Equal(new Vector3(2, 2, 2), t.localScale);
            Assert.False(anim.GetTweener()[move].IsPlaying());
        }

        [Fact]
        public void FadeStepShowsTheChildrenWhenItsStepEnds()
        {
            TestHost.Init();
            GameObject thing = new GameObject("table");
            GameObject cloth = new GameObject("cloth"), view = new GameObject("cloth_view");
            cloth.transform.SetParent(thing.transform);
            view.transform.SetParent(thing.transform);
            cloth.SetActive(false);
            view.SetActive(false);
            FadeAnimate fade = thing.AddComponent<FadeAnimate>();
            TransformAnimate drop = new GameObject("stage").AddComponent<TransformAnimate>();
            drop.transform.position = new Vector3(0, 5, 0);
            AnimateClass show = new AnimateClass(AnimatExcuteType.Fade, 0.5f, true, 1f, Ease.Linear);
            AnimateClass fall = new AnimateClass(AnimatExcuteType.Move, 1f, Vector3.zero, 0f, Ease.Linear);
            fade.AddTweener(show);
            drop.AddTweener(fall);
            Sequence sequence = DOTween.Sequence();
            sequence.Insert(show.StartTime, fade.GetTweener()[show]);
            sequence.Insert(fall.StartTime, drop.GetTweener()[fall]);
            bool done = false;
            sequence.onComplete += () => done = true;
            sequence.Restart();
            Assert.Equal(1.5f, sequence.Duration());

            EngineHost.RunFrames(60);
            Assert.False(cloth.activeSelf);
            Assert.Equal(0f, drop.transform.position.y, 3);
            EngineHost.RunFrames(32);
            Assert.True(cloth.activeSelf);
            Assert.False(view.activeSelf);
            Assert.True(done);
            Assert.False(sequence.IsPlaying());
        }
    }
}
