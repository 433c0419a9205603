// Stand-in for DOTween (DG.Tweening.Core.Easing): the easing curves. Evaluate maps the linear progress t
// (0..1) of a tween to the eased progress; every curve gives 0 at t = 0 and exactly 1 at t = 1 (Back overshoots
// in between).
using System;

namespace DG.Tweening.Core.Easing
{
    internal static class EaseManager
    {
        /// <summary>
        /// The Back curves always overshoot by this fixed amount here. In DOTween, 1.70158 is only
        /// the default: SetEase can take a different overshoot per tween, and
        /// DOTween.defaultEaseOvershootOrAmplitude changes it globally.
        /// </summary>
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float) Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float) Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return -0.5f * ((float) Math.Cos(Math.PI * t) - 1f);
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InOutQuint:
                    return t < 0.5f ? 16f * Pow(t, 5) : 1f - Pow(-2f * t + 2f, 5) / 2f;
                case Ease.OutCirc:
                    return (float) Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1f - (float) Math.Sqrt(1f - 4f * t * t)) / 2f
                        : ((float) Math.Sqrt(1f - Pow(-2f * t + 2f, 2)) + 1f) / 2f;
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
                case Ease.InOutBack:
                    float s = BackOvershoot * 1.525f;
                    return t < 0.5f
                        ? Pow(2f * t, 2) * ((s + 1f) * 2f * t - s) / 2f
                        : (Pow(2f * t - 2f, 2) * ((s + 1f) * (t * 2f - 2f) + s) + 2f) / 2f;
                case Ease.OutBounce:
                    return OutBounce(t);
                default:
                    return t;
            }
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        private static float Pow(float x, int p)
        {
            return (float) Math.Pow(x, p);
        }
    }
}
