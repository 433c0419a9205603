/*
 * Fills a fresh GroundModel in one fixed pass: first-row tags, an optional tutorial column, row 1
 * blocks, bottom-row treasures, rooms, booster patterns, walls, tunnels, random blocks, treasures,
 * boosters and finally the stone eater. Earlier steps claim cells by tag, and every later step
 * skips or rejects cells whose Tag is not Empty, so the order decides precedence; rooms and
 * tunnels are only tagged and therefore stay open space. Random blocks use AddObject and leave
 * their tag Empty, which is why treasures and boosters can then go into them.
 * UnityEngine.Random.Range with ints excludes the max.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Digger
{
    public class GroundModelGenerator
    {        
        private readonly GroundModel _groundModel;        
        private readonly ObjectModelFactory _objectModelFactory;
        private readonly DiggerProgressController _diggerProgressController;
        
        /// <summary>
        /// Top variants decrease the column and Bottom variants increase it; Left variants decrease
        /// the row and Right variants increase it.
        /// </summary>
        private enum TunnelDirection
        {
            TopLeft,
            TopRight,
            BottomLeft,
            BottomRight
        }

        /// <summary>
        /// Alternates on every tunnel cell: Vertical changes the column and Horizontal changes the
        /// row.
        /// </summary>
        private enum TunnelGenerationStep
        {
            Horizontal,
            Vertical
        }

        public GroundModelGenerator(GroundModel groundModel, ObjectModelFactory objectModelFactory, DiggerProgressController diggerProgressController)
        {
            _groundModel = groundModel;
            _objectModelFactory = objectModelFactory;
            _diggerProgressController = diggerProgressController;
        }

        /// <summary>
        /// Meant to run once per model; a second call on the same model throws when the stone eater
        /// is added again to cell (3, 0).
        /// </summary>
        public GroundModel FillGroundModel()
        {
            FillTagsForFirstRow();
            // The tutorial tags must come before GenerateFirstRow, which skips non-Empty cells, so
            // (3, 1) keeps its tutorial block.
            if (!_diggerProgressController.IsTutorialCompleted)
                GenerateCellForTutorial();
            GenerateFirstRow();
            GenerateBottomRow();
            GenerateRooms();
            GenerateBoostersPatterns();
            GenerateWalls();
            GenerateTunnels();
            GenerateBlocks();
            GenerateTreasures();
            GenerateBoosters();
            GenerateStoneEater();
            return _groundModel;
        }

        private void GenerateStoneEater()
        {
            // Column 3, row 0 is the middle of the row FillTagsForFirstRow tagged, which no other
            // step fills.
            var stoneEater = _objectModelFactory.CreateInstance<StoneEaterModel>(null);
            _groundModel.Cells[3, 0].AddObject(ObjectType.StoneEater, stoneEater);
            _groundModel.StoneEater = stoneEater;
        }

        private void FillTagsForFirstRow()
        {
            for (int i = 0; i < 7; i++)
                _groundModel.Cells[i, 0].Tag = CellTag.FirstRow;
        }
        
        /// <summary>
        /// Column 3, rows 1 to 3: three X1 blocks, with an X1 treasure sharing the middle cell.
        /// </summary>
        private void GenerateCellForTutorial()
        {
            _groundModel.Cells[3, 1].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.Tutorial);
            _groundModel.Cells[3, 2].Tag = CellTag.Tutorial;
            _groundModel.Cells[3, 2].AddObject(ObjectType.Block, CreateBlock(BlockModel.Type.X1));
            _groundModel.Cells[3, 2].AddObject(ObjectType.Treasure, CreateTreasure(TreasureModel.Type.X1));
            _groundModel.Cells[3, 3].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.Tutorial);
        }

        /// <summary>
        /// Puts an X1 block in every untagged cell of row 1 and retags it FirstRow.
        /// </summary>
        private void GenerateFirstRow()
        {
            for (int column = 0; column < 7; column++)
            {
                if (_groundModel.Cells[column, 1].Tag != CellTag.Empty)
                    continue;

                _groundModel.Cells[column, 1].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.FirstRow);
            }
        }

        private void GenerateBottomRow()
        {
            // Removing 4 of 7 indexes leaves 3 distinct random columns, each getting an X1 block
            // with an X4 treasure in row 100. The other 4 stay Empty for the later steps.
            var columnsIndexes = new List<int> { 0, 1, 2, 3, 4, 5, 6 };

            for (var i = 0; i < 4; i++) // delete 4 random columns indexes
                columnsIndexes.RemoveAt(UnityEngine.Random.Range(0, columnsIndexes.Count));

            for (int i = 0; i < columnsIndexes.Count; i++)
            {
                _groundModel.Cells[columnsIndexes[i], 100].Tag = CellTag.LastRow;
                _groundModel.Cells[columnsIndexes[i], 100].AddObject(ObjectType.Block, CreateBlock(BlockModel.Type.X1));
                _groundModel.Cells[columnsIndexes[i], 100].AddObject(ObjectType.Treasure, CreateTreasure(TreasureModel.Type.X4));
            }
        }

        private void GenerateRooms()
        {
            // Makes 3 to 10 rooms, each in its own band of 98 / roomsCount rows (integer
            // division). Example: 4 rooms give bands of 24 rows, and room 1 with 3 rows starts in
            // [28, 45), so its last row is at most 46. A room spans 2 to 5 columns and starts
            // below column 8 - columnsCount, so it always ends by column 6.
            var roomsCount = UnityEngine.Random.Range(3, 11);
            var roomDistanceForEachRoom = 98 / roomsCount;
            for (int i = 0; i < roomsCount; i++)
            {
                var columnsCount = UnityEngine.Random.Range(2, 6);
                var rowsCount = UnityEngine.Random.Range(2, 6);
                var column = UnityEngine.Random.Range(0, 8 - columnsCount);
                var row = UnityEngine.Random.Range(4 + i * roomDistanceForEachRoom, (i + 1) * roomDistanceForEachRoom - rowsCount);

                for (int j = column; j < column + columnsCount; j++)
                {
                    for (int k = row; k < row + rowsCount; k++)
                    {
                        _groundModel.Cells[j, k].Tag = CellTag.Room;
                    }
                }
            }
        }

        private void GenerateBoostersPatterns()
        {
            // Each of the three patterns appears independently with a one-in-two chance.
            var randomBooster1 = UnityEngine.Random.Range(0, 2) == 0;
            var randomBooster2 = UnityEngine.Random.Range(0, 2) == 0;
            var randomBooster3 = UnityEngine.Random.Range(0, 2) == 0;

            if (randomBooster1)
            {
                // The chosen row must be fully free and not directly above or below any Room or
                // BoostersPattern cell.
                var freeRows = _groundModel.GetFreeRows(new List<CellTag> { CellTag.Room, CellTag.BoostersPattern });
                var row = freeRows[UnityEngine.Random.Range(0, freeRows.Count)];
                for (int i = 0; i < 7; i++)
                {
                    var cellData = row[i];
                    // Seven boosters in a line: bombs with a first-aid kit in the middle column.
                    cellData.AddObjectAndTag(ObjectType.Booster, CreateBooster(i == 3 ? BoosterModel.Type.FirstAidKit : BoosterModel.Type.Bomb), CellTag.BoostersPattern);
                }
            }

            if (randomBooster2)
            {
                var freeRows = _groundModel.GetFreeRows(new List<CellTag> { CellTag.Room, CellTag.BoostersPattern });
                var row = freeRows[UnityEngine.Random.Range(0, freeRows.Count)];
                // Columns 1 to 5 hold bomb, block, pepper, block, bomb; columns 0 and 6 keep an
                // Empty tag for later steps.
                row[1].AddObjectAndTag(ObjectType.Booster, CreateBooster(BoosterModel.Type.Bomb), CellTag.BoostersPattern);
                row[2].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                row[3].AddObjectAndTag(ObjectType.Booster, CreateBooster(BoosterModel.Type.Pepper), CellTag.BoostersPattern);
                row[4].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                row[5].AddObjectAndTag(ObjectType.Booster, CreateBooster(BoosterModel.Type.Bomb), CellTag.BoostersPattern);
            }

            if (randomBooster3)
            {
                // Each group is a run of at least 4 consecutive free rows; for a longer run,
                // rowsOffset picks a 4-row window inside it. Example: a 6-row run gives an offset
                // of 0, 1 or 2.
                var freeRows = _groundModel.GetGroupsOfFreeRows(4, new List<CellTag> { CellTag.Room, CellTag.BoostersPattern });
                var rows = freeRows[UnityEngine.Random.Range(0, freeRows.Count)];
                var rowsOffset = 0;
                if (rows.Count > 4)
                    rowsOffset = UnityEngine.Random.Range(0, rows.Count + 1 - 4);
                // Builds a frame. The top row holds perforators at both ends, a pepper in the
                // middle and blocks between them. Columns 0 and 6 continue down three rows as
                // block, block, bomb. Rows 1 to 3 of columns 1 to 5 stay Empty.
                rows[rowsOffset][0].AddObjectAndTag(ObjectType.Booster, CreateBooster(BoosterModel.Type.Perforator), CellTag.BoostersPattern);
                rows[rowsOffset][1].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                rows[rowsOffset][2].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                rows[rowsOffset][3].AddObjectAndTag(ObjectType.Booster, CreateBooster(BoosterModel.Type.Pepper), CellTag.BoostersPattern);
                rows[rowsOffset][4].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                rows[rowsOffset][5].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                rows[rowsOffset][6].AddObjectAndTag(ObjectType.Booster, CreateBooster(BoosterModel.Type.Perforator), CellTag.BoostersPattern);
                rows[rowsOffset + 1][0].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                rows[rowsOffset + 2][0].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                rows[rowsOffset + 3][0].AddObjectAndTag(ObjectType.Booster, CreateBooster(BoosterModel.Type.Bomb), CellTag.BoostersPattern);
                rows[rowsOffset + 1][6].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                rows[rowsOffset + 2][6].AddObjectAndTag(ObjectType.Block, CreateBlock(BlockModel.Type.X1), CellTag.BoostersPattern);
                rows[rowsOffset + 3][6].AddObjectAndTag(ObjectType.Booster, CreateBooster(BoosterModel.Type.Bomb), CellTag.BoostersPattern);
            }
        }

        private void GenerateWalls()
        {
            // Makes 2 to 4 walls. Each is a full row of invulnerable blocks with one random gap.
            // Because Wall is a forbidden neighbour tag, no wall lies directly above or below
            // another wall or a pattern.
            var iterationsCount = UnityEngine.Random.Range(2, 5);
            for (int i = 0; i < iterationsCount; i++)
            {
                var freeRows = _groundModel.GetFreeRows(new List<CellTag> { CellTag.Wall, CellTag.BoostersPattern });
                var row = freeRows[UnityEngine.Random.Range(0, freeRows.Count)];
                var emptyColumnIndex = UnityEngine.Random.Range(0, 7);
                for (int j = 0; j < 7; j++)
                {
                    // The gap is tagged Wall too, so later steps leave it empty and it stays the
                    // only opening in the row.
                    if (j != emptyColumnIndex)
                        row[j].AddObjectAndTag(ObjectType.InvulnerableBlock, _objectModelFactory.CreateInstance<InvulnerableBlockModel>(null), CellTag.Wall);
                    else
                        row[j].Tag = CellTag.Wall;
                }
            }
        }

        private void GenerateTunnels()
        {
            // Makes 5 to 10 tunnels, each a staircase path. The start must be an Empty cell in
            // rows 3 to 99, and each step moves one cell, alternating between a column change and
            // a row change as tunnelDirection sets. Example: start (3, 40), length 3, TopRight
            // gives column 2, then row 41, then column 1, so the cells are (3,40), (2,40), (2,41),
            // (1,41).
            var tunnelsCount = UnityEngine.Random.Range(5, 11);
            for (int i = 0; i < tunnelsCount; i++)
            {
                var rightTunnel = false;
                var cellsForTunnel = new List<CellModel>();
                do
                {
                    cellsForTunnel.Clear();
                    var row = UnityEngine.Random.Range(3, 100);
                    var column = UnityEngine.Random.Range(0, 7);
                    var cell = _groundModel.Cells[column, row];
                    // In a do-while, continue jumps to the condition; rightTunnel is still false,
                    // so a new start is drawn.
                    if (cell.Tag != CellTag.Empty)
                    {
                        continue;
                    }
                    cellsForTunnel.Add(cell);
                    var tunnelLength = UnityEngine.Random.Range(3, 7);
                    var tunnelDirection = (TunnelDirection)UnityEngine.Random.Range(0, Enum.GetValues(typeof(TunnelDirection)).Length);
                    var generationStep = TunnelGenerationStep.Vertical;
                    
                    for (int j = 0; j < tunnelLength; j++)
                    {
                        switch (generationStep)
                        {
                            case TunnelGenerationStep.Vertical:
                                switch (tunnelDirection)
                                {
                                    case TunnelDirection.TopLeft:
                                    case TunnelDirection.TopRight:
                                        column -= 1;
                                        break;
                                    case TunnelDirection.BottomLeft:
                                    case TunnelDirection.BottomRight:
                                        column += 1;
                                        break;
                                }
                                break;
                            case TunnelGenerationStep.Horizontal:
                                switch (tunnelDirection)
                                {
                                    case TunnelDirection.TopLeft:
                                    case TunnelDirection.BottomLeft:
                                        row -= 1;
                                        break;
                                    case TunnelDirection.TopRight:
                                    case TunnelDirection.BottomRight:
                                        row += 1;
                                        break;
                                }
                                break;
                        }

                        var nextCell = _groundModel.GetCellData(column, row);
                        // An attempt ends at the grid edge or at any tagged cell, including
                        // earlier tunnels, rooms and walls.
                        if (nextCell == null || nextCell.Tag != CellTag.Empty)
                        {
                            break;
                        }
                        // Also refuses a cell lying directly under a BoostersPattern cell.
                        if (row > 0 && _groundModel.Cells[column, row - 1].Tag == CellTag.BoostersPattern)
                            break;
                        cellsForTunnel.Add(nextCell);
                        generationStep = generationStep == TunnelGenerationStep.Vertical
                            ? TunnelGenerationStep.Horizontal
                            : TunnelGenerationStep.Vertical;
                    }

                    // Counts include the start cell, so a tunnel of length L is L + 1 cells; the
                    // do-while repeats until such a tunnel fits, with no cap on attempts.
                    if (cellsForTunnel.Count == tunnelLength + 1)
                        rightTunnel = true;
                }
                while (!rightTunnel);

                foreach (var cellModel in cellsForTunnel)
                {
                    // Tunnels are only tagged, so later steps place nothing in them.
                    cellModel.Tag = CellTag.Tunnel;
                }
            }
        }

        /// <summary>
        /// Rolls every still-Empty cell with the odds noted below; cells that receive blocks keep
        /// their Empty tag.
        /// </summary>
        private void GenerateBlocks()
        {
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 101; j++)
                {
                    if (_groundModel.Cells[i, j].Tag != CellTag.Empty)
                        continue;
                    var random = UnityEngine.Random.Range(0f, 1f);
                    if (random < 0.15f) // 15% random empty block
                    {
                        // An empty roll directly under a BoostersPattern cell is redone, because
                        // j-- makes the loop revisit the same cell. Such a cell therefore always
                        // ends up with a block of some kind.
                        if (j > 0 && _groundModel.Cells[i, j - 1].Tag == CellTag.BoostersPattern)
                            j--;
                        continue;
                    }
                    if (random < 0.65f) // 50% random x1 block
                        _groundModel.Cells[i, j].AddObject(ObjectType.Block, CreateBlock(BlockModel.Type.X1));
                    else if (random < 0.85f) // 20% random x2 block
                        _groundModel.Cells[i, j].AddObject(ObjectType.Block, CreateBlock(BlockModel.Type.X2));
                    else if (random < 0.95f) // 10% random x3 block
                        _groundModel.Cells[i, j].AddObject(ObjectType.Block, CreateBlock(BlockModel.Type.X3));
                    else
                    {
                        // canPlaceInvulnerableBlock turns true when any neighbour already holds an
                        // InvulnerableBlock, and the same cell is then rerolled. So an
                        // invulnerable block placed here never touches another, wall blocks
                        // included.
                        var coordsAround = new CellCoords(i, j).GetAdjacentAndDiagonalCoords();
                        var canPlaceInvulnerableBlock = false;
                        foreach (var coords in coordsAround)
                        {
                            if(_groundModel.Cells[coords.Column, coords.Row].Objects.ContainsKey(ObjectType.InvulnerableBlock))
                                canPlaceInvulnerableBlock = true;
                        }

                        if (canPlaceInvulnerableBlock)
                        {
                            j--;
                            continue;
                        }
                        
                        _groundModel.Cells[i, j].AddObject(ObjectType.InvulnerableBlock, _objectModelFactory.CreateInstance<InvulnerableBlockModel>(null)); // 5% random invulnerable block
                    }

                }
            }
        }

        private void GenerateTreasures()
        {
            // 7 * 101 = 707, then / 10 = 70, then / 4 = 17 treasures per band.
            var countOfTreasuresOnEveryLayer = _groundModel.Cells.GetLength(0) * _groundModel.Cells.GetLength(1) / 10 / 4;
            // Because the max is exclusive, the bands are rows 1-29, 31-69, 71-89 and 91-98; rows
            // 30, 70, 90 and 99 get no treasure here.
            AddTreasures(countOfTreasuresOnEveryLayer, 1, 30, new List<TreasureModel.Type> { TreasureModel.Type.X1, TreasureModel.Type.X2 });
            AddTreasures(countOfTreasuresOnEveryLayer, 31, 70, new List<TreasureModel.Type> { TreasureModel.Type.X1, TreasureModel.Type.X2, TreasureModel.Type.X3 });
            AddTreasures(countOfTreasuresOnEveryLayer, 71, 90, new List<TreasureModel.Type> { TreasureModel.Type.X2, TreasureModel.Type.X3, TreasureModel.Type.X4 });
            AddTreasures(countOfTreasuresOnEveryLayer, 91, 99, new List<TreasureModel.Type> { TreasureModel.Type.X3, TreasureModel.Type.X4 });
        }

        private void AddTreasures(int countOnLayer, int minRow, int maxRow, List<TreasureModel.Type> treasureTypes)
        {
            // An invalid pick decrements i, so the same slot is retried until countOnLayer cells
            // are filled.
            for (int i = 0; i < countOnLayer; i++)
            {
                var column = UnityEngine.Random.Range(0, 7);
                var row = UnityEngine.Random.Range(minRow, maxRow);
                var cell = _groundModel.GetCellData(column, row);
                
                if (!IsValidCellForTreasureOrBooster(column, row, cell))
                {
                    i--;
                    continue;
                }
                
                cell.AddObject(ObjectType.Treasure, CreateTreasure(treasureTypes[UnityEngine.Random.Range(0, treasureTypes.Count)]));
            }
        }

        /// <summary>
        /// A cell is valid only if its tag is still Empty, which excludes rooms, tunnels, walls,
        /// patterns and the first and last rows. It must also hold no treasure, booster or
        /// invulnerable block yet. Below row 100, the cell underneath must hold at least one
        /// object. Because treasures come first and each check excludes the other, no cell gets
        /// both a treasure and a booster here.
        /// </summary>
        private bool IsValidCellForTreasureOrBooster(int column, int row, CellModel cell)
        {
            return cell.Tag == CellTag.Empty
                   && !cell.Objects.ContainsKey(ObjectType.Treasure)
                   && !cell.Objects.ContainsKey(ObjectType.Booster)
                   && !cell.Objects.ContainsKey(ObjectType.InvulnerableBlock)
                   && (row >= 100 || (row < 100 && _groundModel.Cells[column, row + 1].Objects.Count > 0));
        }

        private void GenerateBoosters()
        {
            // 707 / 10 = 70, which after truncation gives 24 bombs, 24 peppers, 14 perforators and
            // 7 first-aid kits.
            var countOfBoosters = _groundModel.Cells.GetLength(0) * _groundModel.Cells.GetLength(1) / 10;
            AddBoosters((int)(countOfBoosters * 0.35f), BoosterModel.Type.Bomb);
            AddBoosters((int)(countOfBoosters * 0.35f), BoosterModel.Type.Pepper);
            AddBoosters((int)(countOfBoosters * 0.2f), BoosterModel.Type.Perforator);
            AddBoosters((int)(countOfBoosters * 0.1f), BoosterModel.Type.FirstAidKit);
        }


        private void AddBoosters(int count, BoosterModel.Type boosterType)
        {
            for (int i = 0; i < count; i++)
            {
                var column = UnityEngine.Random.Range(0, 7);
                // Rows 1 to 100; a row-100 cell passes only if its tag is Empty, that is, one of
                // the four columns GenerateBottomRow left alone.
                var row = UnityEngine.Random.Range(1, 101);
                var cell = _groundModel.GetCellData(column, row);

                if (!IsValidCellForTreasureOrBooster(column, row, cell))
                {
                    i--;
                    continue;
                }

                cell.AddObject(ObjectType.Booster, CreateBooster(boosterType));
            }
        }

        private ObjectModel CreateBooster(BoosterModel.Type boosterType)
        {
            // Maps the type to its model class; any other type returns null.
            switch (boosterType)
            {
                case BoosterModel.Type.Bomb:
                    return _objectModelFactory.CreateInstance<BombModel>(new BoosterModelParams(boosterType));
                case BoosterModel.Type.FirstAidKit:
                    return _objectModelFactory.CreateInstance<FirstAidKitModel>(new BoosterModelParams(boosterType));
                case BoosterModel.Type.Pepper:
                    return _objectModelFactory.CreateInstance<PepperModel>(new BoosterModelParams(boosterType));
                case BoosterModel.Type.Perforator:
                    return _objectModelFactory.CreateInstance<PerforatorModel>(new BoosterModelParams(boosterType));
            }

            return null;
        }
        
        private ObjectModel CreateTreasure(TreasureModel.Type treasureType)
        {
            return _objectModelFactory.CreateInstance<TreasureModel>(new TreasureModelParams(treasureType));
        }

        private ObjectModel CreateBlock(BlockModel.Type blockType)
        {
            return _objectModelFactory.CreateInstance<BlockModel>(new BlockModelParams(blockType));
        }
    }
}
