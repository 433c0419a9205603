/*
 * Pulses a sprite's alpha between 0.6 and 1 while the object is enabled, and fades it out to 0 on
 * Hide.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Game
{
    public class SpiritGlowAnimator : MonoBehaviour
    {
        [SerializeField] tk2dSprite _sprite;

        private Tweener _tweener;

        public void Hide()
        {
            if (_tweener != null)
            {
                _tweener.Kill(false);
            }

            // Stopping the coroutine keeps the loop from starting a new pulse over the fade-out.
            StopAllCoroutines();

            DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0f, 0.3f).SetEase(Ease.Linear);
        }

        private void OnEnable()
        {
            StartCoroutine(GlowCoroutine());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private IEnumerator GlowCoroutine()
        {
            while (true)
            {
                // Each half-cycle fades for 0.6–0.8 s and then waits 0.1–0.2 s more, so one full
                // pulse takes 1.4–2.0 s.
                float duration = Random.Range(0.6f, 0.8f);
                _tweener = DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0.6f, duration).SetEase(Ease.Linear);

                yield return new WaitForSeconds(duration + Random.Range(0.1f, 0.2f));

                duration = Random.Range(0.6f, 0.8f);
                _tweener = DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1f, duration).SetEase(Ease.Linear);

                yield return new WaitForSeconds(duration + Random.Range(0.1f, 0.2f));
            }
        }
    }
}
