// Replaces DOTween for this project (a working replacement written from the callers): linear tweens driven by EngineLoop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public bool active = true;      // false once completed or killed
        public bool playedOnce;         // true from the first step
        public float position;          // elapsed time in the current (only) loop
        bool complete;
        internal float duration;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target; // null for targetless tweens (sequences)
        internal Action begin;              // reads the start value at the first step
        internal Action<float> apply;       // sets the value for a progress 0..1
        internal int madeFrame;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        public bool IsComplete() { return complete; }
        public int CompletedLoops() { return complete ? 1 : 0; }

        internal void Step()
        {
            if (!ReferenceEquals(target, null) && target == null) { active = false; return; }
            if (!playedOnce)
            {
                playedOnce = true;
                if (begin != null) begin();
            }
            // Progress grows linearly with elapsed time, unlike DOTween, whose default ease is
            // OutQuad, so values partway through differ from the real library while the end value
            // is the same.
            position += Time.deltaTime;
            if (position < duration - 1e-4f)
            {
                if (apply != null) apply(position / duration);
                return;
            }
            position = duration;
            if (apply != null) apply(1f);
            active = false;
            complete = true;
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration) : base(target, duration) { }
    }

    public class Sequence : Tween
    {
        internal Sequence() : base(null, 0f) { }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }
    }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.onFrame += OnFrame;
            EngineLoop.onReset += () => tweens = new List<Tween>();
        }

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Add(Tween t)
        {
            t.madeFrame = EngineLoop.frame;
            tweens.Add(t);
        }

        static void OnFrame()
        {
            List<Tween> list = tweens;
            int count = list.Count; // tweens made during this step wait for the next frame
            for (int i = 0; i < count; i++)
            {
                Tween t = list[i];
                if (!t.active || t.madeFrame == EngineLoop.frame) continue;
                try { t.Step(); }
                catch (Exception e)
                {
                    t.active = false;
                    Console.Error.WriteLine(e);
                }
            }
            list.RemoveAll(t => !t.active);
        }
    }

    public static class TweenExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        static Tweener V3(UnityEngine.Object target, float d, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 from = default(Vector3);
            Tweener t = new Tweener(target, d);
            t.begin = () => from = get();
            t.apply = k => set(k >= 1f ? end : from + (end - from) * k);
            return t;
        }

        static Tweener F(UnityEngine.Object target, float d, Func<float> get, Action<float> set, float end)
        {
            float from = 0f;
            Tweener t = new Tweener(target, d);
            t.begin = () => from = get();
            t.apply = k => set(k >= 1f ? end : from + (end - from) * k);
            return t;
        }

        public static Tweener DOScale(this Transform tr, Vector3 end, float d)
        {
            return V3(tr, d, () => tr.localScale, v => tr.localScale = v, end);
        }

        public static Tweener DOScale(this Transform tr, float end, float d)
        {
            return tr.DOScale(new Vector3(end, end, end), d);
        }

        public static Tweener DOScaleZ(this Transform tr, float end, float d)
        {
            return F(tr, d, () => tr.localScale.z, v => { Vector3 s = tr.localScale; s.z = v; tr.localScale = s; }, end);
        }

        public static Tweener DOLocalMove(this Transform tr, Vector3 end, float d)
        {
            return V3(tr, d, () => tr.localPosition, v => tr.localPosition = v, end);
        }

        public static Tweener DOLocalMoveX(this Transform tr, float end, float d)
        {
            return F(tr, d, () => tr.localPosition.x, v => { Vector3 p = tr.localPosition; p.x = v; tr.localPosition = p; }, end);
        }

        public static Tweener DOLocalMoveY(this Transform tr, float end, float d)
        {
            return F(tr, d, () => tr.localPosition.y, v => { Vector3 p = tr.localPosition; p.y = v; tr.localPosition = p; }, end);
        }

        public static Tweener DOMove(this Transform tr, Vector3 end, float d)
        {
            return V3(tr, d, () => tr.position, v => tr.position = v, end);
        }

        public static Tweener DOMoveX(this Transform tr, float end, float d)
        {
            return F(tr, d, () => tr.position.x, v => { Vector3 p = tr.position; p.x = v; tr.position = p; }, end);
        }

        public static Tweener DOMoveZ(this Transform tr, float end, float d)
        {
            return F(tr, d, () => tr.position.z, v => { Vector3 p = tr.position; p.z = v; tr.position = p; }, end);
        }

        public static Tweener DOLocalRotate(this Transform tr, Vector3 eulerEnd, float d)
        {
            Quaternion from = Quaternion.identity;
            Quaternion end = Quaternion.Euler(eulerEnd);
            Tweener t = new Tweener(tr, d);
            t.begin = () => from = tr.localRotation;
            t.apply = k =>
            {
                if (k >= 1f) { tr.localRotation = end; return; }
                float s = from.x * end.x + from.y * end.y + from.z * end.z + from.w * end.w < 0f ? -1f : 1f; // shorter way
                float x = from.x + (s * end.x - from.x) * k, y = from.y + (s * end.y - from.y) * k;
                float z = from.z + (s * end.z - from.z) * k, w = from.w + (s * end.w - from.w) * k;
                float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
                tr.localRotation = n > 1e-6f ? new Quaternion(x / n, y / n, z / n, w / n) : end;
            };
            return t;
        }

        // Image and Text both derive from Graphic.
        public static Tweener DOFade(this Graphic g, float endAlpha, float d)
        {
            return F(g, d, () => g.color.a, v => { Color c = g.color; c.a = v; g.color = c; }, endAlpha);
        }

        public static Tweener DOFade(this CanvasGroup cg, float endAlpha, float d)
        {
            return F(cg, d, () => cg.alpha, v => cg.alpha = v, endAlpha);
        }
    }
}
