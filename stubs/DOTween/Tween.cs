// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence. A tween waits its delay, captures its start
// value when it starts, then sets eased values from start to end over its duration and lands on the exact end
// value; OnUpdate fires after each step and OnComplete once at the end, after which the tween is killed. Without
// SetEase a tween eases OutQuad and a Sequence is Linear. A Sequence lays its children on one timeline (Append
// after the previous one, Join beside the last appended, AppendInterval/AppendCallback) and plays them in that
// order. TweenManager (DOTween.cs) drives them on the player loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate;
        public TweenCallback onComplete;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool completed;
        // Inside a Sequence: the sequence moves it, and it is not killed on its own completion.
        internal bool nested;
        // Time since creation on the tween's clock, delay included.
        internal float elapsed;

        internal float FullDuration
        {
            get { return delay + duration; }
        }

        // Moves the tween to `time` seconds after its creation (delay included) and fires its callbacks.
        internal void Goto(float time)
        {
            if (!active || completed || time < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float position = Math.Min(time - delay, duration);
            Apply(position);
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (position >= duration)
            {
                completed = true;
                if (onComplete != null)
                {
                    onComplete();
                }
                if (!nested)
                {
                    DoKill();
                }
            }
        }

        internal float EasedProgress(float position)
        {
            return EaseManager.Evaluate(ease, duration > 0f ? position / duration : 1f);
        }

        internal virtual void DoKill()
        {
            active = false;
        }

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return target is UnityEngine.Object && o == null;
            }
        }

        internal abstract void Startup();

        internal abstract void Apply(float position);
    }

    public class Tweener : Tween
    {
        private readonly Action _startup;
        private readonly Action<float> _apply;

        // `startup` reads the start value; `apply` sets the value for an eased progress (0 = start, 1 = end).
        internal Tweener(Action startup, Action<float> apply, float duration)
        {
            _startup = startup;
            _apply = apply;
            this.duration = duration;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            _startup();
        }

        internal override void Apply(float position)
        {
            _apply(EasedProgress(position));
        }
    }

    public sealed class Sequence : Tween
    {
        private class Entry
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private float _lastAppendAt;

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenManager.Add(this);
        }

        public Sequence Append(Tween t)
        {
            _lastAppendAt = duration;
            Add(duration, t);
            duration += t.FullDuration;
            return this;
        }

        public Sequence Join(Tween t)
        {
            Add(_lastAppendAt, t);
            duration = Math.Max(duration, _lastAppendAt + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            _lastAppendAt = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _entries.Add(new Entry { at = duration, callback = callback });
            return this;
        }

        private void Add(float at, Tween t)
        {
            t.nested = true;
            _entries.Add(new Entry { at = at, tween = t });
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float position)
        {
            float time = EasedProgress(position) * duration;
            foreach (Entry e in _entries)
            {
                if (time < e.at)
                {
                    continue;
                }
                if (e.callback != null)
                {
                    if (!e.fired)
                    {
                        e.fired = true;
                        e.callback();
                    }
                }
                else if (!e.tween.TargetDestroyed)
                {
                    e.tween.Goto(time - e.at);
                }
            }
        }

        internal override void DoKill()
        {
            base.DoKill();
            foreach (Entry e in _entries)
            {
                if (e.tween != null)
                {
                    e.tween.active = false;
                }
            }
        }
    }
}
