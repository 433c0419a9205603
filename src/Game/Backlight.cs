using DG.Tweening;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// A pulsing highlight over one target tile, fading its alpha between MIN_ALPHA and MAX_ALPHA.
	/// </summary>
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
			StopFading();
			// Each backlight starts at a point in the pulse set by its index, so the highlights
			// ripple. With 5 backlights, index 2 gives 0.5, so alpha starts at 0.55 and the first
			// fade takes 0.25 s. When count is 1 or less the offset is zero.
			var offset = _count > 1 ? _index / (float)(_count - 1) : 0f;
			_sprite.color = new Color(1f, 1f, 1f, MIN_ALPHA + (MAX_ALPHA - MIN_ALPHA) * offset);
			_tweener = DOTween.ToAlpha(() => _sprite.color, (color) => _sprite.color = color, MAX_ALPHA, Mathf.Abs(FADE_DURATION * (1f - offset))).OnComplete(() => Fade(false)); 
		}

		private void StopFading()
		{
			if (_tweener != null)
				_tweener.Kill(false);

			_tweener = null;
		}

		private void Fade(bool isFadeIn)
		{
			// Each tween starts the opposite fade when it completes, so the pulse loops until
			// StopFading kills it.
			_tweener = DOTween.ToAlpha(() => _sprite.color, (color) => _sprite.color = color, isFadeIn ? MAX_ALPHA : MIN_ALPHA, FADE_DURATION).OnComplete(() => Fade(!isFadeIn));
		}
	}
}
