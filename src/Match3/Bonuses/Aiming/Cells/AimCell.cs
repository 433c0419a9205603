/*
 * Drives one aiming highlight cell. Showing it starts a looping alpha pulse between 0.4 and 0.7 on
 * its sprite, and hiding it kills the tween. The index and count passed to Show set where in the
 * pulse the cell starts, so a line of cells ripples instead of blinking together.
 */
using DG.Tweening;
using UnityEngine;
using Utils;
using Utils.Extensions;

namespace Match3.Bonuses.Aiming.Cells
{
    public class AimCell : MonoBeh
    {
        private const float MIN_ALPHA = 0.4f;
        private const float MAX_ALPHA = 0.7f;
        private const float FADE_DURATION = 0.5f;

        [SerializeField] private tk2dSprite _sprite;

        private Tweener _tweener;

        private int _index;
        private int _count;

        public void Show(bool value, int index = 0, int count = 0)
        {
            _index = index;
            _count = count;
            gameObject.SetActive(value);
            if (value)
            {
                StartFading();
            }
            else
            {
                StopFading();
            }
        }

        private void StartFading()
        {
            // Kills any running tween first, so showing the cell again never leaves two tweens
            // writing the sprite colour.
            StopFading();
            // Example: index 2 of count 5 gives 0.5, so alpha starts at 0.55 and the first fade-in
            // lasts 0.25s. A count of 0 or 1 gives 0.
            var normalizedIndex = _count > 1 ? (float) _index / (_count - 1) : 0f;
            _sprite.color = new Color(1, 1, 1, MIN_ALPHA + (MAX_ALPHA - MIN_ALPHA) * normalizedIndex);
            _tweener = DOTween.ToAlpha(() => _sprite.color, color => _sprite.color = color, MAX_ALPHA, Mathf.Abs(FADE_DURATION * (1 - normalizedIndex)))
                .OnComplete(() => Fade(false));
        }

        private void StopFading()
        {
            _tweener?.Kill();
            _tweener = null;
        }

        private void Fade(bool isFadeIn)
        {
            // Each completion starts the opposite fade, so the ping-pong runs until StopFading
            // kills the current tweener.
            _tweener = DOTween.ToAlpha(() => _sprite.color, color => _sprite.color = color, isFadeIn ? MAX_ALPHA : MIN_ALPHA, FADE_DURATION)
                .OnComplete(() => Fade(!isFadeIn));
        }
    }
}
