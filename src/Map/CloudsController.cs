/*
 * Places one cloud layer over the map. Setting OffsetPercent puts the layer at a Y derived from a
 * percentage from 0 to 100, which MapMover drives during an overscroll. CloseClouds tweens the
 * layer to the center target and fades the arrow sprite out; OpenClouds tweens it back and fades
 * the arrow in.
 */
using DG.Tweening;
using UnityEngine;
using Map.Clouds;

namespace Map
{
    public class CloudsController : MonoBehaviour
    {
        [SerializeField] private CloudsType _placeType;
        [SerializeField] private Transform _transform;
        [SerializeField] private tk2dSprite _arrowSprite;
        [SerializeField] private tk2dCamera _tk2dCamera;
        [SerializeField] private float _yLocalDefault;
        [SerializeField] private Transform _parent;
        [SerializeField] private Transform _centerTarget;
        
        private float _offsetPercent;
        private bool _isChangedParent;
        private Tweener _tweener;
        
        public float OffsetPercent
        {
            get
            {
                return this._offsetPercent;
            }
            set
            {
                // Out-of-range values are clamped, and any running open tween is killed so it
                // doesn't fight this direct placement.
                value = Mathf.Clamp(value, 0, 100);
                this._offsetPercent = value;
                if(_tweener != null)
                    _tweener.Kill(false);
                
                // At 0 percent the Y is _yLocalDefault plus the parent's Y, and at 100 percent it
                // adds 0.35 of the gap from the parent to the center target. Example: parent 0,
                // target 10, default 0 and offset 50 give (10 − 6.5 − 0) × 0.5 = 1.75.
                float yGlobal = _yLocalDefault + _parent.position.y +
                                (_centerTarget.position.y - (_centerTarget.position.y - _parent.position.y) * 0.65f -
                                 _parent.position.y) *
                                this._offsetPercent / 100f;
                
                _transform.position = new Vector3(_transform.position.x, yGlobal, _transform.position.z);
            }
        }

        public void Initialize()
        {
            OffsetPercent = 0;
        }

        public void CloseClouds(bool isNextSeason)
        {
            if(_tweener != null)
                _tweener.Kill(false);

            float yLocalEnd = _centerTarget.position.y;
            _transform.DOMoveY(yLocalEnd, 0.6f).SetEase(Ease.OutCubic);
            DOTween.ToAlpha(() => _arrowSprite.color, x => _arrowSprite.color = x, 0f, 0.3f).SetEase(Ease.InOutCubic);
        }
        
        public void OpenClouds()
        {
            // The 0.6-second open tween is stored so a later OffsetPercent set or CloseClouds can
            // kill it; MapMover waits the same 0.6 seconds before leaving the season-changing
            // state.
            _tweener = _transform.DOLocalMoveY(_yLocalDefault, 0.6f).SetEase(Ease.InOutCubic);
            DOTween.ToAlpha(() => _arrowSprite.color, x => _arrowSprite.color = x, 1f, 0.5f).SetEase(Ease.InOutCubic);
        }

        private void Start()
        {
            OffsetPercent = 0;
        }
    }
}
