// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence. A tween renders its value at a
// position in time (delay, then its loops); the player loop advances the playing ones, and a
// sequence renders the tweens and callbacks it holds at their places on its own timeline.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public TweenCallback onComplete;
        internal object target;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;

        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal Ease easeType = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool isRelative;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isSequenced;
        internal float position;
        internal bool startupDone;
        private bool _started;
        private bool _completed;

        internal bool IsComplete
        {
            get { return _completed; }
        }

        internal bool IsInfinite
        {
            get { return loops < 0; }
        }

        /// <summary>
        /// Delay plus all loops; an endless tween counts one loop when nested in a sequence.
        /// </summary>
        internal float FullDuration
        {
            get { return delay + duration * (loops < 0 ? 1 : loops); }
        }

        /// <summary>
        /// Renders the tween at the given time from its creation (delay included): takes its start
        /// values on first reaching its start, calls onStart, renders, calls onUpdate, and calls
        /// onComplete once the last loop ends.
        /// </summary>
        internal void Goto(float to, bool withCallbacks)
        {
            float from = position;
            position = to;
            if (to < delay || _completed)
            {
                return;
            }
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            if (!_started)
            {
                _started = true;
                Call(onStart);
            }
            int loopCount = isSequenced && loops < 0 ? 1 : loops;
            float inLoops = to - delay;
            bool done = loopCount >= 0 && inLoops >= duration * loopCount;
            float fromInLoops = Math.Max(0f, from - delay);
            if (done)
            {
                inLoops = duration * loopCount;
            }
            RenderLoops(fromInLoops, inLoops, done, withCallbacks);
            Call(onUpdate);
            if (done)
            {
                _completed = true;
                Call(onComplete);
            }
        }

        /// <summary>
        /// Back to before its start, with its start values kept; renders its first frame.
        /// </summary>
        internal void Rewind()
        {
            position = 0f;
            _started = false;
            _completed = false;
            RenderRewound();
        }

        internal virtual void RenderRewound()
        {
            if (startupDone)
            {
                Render(0f);
            }
        }

        internal abstract void Startup();

        internal abstract void Render(float loopPosition);

        internal virtual void RenderLoops(float from, float to, bool done, bool withCallbacks)
        {
            if (duration <= 0f)
            {
                Render(0f);
                return;
            }
            int loop = (int)(to / duration);
            Render(done ? duration : to - loop * duration);
        }

        internal float Eased(float loopPosition)
        {
            return duration <= 0f ? 1f : EaseCurves.Evaluate(easeType, Math.Min(1f, loopPosition / duration));
        }

        internal void Complete(bool withCallbacks)
        {
            if (!active || IsInfinite)
            {
                return;
            }
            Goto(FullDuration, withCallbacks);
            if (autoKill)
            {
                Kill(false);
            }
        }

        internal void Kill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                Complete(true);
                if (!active)
                {
                    return;
                }
            }
            active = false;
            DOTween.Remove(this);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback != null)
            {
                callback();
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>
    /// A tweener of one value kind: it reads its start through the getter when it starts and
    /// writes the eased value through the setter.
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly T _endValue;
        private readonly Func<T, T, float, T> _lerp;
        private readonly Func<T, T, T> _add;
        private T _start;
        private T _end;

        public ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _lerp = lerp;
            _add = add;
            this.duration = duration;
        }

        internal override void Startup()
        {
            _start = _getter();
            _end = isRelative && _add != null ? _add(_start, _endValue) : _endValue;
        }

        internal override void Render(float loopPosition)
        {
            _setter(_lerp(_start, _end, Eased(loopPosition)));
        }
    }

    /// <summary>
    /// A tweener that moves around its start value by an offset curve over the elapsed fraction
    /// (punches and shakes), ending back on the start.
    /// </summary>
    internal sealed class OffsetTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, float, T> _offsetAt;
        private T _start;

        public OffsetTweener(DOGetter<T> getter, DOSetter<T> setter, float duration, Func<T, float, T> offsetAt)
        {
            _getter = getter;
            _setter = setter;
            _offsetAt = offsetAt;
            this.duration = duration;
            easeType = Ease.Linear;
        }

        internal override void Startup()
        {
            _start = _getter();
        }

        internal override void Render(float loopPosition)
        {
            _setter(_offsetAt(_start, Eased(loopPosition)));
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Done;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastInsertAt;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void Insert(float at, Tween tween)
        {
            DOTween.Remove(tween);
            tween.isSequenced = true;
            tween.isPlaying = true;
            _lastInsertAt = at;
            _items.Add(new Item { At = at, Tween = tween });
            duration = Math.Max(duration, at + tween.FullDuration);
        }

        internal void Append(Tween tween)
        {
            Insert(duration, tween);
        }

        internal void Join(Tween tween)
        {
            Insert(_lastInsertAt, tween);
        }

        internal void AppendInterval(float interval)
        {
            duration += interval;
        }

        internal void AppendCallback(TweenCallback callback)
        {
            _items.Add(new Item { At = duration, Callback = callback });
        }

        internal void PrependInterval(float interval)
        {
            foreach (Item item in _items)
            {
                item.At += interval;
            }
            _lastInsertAt += interval;
            duration += interval;
        }

        internal override void Startup()
        {
            // Stable: items at the same time keep the order they were added in.
            List<Item> ordered = _items.OrderBy(item => item.At).ToList();
            _items.Clear();
            _items.AddRange(ordered);
        }

        internal override void Render(float loopPosition)
        {
            RenderRange(loopPosition, true);
        }

        internal override void RenderLoops(float from, float to, bool done, bool withCallbacks)
        {
            if (duration <= 0f)
            {
                RenderRange(0f, withCallbacks);
                return;
            }
            int fromLoop = (int)(from / duration);
            int toLoop = done ? Math.Max(0, (int)Math.Ceiling(to / duration) - 1) : (int)(to / duration);
            for (int loop = fromLoop; loop < toLoop; ++loop)
            {
                RenderRange(duration, withCallbacks);
                RestartLoop();
            }
            RenderRange(to - toLoop * duration, withCallbacks);
        }

        /// <summary>
        /// Renders, in timeline order, every item reached by the given position that has not
        /// finished in this loop.
        /// </summary>
        private void RenderRange(float to, bool withCallbacks)
        {
            foreach (Item item in _items.ToArray())
            {
                if (item.Done || to < item.At)
                {
                    continue;
                }
                if (item.Callback != null)
                {
                    item.Done = true;
                    if (withCallbacks)
                    {
                        Call(item.Callback);
                    }
                    continue;
                }
                // At the sequence's end each item is at its own end (its start plus its length
                // may round to just past the sequence's length).
                float local = to >= duration ? item.Tween.FullDuration : Math.Min(to - item.At, item.Tween.FullDuration);
                item.Tween.Goto(local, withCallbacks);
                item.Done = local >= item.Tween.FullDuration;
            }
        }

        internal override void RenderRewound()
        {
            RestartLoop();
        }

        private void RestartLoop()
        {
            for (int i = _items.Count - 1; i >= 0; --i)
            {
                _items[i].Done = false;
                if (_items[i].Tween != null)
                {
                    _items[i].Tween.Rewind();
                }
            }
        }
    }
}
