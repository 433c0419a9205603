/*
 * Holds the runtime Match3 board: a column-by-row cell grid, the list of drop generators and the
 * bags, none of them serialized. Each grid query walks every column and, within it, every row,
 * collecting matches into a new list, so results come back in column-major order. Reset drops all
 * three references; the counts and grid queries then fail until Cells is assigned again.
 */
namespace Models.Roots.Players.Scenes.Match3
{
    using System.Collections.Generic;
    using global::Match3.Fields.Bags;
    using global::Match3.Fields.Cells;
    using global::Match3.Items;
    using global::Match3.Items.DropGenerators;
    using global::Match3.Items.Generators;
    using global::Scenes.Match3.Items;

    public class FieldModel
    {
        #region Properties

        /// <summary>
        /// Dimension 0 of Cells is columns and dimension 1 is rows. A grid created as new Cell[9,7]
        /// reports 9 columns and 7 rows.
        /// </summary>
        public int ColumnsCount
        {
            get { return Cells.GetLength(0); }
        }

        public int RowsCount
        {
            get { return Cells.GetLength(1); }
        }

        #endregion

        /// <summary>
        /// Indexed as [column, row]. The queries dereference every element, so no cell may be null.
        /// </summary>
        public Cell[,] Cells;

        public List<DropGenerator> DropGenerators;

        public Bag[] Bags;

        #region Mixins

        public void Reset()
        {
            Cells = null;
            DropGenerators = null;
            Bags = null;
        }

        /// <summary>
        /// Collects generators whose GeneratorId matches. The as-cast adds a null to the list when
        /// a matching generator is not a T.
        /// </summary>
        public List<T> GetAllGenerators<T>(GeneratorId generatorId)
            where T : Generator
        {
            var generators = new List<T>();

            for (var columnIndex = 0; columnIndex < ColumnsCount; ++columnIndex)
            {
                for (var rowIndex = 0; rowIndex < RowsCount; ++rowIndex)
                {
                    var cell = Cells[columnIndex, rowIndex];

                    if (cell.Generator != null && cell.Generator.GeneratorId == generatorId)
                    {
                        generators.Add(cell.Generator as T);
                    }
                }
            }

            return generators;
        }

        /// <summary>
        /// Looks up itemId in each cell's Blockers map and skips cells without that key. The
        /// explicit cast throws if the stored blocker is not a T.
        /// </summary>
        public List<T> GetAllBlockers<T>(ItemId itemId)
            where T : IItem
        {
            var blockers = new List<T>();

            for (var columnIndex = 0; columnIndex < ColumnsCount; ++columnIndex)
            {
                for (var rowIndex = 0; rowIndex < RowsCount; ++rowIndex)
                {
                    var cell = Cells[columnIndex, rowIndex];

                    if (cell.Blockers.ContainsKey(itemId))
                    {
                        blockers.Add((T) cell.Blockers[itemId]);
                    }
                }
            }

            return blockers;
        }

        public List<T> GetAllMainItems<T>(ItemId itemId)
            where T : IItem
        {
            var items = new List<T>();

            for (var columnIndex = 0; columnIndex < ColumnsCount; ++columnIndex)
            {
                for (var rowIndex = 0; rowIndex < RowsCount; ++rowIndex)
                {
                    var cell = Cells[columnIndex, rowIndex];

                    // Empty cells and items with a different id are skipped before any super
                    // check.
                    if (cell.Item == null || cell.Item.ItemId != itemId)
                    {
                        continue;
                    }

                    // Items that cannot be super are always included. Super tiles are included
                    // unless they are SuperLong, and any other super item only when its SuperId is
                    // Simple (not super).
                    var superable = cell.Item as global::Match3.Items.Properties.ISuperable;

                    if (superable == null)
                    {
                        items.Add((T) cell.Item);
                    }
                    else if (itemId == ItemId.Tile)
                    {
                        // For tiles the rule is exclusion: every SuperId except SuperLong passes.
                        // For example, a Simple tile is kept and a SuperLong tile is dropped.
                        if (superable.SuperId != global::Scenes.Match3.Items.Components.Supers.SuperId.SuperLong)
                        {
                            items.Add((T) cell.Item);
                        }
                    }
                    else if (superable.SuperId == global::Scenes.Match3.Items.Components.Supers.SuperId.Simple)
                    {
                        items.Add((T) cell.Item);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Scans the flat DropGenerators list rather than the grid and keeps its order. The list
        /// must be non-null, and its count is read once before the loop. A matching entry that is
        /// not a T is added as null.
        /// </summary>
        public List<T> GetAllDropGenerators<T>(DropGeneratorId dropGeneratorId)
            where T : DropGenerator
        {
            var dropGenerators = new List<T>();
            var dropGeneratorsCount = DropGenerators.Count;

            for (var i = 0; i < dropGeneratorsCount; ++i)
            {
                var dropGenerator = DropGenerators[i];

                if (dropGenerator.DropGeneratorId == dropGeneratorId)
                {
                    dropGenerators.Add(dropGenerator as T);
                }
            }

            return dropGenerators;
        }

        #endregion
    }
}
