/*
 * Moves the map arrow, placed instantly or tweened over 2.5 seconds, and runs a completion
 * callback unless a mouse press cleared it first.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Map
{
    public class Arrow : MonoBehaviour
    {
        public Transform Transform;

        private Action _onCompleteAction;
        private bool _isMoving;

        public bool IsMoving
        {
            get { return _isMoving; }
        }

        public void SetToPosition(Vector3 position)
        {
            Transform.localPosition = position;
        }

        public void MoveToPosition(Vector3 position, Action onCompleteAction)
        {
            _onCompleteAction = onCompleteAction;
            Transform.DOLocalMove(position, 2.5f).SetEase(Ease.InOutCubic).OnComplete(OnMoveComplete);
            // IsMoving turns false only in OnMoveComplete, once the tween finishes.
            _isMoving = true;
        }

        public void ClearCallback()
        {
            _onCompleteAction = null;
        }

        private void OnMoveComplete()
        {
            if (_onCompleteAction != null)
            {
                _onCompleteAction();
            }
            _isMoving = false;
        }

        private void OnDisable()
        {
            // Kills tweens on this transform so none keeps running on a disabled or destroyed
            // object.
            Transform.DOKill();
        }

        private void OnDestroy()
        {
            Transform.DOKill();
        }

        private void Update()
        {
            // Any left click during the move drops the callback, but the arrow keeps moving.
            if (Input.GetMouseButtonDown(0))
            {
                ClearCallback();
            }
        }
    }
}
