// Stand-in for DOTween (DG.Tweening), the tween plug-in: linear scale tweens on transforms that
// advance with the frame loop, and DOTweenAnimation, a component that replays its own scale tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public class Tweener
    {
        /// <summary>
        /// Tweens here advance only when UpdateAll is called with a frame time, unlike DOTween,
        /// which updates its own tweens every frame.
        /// </summary>
        internal static readonly List<Tweener> Active = new List<Tweener>();

        internal readonly Component Target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        TweenCallback onComplete;

        internal Tweener(Component _target, float _duration, Action<float> _apply)
        {
            Target = _target;
            duration = _duration;
            apply = _apply;
            Active.Add(this);
        }

        /// <summary>
        /// Every tween here is linear.
        /// </summary>
        public Tweener SetEase(Ease _ease) => this;

        public Tweener OnComplete(TweenCallback _callback)
        {
            onComplete = _callback;
            return this;
        }

        public bool IsPlaying() => Active.Contains(this);

        /// <summary>
        /// Jumps to the end and runs the callback.
        /// </summary>
        public void Complete()
        {
            if (Active.Remove(this))
            {
                apply(1);
                onComplete?.Invoke();
            }
        }

        /// <summary>
        /// Stops it where it is, without the callback.
        /// </summary>
        public void Kill()
        {
            Active.Remove(this);
        }

        internal void Restart()
        {
            elapsed = 0;
            apply(0);
        }

        internal static void UpdateAll(float _deltaTime)
        {
            foreach (Tweener _tween in Active.ToArray())
            {
                _tween.elapsed += _deltaTime;
                if (_tween.Target == null)
                {
                    Active.Remove(_tween);
                }
                else if (_tween.elapsed >= _tween.duration)
                {
                    _tween.Complete();
                }
                else
                {
                    _tween.apply(_tween.elapsed / _tween.duration);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform _target, float _endValue, float _duration)
        {
            Vector3 _start = _target.localScale;
            return new Tweener(_target, _duration, _progress => _target.localScale = _start + (new Vector3(_endValue, _endValue, _endValue) - _start) * _progress);
        }

        public static Tweener DOScaleX(this Transform _target, float _endValue, float _duration)
        {
            float _start = _target.localScale.x;
            return new Tweener(_target, _duration, _progress =>
                _target.localScale = new Vector3(_start + (_endValue - _start) * _progress, _target.localScale.y, _target.localScale.z));
        }

        /// <summary>
        /// Restarts the running tweens whose target is this component; gives their number.
        /// </summary>
        public static int DORestart(this Component _target, bool _includeDelay = true)
        {
            List<Tweener> _tweens = Tweener.Active.FindAll(_tween => _tween.Target == _target);
            _tweens.ForEach(_tween => _tween.Restart());
            return _tweens.Count;
        }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public float StartScale;
        public float EndScale = 1;
        public float Duration = 1;

        Tweener tween;

        public void DORestart(bool _includeDelay)
        {
            if (tween != null && tween.IsPlaying())
            {
                tween.Restart();
                return;
            }
            transform.localScale = new Vector3(StartScale, StartScale, StartScale);
            tween = transform.DOScale(EndScale, Duration);
        }
    }
}
