/*
 * Places the cloud layer vertically. OffsetPercent sets its height between a default and a point
 * toward the center target, while CloseClouds and OpenClouds tween it to the center or back to the
 * default and fade the arrow sprite out or in. Start and Initialize both reset the offset to 0.
 * OpenClouds keeps its tween so that a later offset change or close can kill it.
 */
using DG.Tweening;
using UnityEngine;

namespace Map.Clouds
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
                // Values outside 0 to 100 are clamped.
                value = Mathf.Clamp(value, 0f, 100f);
                _offsetPercent = value;
                // Kills a running open tween so it can't overwrite the position set here.
                _tweener?.Kill();
                // The bracket reduces to 0.35 × (center − parent). For example, default 2, parent
                // 0, center 10 and 50 percent give 2 + 0 + 3.5 × 0.5 = 3.75.
                float y = (_yLocalDefault + _parent.position.y + (_centerTarget.position.y - (_centerTarget.position.y - _parent.position.y) * 0.65f - _parent.position.y) * _offsetPercent / 100f);
                _transform.position = new Vector3(_transform.position.x, y, _transform.position.z);
            }
        }

        public void Initialize()
        {
            OffsetPercent = 0f;
        }

        public void CloseClouds(bool isNextSeason)
        {
            _tweener?.Kill();

            float y = _centerTarget.position.y;
            
            _transform.DOMoveY(y, 0.6f).SetEase(Ease.OutCubic);
            DOTween.ToAlpha(() => _arrowSprite.color, x => _arrowSprite.color = x, 0f, 0.3f).SetEase(Ease.InOutCubic);
        }

        public void OpenClouds()
        {
            _tweener = _transform.DOLocalMoveY(_yLocalDefault, 0.6f).SetEase(Ease.InOutCubic);
            DOTween.ToAlpha(() => _arrowSprite.color, x => _arrowSprite.color = x, 1f, 0.5f).SetEase(Ease.InOutCubic);
        }

        private void Start()
        {
            OffsetPercent = 0f;
        }
    }
}
