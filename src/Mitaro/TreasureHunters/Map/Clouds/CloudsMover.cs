/*
 * Positions the cloud layer vertically. OffsetPercent places it between its default height and a
 * point derived from the center target. CloseClouds and OpenClouds tween it to the center or back
 * to the default height, and fade the arrow sprite out or in.
 */
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Clouds
{
	public class CloudsMover : MonoBehaviour
	{
		[SerializeField] private Transform _transform;
		[SerializeField] private tk2dSprite _arrowSprite;
		[SerializeField] private float _yLocalDefault;
		[SerializeField] private Transform _parent;
		[SerializeField] private Transform _centerTarget;

		private float _offsetPercent;
		private Tweener _tweener;

		public float OffsetPercent
		{
			get
			{
				return _offsetPercent;
			}
			set
			{
				// Values outside 0 to 100 are clamped, so 150 behaves as 100.
				value = Mathf.Clamp(value, 0f, 100f);
				_offsetPercent = value;

				// Kills any tween stored by OpenClouds, so it cannot overwrite the position set
				// below.
				if (_tweener != null)
				{
					_tweener.Kill();
				}

				// Example: center y 10 and parent y 0 give 10 - 10 * 0.65 - 0 = 3.5. At 50 percent
				// the offset is 1.75, so y becomes _yLocalDefault + 1.75.
				var yLocalTarget = _centerTarget.position.y - (_centerTarget.position.y - _parent.position.y) * .65f - _parent.position.y;
				var yLocalOffset = (yLocalTarget) * _offsetPercent / 100f;
				var currentYLocal = _yLocalDefault + _parent.position.y + yLocalOffset;

				_transform.position = new Vector3(_transform.position.x, currentYLocal, _transform.position.z);
			}
		}

		public void Initialize()
		{
			OffsetPercent = 0f;
		}

		public void CloseClouds(bool isNextSeason)
		{
			if (_tweener != null)
			{
				_tweener.Kill();
			}

			var yLocalPosition = _centerTarget.position.y;

			_transform.DOMoveY(yLocalPosition, 0.6f)
					  .SetEase(Ease.OutCubic);

			DOTween.ToAlpha(() => _arrowSprite.color, x => _arrowSprite.color = x, 0, 0.3f)
				   .SetEase(Ease.InOutCubic);
		}

		public void OpenClouds()
		{
			_tweener = _transform.DOLocalMoveY(_yLocalDefault, 0.6f)
				  .SetEase(Ease.InOutCubic);
			DOTween.ToAlpha(() => _arrowSprite.color, x => _arrowSprite.color = x, 1, 0.5f)
				   .SetEase(Ease.InOutCubic);
		}

		private void Start()
		{
			OffsetPercent = 0f;
		}
	}
}
