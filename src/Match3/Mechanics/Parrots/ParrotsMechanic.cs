/*
 * Runs the parrot step of a turn in two phases. First, parrots with moves left that are on top are
 * collected. Only when none was collected do the others hop toward row 0 by swapping with the
 * nearest movable item in their column. Jumps are counted in _jumpingParrotsCount, which each
 * parrot's finish callback decrements. Swapped items are queued on the ItemsMover inside
 * GetTargetCoords and started once a parrot has jumped out. Initialize and Dispose add and remove
 * the handler that clears the matches finder's ignored items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items;
using Match3.Items.Main.Parrots;
using Match3.Items.Signals;
using Match3.ItemsMoving;
using Match3.ItemsMoving.HelperMethods;
using Match3.Matches;
using Match3.Timer.Base;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Signals;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Match3.Mechanics.Parrots
{
    public class ParrotsMechanic : Mechanic
    {
        private readonly MatchesFinder _matchesFinder;
        private readonly Field _field;
        private readonly ItemsMover _itemsMover;
        private ItemLevelHasBeenDecreased _itemLevelHasBeenDecreased;
        /// <summary>
        /// Started parrot jumps whose finish callback has not fired yet; reset at the start of
        /// every Execute.
        /// </summary>
        private int _jumpingParrotsCount;

        public ParrotsMechanic(
            MatchesFinder matchesFinder,
            Field field,
            ItemsMover itemsMover,
            ItemLevelHasBeenDecreased itemLevelHasBeenDecreased)
        {
            _matchesFinder = matchesFinder;
            _field = field;
            _itemsMover = itemsMover;
            _itemLevelHasBeenDecreased = itemLevelHasBeenDecreased;
        }

        public override MechanicId MechanicId => Match3.Mechanics.MechanicId.Parrot;

        public override IEnumerator Execute(Action onFieldChanged)
        {
            // IsCompleted starts true, so every path except the collect branch leaves it set.
            IsCompleted = true;
            _jumpingParrotsCount = 0;

            var isMechanicPerforming = false;
            
            var parrots = GetParrots();
            yield return CoCollectParrots(parrots, () => isMechanicPerforming = true).Execute();
            // A collection ends this run with IsCompleted false, so collecting and jumping never
            // happen in the same run.
            if (isMechanicPerforming)
            {
                IsCompleted = false;
                yield break;
            }
            yield return CoJumpParrots(parrots, () => isMechanicPerforming = true).Execute();

            if (isMechanicPerforming)
            {
                // After any jump, the matches finder's ignored items are cleared and the field is
                // reported as changed before a 0.05 second pause.
                _matchesFinder.ClearIgnoredItems();
                onFieldChanged();
                yield return new WaitForSeconds(0.05f);
            }
        }
        
        public override void Initialize()
        {
            base.Initialize();
            _itemLevelHasBeenDecreased += OnItemLevelHasBeenDecreased;
        }

        public override void Dispose()
        {
            _itemLevelHasBeenDecreased -= OnItemLevelHasBeenDecreased;
        }

        private IEnumerator CoJumpParrots(IEnumerable<Parrot> parrots, Action onMechanicPerforming)
        {
            var isJumpedOut = false;
            var atLeastOneParrotJumped = false;
            
            foreach (var parrot in parrots)
            {
                // Parrots with no moves left are skipped here just as in the collect phase.
                if (parrot.MovesCount == 0)
                    continue;

                var parrotCoords = parrot.Coords;
                // GetTargetCoords has already swapped the parrot in the field and queued the
                // swapped item's move; the returned coords are where the parrot ends up.
                var targetCoords = GetTargetCoords(parrot);

                // Same row means nothing could be swapped, so the parrot loses all of its
                // remaining moves, e.g. MovesCount 3 becomes 0 rather than 2.
                if (targetCoords.Row == parrotCoords.Row)
                {
                    parrot.MovesCount = 0;
                    continue;
                }

                onMechanicPerforming();
                _jumpingParrotsCount++;
                parrot.MovesCount--;
                // The first callback fires when the parrot has jumped out and gates StartMove
                // below; the second marks the jump as finished.
                parrot.Jump(() => isJumpedOut = true, () => _jumpingParrotsCount--);
                atLeastOneParrotJumped = true;
            }

            // The wait happens only if a parrot jumped; otherwise StartMove runs at once and the
            // counter is already zero.
            while (atLeastOneParrotJumped && !isJumpedOut)
            {
                yield return new WaitForEndOfFrame();
            }

            _itemsMover.StartMove();

            while (_jumpingParrotsCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        private IEnumerator CoCollectParrots(IEnumerable<Parrot> parrots, Action onMechanicPerforming)
        {
            var isCollected = false;
            var atLeastOneParrotCollected = false;
            
            foreach (var parrot in parrots)
            {
                if (parrot.MovesCount == 0)
                    continue;
                
                if (_field.IsOnTop(parrot))
                {
                    atLeastOneParrotCollected = true;
                    onMechanicPerforming.Invoke();
                    parrot.Collect(() => isCollected = true);
                }
            }
            
            // One flag is shared by all parrots, so the wait ends when the first collected parrot
            // reports back.
            while (atLeastOneParrotCollected && !isCollected)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        private void OnItemLevelHasBeenDecreased()
        {
            _matchesFinder.ClearIgnoredItems();
        }
        
        private List<Parrot> GetParrots()
        {
            var result = new List<Parrot>();

            var cells = _field.Cells;
            var rowCount = cells.GetLength(0);
            var columnCount = cells.GetLength(1);

            for (var row = 0; row < rowCount; row++)
            {
                for (var column = 0; column < columnCount; column++)
                {
                    var cell = cells[row, column];

                    // Parrots under blockers are not listed, so they are neither collected nor
                    // moved.
                    if (cell.Item == null
                        || cell.Item.ItemId != ItemId.Parrot
                        || cell.IsUnderBlockers())
                        continue;


                    result.Add(cell.Item as Parrot);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Scans the parrot's column from Row - 1 toward row 0. A bottom edge, blockers, an empty
        /// cell or an immovable item stop the scan, while holes holding an item and Sphere or Skull
        /// are passed over. At the first movable item it swaps that item with the parrot, queues
        /// the item to move to the coordinates read at the start, and returns the item's former
        /// coords. Example: parrot in row 5, Skull in row 4, movable item in row 3, so the item is
        /// queued to row 5 and row 3 is returned. If row 4 were empty, the parrot's own coords come
        /// back.
        /// </summary>
        private Coords GetTargetCoords(IItem parrot)
        {
            var targetCoords = parrot.Coords;
            
            for (var  row = parrot.Coords.Row - 1; row >= 0; row--)
            {
                var cell = _field.GetCell(parrot.Coords.Column, row);
                
                            
                if (cell.ContainsEdge(EdgeType.Bottom))
                    break;
                        
                if (cell.IsUnderBlockers() || cell.Item == null)
                    break;

                if (cell.IsHole() || ParrotsMechanicConstants.ValidThroughItems.Contains(cell.Item.ItemId))
                    continue;

                if (!cell.IsHole() && !cell.Item.IsMovable)
                    break;

                var itemForSwap = cell.Item;
                var oldCoords = itemForSwap.Coords;
                _field.SwapItems(parrot.Coords, itemForSwap.Coords);
                var moveDataSequence = new MoveDataSequence(itemForSwap, new MoveData(targetCoords));
                _itemsMover.AddSequence(moveDataSequence);
                targetCoords = oldCoords;
                break;
            }

            return targetCoords;
        }
    }
}
