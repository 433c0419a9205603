/*
 * Pulses a sprite's alpha between 0.4 and 0.7 using DOTween. Show enables or disables the object
 * and stores where this backlight sits in a group. StartFading sets a starting alpha from that
 * position and tweens up to the maximum. Each finished tween then starts the opposite fade, so the
 * pulse runs until StopFading kills the tweener that is currently held.
 */
using DG.Tweening;
using Utils.Extensions;
using UnityEngine;

namespace Game_Legacy
{
    public class Backlight : MonoBehaviour
    {
        private const float MIN_ALPHA = 0.4f;
        private const float MAX_ALPHA = 0.7f;
        private const float FADE_DURATION = 0.5f;
        
        [SerializeField]
        private tk2dSprite _sprite;
        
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
            // Kills any running cycle first, so calling Show(true) again restarts the pulse
            // instead of adding a second one.
            StopFading();

            // Example: index 2 of 5 gives 0.5, so alpha starts at 0.55 and reaches 0.7 in 0.25 s.
            // A count of 1 starts at MIN_ALPHA.
            var step = _count == 1 ? 0f : _index / (float)(_count - 1);
            
            _sprite.color = new Color(1, 1, 1, MIN_ALPHA + (MAX_ALPHA - MIN_ALPHA) * step);
            // Backlights further along the group start brighter and so need less time to reach
            // MAX_ALPHA. After that they all pulse with the full FADE_DURATION.
            _tweener = DOTween.ToAlpha(() => _sprite.color, color => _sprite.color = color, MAX_ALPHA, Mathf.Abs(FADE_DURATION * (1 - step)))
                .OnComplete(() => Fade(false));
        }

        private void StopFading()
        {
            // No tweener exists before the first Show(true), hence the null-conditional.
            _tweener?.Kill();
            _tweener = null;
        }

        private void Fade(bool isFadeIn)
        {
            // Each completion starts the reverse fade, so the pulse continues until the stored
            // tweener is killed.
            _tweener = DOTween.ToAlpha(() => _sprite.color, color => _sprite.color = color, isFadeIn ? MAX_ALPHA : MIN_ALPHA, FADE_DURATION)
                .OnComplete(() => Fade(!isFadeIn));
        }
    }
}
