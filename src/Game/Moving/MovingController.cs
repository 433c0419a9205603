/*
 * Batches item movements and reports when the whole batch has finished. Callers queue MoveInfo
 * entries, and StartMove fires the field-changed signal and tells each item's movable or mixerable
 * property to move. Each item must report back through OnItemMoveFinihed. Once the reports match
 * the number queued, the state is cleared and the stored callback runs.
 */
using System;
using System.Collections.Generic;
using Game.Field.Signals;

namespace Game.Moving {
    public class MovingController : IMovingController {
        private readonly FieldChangedSignal.Trigger _fieldChangedSignal;

        private int _movingItemsCount;
        private int _alreadyMovedItemsCount;
        private bool _isMoving;

        private List<MoveInfo> _movingItems = new List<MoveInfo>();

        private Action _onMoveFinished;


        public MovingController(FieldChangedSignal.Trigger fieldChangedSignal) {
            _fieldChangedSignal = fieldChangedSignal;
        }

        public bool IsMoving {
            get { return _isMoving; }
        }

        /// <summary>
        /// Queuing is ignored while a batch is moving. An item already in the queue gets the new
        /// positions appended to its entry, so _movingItemsCount counts distinct items.
        /// </summary>
        public void AddItemToQueue(MoveInfo moveInfo) {
            if (_isMoving) {
                return;
            }

            foreach (var movingItem in _movingItems)
                if (movingItem.Item == moveInfo.Item) {
                    movingItem.Positions.AddRange(moveInfo.Positions);
                    return;
                }

            _movingItems.Add(moveInfo);
            _movingItemsCount++;
        }

        /// <summary>
        /// A call made while moving is dropped along with its callback. With nothing queued, the
        /// callback runs at once and no signal fires.
        /// </summary>
        public void StartMove(Action onMoveFinished = null, MovingType movingType = MovingType.Move) {
            //Если уже происходит перемещение выходим
            if (_isMoving)
                return;

            _onMoveFinished = onMoveFinished;

            if (_movingItemsCount == 0) {
                InvokeOnMoveFinished();
                return;
            }

            _fieldChangedSignal.Fire();

            _isMoving = true;

            switch (movingType) {
                case MovingType.Move:
                    _movingItems.ForEach(moveInfo => moveInfo.Item.GetMovableProperty().Move(moveInfo));
                    break;

                case MovingType.Mixer:
                    _movingItems.ForEach(moveInfo => moveInfo.Item.GetMixerableProperty().Move(moveInfo));
                    break;
            }
        }

        public void OnItemMoveFinihed(MoveInfo moveInfo) {
            _alreadyMovedItemsCount++;

            // With three queued items, the first two reports return here. The third clears the
            // counters and queue before the callback runs, so the callback may queue and start a
            // new batch.
            if (_alreadyMovedItemsCount < _movingItemsCount)
                return;


            _isMoving = false;
            _movingItemsCount = 0;
            _alreadyMovedItemsCount = 0;
            _movingItems.Clear();

            InvokeOnMoveFinished();
        }

        private void InvokeOnMoveFinished() {
            if (_onMoveFinished != null) {
                _onMoveFinished();
            }
        }
    }
}
