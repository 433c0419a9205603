/*
 * Runs the fall loop shared by every gravity direction. Subclasses rewrite the field and queue
 * animations on the shared ItemsMover, while Fall alternates straight slides, item generation and
 * single diagonal slips until nothing changes, then plays all the queued moves.
 */
using System;
using Match3.Fields.Cells;
using Match3.ItemsGenerating;
using Match3.ItemsMoving;
using DrareRen.Match3;

namespace Match3.FallCalculating
{
    using IItemsGenerator = global::Match3.ItemsGenerating.IItemsGenerator;

    public abstract class FallCalculator : IFallCalculator
    {
        protected readonly ItemsMover _itemsMover;
        private readonly IItemsGenerator _itemsGenerator;

        protected abstract bool MoveDown();
        protected abstract void MoveDown(int column, int row, ref bool wasMoved);
        protected abstract bool MoveDiag();
        protected abstract void CheckBottomEdge(Cell checkingCell, ref int axis, ref int checkingAxis, 
            ref bool isPortal, ref bool isContinue, ref bool isBreak);

        protected FallCalculator(ItemsMover itemsMover, IItemsGenerator itemsGenerator)
        {
            _itemsMover = itemsMover;
            _itemsGenerator = itemsGenerator;
        }

        /// <summary>
        /// After generator heights are reset, straight slides and generation repeat as long as
        /// either does anything. Only when both are idle is one diagonal slip tried, and a
        /// successful slip restarts the loop.
        /// </summary>
        public void Fall(Action<bool> onFallFinished)
        {
            _itemsGenerator.ResetHeights();

            var wasMovedOrGenerated = false;
            while (true)
            {
                var wasMoved = MoveDown();
                wasMovedOrGenerated = wasMovedOrGenerated || wasMoved;

                var wasGenerated = _itemsGenerator.GenerateItems();
                wasMovedOrGenerated = wasMovedOrGenerated || wasGenerated;

                if (wasMoved || wasGenerated)
                {
                    continue;
                }

                wasMoved = MoveDiag();
                wasMovedOrGenerated = wasMovedOrGenerated || wasMoved;

                if (wasMoved == false)
                {
                    break;
                }
            }

            // The queued sequences are animated together, and the callback gets true if any slide,
            // slip or generation happened in the loop.
            _itemsMover.StartMove(() =>
            {
                onFallFinished.Invoke(wasMovedOrGenerated);
            });
        }
    }
}
