/*
 * Plays one line-explosion effect and passes itself to a callback when done. Play resets the
 * sprites, rotates the effect for the direction, restarts the frame animation and tweens both
 * sprites. The end of the right sprite's alpha tween hides the animator and calls the callback.
 */
namespace Mitaro.TreasureHunters.Game {
    using System;
    using DG.Tweening;
    using UnityEngine;
    public class LineExplosion : MonoBehaviour {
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
        /// Restores the start scale and alpha of both sprites and keeps their RGB, so a reused
        /// instance starts from the same look.
        /// </summary>
        public void Reset() {
            _spriteLeft.transform.localScale = _startScale;
            _spriteRight.transform.localScale = _startScale;

            _spriteLeft.color = new Color(_spriteLeft.color.r, _spriteLeft.color.g, _spriteLeft.color.b, _startAlpha);
            _spriteRight.color = new Color(_spriteRight.color.r, _spriteRight.color.g, _spriteRight.color.b, _startAlpha);

            _explodeAnimator.gameObject.SetActive(false);
        }

        public void Play(LineExplosionDirection direction, Action<LineExplosion> callback) {
            _callback = callback;
            Reset();

            // A vertical explosion is rotated -90 degrees about Z, and a horizontal one is reset
            // to no rotation.
            switch (direction) {
                case LineExplosionDirection.Horizontal:
                    _transform.localRotation = Quaternion.Euler(Vector3.zero);
                    break;
                case LineExplosionDirection.Vertical:
                    _transform.localRotation = Quaternion.Euler(Vector3.zero.SetZ(-90));
                    break;
            }

            if (_explodeAnimator != null) {
                _explodeAnimator.gameObject.SetActive(true);
                // Resetting the frame restarts the animation from the beginning on reuse, and
                // Resume clears any leftover pause.
                _explodeAnimator.StopAndResetFrame();
                _explodeAnimator.Play();
                if (_explodeAnimator.Paused) {
                    _explodeAnimator.Resume();
                }
            }

            // The scale tweens take 0.5 s and the alpha tweens 0.9 s. The completion handler hangs
            // on the right sprite's alpha tween, so the callback waits until the fades have ended.
            _spriteLeft.transform.DOScale(_endScale, 0.5f).SetEase(Ease.InOutCubic);
            _spriteRight.transform.DOScale(_endScale, 0.5f).SetEase(Ease.InOutCubic);
            
            DOTween.ToAlpha(() => _spriteLeft.color, x => _spriteLeft.color = x, _endAlpha, 0.9f).SetEase(Ease.InOutCubic);
            DOTween.ToAlpha(() => _spriteRight.color, x => _spriteRight.color = x, _endAlpha, 0.9f).SetEase(Ease.InOutCubic).onComplete = OnExplodeAnimationCompleted;
        }

        private void OnExplodeAnimationCompleted() {
            _explodeAnimator.gameObject.SetActive(false);

            _callback(this);
        }
    }
}
