/*
 * Displays one floating "+N" number. SetDataAndAnimate resets the alpha, shows one sprite per
 * decimal digit, hides the rest and shifts the content by digit count. A coroutine then pops the
 * number in, raises it, fades it out and invokes the callback, which the animator uses to release
 * it back to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Game_Legacy
{
    public class ScoreDigits : MonoBehaviour
    {
        [SerializeField] private int _oneDigitOffset;
        [SerializeField] private Transform _content;
        [SerializeField] private tk2dSprite _plus;
        [SerializeField] private List<tk2dSprite> _digits = new List<tk2dSprite>();

        private Action<ScoreDigits> _callback;

        public void SetDataAndAnimate(int points, Action<ScoreDigits> callback)
        {
            _callback = callback;

            // Alpha is restored because a reused instance was last faded to zero.
            _digits.ForEach(c => c.color = new Color(1, 1, 1, 1));
            _plus.color = new Color(1, 1, 1, 1);

            var digitNumber = 0;

            // Each character of the decimal string picks a sprite by that name; more digits than
            // _digits entries throws ArgumentOutOfRangeException.
            foreach (var digit in points.ToString())
            {
                _digits[digitNumber].gameObject.SetActive(true);
                _digits[digitNumber].SetSprite(digit.ToString());

                digitNumber++;
            }

            for (var i = digitNumber; i < _digits.Count; i++)
            {
                _digits[i].gameObject.SetActive(false);
            }

            // Shifts the content one offset per extra digit: offset 8 with three digits gives x
            // 16.
            _content.transform.localPosition = new Vector3(_oneDigitOffset * (digitNumber - 1), 0, 0);

            StartCoroutine(AnimationCoroutine());
        }

        private IEnumerator AnimationCoroutine()
        {
            _content.transform.localScale = Vector3.zero;
            _content.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
            _content.transform.DOLocalMoveY(25, 0.6f).SetEase(Ease.OutCubic);
            yield return new WaitForSeconds(0.4f);

            DOTween.ToAlpha(() => _plus.color, x => _plus.color = x, 0f, 0.2f).SetEase(Ease.InOutCubic);
            _digits.ForEach(c => DOTween.ToAlpha(() => c.color, x => c.color = x, 0f, 0.2f).SetEase(Ease.InOutCubic));
            yield return new WaitForSeconds(0.2f);

            // Runs about 0.6 s after the start, once the fade has finished.
            _callback(this);
        }
    }
}
