// Stand-in for DOTween (DG.Tweening): the shortcut tweens of transforms (move, scale, rotate,
// punch), rect transforms (anchored position), canvas groups and materials (fade) and UI graphics
// (color); each tween's target is the component or material.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here and in every shortcut below that takes it, unlike DOTween,
        /// where it rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.position, v => target.position = v, endValue, duration), target);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.position.y, v =>
            {
                Vector3 p = target.position;
                p.y = v;
                target.position = p;
            }, endValue, duration), target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.localScale.x, v =>
            {
                Vector3 s = target.localScale;
                s.x = v;
                target.localScale = s;
            }, endValue, duration), target);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.localScale.y, v =>
            {
                Vector3 s = target.localScale;
                s.y = v;
                target.localScale = s;
            }, endValue, duration), target);
        }

        /// <summary>
        /// To the given euler angles: Fast turns each axis the short way round, FastBeyond360 turns
        /// through the whole difference (from 0 to -360 makes a full turn).
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = endValue;
            Tweener tween = DOTween.To(() =>
            {
                start = target.eulerAngles;
                end = mode == RotateMode.Fast
                    ? new Vector3(
                        start.x + Mathf.DeltaAngle(start.x, endValue.x),
                        start.y + Mathf.DeltaAngle(start.y, endValue.y),
                        start.z + Mathf.DeltaAngle(start.z, endValue.z))
                    : endValue;
                return 0f;
            }, t => target.eulerAngles = Vector3.LerpUnclamped(start, end, t), 1f, duration);
            return Targeted(tween, target);
        }

        /// <summary>
        /// Swings the scale by punch and back, about vibrato times a second, dying away to the
        /// start scale; elasticity scales the swings past the start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            float swings = Math.Max(1f, vibrato * duration);
            var tween = new OffsetTweener<Vector3>(() => target.localScale, v => target.localScale = v, duration, (start, t) =>
            {
                float wave = Mathf.Sin(t * swings * 2f * Mathf.PI);
                if (wave < 0f)
                {
                    wave *= Mathf.Clamp01(elasticity);
                }
                return start + punch * (wave * (1f - t));
            });
            return Targeted(DOTween.Add(tween), target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration), target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Targeted(DOTween.To(() => target.anchoredPosition.y, v =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = v;
                target.anchoredPosition = p;
            }, endValue, duration), target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration), target);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration), target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Targeted(DOTween.To(() => target.color, v => target.color = v, endValue, duration), target);
        }

        /// <summary>
        /// Kills the tweens whose target is this component; returns how many.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        private static Tweener Targeted(Tweener tween, object target)
        {
            tween.target = target;
            return tween;
        }
    }
}
