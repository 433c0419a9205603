/*
 * Walks a transform along a list of cells with one tween per cell. Each step reports the target
 * cell, removes it from the list and tweens to it. The tween's completion starts the next step,
 * and an empty list fires the finish callback.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Digger
{
    public class StoneEaterMover : MonoBehaviour
    {
        private const float MOVE_DURATION = 0.2f;

        private List<CellCoords> _path;
        private Tweener _tweener;
        private System.Action _onAllPathFinished;
        private System.Action<CellCoords> _onMoved;

        public void Move(List<CellCoords> path, System.Action onAllPathFinished, System.Action<CellCoords> onMoved)
        {
            // The caller's list is consumed in place, so it is empty once the walk finishes.
            _path = path;
            _onAllPathFinished = onAllPathFinished;
            _onMoved = onMoved;

            MoveRecursively();
        }

        private void MoveRecursively()
        {
            if(_path.Count == 0)
            {
                if(_onAllPathFinished != null)
                {
                    _onAllPathFinished();
                }

                return;
            }

            var targetCoords = _path[0];
            
            // The target is reported before the tween starts, so listeners see each cell as the
            // move toward it begins. onMoved is called unconditionally, so Move needs a non-null
            // one.
            _onMoved(targetCoords);
            
            _path.RemoveAt(0);

            System.Action move = () =>
            {
                Vector3 movePosition = targetCoords.GetLocalPosition();
                _tweener = transform.DOLocalMove(movePosition, GetMovingDuration(movePosition))
                    .SetEase(Ease.Linear)
                    .OnComplete(() => { MoveRecursively(); } );
            };

            // We need to wait until fall animation end
            if(_tweener != null && _tweener.IsPlaying())
            {
                // Instead of starting a second tween, the next move is chained to the running
                // tween's completion.
                _tweener.OnComplete(() => { move(); });
            }
            else
            {
                move();
            }
        }

        private float GetMovingDuration(Vector3 targetPosition)
        {
            float distance = Vector3.Distance(transform.localPosition, targetPosition);
            // Example: a 90-unit move takes 0.2 s, and a 180-unit move takes 0.4 s.
            float duration = MOVE_DURATION * distance / 90f; // Move duration depends on distance to move
            return duration;
        }
    }
}
