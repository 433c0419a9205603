/*
 * Slides the clouds arrow between two local Y positions with an overshooting ease, and publishes
 * CloudsArrowClicked when it is clicked while shown.
 */
using DG.Tweening;
using UnityEngine;

namespace Map.Clouds
{
    public class CloudsArrow : MonoBehaviour
    {
        [SerializeField] private float _hideY;
        [SerializeField] private float _showY;
        [SerializeField] private Transform _transform;
        
        private bool _isShow;

        public CloudsArrow()
        {
        }

        public void Show(bool value)
        {
            // Calls that repeat the current state return early, so no duplicate tween starts.
            if (value == _isShow)
            {
                return;
            }
            _isShow = value;
            _transform.DOLocalMoveY(_isShow ? _showY : _hideY, 0.4f).SetEase(_isShow ? Ease.OutBack : Ease.InBack);
        }

        private void OnClick()
        {
            // Clicks on a hidden arrow are ignored.
            if (!_isShow)
            {
                return;
            }
            EventPublisher.Publish(new Events.CloudsArrowClicked());
        }
    }
}
