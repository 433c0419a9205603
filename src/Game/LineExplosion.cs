/*
 * Plays a line blast: two sprites grow to an end scale and fade to an end alpha while a sprite
 * animation runs, turned for horizontal or vertical use. When the fade ends, the stored callback
 * receives this instance, and Play can run again because it restores the start pose first.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game
{
    public class LineExplosion : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite _spriteLeft;

        [SerializeField]
        private tk2dSprite _spriteRight;

        [SerializeField]
        private tk2dSpriteAnimator _explodeAnimator;

        [SerializeField]
        private Vector3 _startScale;

        [SerializeField]
        private Vector3 _endScale;

        [SerializeField]
        private float _startAlpha;

        [SerializeField]
        private float _endAlpha;

        [SerializeField]
        private Transform _transform;

        private Action<LineExplosion> _callback;

        /// <summary>
        /// Restores both sprites to the start scale and alpha and hides the animator object, so
        /// every Play starts from the same pose.
        /// </summary>
        public void Reset()
        {
            _spriteLeft.transform.localScale = _startScale;
            _spriteRight.transform.localScale = _startScale;
            _spriteLeft.color = new Color(_spriteLeft.color.r, _spriteLeft.color.g, _spriteLeft.color.b, _startAlpha);
            _spriteRight.color = new Color(_spriteLeft.color.r, _spriteLeft.color.g, _spriteLeft.color.b, _startAlpha);
            _explodeAnimator.gameObject.SetActive(false);
        }

        public void Play(LineExplosionDirection direction, Action<LineExplosion> callback)
        {
            _callback = callback;
            Reset();
            // Horizontal clears the rotation; Vertical applies the -90 Euler value built by SetZ.
            switch (direction)
            {
                case LineExplosionDirection.Horizontal:
                    _transform.localRotation = Quaternion.Euler(Vector3.zero);
                    break;

                case LineExplosionDirection.Vertical:
                    _transform.localRotation = Quaternion.Euler(Vector3.zero.SetZ(-90));
                    break;
            }

            if (_explodeAnimator != null)
            {
                _explodeAnimator.gameObject.SetActive(true);
                // Stopping and resetting the frame makes Play restart the clip, and Resume covers
                // an animator left paused.
                _explodeAnimator.StopAndResetFrame();
                _explodeAnimator.Play();
                if (_explodeAnimator.Paused)
                    _explodeAnimator.Resume();
            }

            // Scale tweens take 0.5 s and fades 0.9 s, so completion follows the longer
            // right-sprite fade.
            _spriteLeft.transform.DOScale(_endScale, 0.5f).SetEase(Ease.InOutCubic);
            _spriteRight.transform.DOScale(_endScale, 0.5f).SetEase(Ease.InOutCubic);
            DOTween
                .ToAlpha(() => _spriteLeft.color, x => _spriteLeft.color = x, _endAlpha, 0.9f)
                .SetEase(Ease.InOutCubic);

            DOTween
                .ToAlpha(() => _spriteRight.color, x => _spriteRight.color = x, _endAlpha, 0.9f)
                .SetEase(Ease.InOutCubic)
                .OnComplete(OnExplodeAnimationCompleted);
        }

        /// <summary>
        /// Hides the animation object and passes this instance to the stored callback.
        /// </summary>
        private void OnExplodeAnimationCompleted()
        {
            _explodeAnimator.gameObject.SetActive(false);
            _callback.Invoke(this);
        }
    }
}
