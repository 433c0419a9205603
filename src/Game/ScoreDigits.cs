/*
 * A single floating "+points" popup. SetDataAndAnimate stores the callback, restores full alpha,
 * shows one sprite per decimal character of the points and hides the rest, then offsets the
 * content and starts the coroutine. The coroutine scales the content in, moves it up, fades it
 * out, and then hands the instance back through the callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sound;
using UnityEngine;

namespace Game {
    public class ScoreDigits : MonoBehaviour {
        [SerializeField] private int _oneDigitOffset;
        [SerializeField] private Transform _content;
        [SerializeField] private List<tk2dSprite> _digits = new List<tk2dSprite>();
        [SerializeField] private tk2dSprite _plus;
        private Action<ScoreDigits> _callback;

        public void SetDataAndAnimate(int points, Action<ScoreDigits> callback) {
            _callback = callback;
            // Alpha is restored because the previous animation left every sprite faded to zero.
            _digits.ForEach(c => {
                c.color = new Color(1,1,1,1);
            });
            _plus.color = new Color(1,1,1,1);
            int index = 0;
            // The list needs at least as many sprites as the number has characters. For example,
            // 1500 uses four sprites, each named by its character.
            foreach (var chr in points.ToString()) {
                _digits[index].gameObject.SetActive(true);
                _digits[index].SetSprite(chr.ToString());
                index++;
            }
            for (int i = index; i < _digits.Count; i++) {
                _digits[i].gameObject.SetActive(false);
            }
            // The shift grows by one offset per extra digit. For example, three digits give twice
            // _oneDigitOffset.
            _content.transform.localPosition = new Vector3(_oneDigitOffset * (index - 1), 0, 0);
            StartCoroutine(AnimationCoroutine());
        }


        private System.Collections.IEnumerator AnimationCoroutine() {
            _content.transform.localScale = Vector3.zero;
            _content.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
            _content.transform.DOLocalMoveY(25, 0.6f).SetEase(Ease.OutCubic);
            // The fade starts 0.4 seconds in, while the 0.6-second upward move is still running.
            yield return new WaitForSeconds(0.4f);
            DOTween.ToAlpha(() => _plus.color, x => _plus.color = x, 0, 0.2f).SetEase(Ease.InOutCubic);
            _digits.ForEach(c => {
                
                DOTween.ToAlpha(() => c.color, x => c.color = x, 0, 0.2f).SetEase(Ease.InOutCubic);
            });
            yield return new WaitForSeconds(0.2f);
            // The callback runs only after the 0.2-second fade, so the caller can return the
            // instance to its pool.
            _callback(this);
        }

    }
}
