/*
 * Refills empty cells of the 9×9 field. GenerateItems first builds a map of which cells need an
 * item and a stacking index for each, then visits rows from index 8 down to 0 with columns in
 * shuffled order. For each marked cell it asks the field's drop generators in turn for an item,
 * falling back to a pooled random-colour tile. Each new item is stored in its cell, given a move
 * sequence to that cell, and announced through OnItemGenerated. Stacking indexes keep growing per
 * column across calls until ResetColumnHeights is called.
 */
using System;
using System.Collections.Generic;
using Game_Legacy.FieldGeneration;
using Match3.Extensions;
using Game_Legacy.GameField;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Game_Legacy.Moving;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using DrareRen.Match3;
using ListExtensions = Match3.Extensions.ListExtensions;

namespace Game_Legacy
{
    public class ItemsGenerator : IItemsGenerator
    {
        private const int FieldSize = 9;

        private readonly IField _field;
        private readonly FieldGenerator _fieldGenerator;
        private readonly IItemsPool _itemsPool;
        private readonly IMovingController _movingController;
        private readonly PositionHelper _positionHelper;

        /// <summary>
        /// Per-column count of items spawned so far. It persists between GenerateItems calls, so
        /// later items spawn higher, until ResetColumnHeights replaces it with zeros.
        /// </summary>
        private int[] _currentColumnHeights = new int[FieldSize];
        
        public Action<BaseItem> OnItemGenerated { get; set; }

        public ItemsGenerator(IField field, FieldGenerator fieldGenerator, IItemsPool itemsPool, IMovingController movingController, PositionHelper positionHelper)
        {
            _field = field;
            _fieldGenerator = fieldGenerator;
            _itemsPool = itemsPool;
            _movingController = movingController;
            _positionHelper = positionHelper;
        }

        public bool GenerateItems()
        {
            var hasGenerated = false;
            var nextItemHeight = new int[FieldSize, FieldSize];
            var isNewItemNeeded = new bool[FieldSize, FieldSize];

            // The whole need map is computed before any cell is filled, so items placed in this
            // pass don't change which cells count as needing one.
            NeedToCreateNewItem(ref nextItemHeight, ref isNewItemNeeded);
            
            // One shuffle per call: every row uses the same random permutation of column indices
            // 0–8.
            var randomYRange = CreateRandomYRange();
            for (var y = FieldSize - 1; y >= 0; y--)
            {
                for (var x = 0; x < FieldSize; x++)
                {
                    var randomX = randomYRange[x];
                    if (!isNewItemNeeded[randomX, y]) continue;

                    BaseItem item = null;

                    var coords = new Coords(randomX, y);
                    // Spawn height is 0.7 × (1 + stacking index). The first cell claimed in a
                    // column spawns at 0.7, the second at 1.4, and so on.
                    var itemPosition = new UnityEngine.Vector3(coords.GetPosition().x, 0.7f * (1 + nextItemHeight[randomX, y]), _positionHelper.GetLocalPosition(coords, ItemId.Tile).z);
                    // The first drop generator that returns non-null wins, and later ones are not
                    // asked.
                    foreach (var dropGenerator in _field.DropGenerators)
                    {
                        item = dropGenerator.TryToGenerate(coords, itemPosition);
                        if (item != null) break;
                    }

                    if (item == null)
                    {
                        var itemColor = _fieldGenerator.GetRandomizedColor();
                        var itemModel = new ItemModel(
                            id: ItemId.Tile,
                            new ItemModel.Param(itemColor),
                            new ItemModel.Param(SuperId.Simple),
                            new ItemModel.Param("IsRandomColor", false.ToString())
                        );
                        
                        item = _itemsPool.GetItemAndSetPosition(ItemId.Tile, itemModel, coords, itemPosition);
                    }

                    _field.Cells[randomX, y].Item = item;

                    var sequence = new MoveSequence(
                        item,
                        new MoveUnit(coords, MotionType.Default)
                    );
                    _movingController.AddSequence(sequence);

                    InvokeOnItemGeneratedEvent(item);

                    hasGenerated = true;
                }
            }

            return hasGenerated;
        }

        public void ResetColumnHeights() => _currentColumnHeights = new int[FieldSize];

        private void InvokeOnItemGeneratedEvent(BaseItem item)
        {
            if (OnItemGenerated != null) OnItemGenerated(item);
        }

        /// <summary>
        /// For each column, scans cells from index 8 down. A cell is marked when it is empty, has
        /// no top edge and nothing below it blocks. A lower cell blocks if it has a top edge, holds
        /// an item that is neither Movable nor ItemId.Empty, or is under blockers; empty lower
        /// cells are passed over. Marked cells in a column get consecutive indexes from
        /// _currentColumnHeights. For example, with a fresh counter and cells 8 and 7 empty, cell 8
        /// gets 0 and cell 7 gets 1.
        /// </summary>
        private void NeedToCreateNewItem(ref int[,] nextItemHeight, ref bool[,] isNewItemNeeded)
        {
            for (var x = 0; x < FieldSize; x++)
            for (var y = FieldSize - 1; y >= 0; y--)
            {
                Cell cell = _field.Cells[x, y];

                if (cell.Item != null || cell.ContainsEdge(EdgeType.Top)) continue;

                bool hasBlocker = false;
                for (var yBelow = y - 1; yBelow >= 0; yBelow--)
                {
                    Cell cellBelow = _field.Cells[x, yBelow];

                    if (cellBelow.ContainsEdge(EdgeType.Top)) 
                    {
                        hasBlocker = true;
                        break;
                    }

                    if (cellBelow.Item == null) continue;

                    var isItemInCellMovable = cellBelow.Item.HasProperty(ItemProperty.Movable) || cellBelow.Item.ItemId is ItemId.Empty;
                    if (isItemInCellMovable == false || cellBelow.IsUnderBlockers())
                    {
                        hasBlocker = true;
                        break;
                    }
                }
                if (hasBlocker) continue;

                nextItemHeight[x, y] = _currentColumnHeights[x];
                _currentColumnHeights[x]++;
                isNewItemNeeded[x, y] = true;
            }
        }

        private List<int> CreateRandomYRange()
        {
            var randomRange = new List<int>();
            for (var i = 0; i < FieldSize; i++) randomRange.Add(i);
            randomRange.Match3RandomShuffle();
            return randomRange;
        }
    }
}
