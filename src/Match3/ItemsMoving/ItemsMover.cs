using System;
using System.Collections.Generic;
using Match3.Items.Properties;
using Match3.ItemsMoving.Signals;

namespace Match3.ItemsMoving
{
    using IMovable = global::Match3.Items.Properties.IMovable;

    /// <summary>
    /// Collects the paths the field logic has worked out (falls, swaps of mechanics) and plays them
    /// together: StartMove moves every queued item at once and calls back when the last has arrived.
    /// </summary>
    public class ItemsMover
    {
        private readonly ItemsMovingHasBeenStarted _itemsMovingHasBeenStarted;

        private readonly List<MoveDataSequence> _sequences = new List<MoveDataSequence>();

        public ItemsMover(ItemsMovingHasBeenStarted itemsMovingHasBeenStarted)
        {
            _itemsMovingHasBeenStarted = itemsMovingHasBeenStarted;
        }

        public void AddSequence(MoveDataSequence moveDataSequence)
        {
            _sequences.Add(moveDataSequence);
        }

        /// <summary>
        /// The queue is emptied before the items move, so paths added in a callback wait for the
        /// next call. With nothing queued the callback runs at once.
        /// </summary>
        public void StartMove(Action onMoveFinished = null)
        {
            var sequences = new List<MoveDataSequence>(_sequences);
            _sequences.Clear();

            if (sequences.Count == 0)
            {
                if (onMoveFinished != null)
                    onMoveFinished();
                return;
            }

            _itemsMovingHasBeenStarted.Fire();

            var movingCount = sequences.Count;
            foreach (var sequence in sequences)
            {
                ((IMovable) sequence.Item).Move(sequence, () =>
                {
                    movingCount--;
                    if (movingCount == 0 && onMoveFinished != null)
                        onMoveFinished();
                });
            }
        }
    }
}
