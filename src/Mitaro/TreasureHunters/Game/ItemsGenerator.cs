/*
 * Fills empty cells of the 9×9 field with new items and queues them for the falling animation.
 * GenerateItems first marks, column by column, each empty cell that can be refilled and gives it a
 * spawn height. It then creates items row by row in a shuffled column order, asking the field's
 * drop generators first and falling back to a random simple tile. Each new item is put in its
 * cell, added to the moving controller's queue and reported through OnItemGenerated. Column
 * heights keep growing across calls until ResetColumnHeights clears them.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Generation;
using Mitaro.TreasureHunters.Game.Moving;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class ItemsGenerator : IItemsGenerator
    {
        private readonly IFieldModel _fieldModel;
        private readonly FieldGenerator _fieldGenerator;
        private readonly IItemsPool _itemsPool;
        private readonly IMovingController _movingController;
        /// <summary>
        /// Per-column count of items spawned so far; it sets the starting Y of the next item
        /// spawned in that column.
        /// </summary>
        private int[] _currentColumnHeights = new int[9];

        public ItemsGenerator(IFieldModel fieldModel,
                              FieldGenerator fieldGenerator,
                              IItemsPool itemsPool,
                              IMovingController movingController)
        {
            _fieldModel = fieldModel;
            _fieldGenerator = fieldGenerator;
            _itemsPool = itemsPool;
            _movingController = movingController;
        }

        public Action<BaseItem> OnItemGenerated { get; set; }

        public bool GenerateItems()
        {
            var result = false;
            var matrix = new int[9, 9];
            var needToGenerate = new bool[9, 9];
            for (var x = 0; x < 9; x++)
            {
                for (var y = 8; y >= 0; y--)
                {
                    var cell = _fieldModel.Cells[x, y];
                    if (cell.Item != null)
                    {
                        continue;
                    }
                    var generate = false;
                    // An empty cell is left unfilled when any cell between it and row 0 holds an
                    // item that is neither movable nor of type Empty, or lies under blockers.
                    for (var i = y - 1; i >= 0; i--)
                    {
                        var nextCell = _fieldModel.Cells[x, i];
                        if (nextCell.Item != null)
                        {
                            if ((!nextCell.Item.HasProperty(ItemProperty.Movable) && nextCell.Item.ItemType != ItemType.Empty) || nextCell.IsUnderBlockers())
                            {
                                generate = true;
                                break;
                            }
                        }
                    }
                    if (generate)
                    {
                        continue;
                    }
                    // Cells take heights in scan order from y = 8 down. With a fresh counter, two
                    // open cells at y = 8 and y = 7 get 0 and 1, and later spawn at Y = 70 and Y =
                    // 140.
                    matrix[x, y] = _currentColumnHeights[x];
                    _currentColumnHeights[x]++;
                    needToGenerate[x, y] = true;
                }
            }
            var columns = new List<int>();
            for (var i = 0; i < 9; i++)
            {
                columns.Add(i);
            }
            // The shuffle changes the order in which columns are filled within each row, which is
            // also the order items are requested from drop generators and the color randomizer.
            columns.ShuffleViaGameRandom();
            for (var y = 8; y >= 0; y--)
            {
                for (var i = 0; i < 9; i++)
                {
                    var x = columns[i];
                    if (!needToGenerate[x, y])
                    {
                        continue;
                    }
                    BaseItem newItem = null;
                    var itemCoords = new ItemCoords(x, y);
                    var newPosition = new Vector3(itemCoords.GetLocalPosition().x, 70 * (1 + matrix[x, y]), 0);
                    // Drop generators are tried in list order and the first non-null item wins; if
                    // none produces one, a simple tile of random color is taken from the pool.
                    foreach (var generator in _fieldModel.DropGenerators)
                    {
                        newItem = generator.TryToGenerate(itemCoords, newPosition);
                        if (newItem != null)
                        {
                            break;
                        }
                    }
                    if (newItem == null)
                    {
                        var color = _fieldGenerator.GetRandomizedColor();
                        var tileData = new TileData(color, SuperType.Simple);
                        newItem = _itemsPool.GetItemAndSetPosition(ItemType.Tile, tileData, itemCoords, newPosition);
                    }
                    _fieldModel.Cells[x, y].Item = newItem;
                    var moveInfo = new MoveInfo(newItem, itemCoords);
                    _movingController.AddItemToQueue(moveInfo);
                    InvokeOnItemGeneratedEvent(newItem);
                    result = true;
                }
            }
            // True when at least one cell was filled; false means no empty cell was open for
            // refilling.
            return result;
        }

        /// <summary>
        /// Restarts spawn heights at Y = 70 for every column; without it, successive calls keep
        /// stacking new items higher.
        /// </summary>
        public void ResetColumnHeights()
        {
            _currentColumnHeights = new int[9];
        }

        private void InvokeOnItemGeneratedEvent(BaseItem item)
        {
            if (OnItemGenerated != null)
                OnItemGenerated(item);
        }
    }
}
