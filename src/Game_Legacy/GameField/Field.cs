/*
 * Holds a 9×9 grid of cells indexed [column, row], with rows growing downward, and provides query
 * and change operations over it. Zenject calls Initialize after construction, which builds every
 * cell and the empty generator and spinner lists; until then the grid and lists are null, so every
 * other method depends on that call having run. Queries scan the grid and collect items, blockers,
 * substrates or generators by id or type. The add, remove, move and damage methods change a cell
 * and then pass it to UpdateItemsVisibility, which decides which of its layers are drawn. Edges
 * are stored on both sides of a border, which lets ContainsEdgesBetweenCoords test a straight
 * neighbour by looking at one cell only.
 */
using System.Collections.Generic;
using System.Linq;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using Zenject;

namespace Game_Legacy.GameField
{
    public class Field : IInitializable, IField
    {
        /// <summary>
        /// Width and height of the square board; IsCorrectCoord accepts 0 to 8, and every full scan
        /// visits 81 cells.
        /// </summary>
        private const int FieldSize = 9;

        /// <summary>
        /// Handed to each Cell on creation and consulted by UpdateItemsVisibility to find the
        /// blocker that hides what lies beneath it.
        /// </summary>
        private readonly ItemsPriority _priorities;

        /// <summary>
        /// First index is the column and the second is the row, matching Coords(column, row) as
        /// AddAsEdge builds them.
        /// </summary>
        private Cell[,] _cells;

        public Field(ItemsPriority priorities)
        {
            _priorities = priorities;
        }

        public Cell[,] Cells
        {
            get { return _cells; }
        }

        /// <summary>
        /// Null until Initialize runs; nothing in this class adds to it, and GetAllDropGenerators
        /// only filters it.
        /// </summary>
        public List<BaseDropGenerator> DropGenerators { get; private set; }

        public List<BaseGeneratorBase> GeneratorBases { get; private set; }

        public List<SpinnerGroup> Spinners { get; private set; }

        /// <summary>
        /// Recreates the grid and lists on each call, so a second call discards all placed items,
        /// edges and generators.
        /// </summary>
        public void Initialize()
        {
            _cells = new Cell[FieldSize, FieldSize];
            DropGenerators = new List<BaseDropGenerator>();
            GeneratorBases = new List<BaseGeneratorBase>();
            Spinners = new List<SpinnerGroup>();

            for (var i = 0; i < FieldSize; i++)
            {
                for (var j = 0; j < FieldSize; j++)
                {
                    // Each cell gets its own Coords(i, j), so the cell at _cells[3, 5] reports
                    // column 3, row 5.
                    _cells[i, j] = new Cell(_priorities, new Coords(i, j));
                }
            }
        }

        /// <summary>
        /// Blockers are keyed by ItemId, so each cell contributes at most one match; the as T cast
        /// adds null when the stored blocker is not a T.
        /// </summary>
        public List<T> GetAllBlockers<T>(ItemId itemId) where T : BaseItem
        {
            var result = new List<T>();
            for (var i = 0; i < FieldSize; i++)
            {
                for (var j = 0; j < FieldSize; j++)
                {
                    var cell = _cells[i, j];
                    if (cell.Blockers.ContainsKey(itemId))
                    {
                        result.Add(cell.Blockers[itemId] as T);
                    }
                }
            }

            return result;
        }

        public List<T> GetAllMainItems<T>(ItemId itemId) where T : BaseItem
        {
            var result = new List<T>();
            for (var i = 0; i < FieldSize; i++)
            {
                for (var j = 0; j < FieldSize; j++)
                {
                    var cell = _cells[i, j];
                    // Only the main item layer is checked; cells with no item or with a different
                    // id are skipped.
                    if (cell.Item == null || cell.Item.ItemId != itemId)
                    {
                        continue;
                    }

                    // Plain items are always included, while super items are filtered by SuperId.
                    // For Tile, every SuperId except SuperLong passes. For any other id, only
                    // Super passes, so a non-Tile carrying SuperLong is left out.
                    var superableProperty = cell.Item.GetSuperableProperty();
                    if (superableProperty == null)
                    {
                        result.Add(cell.Item as T);
                    }
                    else
                    {
                        if (itemId == ItemId.Tile)
                        {
                            if (superableProperty.SuperId != Scenes.Match3.Items.Components.Supers.SuperId.SuperLong)
                            {
                                result.Add(cell.Item as T);
                            }
                        }
                        else
                        {
                            if (superableProperty.SuperId == Scenes.Match3.Items.Components.Supers.SuperId.Super)
                            {
                                result.Add(cell.Item as T);
                            }
                        }
                    }
                }
            }

            return result;
        }

