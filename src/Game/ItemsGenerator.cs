/*
 * Refills empty cells of a 9 by 9 field with new items and hands each one to the moving
 * controller. A first pass over every column marks each empty cell whose lower-indexed cells in
 * the same column hold no blocking item. It numbers the marked cells per column with a counter
 * that carries over between calls until ResetColumnHeights. A second pass walks rows from index 8
 * down to 0, visiting columns in one shuffled order; it asks the field's drop generators for an
 * item and falls back to a pooled simple tile of random color. Each item is placed in its cell at
 * once, queued for movement and announced through OnItemGenerated.
 */
using System;
using System.Collections.Generic;
using Game.Field;
using Game.Generation;
using Game.Moving;
using UnityEngine;

namespace Game
{
    public class ItemsGenerator : IItemsGenerator
    {
        private readonly IFieldModel _fieldModel;
        private readonly FieldGenerator _fieldGenerator;
        private readonly IItemsPool _itemsPool;
        private readonly IMovingController _movingController;
        /// <summary>
        /// Per-column spawn counter: each generated cell takes the current value and increments it,
        /// so stacked spawns start progressively higher. Only ResetColumnHeights sets it back to
        /// zeros.
        /// </summary>
        private int[] _currentColumnHeights = new int[9];

        public ItemsGenerator(IFieldModel fieldModel, FieldGenerator fieldGenerator, IItemsPool itemsPool, IMovingController movingController)
        {
            _fieldModel = fieldModel;
            _fieldGenerator = fieldGenerator;
            _itemsPool = itemsPool;
            _movingController = movingController;
        }

        public Action<BaseItem> OnItemGenerated { get; set; }

        public bool GenerateItems()
        {
            bool wasItemGenerated = false;
            var columnNumbers = new int[9, 9];
            var needToGenerate = new bool[9, 9];

            for (int i = 0; i < 9; i++)
            {
                for (int j = 8; j >= 0; j--)
                {
                    var cell = _fieldModel.Cells[i, j];
                    if (cell.Item != null)
                        continue;

                    // Looks through every lower-indexed cell of the column and passes over empty
                    // ones. The first cell holding an item that is neither movable nor a tile, or
                    // that is under blockers, excludes this cell from generation.
                    bool needToCheck = false;
                        for (int to = j - 1; to >= 0; to--)
                    {
                        var previousCell = _fieldModel.Cells[i, to];
                        if (previousCell.Item == null)
                            continue;

                        if (!previousCell.Item.HasProperty(ItemProperty.Movable) && previousCell.Item.ItemType != ItemType.Tile 
                            || previousCell.IsUnderBlockers())
                        {
                            needToCheck = true;
                            break;
                        }
                    }

                    if (needToCheck)
                        continue;

                    // Example: with a counter of 0, the first marked cell in a column gets number
                    // 0 and a start height of 70, and the next gets 1 and 140. Without a reset, a
                    // later call continues at 2.
                    columnNumbers[i, j] = _currentColumnHeights[i];
                    _currentColumnHeights[i]++;
                    needToGenerate[i, j] = true;
                }
            }

            var randomColumnIndexes = new List<int>();
            for (int i = 0; i < 9; i++)
            {
                randomColumnIndexes.Add(i);
            }
            // The same shuffled column order is used for every row, so only the order in which
            // items are queued and announced within a row is randomized.
            randomColumnIndexes.ShuffleViaGameRandom();

            for (int j = 8; j >= 0; j--)
            {
                for (int randomColumnIndex = 0; randomColumnIndex < 9; randomColumnIndex++)
                {
                    int i = randomColumnIndexes[randomColumnIndex];


                    if (!needToGenerate[i, j])
                        continue;

                    BaseItem item = null;
                    var itemCoords = new ItemCoords(i, j);
                    // The start point keeps the cell's local x, sets y to 70 times one more than
                    // the column number, and uses z 0.
                    Vector3 generationPosition = new Vector3(itemCoords.GetLocalPosition().x, 70 * (1 + columnNumbers[i, j]), 0);

                    // Drop generators are asked in list order; the first non-null item wins and
                    // later generators are not consulted.
                    foreach (var generator in _fieldModel.DropGenerators)
                    {
                        item = generator.TryToGenerate(itemCoords, generationPosition);
                        if (item != null)
                            break;
                    }

                    if (item == null)
                    {
                        var color = _fieldGenerator.GetRandomizedColor();
                        var tileData = new TileData(color, SuperType.Simple);
                        item = _itemsPool.GetItemAndSetPosition(ItemType.Tile, tileData, itemCoords, generationPosition);
                    }

                    // The cell is assigned the item immediately; its movement from the spawn point
                    // is only queued here.
                    _fieldModel.Cells[i, j].Item = item;
                    var moveInfo = new MoveInfo(item, itemCoords);
                    _movingController.AddItemToQueue(moveInfo);
                    InvokeOnItemGeneratedEvent(item);
                    wasItemGenerated = true;
                }
            }

            // True when at least one cell was filled; false when no cell passed the first pass.
            return wasItemGenerated;
        }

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
