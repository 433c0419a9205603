/*
 * Moves damaged parrots on the match-3 field and collects those that have reached the top. Execute
 * runs a collect phase first: if any damaged parrot is on top, it is collected, and the mechanic
 * marks itself not completed and returns. Only when nothing was collected does the jump phase run.
 * In that phase each damaged parrot swaps with the first movable item found toward row 0 in its
 * column, using one unit of ReceivedDamageCount per jump. Between Initialize and Dispose, the
 * level-decreased signal clears the ignored items of the matches finder.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Game_Legacy.Damage.Signals;
using Game_Legacy.GameField;
using Game_Legacy.Matches;
using Game_Legacy.Moving;

using Scenes.Match3.Fields;
using Scenes.Match3.Items;

using DrareRen.Match3;

using Object = UnityEngine.Object;

using Utils.Extensions.Coroutines;



namespace Game_Legacy.Mechanics {
    public class ParrotMechanic : BaseMechanic {
        
        private readonly IField _field;
        private readonly IMovingController _movingController;
        private readonly IMatchesFinder _matchesFinder;
        private ItemLevelDecreasedSignal _itemLevelDecreasedSignal;

        /// <summary>
        /// Counts jumps that have started but not finished; each jump's finish callback decrements
        /// it, and CoJumpParrots waits for it to reach zero.
        /// </summary>
        private int _jumpingParrotsCount = 0;

        /// <summary>
        /// Items a parrot jumps over when looking for a swap partner; this is a shorter list than
        /// the one owls use.
        /// </summary>
        private List<ItemId> _throughItems = new List<ItemId> { 
            ItemId.Sphere, ItemId.Skull
        };
        
        public ParrotMechanic(
            IField field, 
            IMovingController movingController, 
            IMatchesFinder matchesFinder,
            ItemLevelDecreasedSignal itemLevelDecreasedSignal
        ) {
            _field = field;
            _movingController = movingController;
            _matchesFinder = matchesFinder;
            _itemLevelDecreasedSignal = itemLevelDecreasedSignal;
        }
        
        public override MechanicType MechanicType => MechanicType.Parrot;

        public override IEnumerator Execute(Action onFieldChanged) {
            // IsCompleted starts true and is cleared only when parrots were collected, so a run
            // that only jumps parrots still completes.
            IsCompleted = true;
            _jumpingParrotsCount = 0;
            bool isMechanicPerforming = false;
            
            List<Parrot> parrots = GetParrots();

            yield return CoCollectParrots(parrots, () => { isMechanicPerforming = true; }).Execute();
            if (isMechanicPerforming) {
                IsCompleted = false;
                yield break;
            }
            
            yield return CoJumpParrots(parrots, () => { isMechanicPerforming = true; }).Execute();
            // Runs only when at least one parrot jumped; a run with no collection and no jump ends
            // without notifying the field.
            if (isMechanicPerforming) {
                _matchesFinder.ClearIgnoredItems();
                onFieldChanged.Invoke();
                yield return new WaitForSeconds(0.05f);
            }
        }
        
        public override void Initialize() {
            _itemLevelDecreasedSignal += OnItemLevelDecreased;
        }

        public override void Dispose() {
            _itemLevelDecreasedSignal -= OnItemLevelDecreased;
        }
        
        private IEnumerator CoJumpParrots(List<Parrot> parrots, Action onMechanicPerforming) {
            bool isJumpedOut = false;
            bool atLeastOneParrotJumped = false;
            
            foreach (Parrot parrot in parrots) {
                // Parrots with no received damage stay in place. Each jump uses one damage unit,
                // so a parrot damaged twice can jump again on a later run.
                if (parrot.ReceivedDamageCount == 0) {
                    continue;
                }
                
                Coords currentCoords = parrot.Coords; 
                Coords targetCoords = GetTargetCoords(parrot);

                // An unchanged row means GetTargetCoords found no swap partner, so the damage
                // count drops to zero and later runs skip this parrot.
                if (targetCoords.Row == currentCoords.Row) {
                    parrot.ReceivedDamageCount = 0;
                    continue;
                }

                onMechanicPerforming.Invoke();
                _jumpingParrotsCount++;
                parrot.ReceivedDamageCount--;
                
                // The first callback marks the parrot as jumped out, and the second marks the jump
                // as finished.
                parrot.Jump(
                    targetCoords,
                    () => { isJumpedOut = true; },
                    () => { _jumpingParrotsCount--; }
                ); 
                atLeastOneParrotJumped = true;
            }
            
            // isJumpedOut is shared, so the first jumped-out callback from any parrot releases the
            // wait and starts the queued item moves.
            while (atLeastOneParrotJumped && !isJumpedOut) {
                yield return new WaitForEndOfFrame();
            }
            _movingController.StartMove();
            
            while (_jumpingParrotsCount > 0) {
                yield return new WaitForEndOfFrame();
            }
        }
        
        private IEnumerator CoCollectParrots(List<Parrot> parrots, Action onMechanicPerforming) {
            bool isCollected = false;
            bool atLeastOneParrotCollected = false;
            
            foreach (Parrot parrot in parrots) {
                if (parrot.ReceivedDamageCount == 0) {
                    continue;
                }
                
                if (_field.IsOnTop(parrot)) {
                    atLeastOneParrotCollected = true;
                    onMechanicPerforming.Invoke();

                    parrot.Collect(() => { isCollected = true; });
                }
            }
            
            // Waits until any collected parrot reports its collect callback; when no parrot was
            // collected, the loop is skipped.
            while (atLeastOneParrotCollected && !isCollected) {
                yield return new WaitForEndOfFrame();
            }
        }

        private void OnItemLevelDecreased() {
            _matchesFinder.ClearIgnoredItems();
        }

        private List<Parrot> GetParrots() {
            List<Parrot> parrots = new List<Parrot>();
            Cell[,] cells = _field.Cells;
            
            int rowCount = cells.GetLength(0);
            int colCount = cells.GetLength(1);
            
            for (int i = 0; i < rowCount; i++) {
                for (int j = 0; j < colCount; j++) {
                    Cell cell = cells[i, j];

                    if (cell.Item == null || cell.Item.ItemId != ItemId.Parrot || cell.IsUnderBlockers()) {
                        continue;
                    }

                    parrots.Add(cell.Item as Parrot);
                }
            }

            return parrots;
        }

        /// <summary>
        /// Finds and applies the swap for one parrot at once, scanning its column from one row
        /// index below toward row 0. It stops on a bottom edge, blockers, an empty cell or a
        /// non-movable item, and it skips holes, spheres and skulls. It swaps with the first
        /// movable item and queues that item's move to the parrot's old cell. Example: with a
        /// parrot at row 5, a Sphere at row 4 and a movable item at row 3, they swap, the item is
        /// sent to row 5 and row 3 is returned. With no swap, the parrot's own coords come back.
        /// </summary>
        private Coords GetTargetCoords(Parrot parrot) {
            Coords targetCoords = parrot.Coords;
            
            for (int i = parrot.Coords.Row - 1; i >= 0; i--) {
                Cell lowerCell = _field.GetCell(parrot.Coords.Column, i);
                if (lowerCell.ContainsEdge(EdgeType.Bottom) || lowerCell.IsUnderBlockers() || lowerCell.Item == null) {
                    break;
                }
                
                if (lowerCell.IsAnyHole() || _throughItems.Contains(lowerCell.Item.ItemId)) {
                    continue;
                }

                if (!lowerCell.IsAnyHole() && !lowerCell.Item.HasProperty(ItemProperty.Movable)) {
                    break;
                }
                
                BaseItem downItem = lowerCell.Item;
                Coords downCoords = downItem.Coords;
                
                _field.GetCell(downItem.Coords).Item = parrot;
                _field.GetCell(parrot.Coords).Item = downItem;
                downItem.Coords = parrot.Coords;
                parrot.Coords = downCoords;
                
                MoveSequence sequence = new MoveSequence(downItem, new MoveUnit(targetCoords));
                _movingController.AddSequence(sequence);

                targetCoords = downCoords;
                break;
            }

            return targetCoords;
        }
    }
}
