/*
 * Moves the map arrow, either instantly or as a tween with an optional completion action. IsMoving
 * is true from the start of a tween until it completes. Any left mouse press clears the pending
 * action, so the arrow still arrives but the action does not run.
 */
using DG.Tweening;
using UnityEngine;

namespace Mitaro.TreasureHunters.Map
{
    public class Arrow : MonoBehaviour
    {
        public Transform Transform;

        private System.Action _onCompleteAction;

        private bool _isMoving;

        public bool IsMoving { get { return _isMoving; } }

        public void SetToPosition(Vector3 position)
        {
            Transform.localPosition = position;
        }

        public void MoveToPosition(Vector3 position, System.Action onCompleteAction)
        {
            _onCompleteAction = onCompleteAction;
            // The tween lasts 2.5 seconds with an in-out cubic ease.
            Transform.DOLocalMove(position, 2.5f).SetEase(Ease.InOutCubic).OnComplete(OnMoveComplete);
            _isMoving = true;
        }

        public void ClearCallback()
        {
            _onCompleteAction = null;
        }

        private void OnMoveComplete()
        {
            // The action can be null, either because none was passed or because ClearCallback ran.
            if (_onCompleteAction != null)
            {
                _onCompleteAction.Invoke();
            }
            _isMoving = false;
        }

        private void OnDisable()
        {
            // Kills running tweens on this transform when the object is disabled or destroyed.
            Transform.DOKill();
        }

        private void OnDestroy()
        {
            Transform.DOKill();
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                ClearCallback();
            }
        }
    }
}
