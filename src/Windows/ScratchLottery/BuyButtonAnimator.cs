/*
 * Animates a buy button and its glow. Showing the button scales it up and fades the glow to 0.2
 * alpha, then starts an endless pulse coroutine. Hiding it stops the coroutines, scales the button
 * to zero and then deactivates it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Utils;
using Utils.Extensions.Coroutines;

namespace Windows.ScratchLottery
{
    public class BuyButtonAnimator : MonoBeh
    {
        [SerializeField] private GameObject _buttonGameObject;
        [SerializeField] private tk2dSprite _glowSprite;

        public void Show(bool value)
        {
            if (value)
            {
                _buttonGameObject.SetActive(true);
                // The pulse starts only after the 0.3 s scale-in finishes, so the two scale tweens
                // do not overlap.
                _buttonGameObject.transform.DOScale(1, 0.3f).SetEase(Ease.OutCubic).OnComplete(StartAnimation);
                DOTween.ToAlpha(() => _glowSprite.color, color => _glowSprite.color = color, 0.2f, 0.3f);
            }
            else
            {
                FinishAnimation();
                _buttonGameObject.transform.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    _buttonGameObject.gameObject.SetActive(false);
                });
            }
        }
        
        public void StartAnimation()
        {
            CoAnimate().Execute(this);
        }

        public void FinishAnimation()
        {
            // This stops every coroutine on this behaviour, which includes the pulse loop.
            StopAllCoroutines();
        }

        /// <summary>
        /// Each cycle lasts 0.7 s: the button shrinks to 0.95 while the glow rises to full alpha,
        /// then both return to scale 1 and alpha 0.2. The loop runs until its coroutine is stopped.
        /// </summary>
        private IEnumerator CoAnimate()
        {
            while (true)
            {
                _buttonGameObject.transform.DOScale(0.95f, 0.35f);
                DOTween.ToAlpha(() => _glowSprite.color, color => _glowSprite.color = color, 1f, 0.35f);
                yield return new WaitForSeconds(0.35f);
                _buttonGameObject.transform.DOScale(1f, 0.35f);
                DOTween.ToAlpha(() => _glowSprite.color, color => _glowSprite.color = color, 0.2f, 0.35f);
                yield return new WaitForSeconds(0.35f);
            }
        }
    }
}
