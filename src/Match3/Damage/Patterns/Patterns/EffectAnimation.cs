using System;
using UnityEngine;

namespace Match3.Damage.Patterns.Patterns
{
    /// <summary>
    /// A pattern's one-shot effect: it plays its clip and calls back when the clip ends.
    /// </summary>
    public abstract class EffectAnimation<T> : MonoBehaviour where T : EffectAnimation<T>
    {
        [SerializeField] private tk2dSpriteAnimator _animator;

        private Action<T> _onFinished;

        public void Play(Action<T> onFinished, string clipName = null)
        {
            _onFinished = onFinished;
            _animator.AnimationCompleted = OnAnimationCompleted;
            if (clipName == null)
                _animator.Play();
            else
                _animator.Play(clipName);
        }

        private void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            if (_onFinished != null)
                _onFinished((T) this);
        }
    }
}
