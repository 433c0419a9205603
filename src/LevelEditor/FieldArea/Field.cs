/*
 * Builds the editor's grid as a fixed 9×9 array of cells on Initialize and reuses it for every
 * level. On each level change it shows only the level's rows and columns and recentres the grid.
 * It then brings each cell's items and edges in line with the level model and fires
 * FieldUpdatedSignal so listeners such as the drop columns refresh. The first array index is
 * horizontal: it drives a cell's x position, it is checked against ColumnsCount, and it is
 * Coords.Column in lookups. Queries for cells, neighbours and items all read the same array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LevelEditor.EventHanders;
using LevelEditor.Signals;
using ObjectCopying;
using Match3.Models.Seasons.Levels.Rows.Cells;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace LevelEditor.FieldArea 
{
    public class Field : IField, IInitializable, IDisposable
    {
        private readonly FieldView _view;
        private readonly CellsFactory _cellsFactory;
        readonly Cell[,] _cells = new Cell[9, 9];
        private LevelChangedSignal _levelChangedSignal;
        private readonly FieldUpdatedSignal _fieldUpdatedTrigger;

        public Cell[,] Cells { get { return _cells; }}

        public Field(FieldView view,
            CellsFactory cellsFactory,
            LevelChangedSignal levelChangedSignal,
            FieldUpdatedSignal fieldUpdatedTrigger)
        {
            _view = view;
            _cellsFactory = cellsFactory;
            _levelChangedSignal = levelChangedSignal;
            _fieldUpdatedTrigger = fieldUpdatedTrigger;
        }

        public void Initialize()
        {
            // The three event registrations are paired with removals in Dispose.
            EventSubscriptions.Add<RemoveGroupItems>();
            EventSubscriptions.Add<TryToRemoveEdgeFromAdjacentCell>();
            EventSubscriptions.Add<TryToAddEdgeToAdjacentCell>();
            
            _levelChangedSignal += OnLevelChanged;
            
            // All 81 cells exist whatever the level size; UpdateFieldSize only toggles their
            // visibility.
            for (var row = 0; row < 9; row++)
            for (var column = 0; column < 9; column++)
            {
                var cell = _cellsFactory.GetCell();
                cell.transform.parent = _view.CellsParent;
                // Cells are 0.7 apart, with x growing along the first index and y falling along
                // the second.
                cell.transform.localPosition = new Vector3(row * 0.7f, -column * 0.7f);
                cell.Initialize(new Coords(row, column));
                _cells[row, column] = cell;
            }
        }
        public void Dispose()
        {
            EventSubscriptions.Remove<RemoveGroupItems>();
            EventSubscriptions.Remove<TryToRemoveEdgeFromAdjacentCell>();
            EventSubscriptions.Remove<TryToAddEdgeToAdjacentCell>();

            _levelChangedSignal -= OnLevelChanged;
        }
        
        public Cell GetCell(Coords coords)
        {
            // Indexes column first, matching how cells were stored.
            return Cells[coords.Column, coords.Row];
        }
        public void UpdateFieldSize()
        {
            for (var row = 0; row < 9; row++)
                for (var column = 0; column < 9; column++)
                {
                    // A cell is visible only when its first index is below ColumnsCount and its
                    // second is below RowsCount.
                    _cells[row, column].SetActive(row < LevelManager.Level.ColumnsCount && column < LevelManager.Level.RowsCount);
                }

            // Centres the visible part. For example, 7 columns and 9 rows give x = 0.7 × 2 / 2 =
            // 0.7 and y = 84.
            _view.FieldTransform.SetLocalXY(0.7f * (9 - LevelManager.Level.ColumnsCount) / 2f, 84f + -0.7f * (9 - LevelManager.Level.RowsCount) / 2f);
        }

        /// <summary>
        /// Scans all 81 cells, including hidden ones.
        /// </summary>
        public List<Item> GetAllItemsOfType(ItemId itemId)
        {
            var items = new List<Item>();

            foreach (var cell in Cells)
            {
                foreach (var item in cell.Items)
                {
                    if (item.ItemModel.ItemId == itemId)
                        items.Add(item);
                }
            }

            return items;
        }
        public List<Item> GetAllEdgesOfType(ItemId itemId)
        {
            var edges = new List<Item>();

            foreach (var cell in Cells)
            {
                foreach (var edge in cell.Edges)
                {
                    // Edge slots can be null, so empty ones are skipped.
                    if (edge != null && edge.ItemModel.ItemId == itemId)
                        edges.Add(edge);
                }
            }

            return edges;
        }

        /// <summary>
        /// Returns null at the level's border, with bottom and right bounded by the level's row and
        /// column counts. Any edge type other than the four sides throws.
        /// </summary>
        public Cell GetAdjacentCell(Cell cell, EdgeType edgeType)
        {
            switch (edgeType)
            {
                case EdgeType.Top:
                    return cell.Coords.Row > 0 ? 
                            Cells[cell.Coords.Column, cell.Coords.Row - 1] : 
                            null;
                    
                case EdgeType.Bottom:
                    return cell.Coords.Row < LevelManager.Level.RowsCount - 1 ? 
                            Cells[cell.Coords.Column, cell.Coords.Row + 1] :
                            null;
                    
                case EdgeType.Left:
                    return cell.Coords.Column > 0 ? 
                            Cells[cell.Coords.Column - 1, cell.Coords.Row] : 
                            null;
                    
                case EdgeType.Right:
                    return cell.Coords.Column < LevelManager.Level.ColumnsCount - 1 ? 
                            Cells[cell.Coords.Column + 1, cell.Coords.Row] : 
                            null;
                    
                default:
                    throw new ArgumentOutOfRangeException("edgeType", edgeType, null);
            }
        }
        /// <summary>
        /// Returns between two and four neighbours, as border sides are dropped.
        /// </summary>
        public List<Cell> GetAdjacentCells(Cell cell)
        {
            var result = new List<Cell>();
            result.Add(GetAdjacentCell(cell, EdgeType.Top));
            result.Add(GetAdjacentCell(cell, EdgeType.Bottom));
            result.Add(GetAdjacentCell(cell, EdgeType.Left));
            result.Add(GetAdjacentCell(cell, EdgeType.Right));
            result.RemoveAll(c => c == null);
            return result;
        }
        
        /// <summary>
        /// Size is applied before items, and the signal is fired only after both are done.
        /// </summary>
        void OnLevelChanged()
        {
            UpdateFieldSize();
            UpdateItems();

            _fieldUpdatedTrigger.Fire();
        }
        void UpdateItems()
        {
            // Every cell's edges are cleared, so all edges are rebuilt from the model below rather
            // than reconciled.
            foreach (var cell in Cells)
            {
                cell.ClearEdges();
            }
            for (int row = 0; row < LevelManager.Level.Rows.Count; row++)
            {
                for (int column = 0; column < LevelManager.Level.Rows[row].Cells.Count; column++)
                {
                    CellModel model = LevelManager.Level.Rows[row].Cells[column];

                    /// modifying data when items added to cell from ui, otherwise when user changed level parameters - they had to be updated too:
                    List<Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel> itemsData = model.Items.Clone();
                    // Items are kept while an unmatched model of their type remains and are
                    // reinitialised, so their views are reused instead of rebuilt.
                    var unmatchedData = itemsData.ToList();
                    // Each existing item claims one unmatched model with the same id, so
                    // duplicates pair one to one. For example, a cell with two Bomb items whose
                    // model lists one Bomb keeps the first and deletes the second.
                    List<Item> existedItems = Cells[column, row].Items.Where(item =>
                    {
                        var match = unmatchedData.FirstOrDefault(itemData => itemData.ItemId == item.ItemModel.ItemId);
                        return match != null && unmatchedData.Remove(match);
                    }).ToList();
                    List<Item> itemsForDelete = Cells[column, row].Items.Except(existedItems).ToList();
                    // After a removal, i is stepped back so the same index is checked again.
                    for (int i = 0; i < Cells[column, row].Items.Count; i++)
                    {
                        if (itemsForDelete.Contains(Cells[column, row].Items[i]))    
                        {
                            Cells[column, row].RemoveItem(Cells[column, row].Items[i].ItemModel.ItemId, false, true);
                            i--;
                        }
                    }
                    // Every kept item claimed a model above, so First finds one here. Removing
                    // that model gives duplicates distinct models and leaves itemsData holding
                    // only items that are new to the cell.
                    foreach (var item in Cells[column, row].Items)
                    {
                        var itemModel = itemsData.First(iData => iData.ItemId == item.ItemModel.ItemId);
                        item.Initialize(itemModel, new Coords(column, row));
                        itemsData.Remove(itemModel);
                    }

                    // Leftover models are created fresh: ordinary items are added to the cell,
                    // while edge items are attached on the side named by their "EdgeType" value.
                    foreach (var itemData in itemsData)
                    {
                        if (!DrareRen.Database.Match3.Mechanics.EdgesItems.Contains(itemData.ItemId))
                        {
                            Cells[column, row].AddItem(itemData);
                        }
                        else
                        {
                            var edgeType = itemData["EdgeType"].ToEnum<EdgeType>();
                            Cells[column, row].AddEdge(edgeType, itemData, true);
                        }
                    }
                }
            }
        }
    }
}
