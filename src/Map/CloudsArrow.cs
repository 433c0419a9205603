/*
 * Slides the clouds arrow between two local Y positions with a 0.4-second tween, and publishes a
 * clouds-arrow click event when clicked, but only while shown.
 */
using DG.Tweening;
using UnityEngine;
using Events.MapEvents;

namespace Map
{
    public class CloudsArrow: MonoBehaviour
    {
        [SerializeField] private float _hideY;
        [SerializeField] private float _showY;
        [SerializeField] private Transform _transform;

        private bool _isShow;
        
        public void Show(bool value)
        {
            // A call with the current value returns early, so MapMover's per-frame calls don't
            // restart the tween.
            if (value == _isShow)
                return;

            _isShow = value;
            
            _transform.DOLocalMoveY(_isShow ? _showY : _hideY, 0.4f).SetEase(_isShow ? Ease.OutBack : Ease.InBack);
        }

        private void OnClick()
        {
            if (!_isShow)
                return;
            
            EventPublisher.Publish(new CloudsArrowClickEvent());
        }
    }
}
