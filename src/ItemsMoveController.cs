/*
 * Collects item moves and runs them as one batch, then calls a single callback once every item in
 * the batch reports that it has finished moving. The batch must be filled through AddItemToQueue
 * before StartMove runs it. Each moving item must call OnItemMoveFinihed exactly once for the
 * batch to end and reset.
 */
using System;
using System.Collections.Generic;
using Game;
using Game.Moving;

public class ItemsMoveController : IItemsMoveController
{
    public bool IsMoving => _isMoving;
    
   
    
    private List<MoveInfo> _movingItems = new List<MoveInfo>();

    private int _movingItemsCount;
    private int _alreadyMovedItemsCount;
    private bool _isMoving;
    private Action _onMoveFinished;

    
    
    public void AddItemToQueue(MoveInfo moveInfo)
    {
        // While a batch is running, new moves are dropped rather than queued.
        if (_isMoving)
        {
            return;
        }
        foreach (var otherMoveInfo in _movingItems)
        {
            // A second move for an item already in the batch adds its positions to that item's
            // path, so the item still counts once toward the finish total.
            if (otherMoveInfo.Item == moveInfo.Item)
            {
                otherMoveInfo.Positions.AddRange(moveInfo.Positions);
                return;
            }
        }
        _movingItems.Add(moveInfo);
        _movingItemsCount++;
    }
 
    public void StartMove(Action onMoveFinished = null, MovingType movingType = MovingType.Move)
    {
        if (_isMoving)
        {
            return;
        }
        _onMoveFinished = onMoveFinished;
        // With an empty batch, the callback runs at once and no field-changed event is published.
        if (_movingItemsCount == 0)
        {
            InvokeOnMoveFinished();
            return;
        }
        EventPublisher.Publish(new Events.GameEvents.FieldHasBeenChanged());
        _isMoving = true;
        switch (movingType)
        {
            case MovingType.Move:
                _movingItems.ForEach(moveInfo => moveInfo.Item.GetMovableProperty().Move(moveInfo));
                break;
            case MovingType.Mixer:
                _movingItems.ForEach(moveInfo => moveInfo.Item.GetMixerableProperty().Move(moveInfo));
                break;
        }
        
    }
    
    public void OnItemMoveFinihed(MoveInfo moveInfo)
    {                
        _alreadyMovedItemsCount++;
        // The batch ends only on the last report. Example: with 3 items, the third call clears the
        // state and fires the callback.
        if (_alreadyMovedItemsCount < _movingItemsCount)
        {
            return;
        }
        _isMoving = false;
        _movingItemsCount = 0;
        _alreadyMovedItemsCount = 0;
        _movingItems.Clear();
        InvokeOnMoveFinished();
    }
    
    private void InvokeOnMoveFinished()
    {
        _onMoveFinished?.Invoke();
    }

}
