// Stand-in for DOTween (Demigiant): the DOTween entry class, the settings extensions and the shortcut extensions the
// project calls. A kept "[DOTween]" GameObject (DontDestroyOnLoad), made on first use, advances every tween each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent runner;

        static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                active.Clear();       // tweens of an engine that was reset
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            active.Add(t);
            return t;
        }

        internal static void Remove(Tween t) { active.Remove(t); }

        internal static void Update(float dt)
        {
            foreach (var t in active.ToArray())
                if (!t.Advance(dt)) active.Remove(t);
        }

        internal static TweenerCore<T1, T2, TO> Tweener<T1, T2, TO>(object target, float duration, Action startup, Action<float> apply)
            where TO : struct
        {
            return Add(new TweenerCore<T1, T2, TO> { target = target, duration = duration, startup = startup, apply = apply });
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return Tweener<float, float, FloatOptions>(null, duration, () => from = getter(), f => setter(from + (endValue - from) * f));
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color from = default;
            return Tweener<Color, Color, ColorOptions>(null, duration, () => from = getter(), f => setter(Lerp(from, endValue, f)));
        }

        internal static Color Lerp(Color a, Color b, float f)
        {
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        /// <summary>Kills the tweens whose target or id is targetOrId (completing them first if asked); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in active.ToArray())
            {
                if (t.killed || !(Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) continue;
                if (complete) t.ForceComplete();
                t.killed = true;
                active.Remove(t);
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            var all = active.ToArray();
            active.Clear();
            foreach (var t in all)
            {
                if (complete) t.ForceComplete();
                t.killed = true;
            }
            return all.Length;
        }
    }

    /// <summary>The component on "[DOTween]" that advances the tweens every frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) { s.Add(t); return s; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return a + (b - a) * f; }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        /// <summary>
        /// snapping is ignored here, and in DOLocalMoveX, DOLocalMoveY and DOMoveZ. In DOTween,
        /// snapping set to true rounds the tweened values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return DOTween.Tweener<Vector3, Vector3, VectorOptions>(t, duration, () => from = t.localPosition,
                f => t.localPosition = Lerp(from, endValue, f));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return DOTween.Tweener<Vector3, Vector3, VectorOptions>(t, duration, () => from = t.localPosition.x,
                f => { Vector3 p = t.localPosition; p.x = from + (endValue - from) * f; t.localPosition = p; });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return DOTween.Tweener<Vector3, Vector3, VectorOptions>(t, duration, () => from = t.localPosition.y,
                f => { Vector3 p = t.localPosition; p.y = from + (endValue - from) * f; t.localPosition = p; });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return DOTween.Tweener<Vector3, Vector3, VectorOptions>(t, duration, () => from = t.position.z,
                f => { Vector3 p = t.position; p.z = from + (endValue - from) * f; t.position = p; });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Tweener<Vector3, Vector3, VectorOptions>(t, duration, () => from = t.localScale,
                f => t.localScale = Lerp(from, endValue, f));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>LocalAxisAdd: adds the euler angles to the local rotation, in the object's own axes, over the duration.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            float done = 0f;
            return DOTween.Tweener<Quaternion, Vector3, QuaternionOptions>(t, duration, null, f =>
            {
                if (f < done) done = 0f;   // a new loop
                float d = f - done;
                t.localRotation = t.localRotation * Quaternion.Euler(endValue.x * d, endValue.y * d, endValue.z * d);
                done = f;
            });
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material m, float endValue, float duration)
        {
            Color from = default;
            return DOTween.Tweener<Color, Color, ColorOptions>(m, duration, () => from = m.color,
                f => { Color c = m.color; c.a = from.a + (endValue - from.a) * f; m.color = c; });
        }
    }
}
