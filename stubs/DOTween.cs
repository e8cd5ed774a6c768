// Stand-in for DOTween (DG.Tweening), the tween engine: the few tweens the game starts, advanced
// every frame by a component of its own (as DOTween does) until they reach their end value and
// call their OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear
    }

    public class Tween
    {
        internal Action<float> m_Apply;
        internal Object m_Target;
        internal float m_Duration;
        internal float m_Elapsed;
        internal Action m_OnComplete;
        internal bool m_Killed;

        public void Kill()
        {
            m_Killed = true;
        }

        /// <summary>
        /// The ease is ignored in this stub, so every tween runs linearly; DOTween applies the
        /// given ease, and Ease.OutQuad when none is set.
        /// </summary>
        public Tween SetEase(Ease _ease)
        {
            return this;
        }

        public Tween OnComplete(Action _action)
        {
            m_OnComplete = _action;
            return this;
        }

        /// <summary>
        /// Moves on by the frame's time; true once it is over.
        /// </summary>
        internal bool Advance(float _time)
        {
            if (m_Killed || m_Target == null)
            {
                return true;
            }
            m_Elapsed += _time;
            float t = m_Duration <= 0 ? 1 : Mathf.Clamp01(m_Elapsed / m_Duration);
            m_Apply(t);
            if (t >= 1)
            {
                m_Killed = true;
                m_OnComplete?.Invoke();
                return true;
            }
            return false;
        }

        internal static Tween Start(Object _target, float _duration, Action<float> _apply)
        {
            Tween tween = new Tween { m_Target = _target, m_Duration = _duration, m_Apply = _apply };
            DOTweenComponent.Get().m_Tweens.Add(tween);
            return tween;
        }
    }

    /// <summary>
    /// Lives on its own kept object and moves every tween once a frame.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent s_Instance;
        internal List<Tween> m_Tweens = new List<Tween>();

        internal static DOTweenComponent Get()
        {
            if (s_Instance == null)
            {
                GameObject obj = new GameObject("[DOTween]");
                DontDestroyOnLoad(obj);
                s_Instance = obj.AddComponent<DOTweenComponent>();
            }
            return s_Instance;
        }

        private void Update()
        {
            foreach (Tween tween in m_Tweens.ToArray())
            {
                if (tween.Advance(Time.deltaTime))
                {
                    m_Tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFillAmount(this Image _target, float _end, float _duration)
        {
            float from = _target.fillAmount;
            return Tween.Start(_target, _duration, t => _target.fillAmount = Mathf.Lerp(from, _end, t));
        }

        public static Tween DOFade(this CanvasGroup _target, float _end, float _duration)
        {
            float from = _target.alpha;
            return Tween.Start(_target, _duration, t => _target.alpha = Mathf.Lerp(from, _end, t));
        }

        public static Tween DOAnchorPos(this RectTransform _target, Vector2 _end, float _duration)
        {
            Vector2 from = _target.anchoredPosition;
            return Tween.Start(_target, _duration, t => _target.anchoredPosition = Vector3.Lerp(from, _end, t));
        }
    }
}
