using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Damage;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Field
{
    public class FieldModel : IInitializable, IFieldModel
    {
        /// <summary>
        /// Shared by every cell created in Initialize, and used by UpdateItemsVisibility to pick
        /// which blocker stays visible.
        /// </summary>
        private readonly ItemsPriority _priorities;
        private Cell[,] _cells;

        public FieldModel(ItemsPriority priorities)
        {
            _priorities = priorities;
        }

        public Cell[,] Cells { get { return _cells; } }
        /// <summary>
        /// Created empty in Initialize and only read in this class: GetAllDropGenerators and
        /// GetGeneratorBase search these lists rather than the grid.
        /// </summary>
        public List<BaseDropGenerator> DropGenerators { get; private set; }
        public List<BaseGeneratorBase> GeneratorBases { get; private set; }

        public void Initialize()
        {
            // The size 9 is repeated as a literal in every loop and in IsCorrectCoord, so changing
            // it here alone leaves those out of step.
            _cells = new Cell[9, 9];
            DropGenerators = new List<BaseDropGenerator>();
            GeneratorBases = new List<BaseGeneratorBase>();
            
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    _cells[i, j] = new Cell(_priorities);
                }
            }
        }

        /// <summary>
        /// Returns the blocker of the given type from each cell that has one, scanning column by
        /// column; because of the as cast, a blocker that is not a T is added as null rather than
        /// skipped.
        /// </summary>
        public List<T> GetAllBlockers<T>(ItemType itemType) where T : BaseItem
        {
            List<T> result = new List<T>();
            Cell cell = null;

            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    cell = _cells[i,j];
                    if (cell.Blockers.ContainsKey(itemType)) result.Add(cell.Blockers[itemType] as T);
                }
            }
            return result;
        }

        public List<T> GetAllMainItems<T>(ItemType itemType) where T : BaseItem
        {
            List<T> result = new List<T>();
            Cell cell = null;

            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    cell = _cells[i, j];
                    // Cells with no main item, or with one of another type, are skipped.
                    if (cell.Item == null || cell.Item.ItemType != itemType) continue;

                    // Items without the superable property are always kept. A Tile is kept unless
                    // its super type is SuperLong; any other type is kept only when its super type
                    // is Normal. So a Tile with SuperType Normal is kept, and a non-Tile whose
                    // super type is anything but Normal is left out.
                    ISuperable superableProperty = cell.Item.GetSuperableProperty();
                    if (superableProperty == null) result.Add(cell.Item as T);
                    else if (itemType == ItemType.Tile && superableProperty.SuperType != SuperType.SuperLong) result.Add(cell.Item as T);
                    else if (itemType != ItemType.Tile && superableProperty.SuperType == SuperType.Normal) result.Add(cell.Item as T);
                }
            }

            return result;
        }

        public List<T> GetAllSubstrates<T>(ItemType itemType) where T : BaseItem
        {
            List<T> result = new List<T>();
            Cell cell = null;

            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    cell = _cells[i, j];
                    // A cell can hold several substrates, one per type key, so each one is
                    // compared with the requested type.
                    foreach (BaseItem substrate in cell.Substrates.Values)
                    {
                        if(substrate.ItemType == itemType) result.Add(substrate as T);
                    }
                }
            }

            return result;
        }

        public List<T> GetAllItems<T>(ItemType itemType, ItemCategory category) where T : BaseItem
        {
            // A category with no case here yields an empty list instead of an error.
            switch (category)
            {
                case ItemCategory.Substrate: return GetAllSubstrates<T>(itemType);
                case ItemCategory.Blocker: return GetAllBlockers<T>(itemType);
                case ItemCategory.Main: return GetAllMainItems<T>(itemType);
            }
            return new List<T>();
        }

        /// <summary>
        /// Returns the generator of each cell whose type matches; cells with no generator are
        /// skipped.
        /// </summary>
        public List<T> GetAllGenerators<T>(GeneratorType generatorType) where T : BaseGenerator
        {
            List<T> result = new List<T>();
            Cell cell = null;

            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    cell = _cells[i, j];
                    if (cell.Generator == null || cell.Generator.GeneratorType != generatorType) continue;
                    result.Add(cell.Generator as T);
                }
            }

            return result;
        }

        public T GetGeneratorBase<T>(GeneratorType generatorType) where T: BaseGeneratorBase
        {
            // Returns the first base of that type in GeneratorBases, or null when none matches or
            // the match is not a T.
            return GeneratorBases.FirstOrDefault(generatorBase => generatorBase.GeneratorType == generatorType) as T;
        }

        /// <summary>
        /// Filters the DropGenerators list, not the grid, and keeps that list's order.
        /// </summary>
        public List<T> GetAllDropGenerators<T>(DropGeneratorType dropGeneratorType) where T : BaseDropGenerator
        {
            List<T> result = new List<T>();
            BaseDropGenerator dropGenerator = null;

            for (int i = 0, n = DropGenerators.Count; i < n; i++)
            {
                dropGenerator = DropGenerators[i];
                if(dropGenerator.DropGeneratorType != dropGeneratorType) continue;
                result.Add(dropGenerator as T);
            }

            return result;
        }

        /// <summary>
        /// True only when every cell with a lower J in the item's column is a hole. The loop does
        /// not stop at the first solid cell, but the result is the same: for an item at J = 3, with
        /// a hole at J = 2 and a solid cell at J = 0, isTop ends false. An item at J = 0 runs no
        /// iterations and counts as on top.
        /// </summary>
        public bool IsOnTop(BaseItem item)
        {
            bool isTop = true;

            for (int j = item.Coords.J - 1; j >= 0; j--)
            {
                Cell cell = GetCell(item.Coords.I, j);
                if (cell.IsAnyHole()) continue;
                
                isTop = false;
            }

            return isTop;
        }
        
        public void RemoveItem(BaseItem item)
        {
            // The main slot is checked first, then substrates, then blockers, and the last two
            // match by type only. If nothing matches, nothing is removed, but visibility is still
            // refreshed.
            Cell cell = _cells[item.Coords.I, item.Coords.J];
            if (cell.Item == item)
            {
                cell.Item = null;
            }
            else if (cell.Substrates.ContainsKey(item.ItemType))
            {
                cell.Substrates.Remove(item.ItemType);
            }
            else if (cell.Blockers.ContainsKey(item.ItemType))
            {            
                cell.Blockers.Remove(item.ItemType);
            }
            UpdateItemsVisibility(Cells[item.Coords.I, item.Coords.J]);
        }

        public void Damage(ItemCoords coords, DestroyGroupType destroyGroupType)
        {
             // Cell applies the damage itself. Visibility is refreshed afterwards so what is shown
             // follows the changed contents.
             _cells[coords.I, coords.J].Damage(destroyGroupType);
            UpdateItemsVisibility(Cells[coords.I, coords.J]);
        }

        public void DamageAsNear(ItemCoords coords)
        {
            _cells[coords.I, coords.J].DamageAsNear();
            UpdateItemsVisibility(Cells[coords.I, coords.J]);
        }

        /// <summary>
        /// Damages the item directly, without touching a cell or refreshing visibility.
        /// </summary>
        public void DamageBackItem(BaseItem item)
        {
            item.Damage();
        }

        public bool IsCorrectCoords(int i, int j)
        {
            return IsCorrectCoord(i) && IsCorrectCoord(j);
        }

        /// <summary>
        /// Valid range is 0 to 8 inclusive on either axis.
        /// </summary>
        public bool IsCorrectCoord(int coord)
        {
            return coord >= 0 && coord < 9;
        }
        
        public void AddAsItem(BaseItem item, ItemCoords coords)
        {
            // Replaces whatever main item the cell held; the previous item object is not touched
            // here.
            _cells[coords.I, coords.J].Item = item;
            UpdateItemsVisibility(Cells[coords.I, coords.J]);
        }

        public void AddAsSubstrate(BaseItem item, ItemCoords coords)
        {
            // Assigned through the type-keyed indexer, so the cell holds one substrate per type.
            _cells[coords.I, coords.J].Substrates[item.ItemType] = item;
            UpdateItemsVisibility(_cells[coords.I, coords.J]);
        }

        public void AddAsBlocker(BaseItem item, ItemCoords coords)
        {
            // Blockers are keyed by type as well, so a cell holds at most one blocker of each
            // type.
            _cells[coords.I, coords.J].Blockers.Add(item.ItemType, item);
            UpdateItemsVisibility(_cells[coords.I,coords.J]);
        }

        public void MoveBlocker(BaseItem item, ItemCoords to)
        {
            // The blocker is taken out at its old coordinates before it is added, so item.Coords
            // must still hold the source cell; the visibility of both cells is refreshed.
            GetCell(item.Coords).Blockers.Remove(item.ItemType);
            GetCell(to).Blockers.Add(item.ItemType, item);
            UpdateItemsVisibility(GetCell(item.Coords));
            UpdateItemsVisibility(Cells[to.I, to.J]);
        }

        /// <summary>
        /// No bounds check here. AddItemToResult calls IsCorrectCoords first; every other caller
        /// must pass coordinates in 0..8.
        /// </summary>
        public Cell GetCell(int i, int j)
        {
            return _cells[i, j];
        }

        public Cell GetCell(ItemCoords coords)
        {
            return GetCell(coords.I, coords.J);
        }

        /// <summary>
        /// Collects the main items in the item's column from J = 0 to 8, skipping empty cells and
        /// holes; the item itself is included.
        /// </summary>
        public List<BaseItem> GetVerticalLine(BaseItem item)
        {
            List<BaseItem> result = new List<BaseItem>();
            int line = item.Coords.I;

            for (int j = 0; j < 9; j++)
            {
                Cell cell = GetCell(line, j);
                if (cell.Item == null || cell.IsAnyHole()) continue;
                result.Add(cell.Item);
            }

            return result;
        }

        /// <summary>
        /// Same as GetVerticalLine, but across the item's row, ordered by I.
        /// </summary>
        public List<BaseItem> GetHorizontalLine(BaseItem item)
        {
            List<BaseItem> result = new List<BaseItem>();
            int line = item.Coords.J;

            for (int i = 0; i < 9; i++)
            {
                Cell cell = GetCell(i, line);
                if (cell.Item == null || cell.IsAnyHole()) continue;
                result.Add(cell.Item);
            }

            return result;
        }

        /// <summary>
        /// Covers the 3 by 3 block around the item plus the four cells two steps away along each
        /// axis: up to 13 cells, including the item's own. AddItemToResult drops off-field
        /// positions, so an item at (0,0) yields at most (0,0), (0,1), (1,0), (1,1), (2,0) and
        /// (0,2).
        /// </summary>
        public List<BaseItem> GetRhombus(BaseItem item)
        {
            List<BaseItem> result = new List<BaseItem>();

            for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
                for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
                {
                    AddItemToResult(i, j, result);
                }

            AddItemToResult(item.Coords.I - 2, item.Coords.J, result);
            AddItemToResult(item.Coords.I + 2, item.Coords.J, result);
            AddItemToResult(item.Coords.I, item.Coords.J - 2, result);
            AddItemToResult(item.Coords.I, item.Coords.J + 2, result);

            return result;
        }

        private void AddItemToResult(int i, int j, List<BaseItem> result)
        {
            if (!IsCorrectCoords(i, j)) return;

            Cell cell = GetCell(i, j);
            if (cell.Item == null || cell.IsAnyHole()) return;
            result.Add(cell.Item);
        }

        private void UpdateItemsVisibility(Cell cell)
        {
            // When a hiding blocker covers the cell, the main item and substrates are hidden and a
            // single blocker stays visible; otherwise everything in the cell is shown.
            bool isUnderObstacle = cell.IsUnderHidingBlocker();

            if (cell.Item != null)
            {
                cell.Item.Show(!isUnderObstacle);
            }
            foreach (BaseItem substrate in cell.Substrates.Values)
            {
                substrate.Show(!isUnderObstacle);
            }

            if (isUnderObstacle)
            {
                foreach (KeyValuePair<ItemType, BaseItem> blocker in cell.Blockers)
                {
                    blocker.Value.Show(false);
                }
                // Every blocker is hidden first. Then the first one whose type the priorities mark
                // as hiding is shown again, passing its IsAppeared flag. Which blocker that is
                // follows the enumeration order of Blockers.
                BaseItem visibleBlocker = cell.Blockers.FirstOrDefault(c => _priorities.IsHidingBlocker(c.Key)).Value;
                visibleBlocker.Show(true, visibleBlocker.IsAppeared);
            }
            else
            {
                foreach (KeyValuePair<ItemType, BaseItem> blocker in cell.Blockers)
                {
                    blocker.Value.Show(true);
                }
            }
        }
    }
}
