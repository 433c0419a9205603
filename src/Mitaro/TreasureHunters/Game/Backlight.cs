/*
 * Pulses a tk2d sprite's alpha between 0.4 and 0.7 with DOTween while its GameObject is shown.
 * Each instance starts at a different phase set by its index among a group. Show stores the index
 * and count, toggles the object, and starts or kills the tween. After the first partial fade-in,
 * Fade chains itself without end, alternating toward the maximum and minimum alpha.
 */
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class Backlight : MonoBehaviour
    {
        private const float MIN_ALPHA = 0.4f;
        private const float MAX_ALPHA = 0.7f;
        private const float FADE_DURATION = 0.5f;
        
        [SerializeField] tk2dSprite _sprite;
        
        Tweener _tweener;

        int _index;
        int _count;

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
            // Kills any running tween first, so a repeated Show(true) never leaves two tweens
            // writing the colour.
            StopFading();
            // Spreads the index over 0 to 1; for 5 cells, index 2 gives 0.5, starting alpha 0.55,
            // first fade 0.25 s. With a count of 1 or less the phase is 0.
            var normalized = _count > 1 ? (float)_index / (float)(_count - 1) : 0f;
            _sprite.color = new Color(1f, 1f, 1f,  MIN_ALPHA + (MAX_ALPHA - MIN_ALPHA) * normalized);
            // The first fade-in lasts only the remaining share of the half second, so a sprite
            // that starts nearer MAX_ALPHA reaches it sooner.
            _tweener = DOTween.ToAlpha(()=>_sprite.color,color => _sprite.color = color, MAX_ALPHA, Mathf.Abs(FADE_DURATION * (1 - normalized))).OnComplete(() => Fade(false));
        }

        private void StopFading()
        {
            _tweener?.Kill();
            _tweener = null;
        }

        private void Fade(bool isFadeIn)
        {
            _tweener = DOTween.ToAlpha(()=>_sprite.color,color => _sprite.color = color, isFadeIn ? MAX_ALPHA : MIN_ALPHA, FADE_DURATION).OnComplete(()=>Fade(!isFadeIn));
        }
    }
}