        public List<T> GetAllSubstrates<T>(ItemId itemId) where T : BaseItem
        {
            var result = new List<T>();
            for (var i = 0; i < FieldSize; i++)
            {
                for (var j = 0; j < FieldSize; j++)
                {
                    var cell = _cells[i, j];
                    // A cell may hold several substrates, and each one whose ItemId matches is
                    // added.
                    foreach (var substrate in cell.Substrates.Values)
                    {
                        if (substrate.ItemId == itemId)
                        {
                            result.Add(substrate as T);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Dispatches by layer; any category other than Substrate, Blocker or Main yields a new
        /// empty list instead of an error.
        /// </summary>
        public List<T> GetAllItems<T>(ItemId itemId, ItemCategory category) where T : BaseItem
        {
            switch (category)
            {
                case ItemCategory.Substrate:
                    return GetAllSubstrates<T>(itemId);

                case ItemCategory.Blocker:
                    return GetAllBlockers<T>(itemId);

                case ItemCategory.Main:
                    return GetAllMainItems<T>(itemId);

                default:
                    return new List<T>();
            }
        }

        /// <summary>
        /// Reads the single Generator slot of each cell, so each cell contributes at most one
        /// result.
        /// </summary>
        public List<T> GetAllGenerators<T>(GeneratorType generatorType) where T : BaseGenerator
        {
            var result = new List<T>();
            for (var i = 0; i < FieldSize; i++)
            {
                for (var j = 0; j < FieldSize; j++)
                {
                    var cell = _cells[i, j];
                    if (cell.Generator != null && cell.Generator.GeneratorType == generatorType)
                    {
                        result.Add(cell.Generator as T);
                    }
                }
            }

            return result;
        }

        public T GetGeneratorBase<T>(GeneratorType generatorType) where T : BaseGeneratorBase
        {
            // Returns the first registered base of that type, or null when none matches or the
            // match is not a T.
            return GeneratorBases.FirstOrDefault(generatorBase => generatorBase.GeneratorType == generatorType) as T;
        }

        public List<T> GetAllDropGenerators<T>(DropGeneratorType dropGeneratorType) where T : BaseDropGenerator
        {
            var result = new List<T>();
            // The count is read once before the loop, so entries appended during the loop are not
            // visited.
            for (int i = 0, dropGeneratorsCount = DropGenerators.Count; i < dropGeneratorsCount; i++)
            {
                var dropGenerator = DropGenerators[i];
                if (dropGenerator.DropGeneratorType == dropGeneratorType)
                {
                    result.Add(dropGenerator as T);
                }
            }

            return result;
        }

        /// <summary>
        /// True when every cell above the item in its column is a hole or holds a static item; an
        /// item in row 0 has no cells above and is always on top. The loop does not stop early, but
        /// one filled cell anywhere above is enough to make the result false.
        /// </summary>
        public bool IsOnTop(BaseItem item)
        {
            var result = true;
            for (var i = item.Coords.Row - 1; i >= 0; i--)
            {
                // GetCell takes (column, row), so i walks the rows from just above the item up to
                // row 0.
                var cell = GetCell(item.Coords.Column, i);
                if (!cell.IsAnyHole() && !cell.ContainsStaticItem())
                {
                    result = false;
                }
            }

            return result;
        }

        public void RemoveItem(BaseItem item)
        {
            // The item's own coords locate the cell, so they must still match the cell where it
            // was placed.
            var cell = _cells[item.Coords.Column, item.Coords.Row];
            // Reference equality with the main item picks that layer. Otherwise the id is looked
            // up in substrates first and then blockers, so when both hold the same id only the
            // substrate is removed. If nothing matches, nothing is removed, but visibility is
            // still refreshed.
            if (cell.Item == item)
            {
                cell.Item = null;
            }
            else
            {
                if (cell.Substrates.ContainsKey(item.ItemId))
                {
                    cell.Substrates.Remove(item.ItemId);
                }
                else if (cell.Blockers.ContainsKey(item.ItemId))
                {
                    cell.Blockers.Remove(item.ItemId);
                }
            }

            UpdateItemsVisibility(Cells[item.Coords.Column, item.Coords.Row], false);
        }

        /// <summary>
        /// The cell applies its own damage, and visibility is then refreshed with add false, so a
        /// revealed hiding blocker gets true as its second Show argument.
        /// </summary>
        public void Damage(Cell cell, Damage.DestroyGroupType groupType)
        {
            cell.Damage();
            UpdateItemsVisibility(cell, false);
        }

        /// <summary>
        /// Coordinate overload; coords outside 0..8 throw IndexOutOfRangeException from the array
        /// access.
        /// </summary>
        public void Damage(Coords coords, Damage.DestroyGroupType destroyGroupType)
        {
            Damage(_cells[coords.Column, coords.Row], destroyGroupType);
        }

        public void DamageAsNear(Coords coords)
        {
            _cells[coords.Column, coords.Row].DamageAsNear();
            UpdateItemsVisibility(Cells[coords.Column, coords.Row], false);
        }

        /// <summary>
        /// Delegates to the cell and, unlike the other damage methods, does not refresh visibility
        /// here.
        /// </summary>
        public void DamageAllExceptItem(Coords coords)
        {
            _cells[coords.Column, coords.Row].DamageAllExceptItem();
        }

        /// <summary>
        /// Both values must lie in 0..FieldSize-1; for example (8, 0) passes, while (9, 0) and (-1,
        /// 4) fail.
        /// </summary>
        public bool IsCorrectCoords(int i, int j)
        {
            return IsCorrectCoord(i) && IsCorrectCoord(j);
        }

        public bool IsCorrectCoord(int coord)
        {
            return coord >= 0 && coord < FieldSize;
        }

        /// <summary>
        /// Replaces whatever main item the cell held without touching the old one, then refreshes
        /// visibility with add true.
        /// </summary>
        public void AddAsItem(BaseItem item, Coords coords)
        {
            _cells[coords.Column, coords.Row].Item = item;
            UpdateItemsVisibility(Cells[coords.Column, coords.Row], true);
        }

        public void AddAsSubstrate(BaseItem item, Coords coords)
        {
            // Indexer assignment, so a substrate with the same id already in the cell is
            // overwritten.
            _cells[coords.Column, coords.Row].Substrates[item.ItemId] = item;
            UpdateItemsVisibility(_cells[coords.Column, coords.Row], true);
        }

        public void AddAsBlocker(BaseItem item, Coords coords)
        {
            // Dictionary.Add throws ArgumentException if the cell already has a blocker with this
            // id.
            _cells[coords.Column, coords.Row].Blockers.Add(item.ItemId, item);
            UpdateItemsVisibility(_cells[coords.Column, coords.Row], true);
        }

        /// <summary>
        /// Registers one edge object on both cells that share a border: a Top edge at (c, r) is
        /// also the Bottom edge of (c, r - 1), and so on for each side. The recursive call passes
        /// addAdjacent false, so mirroring stops after one step. Example: a Right edge at (3, 4) is
        /// also stored as the Left edge of (4, 4), and the edge records both cells as parents.
        /// </summary>
        public void AddAsEdge(BaseEdge item, Coords coords, EdgeType edgeType, bool addAdjacent = true)
        {
            var cell = _cells[coords.Column, coords.Row];
            // An edge already stored on that side is kept, but AddParentCell still runs for this
            // cell.
            if (!cell.Edges.ContainsKey(edgeType))
            {
                cell.Edges.Add(edgeType, item);
            }

            item.AddParentCell(cell);

            if (addAdjacent)
            {
                switch (edgeType)
                {
                    case EdgeType.Top:
                        // Edges on the outer border have no neighbour to mirror onto, so each side
                        // checks for row 0, row 8, column 0 or column 8.
                        if (coords.Row != 0)
                        {
                            AddAsEdge(item, new Coords(coords.Column, coords.Row - 1), EdgeType.Bottom, false);
                        }

                        break;

                    case EdgeType.Bottom:
                        if (coords.Row != FieldSize - 1)
                        {
                            AddAsEdge(item, new Coords(coords.Column, coords.Row + 1), EdgeType.Top, false);
                        }

                        break;

                    case EdgeType.Left:
                        if (coords.Column != 0)
                        {
                            AddAsEdge(item, new Coords(coords.Column - 1, coords.Row), EdgeType.Right, false);
                        }

                        break;

                    case EdgeType.Right:
                        if (coords.Column != FieldSize - 1)
                        {
                            AddAsEdge(item, new Coords(coords.Column + 1, coords.Row), EdgeType.Left, false);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// item.Coords must still point at the source cell when this runs. The destination Add
        /// throws if the target already holds a blocker with the same id.
        /// </summary>
        public void MoveBlocker(BaseItem item, Coords to)
        {
            var fromCell = GetCell(item.Coords);
            fromCell.Blockers.Remove(item.ItemId);
            GetCell(to).Blockers.Add(item.ItemId, item);
            // Both the source and the destination cell's visibility are refreshed.
            UpdateItemsVisibility(fromCell, false);
            UpdateItemsVisibility(Cells[to.Column, to.Row], false);
        }

        /// <summary>
        /// No bounds check is made; indices outside 0..8 throw IndexOutOfRangeException.
        /// </summary>
        public Cell GetCell(int i, int j)
        {
            return _cells[i, j];
        }

        public Cell GetCell(Coords coords)
        {
            return GetCell(coords.Column, coords.Row);
        }

        /// <summary>
        /// Covers the whole column from top to bottom, including the item's own cell, with holes
        /// left out.
        /// </summary>
        public List<Cell> GetVerticalLine(Coords item)
        {
            var result = new List<Cell>();

            var column = item.Column;
            for (var y = 0; y < FieldSize; y++)
            {
                var cell = GetCell(column, y);
                if (!cell.IsAnyHole())
                {
                    result.Add(cell);
                }
            }

            return result;
        }

        /// <summary>
        /// Covers the whole row from left to right, including the item's own cell, with holes left
        /// out.
        /// </summary>
        public List<Cell> GetHorizontalLine(Coords item)
        {
            var result = new List<Cell>();

            var row = item.Row;
            for (var x = 0; x < FieldSize; x++)
            {
                var cell = GetCell(x, row);
                if (!cell.IsAnyHole())
                {
                    result.Add(cell);
                }
            }

            return result;
        }

        /// <summary>
        /// Collects the 3×3 block centred on the item plus the four cells two steps away in
        /// straight lines, up to 13 cells including the centre. Off-board cells and holes are
        /// dropped: at (0, 0) only (0,0), (0,1), (1,0), (1,1), (2,0) and (0,2) remain, giving six
        /// cells when none is a hole.
        /// </summary>
        public List<Cell> GetRhombus(Coords item)
        {
            var result = new List<Cell>();

            for (var i = item.Column - 1; i <= item.Column + 1; i++)
            {
                for (var j = item.Row - 1; j <= item.Row + 1; j++)
                {
                    AddItemToResult(i, j, result);
                }
            }

            AddItemToResult(item.Column - 2, item.Row, result);
            AddItemToResult(item.Column + 2, item.Row, result);
            AddItemToResult(item.Column, item.Row - 2, result);
            AddItemToResult(item.Column, item.Row + 2, result);

            return result;
        }

        public bool ContainsEdgesBetweenItems(BaseItem firstItem, BaseItem secondItem)
        {
            return ContainsEdgesBetweenCoords(firstItem.Coords, secondItem.Coords);
        }

        /// <summary>
        /// Both cells are fetched before the adjacency test, so out-of-range coords throw even
        /// where a non-neighbour would return false.
        /// </summary>
        public bool ContainsEdgesBetweenCoords(Coords firstCoords, Coords secondCoords)
        {
            var firstCell = GetCell(firstCoords);
            var secondCell = GetCell(secondCoords);

            // The eight branches cover every neighbour of firstCoords; identical or non-adjacent
            // coords fall through to false.
            if (firstCoords.Column == secondCoords.Column - 1 && firstCoords.Row == secondCoords.Row - 1)
            {
                return ContainsEdgesBetweenDiagonalCells(firstCell, secondCell, EdgeType.Left, EdgeType.Top);
            }

            // Straight neighbours check only the first cell's side, which works because AddAsEdge
            // stores each edge on both cells. Here the second cell is directly below the first, so
            // the first cell's Bottom edge is tested.
            if (firstCoords.Column == secondCoords.Column && firstCoords.Row == secondCoords.Row - 1)
            {
                return firstCell.ContainsEdge(EdgeType.Bottom);
            }

            if (firstCoords.Column == secondCoords.Column + 1 && firstCoords.Row == secondCoords.Row - 1)
            {
                return ContainsEdgesBetweenDiagonalCells(firstCell, secondCell, EdgeType.Right, EdgeType.Top);
            }

            if (firstCoords.Column == secondCoords.Column - 1 && firstCoords.Row == secondCoords.Row)
            {
                return firstCell.ContainsEdge(EdgeType.Right);
            }

            if (firstCoords.Column == secondCoords.Column + 1 && firstCoords.Row == secondCoords.Row)
            {
                return firstCell.ContainsEdge(EdgeType.Left);
            }

            if (firstCoords.Column == secondCoords.Column - 1 && firstCoords.Row == secondCoords.Row + 1)
            {
                return ContainsEdgesBetweenDiagonalCells(firstCell, secondCell, EdgeType.Left, EdgeType.Bottom);
            }

            if (firstCoords.Column == secondCoords.Column && firstCoords.Row == secondCoords.Row + 1)
            {
                return firstCell.ContainsEdge(EdgeType.Top);
            }

            if (firstCoords.Column == secondCoords.Column + 1 && firstCoords.Row == secondCoords.Row + 1)
            {
                return ContainsEdgesBetweenDiagonalCells(firstCell, secondCell, EdgeType.Right, EdgeType.Bottom);
            }

            return false;
        }

        /// <summary>
        /// Reports a blocked diagonal when any of three pairs holds: the first cell's edge opposite
        /// hDirection together with the second cell's hDirection edge; both of the first cell's
        /// opposite edges; or both of the second cell's given edges. Opposites come from
        /// GetOppositeEdge. For first (2, 2) and second (3, 3), the caller passes Left and Top.
        /// </summary>
        private bool ContainsEdgesBetweenDiagonalCells(Cell firstCell, Cell secondCell, EdgeType hDirection,
            EdgeType vDirection)
        {
            var hOppositeDirection = hDirection.GetOppositeEdge();
            var vOppositeDirection = vDirection.GetOppositeEdge();
            return firstCell.ContainsEdge(hOppositeDirection) && secondCell.ContainsEdge(hDirection) ||
                   firstCell.ContainsEdge(hOppositeDirection) && firstCell.ContainsEdge(vOppositeDirection) ||
                   secondCell.ContainsEdge(hDirection) && secondCell.ContainsEdge(vDirection);
        }

        /// <summary>
        /// Skips coordinates off the board before GetCell, which would throw on them, then skips
        /// holes.
        /// </summary>
        private void AddItemToResult(int i, int j, List<Cell> result)
        {
            if (!IsCorrectCoords(i, j))
            {
                return;
            }

            var cell = GetCell(i, j);
            if (cell.IsAnyHole())
            {
                return;
            }

            result.Add(cell);
        }

        /// <summary>
        /// The add flag only affects the hiding blocker's second Show argument: when adding a
        /// blocker that has not yet appeared, it gets false; in every other case, it gets true.
        /// </summary>
        private void UpdateItemsVisibility(Cell cell, bool add)
        {
            // Under a hiding blocker, the main item and substrates are hidden; edges are shown in
            // every state.
            var isUnderHidingBlocker = cell.IsUnderHidingBlocker();
            if (cell.Item != null)
            {
                cell.Item.Show(!isUnderHidingBlocker, true);
            }

            foreach (var substrate in cell.Substrates.Values)
            {
                substrate.Show(!isUnderHidingBlocker, true);
            }

            foreach (var edge in cell.Edges.Values)
            {
                edge.Show(true, true);
            }

            if (!isUnderHidingBlocker)
            {
                foreach (var blocker in cell.Blockers)
                {
                    blocker.Value.Show(true, true);
                }
            }
            else
            {
                // All blockers are hidden first, and then the first one the priorities mark as
                // hiding is shown again, so this order leaves only that blocker visible.
                foreach (var blocker in cell.Blockers)
                {
                    blocker.Value.Show(false, true);
                }

                var itemWithPriority = cell.Blockers.FirstOrDefault(c => _priorities.IsHidingBlocker(c.Key)).Value;
                var animatedForced = itemWithPriority.IsAppeared || !add;
                itemWithPriority.Show(true, animatedForced);
            }
        }
    }
}
