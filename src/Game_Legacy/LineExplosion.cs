/*
 * Plays a line explosion effect: two sprite halves grow and fade while a frame animation plays,
 * rotated for horizontal or vertical lines. Play resets the effect, starts the tweens and, once
 * the fade finishes, passes this instance to the callback so its owner can reuse it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Utils.Extensions;

namespace Game_Legacy
{
    public class LineExplosion : MonoBehaviour
    {
        [SerializeField] private tk2dSprite _spriteLeft;
        [SerializeField] private tk2dSprite _spriteRight;
        [SerializeField] private tk2dSpriteAnimator _explodeAnimator;

        [SerializeField] private Vector3 _startScale;
        [SerializeField] private Vector3 _endScale;

        [SerializeField] private float _startAlpha;
        [SerializeField] private float _endAlpha;

        [SerializeField] private Transform _transform;

        private Action<LineExplosion> _callback;

        /// <summary>
        /// Returns both halves to their start scale and alpha and hides the frame animation, so a
        /// reused effect always starts from the same state.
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
            switch (direction)
            {
                case LineExplosionDirection.Horizontal:
                    _transform.localRotation = Quaternion.Euler(Vector3.zero);
                    break;
                case LineExplosionDirection.Vertical:
                    // Vertical lines rotate the whole effect by -90 degrees about Z.
                    _transform.localRotation = Quaternion.Euler(Vector3.zero.SetZ(-90));
                    break;
            }

            if (_explodeAnimator != null)
            {
                _explodeAnimator.gameObject.SetActive(true);
                // Restarts the animation from its first frame and resumes it if it was left
                // paused.
                _explodeAnimator.StopAndResetFrame();
                _explodeAnimator.Play();
                if (_explodeAnimator.Paused)
                {
                    _explodeAnimator.Resume();
                }
            }

            // Scaling takes 0.5 seconds and fading 0.9; completion is hooked to the right half's
            // fade, which ends together with the left fade as the last of the tweens.
            _spriteLeft.transform.DOScale(_endScale, 0.5f).SetEase(Ease.InOutCubic);
            _spriteRight.transform.DOScale(_endScale, 0.5f).SetEase(Ease.InOutCubic);
            DOTween.ToAlpha(() => _spriteLeft.color, x => _spriteLeft.color = x, _endAlpha, 0.9f).SetEase(Ease.InOutCubic);
            DOTween.ToAlpha(() => _spriteRight.color, x => _spriteRight.color = x, _endAlpha, 0.9f).SetEase(Ease.InOutCubic)
                .OnComplete(OnExplodeAnimationCompleted);
        }

        /// <summary>
        /// Hides the frame animation and hands the effect back; Play must have supplied a non-null
        /// callback.
        /// </summary>
        private void OnExplodeAnimationCompleted()
        {
            _explodeAnimator.gameObject.SetActive(false);
            _callback.Invoke(this);
        }
    }
}
