/*
 * Keeps the 9×9 board of cells and answers queries about what lies on it, plus add, remove, move
 * and damage operations on items in those cells. Each cell can hold one main item, substrates
 * keyed by item type and blockers keyed by item type. The first index is the column and the second
 * the row, with row 0 at the top. Initialize must run before any other member, since the grid and
 * the generator and spinner lists are created there. Every call that changes a cell ends with
 * UpdateItemsVisibility, so that anything under a hiding blocker stays hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace Game.Field
{
    public class FieldModel : IInitializable, IFieldModel
    {
        private readonly ItemsPriority _priorities;
        /// <summary>
        /// Null until Initialize runs; always sized 9×9 after that, matching the bounds hard-coded
        /// in every loop and in IsCorrectCoord.
        /// </summary>
        private Cell[,] _cells;

        public FieldModel(ItemsPriority priorities)
        {
            _priorities = priorities;
        }

        public Cell[,] Cells
        {
            get { return _cells; }
        }

        public List<BaseDropGenerator> DropGenerators { get; private set; }
        public List<BaseGeneratorBase> GeneratorBases { get; private set; }
        public List<SpinnerGroup> Spinners { get; private set; }

        /// <summary>
        /// Creates the three lists empty and gives every cell its own Cell, each built with the
        /// shared priority table.
        /// </summary>
        public void Initialize()
        {
            _cells = new Cell[9, 9];
            DropGenerators = new List<BaseDropGenerator>();
            GeneratorBases = new List<BaseGeneratorBase>();
            Spinners = new List<SpinnerGroup>();

            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                {
                    _cells[i, j] = new Cell(_priorities);
                }
            }
        }

        /// <summary>
        /// Scans all 81 cells in column-major order and collects the blocker stored under itemType
        /// in each cell that has one.
        /// </summary>
        public List<T> GetAllBlockers<T>(ItemType itemType)
            where T : BaseItem
        {
            var result = new List<T>();
            Cell cell = null;

            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                {
                    cell = _cells[i, j];
                    if (cell.Blockers.ContainsKey(itemType))
                    {
                        result.Add(cell.Blockers[itemType] as T);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Collects main items of itemType. An item with no superable property is always included.
        /// A Tile is included unless its super type is SuperLong. Any other type is included only
        /// when its super type is Simple.
        /// </summary>
        public List<T> GetAllMainItems<T>(ItemType itemType)
            where T : BaseItem
        {
            var result = new List<T>();
            Cell cell = null;

            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                {
                    cell = _cells[i, j];
                    if (cell.Item == null || cell.Item.ItemType != itemType)
                    {
                        continue;
                    }

                    var superableProperty = cell.Item.GetSuperableProperty();
                    if (superableProperty == null)
                    {
                        result.Add(cell.Item as T);
                        continue;
                    }

                    // Tiles are the one type where non-Simple super variants other than SuperLong
                    // still count as plain items.
                    if (itemType == ItemType.Tile)
                    {
                        if (superableProperty.SuperType != SuperType.SuperLong)
                        {
                            result.Add(cell.Item as T);
                        }
                    }
                    else if (superableProperty.SuperType == SuperType.Simple)
                    {
                        result.Add(cell.Item as T);
                    }
                }
            }

            return result;
        }

        public List<T> GetAllSubstrates<T>(ItemType itemType)
            where T : BaseItem
        {
            var result = new List<T>();
            Cell cell = null;

            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                {
                    cell = _cells[i, j];
                    foreach (var substrate in cell.Substrates.Values)
                    {
                        if (substrate.ItemType == itemType)
                        {
                            result.Add(substrate as T);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Routes to the matching scan by category. Any category not listed here gets a new empty
        /// list rather than null.
        /// </summary>
        public List<T> GetAllItems<T>(ItemType itemType, ItemCategory category)
            where T : BaseItem
        {
            switch (category)
            {
                case ItemCategory.Substrate:
                    return GetAllSubstrates<T>(itemType);

                case ItemCategory.Blocker:
                    return GetAllBlockers<T>(itemType);

                case ItemCategory.Main:
                    return GetAllMainItems<T>(itemType);
            }

            return new List<T>();
        }

        public List<T> GetAllGenerators<T>(GeneratorType generatorType)
            where T : BaseGenerator
        {
            var result = new List<T>();
            Cell cell = null;

            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                {
                    cell = _cells[i, j];
                    if (cell.Generator != null && cell.Generator.GeneratorType == generatorType)
                    {
                        result.Add(cell.Generator as T);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first base in GeneratorBases with a matching type, or null when none
        /// matches.
        /// </summary>
        public T GetGeneratorBase<T>(GeneratorType generatorType)
            where T : BaseGeneratorBase
        {
            return GeneratorBases.FirstOrDefault(generatorBase => generatorBase.GeneratorType == generatorType) as T;
        }

        /// <summary>
        /// Reads the DropGenerators list directly rather than scanning cells, so it only sees
        /// generators that were added to that list.
        /// </summary>
        public List<T> GetAllDropGenerators<T>(DropGeneratorType dropGeneratorType)
            where T : BaseDropGenerator
        {
            var result = new List<T>();
            BaseDropGenerator generator = null;
            var generatorsCount = DropGenerators.Count;

            for (var i = 0; i < generatorsCount; i++)
            {
                generator = DropGenerators[i];
                if (generator.DropGeneratorType == dropGeneratorType)
                {
                    result.Add(generator as T);
                }
            }

            return result;
        }

        /// <summary>
        /// True when every cell above the item in its column (rows J-1 up to 0) is a hole. The loop
        /// does not stop early, but once one non-hole cell is seen the result stays false. An item
        /// in row 0 checks nothing and is on top.
        /// </summary>
        public bool IsOnTop(BaseItem item)
        {
            var result = true;

            for (var j = item.Coords.J - 1; j >= 0; j--)
            {
                var cell = GetCell(item.Coords.I, j);
                if (!cell.IsAnyHole())
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes only the first match, in this order: the main item by reference, then a
        /// substrate of the item's type, then a blocker of the item's type. A substrate or blocker
        /// is matched by type alone, not by identity.
        /// </summary>
        public void RemoveItem(BaseItem item)
        {
            var cell = _cells[item.Coords.I, item.Coords.J];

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

            // Refreshes with add false, so a remaining hiding blocker is passed true as its second
            // Show argument.
            UpdateItemsVisibility(Cells[item.Coords.I, item.Coords.J], false);
        }

        public void Damage(ItemCoords coords, Damage.DestroyGroupType destroyGroupType)
        {
            _cells[coords.I, coords.J].Damage(destroyGroupType);
            UpdateItemsVisibility(Cells[coords.I, coords.J], false);
        }

        public void DamageAsNear(ItemCoords coords)
        {
            _cells[coords.I, coords.J].DamageAsNear();
            UpdateItemsVisibility(Cells[coords.I, coords.J], false);
        }

        /// <summary>
        /// Damages the item directly. No cell is refreshed afterwards, unlike Damage and
        /// DamageAsNear.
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
        /// Valid board indices are 0 to 8 inclusive.
        /// </summary>
        public bool IsCorrectCoord(int coord)
        {
            return coord >= 0 && coord < 9;
        }

        /// <summary>
        /// Overwrites whatever main item the cell held. The old item is not hidden or notified
        /// here.
        /// </summary>
        public void AddAsItem(BaseItem item, ItemCoords coords)
        {
            _cells[coords.I, coords.J].Item = item;
            UpdateItemsVisibility(Cells[coords.I, coords.J], true);
        }

        /// <summary>
        /// The indexer replaces any substrate of the same type already in the cell.
        /// </summary>
        public void AddAsSubstrate(BaseItem item, ItemCoords coords)
        {
            _cells[coords.I, coords.J].Substrates[item.ItemType] = item;
            UpdateItemsVisibility(_cells[coords.I, coords.J], true);
        }

        /// <summary>
        /// Uses Add, as MoveBlocker does, so a cell that already holds a blocker of this type is
        /// not overwritten.
        /// </summary>
        public void AddAsBlocker(BaseItem item, ItemCoords coords)
        {
            _cells[coords.I, coords.J].Blockers.Add(item.ItemType, item);
            UpdateItemsVisibility(_cells[coords.I, coords.J], true);
        }

        /// <summary>
        /// Removes by type at the item's current coords, and Add throws if the target already holds
        /// that type; both the source and target cells' visibility are refreshed.
        /// </summary>
        public void MoveBlocker(BaseItem item, ItemCoords to)
        {
            var fromCell = GetCell(item.Coords);
            fromCell.Blockers.Remove(item.ItemType);
            GetCell(to).Blockers.Add(item.ItemType, item);

            // Both refreshes pass add false, so a hiding blocker in either cell gets true as its
            // second Show argument whether or not it has appeared.
            UpdateItemsVisibility(fromCell, false);
            UpdateItemsVisibility(Cells[to.I, to.J], false);
        }

        public Cell GetCell(int i, int j)
        {
            return _cells[i, j];
        }

        public Cell GetCell(ItemCoords coords)
        {
            return GetCell(coords.I, coords.J);
        }

        /// <summary>
        /// Fixes the column and walks rows 0 to 8, top to bottom. Empty cells and holes are
        /// skipped, and the item itself is included.
        /// </summary>
        public List<BaseItem> GetVerticalLine(BaseItem item)
        {
            var itemsOnLine = new List<BaseItem>();
            var i = item.Coords.I;
            for (var j = 0; j < 9; j++)
            {
                var cell = GetCell(i, j);
                if (cell.Item == null || cell.IsAnyHole())
                {
                    continue;
                }

                itemsOnLine.Add(cell.Item);
            }

            return itemsOnLine;
        }

        /// <summary>
        /// Fixes the row and walks columns 0 to 8, with the same skipping as GetVerticalLine.
        /// </summary>
        public List<BaseItem> GetHorizontalLine(BaseItem item)
        {
            var itemsOnLine = new List<BaseItem>();
            var j = item.Coords.J;
            for (var i = 0; i < 9; i++)
            {
                var cell = GetCell(i, j);
                if (cell.Item == null || cell.IsAnyHole())
                {
                    continue;
                }

                itemsOnLine.Add(cell.Item);
            }

            return itemsOnLine;
        }

        /// <summary>
        /// Covers the 3×3 square around the item plus the four cells two steps away along each
        /// axis, 13 cells in all, including the item's own. At (0,0) only six of these are on the
        /// board: (0,0), (0,1), (1,0), (1,1), (2,0) and (0,2).
        /// </summary>
        public List<BaseItem> GetRhombus(BaseItem item)
        {
            var itemsOnLine = new List<BaseItem>();

            for (var i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
            {
                for (var j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
                {
                    AddItemToResult(i, j, itemsOnLine);
                }
            }

            AddItemToResult(item.Coords.I - 2, item.Coords.J, itemsOnLine);
            AddItemToResult(item.Coords.I + 2, item.Coords.J, itemsOnLine);
            AddItemToResult(item.Coords.I, item.Coords.J - 2, itemsOnLine);
            AddItemToResult(item.Coords.I, item.Coords.J + 2, itemsOnLine);

            return itemsOnLine;
        }

        /// <summary>
        /// Bounds are checked before GetCell, so rhombus offsets that fall off the board are
        /// silently dropped.
        /// </summary>
        private void AddItemToResult(int i, int j, List<BaseItem> result)
        {
            if (!IsCorrectCoords(i, j))
            {
                return;
            }

            var cell = GetCell(i, j);
            if (cell.Item == null || cell.IsAnyHole())
            {
                return;
            }

            result.Add(cell.Item);
        }

        /// <summary>
        /// Under a hiding blocker, the main item, the substrates and all blockers are hidden, and
        /// then only the hiding blocker is shown again. Otherwise everything in the cell is shown.
        /// The add flag matters only for the hiding blocker's second Show argument.
        /// </summary>
        private void UpdateItemsVisibility(Cell cell, bool add)
        {
            var isOnHidingBlocker = cell.IsUnderHidingBlocker();

            if (cell.Item != null)
            {
                cell.Item.Show(!isOnHidingBlocker, true);
            }

            foreach (var substrate in cell.Substrates.Values)
            {
                substrate.Show(!isOnHidingBlocker, true);
            }

            if (!isOnHidingBlocker)
            {
                foreach (var blocker in cell.Blockers)
                {
                    blocker.Value.Show(true, true);
                }
            }
            else
            {
                foreach (var blocker in cell.Blockers)
                {
                    blocker.Value.Show(false, true);
                }

                // Assumes that when isOnHidingBlocker is true, at least one blocker's type passes
                // IsHidingBlocker. Only the first such blocker is shown.
                var hidingBlocker = cell.Blockers.
                    FirstOrDefault(c => _priorities.IsHidingBlocker(c.Key)).Value;

                // The second argument is false only when adding to the cell and the blocker has
                // not yet appeared. Removals and moves always pass true.
                hidingBlocker.Show(true, hidingBlocker.IsAppeared || !add);
            }
        }
    }
}
