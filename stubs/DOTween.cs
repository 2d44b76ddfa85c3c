// Stand-in for DOTween (namespace DG.Tweening), with only the members that the game's scripts call.
// A tween changes a scale or an alpha over its duration, in scaled time on the engine's frames,
// linearly whatever its ease; it ends on its end value and then calls OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        OutBack,
        InBack
    }

    public class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool playing = true;
        internal bool autoKill = true;
        internal bool killed;
        internal Action onComplete;
        Func<float> getter;
        Action<float> setter;
        float from, to;
        bool started;

        internal Tween(float duration, Func<float> getter, Action<float> setter, float to)
        {
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.to = to;
        }

        // Moves the tween on by dt. Returns the time left over once it has ended, or -1 while it runs.
        internal virtual float Step(float dt)
        {
            if (!started && getter != null) from = getter();
            started = true;
            elapsed += dt;
            if (setter != null) setter(from + (to - from) * Math.Min(1, elapsed / duration));
            if (elapsed < duration) return -1;
            playing = false;
            if (onComplete != null) onComplete();
            return elapsed - duration;
        }

        internal virtual void Rewind()
        {
            elapsed = 0;
            started = false;
            playing = true;
        }

        public bool IsPlaying() { return playing; }

        // Plays again from the start, unless the tween was killed when it completed.
        public void Restart()
        {
            if (killed) return;
            Rewind();
            if (!DOTween.active.Contains(this)) DOTween.active.Add(this);
        }
    }

    public class Sequence : Tween
    {
        List<Tween> parts = new List<Tween>();
        int current;

        internal Sequence() : base(0, null, null, 0) { }

        public Sequence AppendInterval(float interval)
        {
            parts.Add(new Tween(interval, null, null, 0));
            return this;
        }

        // The sequence now plays the tween in its turn.
        public Sequence Append(Tween tween)
        {
            DOTween.active.Remove(tween);
            parts.Add(tween);
            return this;
        }

        internal override float Step(float dt)
        {
            for (; current < parts.Count; current++)
            {
                dt = parts[current].Step(dt);
                if (dt < 0) return -1;
            }
            playing = false;
            if (onComplete != null) onComplete();
            return dt;
        }

        internal override void Rewind()
        {
            base.Rewind();
            current = 0;
            foreach (Tween part in parts) part.Rewind();
        }
    }

    public static class DOTween
    {
        internal static List<Tween> active = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T tween) where T : Tween
        {
            active.Add(tween);
            return tween;
        }

        internal static void Update(float dt)
        {
            foreach (Tween tween in active.ToArray())
            {
                if (tween.Step(dt) < 0) continue;
                active.Remove(tween);
                tween.killed = tween.autoKill;
            }
        }
    }

    public static class TweenExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tween(duration, () => target.localScale.x, value => target.localScale = new Vector3(value, value, value), endValue));
        }

        public static Tween DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.Add(new Tween(duration, () => target.color.a, value => target.color.a = value, endValue));
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween { return tween; }

        public static T SetAutoKill<T>(this T tween, bool autoKillOnCompletion) where T : Tween
        {
            tween.autoKill = autoKillOnCompletion;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
