/*
 * Shows and hides a button group with DOTween scale tweens and, while it is shown, loops a pulse
 * that shrinks the group slightly and brightens its glow sprite. Show(true) starts the pulse only
 * after the 0.3 s grow-in completes. Show(false) stops the pulse coroutine before the 0.3 s
 * shrink-out, then deactivates the group.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Windows.ScratchLottery
{
    public class ButtonAnimator : MonoBehaviour
    {
        [SerializeField]
        private GameObject _buttonGroup;

        [SerializeField]
        private tk2dSprite _glowSprite;

        public void Show(bool value)
        {
            if (value == true)
            {
                _buttonGroup.SetActive(true);
                _buttonGroup.transform.DOScale(1, 0.3f).SetEase(Ease.OutCubic).OnComplete(() => StartAnimation());
                DOTween.ToAlpha(() => _glowSprite.color, color => _glowSprite.color = color, 0.2f, 0.3f);
            }
            else
            {
                FinishAnimation();
                _buttonGroup.transform.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() => _buttonGroup.gameObject.SetActive(false));
            }
        }

        public void StartAnimation()
        {
            StartCoroutine(AnimationCoroutine());
        }

        public void FinishAnimation()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Each cycle takes 0.7 s: scale to 0.95 with glow alpha 1, then back to scale 1 with alpha
        /// 0.2, the same resting alpha that Show(true) sets. Runs until FinishAnimation stops all
        /// coroutines on this component.
        /// </summary>
        private IEnumerator AnimationCoroutine()
        {
            while (true)
            {
                _buttonGroup.transform.DOScale(0.95f, 0.35f);
                DOTween.ToAlpha(() => _glowSprite.color, color => _glowSprite.color = color, 1f, 0.35f);

                yield return new WaitForSeconds(0.35f);

                _buttonGroup.transform.DOScale(1, 0.35f);
                DOTween.ToAlpha(() => _glowSprite.color, color => _glowSprite.color = color, 0.2f, 0.35f);

                yield return new WaitForSeconds(0.35f);
            }
        }
    }
}
