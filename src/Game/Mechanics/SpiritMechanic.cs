/*
 * Runs the spirit mechanic as a coroutine. Each spirit not under a blocker hops onto a random
 * neighbouring bomb, owl or tile of its own colour, taking that item's cell, until it has no moves
 * left and is collected. Moves happen in rounds: spirits pick targets one after another, then the
 * coroutine waits for every move animation, collects spirits whose move count reached zero, and
 * waits for those animations too. The two counters are lowered by the animation callbacks and are
 * what the waits poll. The loop ends after the first round in which no spirit moved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Field;
using Game.Field.Signals;
using Game.Mechanics;
using Game.Mechanics.Signals;
using UnityEngine;
using Sound;

namespace Game.Mechanics
{
    public class SpiritMechanic : BaseMechanic
    {
        /// <summary>
        /// Item types a spirit may land on. GetAvailableMoves ignores any other neighbouring item.
        /// </summary>
        private static List<ItemType> _availableMainItemsForMove = new List<ItemType>()
        {
            ItemType.Bomb,
            ItemType.Owl,
            ItemType.Tile
        };

        private readonly IFieldModel _fieldModel;
        private readonly IItemsPool _itemsPool;
        private readonly SpiritCollectedTileSignal.Trigger _spiritCollectedTileSignal;
        private readonly CheckTaskSignal.Trigger _checkTaskSignal;

        /// <summary>
        /// Move animations started but not yet finished. It is raised before each Move and lowered
        /// in OnSpiritMoveFinished.
        /// </summary>
        private int _movingSpirits;
        /// <summary>
        /// The same bookkeeping for collect animations, lowered in OnSpiritCollectFinished.
        /// </summary>
        private int _collectingSpirits;
        
        public SpiritMechanic(IFieldModel fieldModel, IItemsPool itemsPool, SpiritCollectedTileSignal.Trigger spiritCollectedTileSignal, CheckTaskSignal.Trigger checkTaskSignal)
        {
            _fieldModel = fieldModel;
            _itemsPool = itemsPool;
            _spiritCollectedTileSignal = spiritCollectedTileSignal;
            _checkTaskSignal = checkTaskSignal;
        }
                
        public override MechanicType MechanicType => MechanicType.Spirit;
        
        public override IEnumerator Execute(Action onFieldChanged)
        {
            List<Spirit> spirits = GetMovableSpirits();
            // With no movable spirits the mechanic completes at once, without touching the field
            // or the counters.
            if (spirits.Count == 0)
            {
                IsCompleted = true;   
                yield break;
            }

            _movingSpirits = 0;
            _collectingSpirits = 0;

            while (true)
            {
                // Cells claimed in the current round. The list is rebuilt each round, so a cell
                // blocked now can be chosen in a later round.
                List<ItemCoords> alreadyUsedTargets = new List<ItemCoords>();
                bool isSpiritMoved = false;
                            
                foreach (var spirit in spirits)
                {
                    // Spirits with no moves left are skipped here. The collection step below takes
                    // them out of the list.
                    if (spirit.CurrentMoves == 0)
                        continue;
            
                    List<ItemCoords> availableMoves = GetAvailableMoves(spirit);
                    // Drops cells that an earlier spirit already claimed this round. If none are
                    // left, the spirit sits this round out.
                    availableMoves.RemoveAll(c => alreadyUsedTargets.Contains(c));
                    if (availableMoves.Count == 0)
                        continue;
                    
                    // The whole candidate set is claimed, not just the chosen cell. A later spirit
                    // in the same round therefore cannot move into any cell this spirit could have
                    // reached, so two adjacent spirits never target the same item.
                    alreadyUsedTargets.AddRange(availableMoves);
                
                    isSpiritMoved = true;
                    _movingSpirits++;
                    ItemCoords target = availableMoves[GameRandom.Range(0, availableMoves.Count)];
                
                    spirit.Move(target, OnSpiritMoveFinished);
                }
            
                // The field-changed callback and the move sound fire once per round, not once per
                // spirit.
                if (_movingSpirits > 0)
                {
                    onFieldChanged();
                    SoundPlayer.Play(SoundType.GhostMove);
                }
                
                // Polls every frame until each OnSpiritMoveFinished callback has run, so the field
                // model is settled before collection starts.
                while (_movingSpirits > 0)
                {
                    yield return new WaitForEndOfFrame();
                }

                // Spirits whose move count reached zero are first removed from the working list,
                // so later rounds never try to move them. They then play their collect animation.
                List<Spirit> collectableSpirits = spirits.FindAll(c => c.CurrentMoves == 0);
                if (collectableSpirits.Count > 0)
                {
                    spirits.RemoveAll(c => collectableSpirits.Contains(c));
                    foreach (var spirit in collectableSpirits)
                    {
                        _collectingSpirits++;
                        spirit.Collect(OnSpiritCollectFinished);    
                    }
                
                    while (_collectingSpirits > 0)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }

                // Rounds continue while at least one spirit moved. A round without a move means no
                // spirit has a reachable target of its colour left.
                if (isSpiritMoved == false)
                    break;
            }
        
            IsCompleted = true;
        }
            
        private void OnSpiritCollectFinished()
        {
            _collectingSpirits--;
        }

        /// <summary>
        /// Completes one move in the field model. The spirit leaves its old cell and takes over the
        /// target cell. The item it lands on is reported to the task check and released to the pool
        /// before the spirit replaces it. The counter is lowered last, so the waiting loop in
        /// Execute resumes only after this bookkeeping is done.
        /// </summary>
        private void OnSpiritMoveFinished(Spirit spirit, ItemCoords targetCoords)
        {
            _fieldModel.GetCell(spirit.Coords).Item = null;
            spirit.Coords = targetCoords;
            var toCell = _fieldModel.GetCell(targetCoords);
            var currentItem = toCell.Item;

            _checkTaskSignal.Fire(currentItem, true);
            _itemsPool.ReleaseItem(currentItem);

            toCell.Item = spirit;
            
            _spiritCollectedTileSignal.Fire(spirit.Color);
            
            _movingSpirits--;
        }
        
        private List<Spirit> GetMovableSpirits()
        {
            List<Spirit> movableSpirits = new List<Spirit>();
            Cell[,] cells = _fieldModel.Cells;
            Cell cell;
            int gridWidth = cells.GetLength(0),
                gridHeight = cells.GetLength(1);

            for (int i = 0; i < gridWidth; i++)
            {
                for (int j = 0; j < gridHeight; j++)
                {
                    cell = cells[i, j];
                    if (cell.Item == null ||
                        cell.Item.ItemType != ItemType.Spirit ||
                        cell.IsUnderBlockers())
                    {
                        continue;
                    }
                    
                    movableSpirits.Add(cell.Item as Spirit);
                }
            }

            return movableSpirits;
        }
                    
        private List<ItemCoords> GetAvailableMoves(Spirit spirit)
        {
            List<ItemCoords> availableMoves = new List<ItemCoords>();
                        
            ItemCoords coords = spirit.Coords;
            ItemColor colorToFind = spirit.GetColorableProperty().Color;
            
            for (int i = coords.I - 1; i <= coords.I + 1; i++)
            {
                // Out-of-range rows and columns, such as I = -1 for a spirit on the edge, are
                // skipped. A spirit in a corner therefore sees at most three neighbours.
                if (_fieldModel.IsCorrectCoord(i) == false)
                    continue;
                
                for (int j = coords.J - 1; j <= coords.J + 1; j++)
                {
                    if (_fieldModel.IsCorrectCoord(j) == false)
                        continue;
                    
                    if (i == coords.I && j == coords.J)
                        continue;
                    
                    Cell cell = _fieldModel.Cells[i, j];

                    if (cell.Item == null ||
                        cell.IsUnderBlockers() ||
                        !_availableMainItemsForMove.Contains(cell.Item.ItemType))
                    {
                        continue;
                    }

                    ISuperable superableProperty = cell.Item.GetSuperableProperty();
                    if (superableProperty != null && superableProperty.SuperType == SuperType.SuperLong)
                    {
                        continue;
                    }

                    IColorable colorable = cell.Item.GetColorableProperty();
                    // Items with no colour never match.
                    if (colorable == null || colorable.Color != colorToFind)
                    {
                        continue;
                    }

                    availableMoves.Add(cell.Item.Coords);
                }
            }

            return availableMoves;
        }
    }
}
