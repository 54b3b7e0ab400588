// Stands in for DOTween and DOTween Pro (DG.Tweening): the DOMoveX/DOMoveY/DOScale shortcuts and
// the DOTweenAnimation component. Tweens run over game time (Time.deltaTime, each Update of their
// object) with DOTween's default ease, OutQuad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.position.x;
            return DOTweenComponent.Run(target, duration, e => {
                Vector3 p = target.position;
                p.x = Snap(Mathf.LerpUnclamped(from, endValue, e), snapping);
                target.position = p;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.position.y;
            return DOTweenComponent.Run(target, duration, e => {
                Vector3 p = target.position;
                p.y = Snap(Mathf.LerpUnclamped(from, endValue, e), snapping);
                target.position = p;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            Vector3 to = new Vector3(endValue, endValue, endValue);
            return DOTweenComponent.Run(target, duration, e => target.localScale = Vector3.LerpUnclamped(from, to, e));
        }

        static float Snap(float v, bool snapping) => snapping ? Mathf.Round(v) : v;
    }

    /// <summary>Runs the shortcut tweens of its object; added to the object by its first tween.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static float OutQuad(float t) => t * (2f - t);

        internal static Tweener Run(Transform target, float duration, Action<float> apply)
        {
            var runner = target.GetComponent<DOTweenComponent>() ?? target.gameObject.AddComponent<DOTweenComponent>();
            var tween = new Tweener { duration = duration, apply = apply };
            runner.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            for (int i = tweens.Count - 1; i >= 0; i--)
            {
                Tweener tween = tweens[i];
                tween.elapsed += Time.deltaTime;
                float t = tween.duration > 0f ? Mathf.Min(1f, tween.elapsed / tween.duration) : 1f;
                tween.apply(OutQuad(t));
                if (t >= 1f)
                    tweens.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// DOTween Pro's tween component, as a move: it starts paused at the position it wakes at and
    /// moves its object by endValueV3 (isRelative) or to endValueV3 over duration seconds.
    /// Forward plays towards the end, backwards towards the start, each from where it stands.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public Vector3 endValueV3;
        public bool isRelative;

        Vector3 offset;
        float t;
        bool forward = true;
        bool playing;

        void Awake()
        {
            offset = isRelative ? endValueV3 : endValueV3 - transform.position;
        }

        public void DOPlay() { playing = true; }

        public void DOPlayForward() { forward = true; playing = true; }

        public void DOPlayBackwards() { forward = false; playing = true; }

        void Update()
        {
            if (!playing)
                return;
            float step = duration > 0f ? Time.deltaTime / duration : 1f;
            float next = Mathf.Clamp01(t + (forward ? step : -step));
            // Moved by the change only, so shortcut tweens on the same object still add up.
            transform.position += offset * (DOTweenComponent.OutQuad(next) - DOTweenComponent.OutQuad(t));
            t = next;
            if (t == 0f || t == 1f)
                playing = false;
        }
    }
}
