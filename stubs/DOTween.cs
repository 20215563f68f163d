// A small working replacement for DOTween (not DOTween itself), with only what the game calls:
// sequences of scale tweens with delays, eases and callbacks, advanced every frame by the engine.
// A tween runs as part of a sequence.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutBounce,
        InBack,
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float _delay;

        internal abstract float Duration { get; }

        /// <summary>Moves to that many seconds after the start; the last step is the end.</summary>
        internal abstract void Goto(float elapsed, bool callBack);

        /// <summary>Stops; with complete, puts everything at its end first, calling no callbacks.</summary>
        public void Kill(bool complete = false)
        {
            if (complete)
            {
                Goto(Duration, false);
            }
            DOTween.Running.Remove(this as Sequence);
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> _getter;
        private readonly Action<Vector3> _setter;
        private readonly Vector3 _end;
        private readonly float _duration;
        /// <summary>
        /// With no SetEase a tween runs linear in this stub, whereas DOTween's default ease is
        /// OutQuad.
        /// </summary>
        private Ease _ease;
        private Vector3? _start;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            _getter = getter;
            _setter = setter;
            _end = end;
            _duration = duration;
        }

        internal override float Duration
        {
            get { return _delay + _duration; }
        }

        public Tweener SetEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            _delay = delay;
            return this;
        }

        internal override void Goto(float elapsed, bool callBack)
        {
            if (elapsed < _delay)
            {
                return;
            }
            _start = _start ?? _getter();
            float t = _duration > 0f ? Math.Min((elapsed - _delay) / _duration, 1f) : 1f;
            _setter(Vector3.LerpUnclamped(_start.Value, _end, Eased(t)));
        }

        private float Eased(float t)
        {
            switch (_ease)
            {
                case Ease.InBack:
                    return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBounce:
                    float[] ends = { 1f / 2.75f, 2f / 2.75f, 2.5f / 2.75f, 1f };
                    float[] middles = { 0f, 1.5f / 2.75f, 2.25f / 2.75f, 2.625f / 2.75f };
                    float[] lows = { 0f, 0.75f, 0.9375f, 0.984375f };
                    int i = Array.FindIndex(ends, end => t < end || end == 1f);
                    return 7.5625f * (t - middles[i]) * (t - middles[i]) + lows[i];
                default:
                    return t;
            }
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> _steps = new List<(float, Tween, TweenCallback)>();
        private float _duration;
        private float _elapsed;
        private int _calledBack;

        internal override float Duration
        {
            get { return _duration; }
        }

        /// <summary>The tween starts where the sequence ends so far.</summary>
        public Sequence Append(Tween tween)
        {
            _steps.Add((_duration, tween, null));
            _duration += tween.Duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _steps.Add((_duration, null, callback));
            return this;
        }

        internal override void Goto(float elapsed, bool callBack)
        {
            _elapsed = elapsed;
            for (int i = 0; i < _steps.Count && _steps[i].at <= elapsed; i++)
            {
                var step = _steps[i];
                if (step.tween != null)
                {
                    step.tween.Goto(elapsed - step.at, callBack);
                }
                else if (callBack && i >= _calledBack)
                {
                    _calledBack = i + 1;
                    step.callback();
                }
            }
        }

        /// <summary>Whether the sequence has reached its end.</summary>
        internal bool Advance(float seconds)
        {
            Goto(Math.Min(_elapsed + seconds, _duration), true);
            return _elapsed >= _duration;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Sequence> Running = new List<Sequence>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Running.Add(sequence);
            return sequence;
        }

        /// <summary>Called by the engine each frame; a sequence that reaches its end stops.</summary>
        internal static void Update(float seconds)
        {
            foreach (var sequence in Running.ToList())
            {
                if (sequence.Advance(seconds))
                {
                    Running.Remove(sequence);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Scales uniformly to the end value.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(() => target.localScale, value => target.localScale = value, Vector3.one * endValue, duration);
        }
    }
}
