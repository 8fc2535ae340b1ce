// Stand-in for DOTween (DG.Tweening): the DOTween entry points (To, Sequence, Shake, Kill,
// Complete) and the list of playing tweens that the player loop advances each frame.
using System;
using System.Collections.Generic;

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
            Playing.Add(tween);
            DOTweenComponent.EnsureCreated();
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
                tween.Goto(tween.position + deltaTime, true);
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
