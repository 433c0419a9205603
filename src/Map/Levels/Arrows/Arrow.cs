/*
 * A map arrow that either jumps to a world position or tweens there over 2.5 seconds with cubic
 * ease, running an optional callback on arrival. Each move or jump kills the running tween first,
 * and disabling the object kills it too. A mouse press clears the pending callback, so the tween
 * still finishes but the arrival action is dropped.
 */
using DG.Tweening;
using UnityEngine;
using Utils;

namespace Map.Levels.Arrows
{
    public class Arrow : MonoBeh
    {
        #region Fields

        [SerializeField] private Animation _animation;
        private Tweener _tweener;
        private System.Action _callback;

        #endregion


        #region Methods

        public void MoveToPosition(Vector3 position, System.Action callback)
        {
            // Kept in a field rather than only captured by the lambda, so Update can cancel it
            // before arrival.
            _callback = callback;

            KillTweener(_tweener);

            // DOLocalMove works in the parent's space, so the world target is converted first.
            var localPosition = transform.parent.InverseTransformPoint(position);

            _tweener = transform.DOLocalMove(localPosition, 2.5f).SetEase(Ease.InOutCubic).OnComplete(() =>
            {
                _callback?.Invoke();
            });
        }

        public void SetToPosition(Vector3 position)
        {
            KillTweener(_tweener);

            transform.position = position;
        }

        private void OnEnable()
        {
            _animation.Play("LevelArrowAnimation");
        }

        private void OnDisable()
        {
            KillTweener(_tweener);
        }

        private void KillTweener(Tweener tweener)
        {
            if (tweener != null)
            {
                _tweener.Kill();
            }
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _callback = null;
            }
        }

        #endregion
    }
}
