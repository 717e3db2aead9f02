// Stand-in for DG.Tweening (DOTween): linear tweens of a Transform's position and rotation, run
// in the engine's frame loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tweener
    {
        internal Transform target;
        internal float duration, elapsed;
        internal bool paused, autoKill = true;
        internal System.Action<float> apply;
        internal TweenCallback onComplete;

        public Tweener SetAutoKill(bool kill) { autoKill = kill; return this; }
        /// <summary>
        /// The ease is ignored here, so every tween runs linearly; DOTween applies it, with OutQuad
        /// as its default.
        /// </summary>
        public Tweener SetEase(Ease ease) { return this; }
        public Tweener OnComplete(TweenCallback callback) { onComplete = callback; return this; }
    }

    public static class ShortcutExtensions
    {
        static List<Tweener> tweens = new List<Tweener>();

        static ShortcutExtensions() { Engine.Tick += Update; }

        static void Update()
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (!t.target) { tweens.Remove(t); continue; }
                if (t.paused) continue;
                t.elapsed += Time.deltaTime;
                float k = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
                t.apply(k);
                if (k >= 1)
                {
                    // A finished tween is dropped here even with autoKill off; in DOTween such a
                    // tween stays and can be replayed.
                    tweens.Remove(t);
                    if (t.onComplete != null) t.onComplete();
                }
            }
        }

        static Tweener Add(Transform target, float duration, System.Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        static Vector3 Turn(Vector3 from, Vector3 to, RotateMode mode)
        {
            Vector3 d = to - from;
            if (mode == RotateMode.FastBeyond360) return d;
            return new Vector3(Shortest(d.x), Shortest(d.y), Shortest(d.z));
        }

        static float Shortest(float d)
        {
            d = Mathf.Repeat(d, 360);
            return d > 180 ? d - 360 : d;
        }

        public static Tweener DOMove(this Transform t, Vector3 end, float duration)
        {
            Vector3 start = t.position;
            return Add(t, duration, k => t.position = Vector3.Lerp(start, end, k));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            Vector3 start = t.localPosition;
            return Add(t, duration, k => t.localPosition = Vector3.Lerp(start, end, k));
        }

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = t.eulerAngles, turn = Turn(start, end, mode);
            return Add(t, duration, k => t.eulerAngles = start + turn * k);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = t.localEulerAngles, turn = Turn(start, end, mode);
            return Add(t, duration, k => t.localEulerAngles = start + turn * k);
        }

        public static int DOKill(this Transform t) { return tweens.RemoveAll(x => x.target == t); }

        public static int DOPause(this Transform t)
        {
            int n = 0;
            foreach (Tweener x in tweens) if (x.target == t) { x.paused = true; n++; }
            return n;
        }
    }
}
