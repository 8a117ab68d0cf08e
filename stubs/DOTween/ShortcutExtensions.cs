// Stands in for DOTween's Transform shortcuts (DG.Tweening.ShortcutExtensions) that the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public static class ShortcutExtensions
    {
        static Tweener MoveTween(float duration, bool snapping, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            return DOTween.Add(new Tweener(duration, t =>
            {
                Vector3 from = get();
                Vector3 to = t.relative ? from + endValue : endValue;
                return k =>
                {
                    Vector3 v = from + (to - from) * k;
                    set(snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v);
                };
            }));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return MoveTween(duration, snapping, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return MoveTween(duration, snapping, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return MoveTween(duration, false, () => target.localScale, v => target.localScale = v, endValue);
        }

        // Jumps to a new random offset `vibrato` times over the duration, shrinking to nothing at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Add(new Tweener(duration, t =>
            {
                Vector3 origin = target.localPosition;
                int seed = Environment.TickCount;
                return k =>
                {
                    if (k >= 1f) { target.localPosition = origin; return; }
                    int step = (int)(k * Math.Max(vibrato, 1));
                    var rnd = new System.Random(seed + step);
                    double angle = rnd.NextDouble() * Math.PI * 2;
                    float amount = strength * (fadeOut ? 1f - k : 1f);
                    Vector3 v = origin + new Vector3((float)Math.Cos(angle) * amount, (float)Math.Sin(angle) * amount, 0f);
                    target.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), v.z) : v;
                };
            }).SetEase(Ease.Linear));
        }

        // Moves through the waypoints from the current position; CatmullRom curves through them.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return DOTween.Add(new Tweener(duration, t =>
            {
                var pts = new Vector3[path.Length + 1];
                pts[0] = target.position;
                Array.Copy(path, 0, pts, 1, path.Length);
                return k => target.position = PathPoint(pts, k, pathType == PathType.CatmullRom);
            }));
        }

        static Vector3 PathPoint(Vector3[] p, float k, bool curved)
        {
            int segments = p.Length - 1;
            if (segments < 1) return p[0];
            float f = k * segments;
            int i = Math.Min((int)f, segments - 1);
            float u = f - i;
            Vector3 a = p[i], b = p[i + 1];
            if (!curved) return a + (b - a) * u;
            Vector3 p0 = i > 0 ? p[i - 1] : a, p3 = i + 2 < p.Length ? p[i + 2] : b;
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * ((2f * a) + (b - p0) * u + (2f * p0 - 5f * a + 4f * b - p3) * u2 + (3f * a - p0 - 3f * b + p3) * u3);
        }
    }
}
