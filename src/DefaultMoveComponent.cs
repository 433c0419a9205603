/*
 * Animates an item along a path of board coordinates. The base sets the final coordinates at once,
 * then a DOTween sequence moves the item through each position. On completion it plays the fall
 * animation and reports the MoveInfo to the injected move controller. Initialize must run before
 * Move.
 */
using UnityEngine;
using Zenject;
using DG.Tweening;

public class DefaultMoveComponent : BaseMoveComponent
{
    [Inject] private IItemsMoveController _itemsMoveController;
    [Inject] private PositionHelper _positionHelper;

    [SerializeField] private float _movingDuration;
    [SerializeField] private Animation _animation;

    private MoveInfo _moveInfo;

    private Transform _transform;

    #region Non-public Methods

    public override void Move(MoveInfo moveInfo)
    {
        // Positions must be non-empty, since the base reads its last entry.
        base.Move(moveInfo);
        _moveInfo = moveInfo;

        Sequence moveSequence = DOTween.Sequence()
            .OnComplete(OnMoveComplete)
            .SetEase(Ease.Linear);

        for (var i = 0; i < moveInfo.Positions.Count; i++)
        {
            var itemCoords = moveInfo.Positions[i];
            var targetPosition = _positionHelper.GetLocalPosition(itemCoords, _item.ItemType);
            var prevPosition = i > 0 ? _positionHelper.GetLocalPosition(moveInfo.Positions[i - 1], _item.ItemType) : _transform.localPosition;
            // Segment time scales with distance: 140 units gives twice _movingDuration, and the
            // first segment starts from the current local position.
            float duration = Vector3.Distance(prevPosition, targetPosition) / 70.0f;
            moveSequence.Append(_transform.DOLocalMove(targetPosition, _movingDuration * duration).SetEase(Ease.Linear));
        }

        moveSequence.Play();
    }

    public override void Initialize()
    {
        base.Initialize();
        _transform = GetComponent<Transform>();
    }

    #endregion

    #region Non-public methods

    private void OnMoveComplete()
    {
        _animation.Play("TileFallAnimation");
        OnMoveFinished(_moveInfo);
    }

    private void OnMoveFinished(MoveInfo moveInfo)
    {
        _itemsMoveController.OnItemMoveFinihed(moveInfo);
    }

    #endregion
}
