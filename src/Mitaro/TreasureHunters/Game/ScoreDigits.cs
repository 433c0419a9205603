/*
 * Animates one floating points label. SetDataAndAnimate fills one digit sprite per decimal
 * character of the points, hides the unused sprites, then pops the content in, moves it up and
 * fades it out. At the end it hands itself to the callback, which ScoreDigitsAnimator uses to
 * return it to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
	public class ScoreDigits : MonoBehaviour
	{
		[SerializeField] private List<tk2dSprite> _digits = new List<tk2dSprite>();
		[SerializeField] private int _oneDigitOffset;
		[SerializeField] private Transform _content;
		[SerializeField] private tk2dSprite _plus;
		private Action<ScoreDigits> _callback;

		public void SetDataAndAnimate(int points, Action<ScoreDigits> callback)
		{
			_callback = callback;
			// Pooled instances keep the faded colours from their previous run, so alpha is reset
			// to 1 before reuse.
			_digits.ForEach(c => { c.color = new Color(1, 1, 1, 1); });
			_plus.color = new Color(1, 1, 1, 1);
			var i = 0;
			// Sprite names are the digit characters themselves. The points must not have more
			// digits than there are entries in _digits.
			foreach (var character in points.ToString())
			{
				_digits[i].gameObject.SetActive(true);
				_digits[i].SetSprite(character.ToString());
				i++;
			}
			for (var id = i; id < _digits.Count; id++)
			{
				_digits[id].gameObject.SetActive(false);
			}
			// Shifts the content by _oneDigitOffset for each digit after the first; three digits
			// give 2 * _oneDigitOffset.
			_content.transform.localPosition = new Vector3(_oneDigitOffset * (i - 1), 0);
			StartCoroutine(AnimationCoroutine());
		}

		private IEnumerator AnimationCoroutine()
		{
			_content.transform.localScale = Vector3.zero;
			_content.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
			_content.transform.DOLocalMoveY(25, 0.6f).SetEase(Ease.OutCubic);
			// Fading starts at 0.4 s while the 0.6 s rise is still running, and the callback fires
			// at about 0.6 s.
			yield return new WaitForSeconds(0.4f);
			DOTween.ToAlpha(() => _plus.color, x => _plus.color = x, 0, 0.2f).SetEase(Ease.InOutCubic);
			_digits.ForEach(c => { DOTween.ToAlpha(() => c.color, x => c.color = x, 0, 0.2f).SetEase(Ease.InOutCubic); });
			yield return new WaitForSeconds(0.2f);
			_callback.Invoke(this);
		}
	}
}
