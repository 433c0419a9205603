/*
 * Shows and hides a button group with DOTween, pulsing it while visible. Show(true) activates the
 * group and scales it to 1, then starts the pulse coroutine; Show(false) stops the coroutine,
 * shrinks the group and deactivates it.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Windows_Legacy.ScratchLottery
{
    public class ButtonAnimator : MonoBehaviour
    {
        [SerializeField] private GameObject _buttonGroup;
        [SerializeField] private tk2dSprite _glowSprite;


        public void Show(bool value)
        {
            if (value)
            {
                _buttonGroup.SetActive(true);

                // The pulse starts only after this grow-in completes.
                _buttonGroup.transform.DOScale(1, 0.3f).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    StartAnimation();
                });

                DOTween.ToAlpha(() => _glowSprite.color, color => _glowSprite.color = color, 0.2f, 0.3f);
            }
            else
            {
                FinishAnimation();
                // The group is deactivated only once the shrink completes.
                _buttonGroup.transform.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() => { _buttonGroup.gameObject.SetActive(false); });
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
        /// Each loop takes 0.7 s: 0.35 s toward scale 0.95 and glow alpha 1, then 0.35 s back to
        /// scale 1 and alpha 0.2.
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
