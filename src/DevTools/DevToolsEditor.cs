/*
 * Slides a developer panel in and out: Start hides it, Show tweens its transform between two local
 * X positions and swaps which of the corner object and the empty-part collider is active, and F1
 * flips the state kept in _isShow.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace DevTools {
    public class DevToolsEditor : MonoBehaviour {
        const int X_ON = 0;
        const int X_OFF = -560;

        #region Mono

        [Inject] tk2dCamera _camera;
        
        [SerializeField] tk2dUIScrollableArea _scrollableArea;
        [SerializeField] Transform _transform;
        [SerializeField] BoxCollider _emptyPartCollider;
        [SerializeField] GameObject _corner;

        bool _isShow;

        protected void Start() {
            Show(false);
        }

        #endregion

        /// <summary>
        /// Records the new state first so the next F1 press toggles from it; showing moves the
        /// panel to local X 0, hiding to X -560, over 0.3 seconds with an OutSine ease.
        /// </summary>
        public virtual void Show(bool value)
        {
            _isShow = value;
            _transform.DOLocalMoveX(value ? X_ON : X_OFF, 0.3f).SetEase(Ease.OutSine);
            _emptyPartCollider.enabled = value;
            _corner.SetActive(!value);
        }
        
        void CornerOnClick()
        {
            Show(true);
        }

        void EmptyPartOnClick()
        {
            Show(false);
        }
        
        void CalculateScollableAreaVisibleSize() {
            _scrollableArea.VisibleAreaLength = _camera.ScreenExtents.height;
        }

        void Update() {
            if (Input.GetKeyDown(KeyCode.F1)) {
                Show(!_isShow);
            }
        }
    }
}
