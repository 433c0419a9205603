/*
 * Holds one level's settings and cell grid, and converts them to and from a JSON object. The
 * constructor builds a default grid of simple tiles of any color. ReadFromJson replaces the
 * settings, rebuilds the grid from the "items" array, and then places generator items into the
 * cells their generators name. While cells are read, three callbacks set up pieces that span
 * several cells: treasures, stone eaters and totems get a DBG of every coordinate they cover,
 * attached to the item in their anchor cell. ToJson writes the settings back, encoding hole cells
 * as null or true and other cells through their own ToJson.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using JsonObject;
using Match3.Fields;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Generators;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Bugs;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3;
using Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots;
using Match3.Models.Seasons.Levels.Rows;
using Match3.Models.Seasons.Levels.Rows.Cells;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Seasons.Levels.Stars;
using Match3.Models.Seasons.Levels.Tasks;
using Match3.Models.Seasons.Levels.TilesDropChances;
using Match3.Models.Seasons.Levels.Tutorials;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Treasures;
using Match3.Tools.ModeMode;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Items.Substrates.Treasures;
using Utils.Extensions;
using DBG = DrareRen.Match3.GroupChildrenCoords;

#endregion

namespace Match3.Models.Seasons.Levels
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    [Serializable]
    public class LevelModel
    {
        /// <summary>
        /// Key names are shared by ReadFromJson and ToJson, so a level that is written and read
        /// back uses the same names.
        /// </summary>
        private const string MOVES_KEY = "moves";
        private const string ROWS_KEY = "rows";
        private const string COLS_KEY = "cols";
        private const string BRONZE_KEY = "bronze";
        private const string SILVER_KEY = "silver";
        private const string GOLD_KEY = "gold";
        private const string TARGETOUTPUTS_KEY = "targetOutputs";
        private const string FACTOR_KEY = "factor";
        private const string TARGETS_KEY = "targets";
        private const string DROPS_KEY = "drops";
        private const string BALANCE_KEY = "balance";
        private const string ITEMS_KEY = "items";
        private const string HARD_KEY = "hard";
        private const string TUTORIAL_KEY = "tutorial";
        private const string GRAVITY_KEY = "gravity";
        public Gravity Gravity;

        public int Balance;
        public bool IsHard;

        public int Moves = 30;
        public int RowsCount = 9;
        public int ColumnsCount = 9;
        public StarsModel Stars = new StarsModel();
        /// <summary>
        /// Fixed at nine entries. ReadFromJson copies "targetOutputs" into it from index 0, so a
        /// shorter array leaves the later entries unchanged.
        /// </summary>
        public bool[] Bags = new bool[9];
        public TilesDropChancesModel TilesDropChances = new TilesDropChancesModel();
        public TasksModel Tasks = new TasksModel();
        public DropsModel Drops = new DropsModel();
        public GeneratorsModel Generators = new GeneratorsModel();
        public TutorialModel Tutorial = new TutorialModel();
        public List<RowModel> Rows = new List<RowModel>();

        /// <summary>
        /// Builds the default 9x9 grid from the initial field values, with one simple tile of
        /// ItemColor.Any in each cell.
        /// </summary>
        public LevelModel()
        {
            for (var i = 0; i < RowsCount; i++)
            {
                Rows.Add(new RowModel());
                var row = Rows[Rows.Count - 1];
                for (var j = 0; j < ColumnsCount; j++)
                {
                    // Coords takes the column first and then the row, so j is the column and i is
                    // the row.
                    var cell = new CellModel(new Coords(j, i));
                    row.Cells.Add(cell);
                    cell.Items.Add(new ItemModel(ItemId.Tile, new ItemModel.Param(SuperId.Simple),
                        new ItemModel.Param(ItemColor.Any)));
                }
            }
        }


        /// <summary>
        /// The order of steps matters. RowsCount and ColumnsCount must be read before
        /// ReadItemsFromJson, because they size the new grid. Tasks must be read before the items,
        /// because the stone eater callback changes every loaded task. Generators must be read
        /// before CreateItemsForGenerators uses their coordinates.
        /// </summary>
        public void ReadFromJson(JSON jsonObject)
        {
            Gravity = (Gravity) jsonObject.ToInt(GRAVITY_KEY);
            Moves = jsonObject.ToInt(MOVES_KEY);
            RowsCount = jsonObject.ToInt(ROWS_KEY);
            IsHard = jsonObject.ToBoolean(HARD_KEY);
            ColumnsCount = jsonObject.ToInt(COLS_KEY);
            Stars = new StarsModel(jsonObject.ToInt(BRONZE_KEY), jsonObject.ToInt(SILVER_KEY), jsonObject.ToInt(GOLD_KEY));
            var bags = jsonObject.ToArray<bool>(TARGETOUTPUTS_KEY);
            if (bags != null)
            {
                Array.Copy(bags, Bags, bags.Length);
            }

            // These sub-models read into their existing instances, whereas Stars is replaced with
            // a new object.
            TilesDropChances.ReadFromJson(jsonObject.ToJSON(FACTOR_KEY));
            Tasks.ReadFromJson(jsonObject.ToJSON(TARGETS_KEY));
            Drops.ReadFromJson(jsonObject.ToJSON(DROPS_KEY));
            // A missing "tutorial" key is read as an empty tutorial.
            var tutorial = jsonObject.ToArray<JSON>(TUTORIAL_KEY);
            Tutorial.ReadFromJson(tutorial != null ? tutorial.ToList() : new List<JSON>());
            ReadItemsFromJson(jsonObject);
            Generators.ReadFromJson(jsonObject);
            CreateItemsForGenerators();

            // If reading "balance" throws, the exception is swallowed and Balance keeps its
            // previous value, which is 0 on a new instance.
            try
            {
                Balance = jsonObject.ToInt(BALANCE_KEY);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public JSON ToJson()
        {
            var json = new JSON();
            json.fields.Add(MOVES_KEY, Moves);
            json.fields.Add(ROWS_KEY, RowsCount);
            json.fields.Add(HARD_KEY, IsHard);
            json.fields.Add(COLS_KEY, ColumnsCount);
            json.fields.Add(BRONZE_KEY, Stars.FirstStarScore);
            json.fields.Add(SILVER_KEY, Stars.SecondStarScore);
            json.fields.Add(GOLD_KEY, Stars.ThirdStarScore);
            json.fields.Add(TARGETOUTPUTS_KEY, Bags);
            json.fields.Add(FACTOR_KEY, TilesDropChances.ToJson());
            json.fields.Add(TARGETS_KEY, Tasks.ToJson());
            json.fields.Add(DROPS_KEY, Drops.ToJson());
            // Generators adds its own keys directly to the same object, so they are stored
            // alongside the top-level fields rather than under a nested key.
            Generators.WriteToJson(json);
            json.fields.Add(ITEMS_KEY, GetItemsJsons());
            return json;
        }

        /// <summary>
        /// Adds one generator item to the cell at each parrot, bug and owl V3 generator's
        /// coordinates. Generators whose column or row is at or beyond the grid size are skipped;
        /// on a 9x9 grid, a generator at column 9 adds nothing.
        /// </summary>
        private void CreateItemsForGenerators()
        {
            foreach (var parrotGenerator in Generators.ParrotGenerators)
            {
                if (parrotGenerator.Coords.Column >= ColumnsCount || parrotGenerator.Coords.Row >= RowsCount)
                {
                    continue;
                }

                Rows[parrotGenerator.Coords.Row].Cells[parrotGenerator.Coords.Column]
                    .Items.Add(new ItemModel(ItemId.ParrotGenerator));
            }

            foreach (var bugGenerator in Generators.BugsGenerators)
            {
                if (bugGenerator.Coords.Column >= ColumnsCount || bugGenerator.Coords.Row >= RowsCount)
                {
                    continue;
                }

                Rows[bugGenerator.Coords.Row].Cells[bugGenerator.Coords.Column]
                    .Items.Add(new ItemModel(ItemId.BugGenerator));
            }

            foreach (var owlGeneratorsV3 in Generators.OwlGeneratorsV3)
            {
                if (owlGeneratorsV3.Coords.Column >= ColumnsCount || owlGeneratorsV3.Coords.Row >= RowsCount)
                {
                    continue;
                }

                Rows[owlGeneratorsV3.Coords.Row].Cells[owlGeneratorsV3.Coords.Column]
                    .Items.Add(new ItemModel(ItemId.OwlGenerator));
            }
        }

        /// <summary>
        /// Discards the current grid and builds an empty RowsCount x ColumnsCount grid. It then
        /// walks "items" as a list of rows, each row being a list of cell entries. A bool entry
        /// becomes a NotThroughHole item, a JSON entry is read by the cell itself, and any other
        /// entry, including null, becomes a ThroughHole item.
        /// </summary>
        private void ReadItemsFromJson(JSON jsonObject)
        {
            Rows = new List<RowModel>();
            for (var i = 0; i < RowsCount; i++)
            {
                Rows.Add(new RowModel());
                for (var j = 0; j < ColumnsCount; j++)
                {
                    Rows[i].Cells.Add(new CellModel(new Coords(j, i)));
                }
            }

            var rowsItems = jsonObject.fields[ITEMS_KEY] as List<object>;
            for (var i = 0; i < rowsItems.Count; i++)
            {
                var cellsItems = rowsItems[i] as List<object>;
                for (var j = 0; j < cellsItems.Count; j++)
                {
                    var cellWasReadAsThroughHole = false;
                    // Any bool counts here, true or false, and the value itself is not used.
                    if (cellsItems[j] != null && cellsItems[j] is bool)
                    {
                        Rows[i][j].Items.Add(new ItemModel(ItemId.NotThroughHole));
                        cellWasReadAsThroughHole = true;
                    }

                    var cellWasRead = false;
                    if (!cellWasReadAsThroughHole)
                    {
                        var json = cellsItems[j] as JSON;
                        if (json != null)
                        {
                            // The cell calls back into this model for stone eaters, the last cell
                            // of a treasure, and totems, so those handlers can reach neighbouring
                            // cells of the grid that was just built.
                            Rows[i][j].ReadFromJson(json, OnStoneEaterReading, OnLastTreasureCellReading,
                                OnTotemReading);
                            cellWasRead = true;
                        }
                    }

                    if (!cellWasReadAsThroughHole && !cellWasRead)
                    {
                        Rows[i][j].Items.Add(new ItemModel(ItemId.ThroughHole));
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the encoding that ReadItemsFromJson expects: null for a ThroughHole cell, true
        /// for a NotThroughHole cell, otherwise the cell's JSON. Loops stop at the smaller of the
        /// declared size and the actual list size, so a grid shorter than the counts does not
        /// throw.
        /// </summary>
        private List<object> GetItemsJsons()
        {
            var rows = new List<object>();
            for (var i = 0; i < RowsCount && i < Rows.Count; i++)
            {
                var cellsJsons = new List<object>();
                var row = Rows[i];
                for (var j = 0; j < ColumnsCount && j < row.Cells.Count; j++)
                {
                    var cell = row.Cells[j];
                    // ThroughHole is tested first, so a cell holding both hole items is written as
                    // null.
                    if (cell.Items.Any(itemData => itemData.ItemId == ItemId.ThroughHole))
                    {
                        cellsJsons.Add(null);
                        continue;
                    }

                    if (cell.Items.Any(itemData => itemData.ItemId == ItemId.NotThroughHole))
                    {
                        cellsJsons.Add(true);
                        continue;
                    }

                    cellsJsons.Add(cell.ToJson());
                }

                // Each row is stored as an object array, while the outer container stays a list.
                rows.Add(cellsJsons.ToArray());
            }

            return rows;
        }

        /// <summary>
        /// Derives the treasure's size from its enum name. After the "Treasure_" prefix is removed,
        /// the first character gives the width and the last character gives the height; for a
        /// remainder such as "2x3", that means width 2 and height 3. The covered cells run
        /// rightwards from the anchor column and downwards from the anchor row. The DBG of those
        /// cells is attached to the first Treasure item in the anchor cell.
        /// </summary>
        private void OnLastTreasureCellReading(TreasureModel treasure)
        {
            // Despite its name, col holds the treasure's full anchor coordinates, both column and
            // row.
            var col = treasure.Coords;
            TreasureId id = treasure.TreasureId;
            var idString = id.ToString().Remove(0, "Treasure_".Length);
            var width = idString[0].ToString().ToInt();
            var height = idString[idString.Length - 1].ToString().ToInt();

            var childrenCoords = new List<Coords>();
            for (var i = col.Column; i < col.Column + width; i++)
            {
                for (var j = col.Row; j < col.Row + height; j++)
                {
                    childrenCoords.Add(new Coords(i, j));
                }
            }

            var parentCoords = new DBG(childrenCoords);

            Rows[col.Row].Cells[col.Column].Items
                .First(i => i.ItemId == ItemId.Treasure)
                .Params
                .Add(new ItemModel.Param(parentCoords));
        }

        /// <summary>
        /// Marks every level task as IsUnknownMode, then claims the 2x2 block whose top-left cell
        /// is coords. The whole block must lie inside the grid, or the cell indexing throws. Each
        /// of the four cells gets a StoneEater item whose param is the anchor's coordinates. If a
        /// cell already has a StoneEater, the anchor's coordinates are added as another param
        /// instead, so overlapping stone eaters share one item per cell.
        /// </summary>
        private void OnStoneEaterReading(Coords coords)
        {
            Tasks.LevelTasks.ForEach(task => { task.IsUnknownMode = true; });

            const int cols = 2;
            const int rows = 2;
            var mainCell = Rows[coords.Row].Cells[coords.Column];

            // Children are listed column by column: (c,r), (c,r+1), (c+1,r), (c+1,r+1).
            var childrenCoords = new List<Coords>();
            for (var i = coords.Column; i < coords.Column + cols; i++)
            {
                for (var j = coords.Row; j < coords.Row + rows; j++)
                {
                    childrenCoords.Add(new Coords(i, j));
                }
            }

            for (var i = coords.Column; i < coords.Column + cols; i++)
            {
                for (var j = coords.Row; j < coords.Row + rows; j++)
                {
                    var cell = Rows[j].Cells[i];
                    var stoneEater = cell.Items.FirstOrDefault(item => item.ItemId == ItemId.StoneEater);
                    if (stoneEater != null)
                    {
                        stoneEater.Params.Add(new ItemModel.Param(coords));
                    }
                    else
                    {
                        cell.Items.Add(new ItemModel(ItemId.StoneEater, new ItemModel.Param(coords)));
                    }
                }
            }

            var parentCoords = new DBG(childrenCoords);

            // The anchor cell is inside the block, so the loop above guarantees it has a
            // StoneEater item for First to find.
            mainCell.Items.First(item => item.ItemId == ItemId.StoneEater).Params.Add(new ItemModel.Param(parentCoords));
        }

        /// <summary>
        /// Uses the same 2x2 block as the stone eater handler. Here, though, a new Totem item is
        /// always added to each cell, even if the cell already has one. First then takes the
        /// earliest Totem item in the anchor cell's list and attaches the DBG of all four
        /// coordinates to it.
        /// </summary>
        private void OnTotemReading(Coords coords)
        {
            const int cols = 2;
            const int rows = 2;
            var mainCell = Rows[coords.Row].Cells[coords.Column];

            var childrenCoords = new List<Coords>();
            for (var i = coords.Column; i < coords.Column + cols; i++)
            {
                for (var j = coords.Row; j < coords.Row + rows; j++)
                {
                    childrenCoords.Add(new Coords(i, j));
                }
            }

            for (var i = coords.Column; i < coords.Column + cols; i++)
            {
                for (var j = coords.Row; j < coords.Row + rows; j++)
                {
                    var cell = Rows[j].Cells[i];
                    cell.Items.Add(new ItemModel(ItemId.Totem, new ItemModel.Param(coords)));
                }
            }

            var parentCoords = new DBG(childrenCoords);

            mainCell.Items
                .First(item => item.ItemId == ItemId.Totem)
                .Params.Add(new ItemModel.Param(parentCoords));
        }
    }
}
