// Stand-in for DOTween (DG.Tweening), which NuGet does not serve: the tweens that the scripts use, run
// for real on scaled time; the engine stand-in advances them once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only three eases; DOTween's Ease holds many more, and OutQuad is its default, as here.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        Linear,
        OutSine
    }

    public delegate void TweenCallback();

    /// <summary>
    /// Only the duration and the ease can be set; DOTween's tweens also take callbacks, delays,
    /// loops and a way to kill them.
    /// </summary>
    public class Tween
    {
        internal float m_duration;
        internal Ease m_ease = Ease.OutQuad;
        private float m_elapsed;
        private bool m_complete;
        private readonly Func<Action<float>> m_start;
        private Action<float> m_apply;

        /// <summary>start reads the value the tween starts from when it first runs, and gives back how
        /// to set the value at a progress from 0 to 1.</summary>
        internal Tween(float duration, Func<Action<float>> start)
        {
            m_duration = duration;
            m_start = start;
            DOTween.s_tweens.Add(this);
        }

        internal void goTo(float elapsed)
        {
            if (m_complete)
            {
                return;
            }

            m_elapsed = Math.Min(elapsed, m_duration);
            m_complete = m_elapsed >= m_duration;
            float t = m_duration > 0 ? m_elapsed / m_duration : 1;
            apply(m_ease == Ease.Linear ? t : m_ease == Ease.OutSine ? (float)Math.Sin(t * Math.PI / 2) : t * (2 - t));
        }

        internal virtual void apply(float progress)
        {
            m_apply = m_apply ?? m_start();
            m_apply(progress);
        }

        internal bool step(float deltaTime)
        {
            goTo(m_elapsed + deltaTime);
            return m_complete;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> m_items = new List<(float at, Tween tween)>();

        /// <summary>A sequence runs its time evenly unless eased.</summary>
        internal Sequence() : base(0, null)
        {
            m_ease = Ease.Linear;
        }

        public Sequence Append(Tween tween)
        {
            DOTween.s_tweens.Remove(tween);
            m_items.Add((m_duration, tween));
            m_duration += tween.m_duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => Append(new Tween(0, () => progress => callback()));

        internal override void apply(float progress)
        {
            float time = progress * m_duration;
            foreach ((float at, Tween tween) in m_items)
            {
                if (time >= at)
                {
                    tween.goTo(time - at);
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        /// <summary>Advances every running tween by the frame's scaled time.</summary>
        internal static void update(float deltaTime)
        {
            foreach (Tween tween in s_tweens.ToArray())
            {
                if (tween.step(deltaTime))
                {
                    s_tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration) => new Tween(duration, () =>
        {
            Vector3 from = target.localScale;
            return progress => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, progress);
        });

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) => new Tween(duration, () =>
        {
            Vector3 from = target.localPosition;
            return progress => target.localPosition = Vector3.Lerp(from, endValue, progress);
        });

        public static Tween DOFillAmount(this Image target, float endValue, float duration) => new Tween(duration, () =>
        {
            float from = target.fillAmount;
            return progress => target.fillAmount = from + (endValue - from) * progress;
        });

        /// <summary>Types the new text over the old one, a character at a time.</summary>
        public static Tween DOText(this Text target, string endValue, float duration) => new Tween(duration, () =>
        {
            string from = target.text;
            return progress =>
            {
                int shown = (int)(endValue.Length * progress);
                target.text = endValue.Substring(0, shown) + (shown < from.Length ? from.Substring(shown) : "");
            };
        });

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.m_ease = ease;
            return tween;
        }
    }
}
