/*
 * Moves an item along a path of field coordinates with DOTween. Move updates the logical
 * coordinates right away, then appends one linear tween per path step to a sequence. On completion
 * it plays a landing animation and reports the finished move to the injected moving controller.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Moving;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class DefaultMoveComponent : BaseMoveComponent
    {
        [Inject] private IMovingController _movingController;
        [Inject] private PositionHelper _positionHelper;
        [SerializeField] private float _movingDuration;

        [SerializeField] private Animation _animation;
        
        private MoveInfo _moveInfo;
        private Transform _transform;
        
        public override void Move(MoveInfo moveInfo)
        {
            // The base call sets the item's Coords to the path's end before any animation runs, so
            // game logic sees the final cell at once.
            base.Move(moveInfo);
            _moveInfo = moveInfo;
            
            var sequence = DOTween.Sequence();
            sequence.OnComplete(OnMoveComplete).SetEase(Ease.Linear);

            for (int i = 0; i < moveInfo.Positions.Count; i++)
            {
                var coords = moveInfo.Positions[i];
                var position = _positionHelper.GetLocalPosition(coords, _item.ItemType);
                // The first step starts from the transform's current local position. Later steps
                // start from the previous path cell.
                var prevPosition = i > 0 ? _positionHelper.GetLocalPosition(moveInfo.Positions[i - 1], _item.ItemType) : _transform.localPosition;
                // Duration grows with distance in units of 70. A 140-unit step takes 2 ×
                // _movingDuration, so speed stays constant along the path.
                var multiplier = Vector3.Distance(prevPosition, position) / 70;
                sequence.Append(_transform.DOLocalMove(position, _movingDuration * multiplier)
                    .SetEase(Ease.Linear));
            }
            
            sequence.Play();
        }

        public override void Initialize()
        {
            base.Initialize();
            _transform = GetComponent<Transform>();
        }

        /// <summary>
        /// Uses the MoveInfo saved in Move, so a second Move before completion overwrites the path
        /// that will be reported.
        /// </summary>
        private void OnMoveComplete()
        {
            _animation.Play("TileFallAnimation");
            OnMoveFinished(_moveInfo);
        }

        private void OnMoveFinished(MoveInfo moveInfo)
        {
            _movingController.OnItemMoveFinihed(moveInfo);
        }
    }
}
