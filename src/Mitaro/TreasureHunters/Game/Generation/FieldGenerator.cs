/*
 * Builds the level's board into the shared field model when Zenject initializes it, then shifts
 * the board to sit centred once all initializers have run. Generation loads the layout and turns
 * the level's colour weights into consecutive ranges. It rerolls random tile colours until no
 * ready three-in-a-row is left or a cap is reached, then creates items, cell generators, generator
 * bases and drop generators and sets up bag markers. Every created piece and background cell
 * starts at zero scale, and Dispose frees the generators stored in the field model; the grid size
 * is fixed at 9 by 9 throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Generation.Events;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.Helpers;
using Mitaro.TreasureHunters.Scenes;
using Zenject;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Mitaro.TreasureHunters.Game.Generation
{
    public class FieldGenerator : IInitializable, IDisposable, IPostInitializable
    {
        /// <summary>
        /// One colour's weight plus its slice [MinValue, MaxValue) of the cumulative range that
        /// GetRandomizedColor draws from; colours with zero or negative weight keep both bounds at
        /// 0 and so can never be drawn.
        /// </summary>
        public class ChanceData
        {
            public float Chance;
            public float MinValue;
            public float MaxValue;
        }

        private readonly FieldGeneratorView _view;
        private readonly ILevelLoadingController _levelLoadingController;
        private readonly SceneParamsRepository _sceneParamsRepository;
        private readonly IInstantiator _instantiator;
        private readonly IFieldModel _fieldModel;
        private readonly IItemsPool _itemsPool;
        
        /// <summary>
        /// Supplies the hiding blocker types that stop a cell from counting in combination checks.
        /// </summary>
        private readonly ItemsPriority _itemsPriority;

        /// <summary>
        /// Filled once per generation by CalculateChances, keyed by the level's colours.
        /// </summary>
        private readonly Dictionary<ItemColor, ChanceData> _chances = new Dictionary<ItemColor, ChanceData>();
        /// <summary>
        /// Sum of all positive weights, the upper bound of the random draw.
        /// </summary>
        private float _maxRange;

        /// <summary>
        /// Level layout loaded in GenerateField; its tile data is changed by colour randomization
        /// and its offsets are set in PostInitialize.
        /// </summary>
        private LevelFieldData _levelData;

        public FieldGenerator(FieldGeneratorView view, ILevelLoadingController levelLoadingController, 
            SceneParamsRepository sceneParamsRepository, 
            IInstantiator instantiator, IFieldModel fieldModel, IItemsPool itemsPool, ItemsPriority itemsPriority)
        {
            _view = view;
            _levelLoadingController = levelLoadingController;
            _sceneParamsRepository = sceneParamsRepository;
            _instantiator = instantiator;
            _fieldModel = fieldModel;
            _itemsPool = itemsPool;
            _itemsPriority = itemsPriority;
        }

        /// <summary>
        /// Zenject runs every Initialize before any PostInitialize, so the field is fully built
        /// before offsets are calculated.
        /// </summary>
        public void Initialize()
        {
            GenerateField();
        }

        public void PostInitialize()
        {
            CalculateFieldPositionOffsets();
        }

        /// <summary>
        /// Frees generators held by the shared field model: each cell's generator, then generator
        /// bases, then drop generators, skipping null collections and entries.
        /// </summary>
        public void Dispose()
        {
            if (_fieldModel == null)
                return;
            
            if (_fieldModel.Cells != null)
            {
                foreach (Cell cell in _fieldModel.Cells)
                {
                    if (cell?.Generator != null)
                        cell.Generator.Dispose();
                }
            }
            
            if (_fieldModel.GeneratorBases != null)
            {
                foreach (BaseGeneratorBase genBase in _fieldModel.GeneratorBases)
                {
                    if (genBase != null)
                        genBase.Dispose();
                }
            }

            if (_fieldModel.DropGenerators != null)
            {
                foreach (BaseDropGenerator dropGenerator in _fieldModel.DropGenerators)
                {
                    if (dropGenerator != null)
                        dropGenerator.Dispose();
                }
            }
        }

        public BackgroundCellLine Bags => _view.BagsLine;

        public LevelFieldData LevelData => _levelData;

        /// <summary>
        /// Picks one available colour at random and appends every item of that colour on the 9 by 9
        /// board to listToAdd, returning how many were added; the list is not cleared first, and
        /// items without a colourable property are ignored.
        /// </summary>
        private int GetRandomColorItems(List<BaseItem> listToAdd)
        {
            int count = 0;
            ItemColor color = GetAvailableRandomColor();

            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (_fieldModel.Cells[i, j].Item == null)
                        continue;

                    IColorable iColorable = _fieldModel.Cells[i, j].Item.GetColorableProperty() as IColorable;

                    if (iColorable == null)
                        continue;

                    if (iColorable.Color == color)
                    {
                        listToAdd.Add(_fieldModel.Cells[i, j].Item);
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Draws a random colour among those with positive weight; when it equals prevType, the
        /// neighbour in the list is taken instead. With available [Blue, Red, Green] and prevType
        /// Red, drawing index 1 gives Green, and drawing index 2 when Green is prev gives Red; with
        /// a single available colour the same colour comes back.
        /// </summary>
        private ItemColor GetAvailableRandomColor(ItemColor prevType = ItemColor.None)
        {
            List<ItemColor> availableColors = GetAvailableColors();
            int index = GameRandom.Range(0, availableColors.Count);
            ItemColor color = availableColors[index];

            if (prevType == ItemColor.None)
            {
                return color;
            }
            
            if (prevType == color)
            {
                if (index < availableColors.Count - 1)
                {
                    index += 1;
                }
                else if (index > 0)
                {
                    index -= 1;
                }

                return availableColors[index];
            }

            return color;
        }

        /// <summary>
        /// Colours with zero weight are left out, so they can never be picked here.
        /// </summary>
        private List<ItemColor> GetAvailableColors()
        {
            List<ItemColor> result = new List<ItemColor>();

            foreach (var pair in _chances)
            {
                if (pair.Value.Chance > 0)
                {
                    result.Add(pair.Key);
                }
            }

            return result;
        }

        /// <summary>
        /// Edge tests for a cell in a 9 by 9 type grid: a cell counts as first when it sits at
        /// index 0 or the neighbour before it along i is Empty.
        /// </summary>
        private bool IsFirstInLine(ItemType[,] mainField, int i, int j)
        {
            if (i == 0)
                return true;

            if (i - 1 >= 0 && mainField[i - 1, j] == ItemType.Empty)
                return true;

            return false;
        }

        /// <summary>
        /// Mirror of IsFirstInLine: last when i is 8 or the next cell along i is Empty.
        /// </summary>
        private bool IsLastInLine(ItemType[,] mainField, int i, int j)
        {
            if (i == 8)
                return true;

            if (i + 1 < 9 && mainField[i + 1, j] == ItemType.Empty)
                return true;

            return false;
        }

        /// <summary>
        /// Same pair of tests, taken along the second index j.
        /// </summary>
        private bool IsFirstInColumn(ItemType[,] mainField, int i, int j)
        {
            if (j == 0)
                return true;

            if (j - 1 >= 0 && mainField[i, j - 1] == ItemType.Empty)
                return true;

            return false;
        }

        private bool IsLastInColumn(ItemType[,] mainField, int i, int j)
        {
            if (j == 8)
                return true;

            if (j + 1 < 9 && mainField[i, j + 1] == ItemType.Empty)
                return true;

            return false;
        }

        /// <summary>
        /// Order matters: chances must exist before colours are rolled, colours must be final
        /// before items are built from the level data, and generators are attached to cells after
        /// items are placed.
        /// </summary>
        private void GenerateField()
        {
            var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            // Season, level and level type from the game scene parameters select which layout is
            // loaded.
            _levelData = _levelLoadingController.GetLevelFieldData(gameParams.Season, gameParams.Level, gameParams.LevelType);

            CalculateChances();
            RandomizeField();
            CreateItems();
            CreateGenerators();
            CreateGeneratorsBase();
            CreateDropGenerators();

            SetupBags();
        }

        /// <summary>
        /// Centres a smaller board inside the 9 by 9 area by giving each side half of the unused
        /// width or height. Seven columns give dX = (9 - 7) * 70 / 2 = 70; eight give 35. The
        /// parent moves right by dX and down by dY, and the same shift is published as a
        /// FieldParentMoved event.
        /// </summary>
        private void CalculateFieldPositionOffsets()
        {
            _levelData.dX = (9 - _levelData.Columns) * 70 / 2;
            _levelData.dY = (9 - _levelData.Rows) * 70 / 2;

            _view.FieldParent.transform.localPosition += new Vector3(_levelData.dX, -_levelData.dY, 0);
            EventPublisher.Publish(new FieldParentMoved(_levelData.dX, -_levelData.dY));
        }

        /// <summary>
        /// Builds consecutive slices of one range from the level's weights. With Blue 0.5, Red 0
        /// and Green 0.25 in that order, Blue gets [0, 0.5), Red stays at [0, 0) and Green gets
        /// [0.5, 0.75), leaving _maxRange at 0.75.
        /// </summary>
        private void CalculateChances()
        {
            _maxRange = 0.0f;

            foreach (var pair in _levelData.Chances)
            {
                ChanceData data = new ChanceData();
                data.Chance = pair.Value;
                
                if (data.Chance > 0)
                {
                    data.MinValue = _maxRange;
                    data.MaxValue = _maxRange + data.Chance;
                    _maxRange = data.MaxValue;
                }

                // Zero-weight colours are still stored, but GetAvailableColors filters them out.
                _chances.Add(pair.Key, data);
            }
        }

        /// <summary>
        /// Rerolls random tile colours until the layout has no ready three-in-a-row. The cap stops
        /// once 1001 rolls in a row all contain one, and the last roll is kept even though it still
        /// has a combination. The logged count is how many rolls had combinations.
        /// </summary>
        private void RandomizeField()
        {
            int count = 0;

            while (true)
            {
                GetRandomizedField();

                if (!HasCombinations())
                {
                    break;
                }

                count++;
                
                if (count > 1000)
                    break;
            }

            Log.Info($"Mixes {count}/{1000}", LogContext.Game);
        }

        /// <summary>
        /// Creates one drop generator per configured type with a positive period and initializes it
        /// with its data.
        /// </summary>
        private void CreateDropGenerators()
        {
            foreach (var type in _levelData.DropGeneratorsData)
            {
                if(type.Value.Period <= 0)
                    continue;
                
                switch (type.Key)
                {
                    case (DropGeneratorType.DownItem):
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<DownItemDropGenerator>());
                        break;
                    case (DropGeneratorType.Rune):
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<RuneDropGenerator>());
                        break;
                    case (DropGeneratorType.Bomb):
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<BombDropGenerator>());
                        break;
                    case (DropGeneratorType.Medallion):
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<MedallionDropGenerator>());
                        break;
                    case (DropGeneratorType.Spirit):
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<SpiritDropGenerator>());
                        break;
                    default:
                        Debug.LogError("No implementation for " + type.Key);
                        break;
                }

                // The new generator is reached as the last list element, so this line depends on
                // the Add in the matching case.
                _fieldModel.DropGenerators[_fieldModel.DropGenerators.Count - 1].Initialize(type.Value);
            }
        }

        /// <summary>
        /// Gives each configured cell its generator; a second entry for the same coordinates
        /// replaces the earlier generator on that cell.
        /// </summary>
        private void CreateGenerators()
        {
            foreach (var type in _levelData.GeneratorsData)
            {
                foreach (BaseGeneratorData data in type.Value)
                {
                    Cell cell = _fieldModel.GetCell(data.Coords);

                    switch (type.Key)
                    {
                        case (GeneratorType.Owl):
                            cell.Generator = _instantiator.Instantiate<OwlGenerator>();
                            break;
                        case (GeneratorType.Bug):
                            cell.Generator = _instantiator.Instantiate<BugGenerator>();
                            break;
                        case (GeneratorType.Cat):
                            cell.Generator = _instantiator.Instantiate<CatGenerator>();
                            break;
                        case (GeneratorType.Parrot):
                            cell.Generator = _instantiator.Instantiate<ParrotGenerator>();
                            break;
                        case (GeneratorType.OwlNew):
                            cell.Generator = _instantiator.Instantiate<OwlNewGenerator>();
                            break;
                        case (GeneratorType.Treasure):
                            cell.Generator = _instantiator.Instantiate<TreasureGenerator>();
                            break;
                        default:
                            Debug.LogError("No implementation for " + type.Key);
                            break;
                    }

                    cell.Generator.Initialize(data);
                }
            }
        }

        /// <summary>
        /// Creates generator bases from level data into the field model's list; only the OwlNew
        /// type has an implementation.
        /// </summary>
        private void CreateGeneratorsBase()
        {
            foreach (var genBaseData in _levelData.GeneratorsBaseData)
            {
                BaseGeneratorBase genBase = null;

                switch (genBaseData.Key)
                {
                    case (GeneratorType.OwlNew):
                        genBase = _instantiator.Instantiate<OwlNewGeneratorBase>();
                        break;
                    default:
                        Debug.LogError("No implementation for " + genBaseData.Key);
                        break;
                }

                genBase.Initialize(genBaseData.Value);
                _fieldModel.GeneratorBases.Add(genBase);
            }
        }

        /// <summary>
        /// Builds every item listed for each of the 81 cells, placing each one in the cell as its
        /// main item, a blocker or a substrate according to its type. It then hides the cell's
        /// background, item, substrates, blockers and all bag backs by setting their scale to zero.
        /// </summary>
        private void CreateItems()
        {
            for (int i = 0; i < 9; i += 1)
            {
                for (int j = 0; j < 9; j += 1)
                {
                    foreach (var itemData in _levelData.MainField[i, j])
                    {
                        var currentItemCoords = new ItemCoords(i, j);

                        // Level data keys are stored as ints and cast to ItemType here.
                        switch ((ItemType) itemData.Key)
                        {
                            case ItemType.Tile:
                                Tile itemTile = _itemsPool.GetItem(ItemType.Tile, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Tile;
                                _fieldModel.AddAsItem(itemTile, currentItemCoords);
                                break;
                            case ItemType.Chain:
                                Chain chain = _itemsPool.GetItem(ItemType.Chain, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Chain;
                                _fieldModel.AddAsBlocker(chain, currentItemCoords);
                                break;
                            case ItemType.Chest:
                                Chest chest = _itemsPool.GetItem(ItemType.Chest, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Chest;
                                _fieldModel.AddAsBlocker(chest, currentItemCoords);
                                break;
                            case ItemType.Hole:
                                // Hole cells turn off their background cell; the view is indexed
                                // by j first and i second.
                                _view.BackgroundLines[j].Item[i].SetActive(false);
                                Hole hole = _itemsPool.GetItem(ItemType.Hole, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Hole;
                                _fieldModel.AddAsItem(hole, currentItemCoords);
                                break;
                            case ItemType.DownItem:
                                DownItem downItem = _itemsPool.GetItem(ItemType.DownItem, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as DownItem;
                                _fieldModel.AddAsItem(downItem, currentItemCoords);
                                break;
                            case ItemType.CatBox:
                                CatBox itemCatBox = _itemsPool.GetItem(ItemType.CatBox, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as CatBox;
                                _fieldModel.AddAsItem(itemCatBox, currentItemCoords);
                                break;
                            case ItemType.Cat:
                                Cat cat = _itemsPool.GetItem(ItemType.Cat, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Cat;
                                _fieldModel.AddAsBlocker(cat, currentItemCoords);
                                break;
                            case ItemType.Bug:
                                Bug itemBug = _itemsPool.GetItem(ItemType.Bug, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Bug;
                                _fieldModel.AddAsItem(itemBug, currentItemCoords);
                                break;
                            case ItemType.Plate:
                                Plate plate = _itemsPool.GetItem(ItemType.Plate, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Plate;
                                _fieldModel.AddAsSubstrate(plate, currentItemCoords);
                                break;
                            case ItemType.Owl:
                                Owl owl = _itemsPool.GetItem(ItemType.Owl, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Owl;
                                _fieldModel.AddAsItem(owl, currentItemCoords);
                                break;
                            case ItemType.Treasure:
                                Treasure itemTreasure = _itemsPool.GetItem(ItemType.Treasure, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Treasure;
                                _fieldModel.AddAsSubstrate(itemTreasure, currentItemCoords);
                                break;
                            // A totem occupies the 2 by 2 block whose lowest coordinates are this
                            // cell: (I, J), (I + 1, J), (I, J + 1) and (I + 1, J + 1). Each piece
                            // gets a TotemType cast from its index 0 to 3, and all four share one
                            // TotemController. The level data must place the anchor so that all
                            // four cells exist.
                            case ItemType.Totem:
                                TotemController totemController = new TotemController();
                                var itemCoordsList = new List<ItemCoords>()
                                {
                                    currentItemCoords,
                                    new ItemCoords(currentItemCoords.I + 1, currentItemCoords.J),
                                    new ItemCoords(currentItemCoords.I, currentItemCoords.J + 1),
                                    new ItemCoords(currentItemCoords.I + 1, currentItemCoords.J + 1),
                                };
                                for (int index = 0; index < itemCoordsList.Count; index += 1)
                                {
                                    Totem totem = _itemsPool.GetItem(ItemType.Totem, itemData.Value, itemCoordsList[index], ItemInitializationType.AtStart) as Totem;
                                    totem.Initialize((TotemType) index, totemController);
                                    _fieldModel.AddAsBlocker(totem, itemCoordsList[index]);
                                }
                                break;
                            case ItemType.Empty:
                                break;
                            case ItemType.Rune:
                                Rune rune = _itemsPool.GetItem(ItemType.Rune, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Rune;
                                _fieldModel.AddAsItem(rune, currentItemCoords);
                                break;
                            case ItemType.Bomb:
                                Bomb bomb = _itemsPool.GetItem(ItemType.Bomb, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Bomb;
                                _fieldModel.AddAsItem(bomb, currentItemCoords);
                                break;
                            case ItemType.Spirit:
                                Spirit spirit = _itemsPool.GetItem(ItemType.Spirit, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Spirit;
                                _fieldModel.AddAsItem(spirit, currentItemCoords);
                                break;
                            case ItemType.Medallion:
                                Medallion medallion = _itemsPool.GetItem(ItemType.Medallion, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Medallion;
                                _fieldModel.AddAsItem(medallion, currentItemCoords);
                                break;
                            case ItemType.Sand:
                                Sand itemSand = _itemsPool.GetItem(ItemType.Sand, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Sand;
                                _fieldModel.AddAsBlocker(itemSand, currentItemCoords);
                                break;
                            case ItemType.Clover:
                                Clover clover = _itemsPool.GetItem(ItemType.Clover, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Clover;
                                _fieldModel.AddAsItem(clover, currentItemCoords);
                                break;
                            case ItemType.RoundedHole:
                                _view.BackgroundLines[j].Item[i].SetActive(false);
                                RoundedHole roundedHole = _itemsPool.GetItem(ItemType.RoundedHole, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as RoundedHole;
                                _fieldModel.AddAsItem(roundedHole, currentItemCoords);
                                break;
                            case ItemType.Parrot:
                                Parrot parrot = _itemsPool.GetItem(ItemType.Parrot, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Parrot;
                                _fieldModel.AddAsItem(parrot, currentItemCoords);
                                break;
                            case ItemType.Sphere:
                                Sphere sphere = _itemsPool.GetItem(ItemType.Sphere, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Sphere;
                                _fieldModel.AddAsItem(sphere, currentItemCoords);
                                break;
                            case ItemType.Dragon:
                                Dragon dragon = _itemsPool.GetItem(ItemType.Dragon, itemData.Value, currentItemCoords, ItemInitializationType.AtStart) as Dragon;
                                _fieldModel.AddAsBlocker(dragon, currentItemCoords);
                                break;
                            case ItemType.StoneEater:
                            {
                                // A simple Blue tile goes in as the main item under the anchor
                                // cell only, before four stone eater blockers cover the same 2 by
                                // 2 block a totem uses.
                                Tile tileUnderStoneEater = _itemsPool.GetItem(ItemType.Tile, new TileData(ItemColor.Blue, SuperType.Simple), currentItemCoords, ItemInitializationType.AtStart) as Tile;
                                _fieldModel.AddAsItem(tileUnderStoneEater, currentItemCoords);
                                var stoneEaterCoordsList = new List<ItemCoords>()
                                {
                                    currentItemCoords,
                                    new ItemCoords(currentItemCoords.I + 1, currentItemCoords.J),
                                    new ItemCoords(currentItemCoords.I, currentItemCoords.J + 1),
                                    new ItemCoords(currentItemCoords.I + 1, currentItemCoords.J + 1),
                                };
                                for (int index = 0; index < stoneEaterCoordsList.Count; index += 1)
                                {
                                    StoneEater itemStoneEater = _itemsPool.GetItem(ItemType.StoneEater, itemData.Value, stoneEaterCoordsList[index], ItemInitializationType.AtStart) as StoneEater;
                                    _fieldModel.AddAsBlocker(itemStoneEater, stoneEaterCoordsList[index]);
                                }
                                break;
                            }
                            default:
                                Debug.LogError("No implementation for " + itemData.Key);
                                break;
                        }
                    }

                    // Zero scale leaves every created piece invisible after generation.
                    _view.BackgroundLines[j].Item[i].transform.localScale = Vector3.zero;

                    if (_fieldModel.Cells[i, j].Item != null)
                    {
                        _fieldModel.Cells[i, j].Item.transform.localScale = Vector3.zero;
                    }

                    foreach (var substrate in _fieldModel.Cells[i, j].Substrates)
                    {
                        substrate.Value.transform.localScale = Vector3.zero;
                    }

                    foreach (var blocker in _fieldModel.Cells[i, j].Blockers)
                    {
                        blocker.Value.transform.localScale = Vector3.zero;
                    }

                    // All bag backs are reset on each of the 81 cells, with the same result as
                    // doing it once.
                    foreach (var bagBack in _view.BagsLine.Item)
                    {
                        bagBack.transform.localScale = Vector3.zero;
                    }
                }
            }
        }

        /// <summary>
        /// Shows bag markers only when the level task targets DownItem. For each flagged bag index
        /// i, the marker is raised by 70 for each trailing Hole found while walking j down from 8,
        /// and it is hidden when holes run all the way to j = 0. Holes at j 8 and 7 with none at 6
        /// raise the marker by 140.
        /// </summary>
        private void SetupBags()
        {
            if (!_levelData.Task.ContainsTarget(TaskType.DownItem))
            {
                _view.BagsParent.SetActive(false);
                return;
            }

            _view.BagsParent.SetActive(true);

            for (int i = 0; i < _levelData.Bags.Length; i += 1)
            {
                if (_levelData.Bags[i])
                {
                    _view.BagsLine.Item[i].SetActive(true);

                    for (int j = 8; j >= 0; j--)
                    {
                        if (_levelData.Contains(i, j, new List<ItemType> {ItemType.Hole}))
                        {
                            if (j == 0)
                            {
                                _view.BagsLine.Item[i].SetActive(false);
                            }
                            else
                            {
                                _view.BagsLine.Item[i].transform.localPosition += new Vector3(0, 70, 0);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    _view.BagsLine.Item[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Draws a value from 0 to _maxRange and returns the colour whose slice contains it; slices
        /// are disjoint, so dictionary order does not change the result. With the example slices
        /// from CalculateChances, 0.6 falls in Green's [0.5, 0.75). Zero-weight colours keep [0, 0)
        /// and never match, and any value matching no slice yields Blue.
        /// </summary>
        public ItemColor GetRandomizedColor()
        {
            float randomValue = GameRandom.Range(0, _maxRange);

            foreach (var pair in _chances)
            {
                if (pair.Value.MaxValue >= 0.0f &&
                    pair.Value.MinValue >= 0.0f &&
                    randomValue >= pair.Value.MinValue &&
                    randomValue < pair.Value.MaxValue)
                {
                    return pair.Key;
                }
            }

            return ItemColor.Blue;
        }

        /// <summary>
        /// Recolours, in place within the level data, only Tile entries marked IsRandomColor. Fixed
        /// colours and other items are untouched, so each call is a fresh roll of the random tiles.
        /// </summary>
        private void GetRandomizedField()
        {
            for (int i = 0; i < 9; i += 1)
            {
                for (int j = 0; j < 9; j += 1)
                {
                    foreach (var itemData in _levelData.MainField[i, j])
                    {
                        if (itemData.Key != (int) ItemType.Tile)
                            continue;

                        TileData tileData = itemData.Value as TileData;

                        if (tileData.IsRandomColor)
                        {
                            tileData.Color = GetRandomizedColor();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether any cell not under a hiding blocker ends a horizontal or vertical run of
        /// three same-coloured items, returning false when none does.
        /// </summary>
        private bool HasCombinations()
        {
            bool hasCombinations = false;

            for (int i = 0; i < 9; i += 1)
            {
                for (int j = 0; j < 9; j += 1)
                {
                    List<ItemType> cellKeys = _levelData.MainField[i, j].Keys.Cast<ItemType>().ToList();
                    // Cells whose item types include any hiding blocker type are skipped as run
                    // ends.
                    List<ItemType> hidingBlockers = _itemsPriority.HidingBlockers.Intersect(cellKeys).ToList();

                    if (hidingBlockers.Count == 0)
                    {
                        if (CheckFieldGeneration(i, j))
                        {
                            return true;
                        }
                    }
                }
            }

            return hasCombinations;
        }

        /// <summary>
        /// Checks the run that ends at (i, j) and extends toward lower indices: index 0 tests the
        /// cell itself, and indices 1 and 2 test its two predecessors along i and along j. A list
        /// reaches 3 only when all three cells pass, so the run must be unbroken. Because every
        /// cell is tried as an end, looking back is enough to find any run of three.
        /// </summary>
        private bool CheckFieldGeneration(int i, int j)
        {
            Dictionary<int, BaseItemData> cell = _levelData.MainField[i, j];
            // The first coloured entry of the cell sets the colour to match; a cell with none
            // cannot end a run.
            ColoredItemData mainItem = cell.FirstOrDefault(c => c.Value is ColoredItemData).Value as ColoredItemData;
            if (mainItem == null)
            {
                return false;
            }

            List<Vector2> horizontalCombination = new List<Vector2>();
            List<Vector2> verticalCombination = new List<Vector2>();

            for (int index = 0; index < 3; index++)
            {
                if (i - index >= 0 
                    && !_levelData.Contains(i - index, j, _itemsPriority.HidingBlockers) 
                    && IsSameColor(mainItem, i - index, j))
                {
                    // Positions are stored as (j, row index) vectors; only their count is used.
                    verticalCombination.Add(new Vector2(j, i - index));
                }

                if (j - index >= 0
                    && !_levelData.Contains(i, j - index, _itemsPriority.HidingBlockers)
                    && IsSameColor(mainItem, i, j - index))
                {
                    horizontalCombination.Add(new Vector2(j - index, i));
                }
                if (horizontalCombination.Count == 3 || verticalCombination.Count == 3)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A cell matches only when it has coloured data that can take part in a combination and
        /// has the same colour as the original.
        /// </summary>
        private bool IsSameColor(ColoredItemData original, int i, int j)
        {
            ColoredItemData current = _levelData.GetColoredData(i, j);

            if (current != null && current.CanMakeCombination && current.Color == original.Color)
            {
                return true;
            }

            return false;
        }
    }
}
