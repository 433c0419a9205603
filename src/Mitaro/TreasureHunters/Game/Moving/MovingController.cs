/*
 * Runs one batch of item moves at a time. Items are queued with AddItemToQueue, and StartMove
 * hands each queued MoveInfo to the item's movable or mixerable property. Every item then reports
 * back through OnItemMoveFinihed, and the final report clears the batch and runs the finish
 * callback. While a batch is moving, new queue entries and StartMove calls are ignored.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field.Events;

namespace Mitaro.TreasureHunters.Game.Moving
{
    public class MovingController : IMovingController
    {
        private int _movingItemsCount;
        private int _alreadyMovedItemsCount;
        private bool _isMoving;

        private Action _onMoveFinished;

        private readonly List<MoveInfo> _movingItems = new List<MoveInfo>();

        public bool IsMoving
        {
            get { return _isMoving; }
        }

        public void AddItemToQueue(MoveInfo moveInfo)
        {
            if (_isMoving) return;
            
            foreach (var info in _movingItems)
            {
                // An item already queued has the new positions appended to its existing path
                // rather than getting a second entry, so each item owes exactly one finish report.
                if (info.Item == moveInfo.Item)
                {
                    info.Positions.AddRange(moveInfo.Positions);
                    return;
                }
            }
            
            _movingItems.Add(moveInfo);
            _movingItemsCount++;
        }

        public void StartMove(Action onMoveFinished = null, MovingType movingType = MovingType.Move)
        {
            if (_isMoving) return;

            _onMoveFinished = onMoveFinished;

            // With nothing queued the callback runs at once and no change event is published.
            if (_movingItemsCount == 0)
            {
                InvokeOnMoveFinished();
                return;
            }

            EventPublisher.Publish(new FieldHasBeenChanged());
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
            // The batch ends on the report that reaches _movingItemsCount, for example the third
            // of three queued items.
            if (_alreadyMovedItemsCount < _movingItemsCount) return;

            // State is reset before the callback, so the callback can queue and start the next
            // batch.
            _isMoving = false;
            _movingItemsCount = 0;
            _alreadyMovedItemsCount = 0;
            _movingItems.Clear();
            
            InvokeOnMoveFinished();
        }

        private void InvokeOnMoveFinished()
        {
            if(_onMoveFinished != null) _onMoveFinished();
        }
    }

    public class MoveInfo
    {
        public BaseItem Item;
        public List<ItemCoords> Positions = new List<ItemCoords>();

        /// <summary>
        /// This constructor keeps the caller's list itself, so merging in AddItemToQueue appends to
        /// that same list.
        /// </summary>
        public MoveInfo(BaseItem item, List<ItemCoords> positions)
        {   
            Item = item;
            Positions = positions;
        }

        public MoveInfo(BaseItem item, ItemCoords position)
        {
            Item = item;
            Positions.Add(position);
        }

        public MoveInfo(BaseItem item)
        {
            Item = item;
        }
    }
}
