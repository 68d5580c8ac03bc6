// Stand-in for DOTween (DG.Tweening): tweens run in the engine's frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        OutQuad,
        OutCubic,
        OutBack,
        InBack
    }

    public enum LoopType
    {
        Restart
    }

    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        internal object m_Target;
        internal Action<float> m_Apply;
        internal float m_Duration;
        internal float m_Elapsed;
        internal int m_Loops = 1;
        internal bool m_Killed;
        private Ease m_Ease = Ease.OutQuad;
        private TweenCallback m_OnComplete;

        public Tween SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        /// <summary>
        /// Every loop restarts from the start value, whatever loopType says; real DOTween also
        /// offers Yoyo and Incremental loops, which are absent here. As in DOTween, -1 loops
        /// forever.
        /// </summary>
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            m_Loops = loops;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        internal bool TargetDestroyed => m_Target is Object unityObject && unityObject == null;

        internal void Step(float deltaTime)
        {
            m_Elapsed += deltaTime;
            while (m_Loops != 1 && m_Duration > 0 && m_Elapsed >= m_Duration)
            {
                m_Elapsed -= m_Duration;
                if (m_Loops > 0)
                {
                    m_Loops--;
                }
            }
            if (m_Elapsed < m_Duration)
            {
                m_Apply(Evaluate(m_Elapsed / m_Duration));
            }
            else
            {
                Complete();
            }
        }

        internal void Complete()
        {
            m_Killed = true;
            DOTween.m_Tweens.Remove(this);
            m_Apply(1);
            m_OnComplete?.Invoke();
        }

        private float Evaluate(float t)
        {
            const float c1 = 1.70158f;
            const float c3 = c1 + 1;
            switch (m_Ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutCubic:
                    return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.OutBack:
                    return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                case Ease.InBack:
                    return c3 * t * t * t - c1 * t * t;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            foreach (Tween tween in DOTween.m_Tweens.ToArray())
            {
                if (tween.m_Killed)
                {
                    continue;
                }
                if (tween.TargetDestroyed)
                {
                    tween.m_Killed = true;
                    DOTween.m_Tweens.Remove(tween);
                    continue;
                }
                tween.Step(Time.deltaTime);
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> m_Tweens = new List<Tween>();
        private static DOTweenComponent m_Runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Add(null, duration, t => setter(start * (1 - t) + endValue * t));
        }

        internal static Tweener Add(object target, float duration, Action<float> apply)
        {
            if (m_Runner == null)
            {
                var runnerObject = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(runnerObject);
                m_Runner = runnerObject.AddComponent<DOTweenComponent>();
            }
            var tween = new Tweener { m_Target = target, m_Duration = duration, m_Apply = apply };
            m_Tweens.Add(tween);
            return tween;
        }

        internal static void Kill(object target, bool complete)
        {
            foreach (Tween tween in m_Tweens.ToArray())
            {
                if (tween.m_Target != target || tween.m_Killed)
                {
                    continue;
                }
                if (complete)
                {
                    tween.Complete();
                }
                else
                {
                    tween.m_Killed = true;
                    m_Tweens.Remove(tween);
                }
            }
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a * (1 - t) + b * t;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTween.Add(target, duration, t => target.position = DOTween.Lerp(start, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return DOTween.Add(target, duration, t =>
            {
                Vector3 position = target.localPosition;
                target.localPosition = new Vector3(position.x, start * (1 - t) + endValue * t, position.z);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Add(target, duration, t => target.localScale = DOTween.Lerp(start, endValue, t));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = target.eulerAngles;
            float delta = ((endValue.z - start.z) % 360 + 540) % 360 - 180;
            Vector3 end = new Vector3(endValue.x, endValue.y, start.z + delta);
            return DOTween.Add(target, duration, t => target.eulerAngles = DOTween.Lerp(start, end, t));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, color => target.color = color, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, () => target.color, color => target.color = color, endValue, duration);
        }

        private static Tweener Fade(Component target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            float start = get().a;
            return DOTween.Add(target, duration, t =>
            {
                Color color = get();
                color.a = start * (1 - t) + endValue * t;
                set(color);
            });
        }

        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }
    }
}
