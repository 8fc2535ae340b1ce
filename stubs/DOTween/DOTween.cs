// Stand-in for DOTween (DG.Tweening): the DOTween entry points (To, Sequence, Shake, Kill,
// Complete) and the list of playing tweens that the player loop advances each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> Playing = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new ValueTweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new ValueTweener<Color>(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b));
        }

        internal static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new ValueTweener<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b));
        }

        /// <summary>
        /// Shakes the value around where it was at the start, about vibrato times a second within
        /// strength on each axis (narrowing to nothing when fadeOut is set), and ends on the start.
        /// </summary>
        public static Tweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength,
            int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            int steps = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[steps + 1];
            for (int i = 0; i < steps; ++i)
            {
                float scale = fadeOut ? 1f - (float)i / steps : 1f;
                offsets[i] = new Vector3(
                    UnityEngine.Random.Range(-strength.x, strength.x),
                    UnityEngine.Random.Range(-strength.y, strength.y),
                    UnityEngine.Random.Range(-strength.z, strength.z)) * scale;
            }
            offsets[0] = Vector3.zero;
            offsets[steps] = Vector3.zero;
            return Add(new OffsetTweener<Vector3>(getter, setter, duration, (start, t) =>
            {
                float at = t * steps;
                int i = Math.Min(steps - 1, (int)at);
                return start + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], at - i);
            }));
        }

        /// <summary>
        /// Kills the playing tweens whose id or target is the given object (nested tweens belong to
        /// their sequence); with complete set, each first runs to its end with its callbacks.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> found = Find(targetOrId);
            foreach (Tween tween in found)
            {
                tween.Kill(complete);
            }
            return found.Count;
        }

        /// <summary>
        /// Sends the matching tweens to their end, calling their OnComplete; the callbacks inside a
        /// sequence run only when withCallbacks is set.
        /// </summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            List<Tween> found = Find(targetOrId);
            foreach (Tween tween in found)
            {
                tween.Complete(withCallbacks);
            }
            return found.Count;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!DOTweenComponent.EnsureCreated())
            {
                Playing.Clear();
            }
            Playing.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            Playing.Remove(tween);
        }

        /// <summary>
        /// One frame: every playing tween created before it moves on by the frame's time.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in Playing.ToArray())
            {
                if (!tween.active || !tween.isPlaying)
                {
                    continue;
                }
                try
                {
                    tween.Goto(tween.position + deltaTime, true);
                }
                catch (Exception e)
                {
                    // A tween whose target is gone is dropped, not left to fail every frame.
                    Debug.LogException(e);
                    tween.Kill(false);
                    continue;
                }
                if (tween.IsComplete && tween.autoKill)
                {
                    tween.Kill(false);
                }
            }
        }

        private static List<Tween> Find(object targetOrId)
        {
            var found = new List<Tween>();
            foreach (Tween tween in Playing)
            {
                if (tween.active && (Equals(tween.id, targetOrId) || Equals(tween.target, targetOrId)))
                {
                    found.Add(tween);
                }
            }
            return found;
        }
    }
}
