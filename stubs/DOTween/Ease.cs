// Stands in for DOTween's Ease enum and its easing equations (Robert Penner's forms).
using System;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutQuad, InCubic, InOutCubic, OutQuint, OutCirc, InBack }

    internal static class EaseMath
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCubic: return t * t * t;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InBack: return 2.70158f * t * t * t - 1.70158f * t * t;
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }
}
