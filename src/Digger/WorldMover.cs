/*
 * Scrolls the world vertically to follow the stone eater. Moves and falls both feed Move, which
 * tweens the local y position toward the target cell. A move is ignored if the target row is
 * smaller than the current target's row or if no moves are left. The subscriptions are made in
 * Initialize, which must be called explicitly, and are removed when the object is destroyed.
 */
using Digger.Moves;
using UnityEngine;
using DG.Tweening;
using Digger.Signals;
using Zenject;

namespace Digger
{
    public class WorldMover : MonoBehaviour
    {
        [Inject]
        private readonly StoneEaterMovedSignal _stoneEaterMovedSignal;

        [Inject]
        private readonly StoneEaterFalledSignal _stoneEaterFalledSignal;

        [Inject]
        private readonly MovesController _moveController;

        [SerializeField]
        private Camera _camera;

        [SerializeField]
        private tk2dCamera _tk2dCamera;

        private CellCoords _targetCoords;

        public CellCoords TargetCoords
        {
            get { return _targetCoords; }
        }

        public void Move(CellCoords coords)
        {
            // Only rows equal to or greater than the current target's row are accepted, so the
            // view never scrolls back.
            if (coords.Row < _targetCoords.Row)
            {
                return;
            }

            // When the moves counter is zero, the view keeps its position.
            if (_moveController.Moves == 0)
            {
                return;
            }

            _targetCoords = coords;

            var yPosition = GetYPosition();

            var distance = Mathf.Abs(transform.localPosition.y - yPosition);
            const int maxSpeedDistance = 90;
            const float maxSpeedDuration = 0.3f;
            // The duration scales linearly with distance, with 0.3 s for 90 units. A 45-unit
            // scroll takes 0.15 s, and a 180-unit scroll takes 0.6 s.
            var duration = maxSpeedDuration * (distance / maxSpeedDistance);

            // A new tween is started without stopping any running one.
            transform.DOLocalMoveY(yPosition, duration).SetEase(Ease.Linear);
        }

        public void Initialize()
        {
            _stoneEaterMovedSignal.Event += OnStoneEaterChangedCoords;
            _stoneEaterFalledSignal.Event += OnStoneEaterChangedCoords;
        }

        private void OnDestroy()
        {
            _stoneEaterMovedSignal.Event -= OnStoneEaterChangedCoords;
            _stoneEaterFalledSignal.Event -= OnStoneEaterChangedCoords;
        }

        private void OnStoneEaterChangedCoords(CellCoords toCoords)
        {
            Move(toCoords);
        }

        private float GetYPosition()
        {
            var cellPosition = _targetCoords.GetLocalPosition();
            // The cell's local y is negated, so the world moves opposite to the cell to bring the
            // cell into view.
            var yPosition = -cellPosition.y;

            const int minTopPositionLimit = 8393;
            // The clamp applies only beyond 8393.
            if (yPosition > minTopPositionLimit)
            {
                const float maxScreenExtentsHeight = 1315.556f;
                const float screenExtentsHeightRange = 462.22272f;
                var screenExtentsHeight = _tk2dCamera.ScreenExtents.height;
                // Maps the screen extents height to a 0–1 range. A height of 1315.556 gives 1, and
                // a height of 853.33328 (1315.556 minus 462.22272) gives 0.
                var relativeScreenExtentsHeight = 1 - (maxScreenExtentsHeight - screenExtentsHeight) / screenExtentsHeightRange;
                // A ratio of 1 gives a limit of 8393, and a ratio of 0 gives 8625, so a shorter
                // screen allows a larger y.
                var topPositionLimit = 8625 - 232 * relativeScreenExtentsHeight;
                yPosition = Mathf.Min(yPosition, topPositionLimit);
            }

            return yPosition;
        }
    }
}
