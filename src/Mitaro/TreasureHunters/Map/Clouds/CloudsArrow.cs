/*
 * Slides an arrow between two local Y heights with a 0.4 s tween, and publishes CloudsArrowClicked
 * on click only while the arrow is shown.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Map.Clouds.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map.Clouds
{
	public class CloudsArrow : MonoBehaviour 
	{
		[SerializeField] private float _hideY;
		[SerializeField] private float _showY;
		[SerializeField] private Transform _transform;

		private bool _isShow;

		public void Show(bool value) 
		{
			// Returning on an unchanged value stops a repeated call from restarting the tween.
			if(value == _isShow) return;
			_isShow = value;
			_transform.DOLocalMoveY(_isShow ? _showY : _hideY, 0.4f)
					  .SetEase(_isShow ? Ease.OutBack : Ease.InBack);
		}

		private void OnClick() 
		{
			if(!_isShow) return;
			EventPublisher.Publish(new CloudsArrowClicked());
		}
	}
}
