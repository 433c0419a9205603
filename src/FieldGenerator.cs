/*
 * Builds the starting board for the current level as soon as the game scene initializes. It loads
 * the level's field data using the season, level and level type from the game scene params, shifts
 * the field parent so smaller grids are centred, and turns the per-colour chances into a
 * cumulative weight table. It rerolls random tile colours until no three-in-a-row remains or an
 * attempt cap is hit, then creates pooled items in the 9x9 Field cells, attaches cell and drop
 * generators, and sets up the bag row. Created items, background cells and bags are scaled to
 * zero, so they stay invisible until other code changes their scale.
 */
using Data;
using Data.Generators;
using Data.Items;
using Data.LevelDrops;
using Data.Tasks;
using EventHandlers;
using EventHandlers.GameEventHandlers;
using Events;
using Events.GameEvents;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;

public class FieldGenerator : IInitializable, IDisposable
{
    /// <summary>
    /// Same row object that SetupBags toggles and shifts, exposed for outside callers.
    /// </summary>
    public BackgroundCellLine Bags
    {
        get
        {
            return _view.BagsLine;
        }
    }
    /// <summary>
    /// Null until Initialize has run GenerateField. After that it holds the loaded data, with the
    /// offsets and randomized tile colours written into it.
    /// </summary>
    public LevelFieldData LevelData
    {
        get
        {
            return _levelData;
        }
    }

    private readonly FieldGeneratorView _view;
    private readonly ILevelLoadingController _levelLoadingController;
    private readonly SceneParamsRepository _sceneParamsRepository;
    private readonly IInstantiator _instantiator;
    private readonly Field _field;
    private readonly IItemsPool _itemsPool;
    private readonly ItemsPriority _itemsPriority;

    /// <summary>
    /// Keyed by colour and filled once by CalculateChances. Each entry marks a slice of the range
    /// 0.._maxRange used by GetRandomizedColor.
    /// </summary>
    private Dictionary<ItemColor, ChanceData> _chances = new Dictionary<ItemColor, ChanceData>();
    /// <summary>
    /// Sum of all positive chances, which is the upper bound of the colour roll.
    /// </summary>
    private float _maxRange;
    private LevelFieldData _levelData;

    public FieldGenerator(FieldGeneratorView view, ILevelLoadingController levelLoadingController, SceneParamsRepository sceneParamsRepository, IInstantiator instantiator, Field field, IItemsPool itemsPool, ItemsPriority itemsPriority)
    {
        _view = view;
        _levelLoadingController = levelLoadingController;
        _sceneParamsRepository = sceneParamsRepository;
        _instantiator = instantiator;
        _field = field;
        _itemsPool = itemsPool;
        _itemsPriority = itemsPriority;
    }

    /// <summary>
    /// The handler is registered before GenerateField, so it is already in place when
    /// CalculateFieldPositionOffsets publishes FieldParentMoved.
    /// </summary>
    public void Initialize()
    {
        EventSubscriptions.Add<FieldParentMovesHandler>();
        GenerateField();
    }

    /// <summary>
    /// Only cells that received a generator in CreateGenerators hold one, so each cell is
    /// null-checked before disposing. Drop generators live in their own list on the Field.
    /// </summary>
    public void Dispose()
    {
        EventSubscriptions.Remove<FieldParentMovesHandler>();   
        if (_field != null)
        {
            Cell cell;
            var cells = _field.Cells;
            var sizeI = cells.GetLength(0);
            var sizeJ = cells.GetLength(1);

            for (var i = 0; i < sizeI; i++)
            {
                for (var j = 0; j < sizeJ; j++)
                {
                    cell = cells[i, j];
                    if (cell != null && cell.Generator != null)
                    {
                        cell.Generator.Dispose();
                    }
                }
            }

            _field.DropGenerators.ForEach(x => x.Dispose());
        }
    }

    private int GetRandomColorItems(List<BaseItem> listToAdd)
    {
        var count = 0;
        var color = GetAvailableRandomColor();
        for (var i = 0; i < 9; i++)
        {
            for (var j = 0; j < 9; j++)
            {
                if (_field.Cells[i, j].Item == null)
                {
                    continue;
                }

                var colorableProperty = _field.Cells[i, j].Item.GetColorableProperty();
                if (colorableProperty == null)
                {
                    continue;
                }

                if (colorableProperty.Color == color)
                {
                    listToAdd.Add(_field.Cells[i, j].Item);
                    count++;
                }
            }
        }

        return count;
    }

    private ItemColor GetAvailableRandomColor(ItemColor prevType = ItemColor.None)
    {
        var list = GetAvailableColors();
        var index = UnityEngine.Random.Range(0, list.Count);
        var result = list[index];
        if (prevType == ItemColor.None)
        {
            return result;
        }

        if (prevType == result)
        {
            if (index < list.Count - 1)
            {
                index++;
            }
            else if (index > 0)
            {
                index--;
            }

            return list[index];
        }

        return result;
    }

    private List<ItemColor> GetAvailableColors()
    {
        var list = new List<ItemColor>();
        foreach (var item in _chances)
        {
            if (item.Value.Chance > 0)
            {
                list.Add(item.Key);
            }
        }

        return list;
    }

    private bool IsFirstInLine(ItemType[,] mainField, int i, int j)
    {
        if (i == 0)
        {
            return true;
        }

        if (i - 1 >= 0 && mainField[i - 1, j] == ItemType.Empty)
        {
            return true;
        }

        return false;
    }

    private bool IsLastInLine(ItemType[,] mainField, int i, int j)
    {
        if (i == 8)
        {
            return true;
        }

        if (i + 1 < 9 && mainField[i + 1, j] == ItemType.Empty)
        {
            return true;
        }

        return false;
    }

    private bool IsFirstInColumn(ItemType[,] mainField, int i, int j)
    {
        if (j == 0)
        {
            return true;
        }

        if (j - 1 >= 0 && mainField[i, j - 1] == ItemType.Empty)
        {
            return true;
        }

        return false;
    }

    private bool IsLastInColumn(ItemType[,] mainField, int i, int j)
    {
        if (j == 8)
        {
            return true;
        }

        if (j + 1 < 9 && mainField[i, j + 1] == ItemType.Empty)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The order matters. CalculateChances must fill _chances and _maxRange before RandomizeField
    /// rolls colours. RandomizeField writes those colours into the level data that CreateItems then
    /// turns into items.
    /// </summary>
    private void GenerateField()
    {
        var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
        _levelData = _levelLoadingController.GetLevelFieldData(gameParams.Season, gameParams.Level, gameParams.LevelType);

        CalculateFieldPositionOffsets();
        CalculateChances();
        RandomizeField();
        CreateItems();
        CreateGenerators();
        CreateDropGenerators();
        SetupBags();
    }

    private void CalculateFieldPositionOffsets()
    {
        // Each missing row or column moves the parent by half of 70. For example, 7 columns and 9
        // rows give dX = (9 - 7) * 70 / 2 = 70 and dY = 0. The product is always even, so the
        // division loses nothing.
        _levelData.dX = (9 - _levelData.Columns) * 70 / 2;
        _levelData.dY = (9 - _levelData.Rows) * 70 / 2;
        _view.FieldParent.transform.localPosition += new UnityEngine.Vector3(_levelData.dX, -_levelData.dY, 0);
        EventPublisher.Publish(new FieldParentMoved(_levelData.dX, -_levelData.dY));
    }

    /// <summary>
    /// Builds consecutive half-open intervals. For example, Red 2, Green 0 and Yellow 3 give Red
    /// [0,2), an empty Green entry with Min and Max left at 0, and Yellow [2,5), so _maxRange is 5.
    /// </summary>
    private void CalculateChances()
    {
        _maxRange = 0;

        foreach (var chance in _levelData.Chances)
        {
            var data = new ChanceData();
            data.Chance = chance.Value;
            if (data.Chance > 0)
            {
                data.MinValue = _maxRange;
                data.MaxValue = _maxRange + data.Chance;
                _maxRange = data.MaxValue;
            }

            // Dictionary.Add throws on a key that is already present, so this must run only once
            // per instance.
            _chances.Add(chance.Key, data);
        }
    }

    /// <summary>
    /// Each pass rerolls only tiles flagged IsRandomColor. Fixed-colour tiles that already form a
    /// line therefore keep the check true until the cap ends the loop.
    /// </summary>
    private void RandomizeField()
    {
        int attempts = 0;
        while (true)
        {
            GetRandomizedField();
            if (HasCombinations() == false)
            {
                break;
            }

            attempts++;

            // The loop stops after 1001 passes that still had a match, keeping the last roll. A
            // first roll with no match leaves attempts at 0.
            if (attempts > 1000)
            {
                break;
            }
        }

        UnityEngine.Debug.Log(String.Format("[Game field] Mixes: {0}/{1}", attempts, 1000));
    }

    private void CreateDropGenerators()
    {
        foreach (var dropData in _levelData.DropGeneratorsData)
        {
            // A period of zero or less means this drop generator is not used on the level.
            if (dropData.Value.Period <= 0)
            {
                continue;
            }

            switch (dropData.Key)
            {
                case DropGeneratorType.DownItem:
                    _field.DropGenerators.Add(_instantiator.Instantiate<DownItemDropGenerator>());
                    break;
                case DropGeneratorType.Rune:
                    _field.DropGenerators.Add(_instantiator.Instantiate<RuneDropGenerator>());
                    break;
                case DropGeneratorType.Bomb:
                    _field.DropGenerators.Add(_instantiator.Instantiate<BombDropGenerator>());
                    break;
                case DropGeneratorType.Medallion:
                    _field.DropGenerators.Add(_instantiator.Instantiate<MedallionDropGenerator>());
                    break;
                default:
                    UnityEngine.Debug.LogError($"No implementation for {dropData.Key}");
                    break;
            }

            // The generator added just above is the last element in the list, so it receives this
            // entry's settings.
            _field.DropGenerators[_field.DropGenerators.Count - 1].Initialize(dropData.Value);
        }
    }

    private void CreateGenerators()
    {
        foreach (var pair in _levelData.GeneratorsData)
        {
            foreach (var data in pair.Value)
            {
                // Each entry carries the coords of the cell that should own the generator and is
                // passed to that generator's Initialize.
                var cell = _field.GetCell(data.Coords);
                switch (pair.Key)
                {
                    case GeneratorType.Owl:
                        cell.Generator = _instantiator.Instantiate<OwlGenerator>();
                        break;
                    case GeneratorType.Bug:
                        cell.Generator = _instantiator.Instantiate<BugGenerator>();
                        break;
                    case GeneratorType.Cat:
                        cell.Generator = _instantiator.Instantiate<CatGenerator>();
                        break;
                    case GeneratorType.Parrot:
                        cell.Generator = _instantiator.Instantiate<ParrotGenerator>();
                        break;
                    default:
                        UnityEngine.Debug.LogError($"No implementation for {pair.Key}");
                        break;
                }

                cell.Generator.Initialize(data);
            }
        }
    }

    /// <summary>
    /// Every one of the 81 cells is visited. A cell's entry dictionary may hold several item types,
    /// each placed as the main item, a blocker or a substrate depending on its case.
    /// </summary>
    private void CreateItems()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                foreach (var itemData in _levelData.MainField[i, j])
                {
                    var itemCoords = new ItemCoords(i, j);
                    switch (itemData.Key)
                    {
                        case ItemType.Tile:
                            var tile = _itemsPool.GetItem(ItemType.Tile, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Tile;
                            _field.AddAsItem(tile, itemCoords);
                            break;
                        case ItemType.Chain:
                            var chain = _itemsPool.GetItem(ItemType.Chain, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Chain;
                            _field.AddAsBlocker(chain, itemCoords);
                            break;
                        case ItemType.Chest:
                            var chest = _itemsPool.GetItem(ItemType.Chest, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Chest;
                            _field.AddAsBlocker(chest, itemCoords);
                            break;
                        case ItemType.Hole:
                            // The background line array is indexed by column first, so cell (i, j)
                            // uses BackgroundLines[j].Item[i]. Hole cells get their background
                            // tile turned off.
                            _view.BackgroundLines[j].Item[i].SetActive(false);
                            var hole = _itemsPool.GetItem(ItemType.Hole, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Hole;
                            _field.AddAsItem(hole, itemCoords);
                            break;
                        case ItemType.DownItem:
                            var downItem = _itemsPool.GetItem(ItemType.DownItem, itemData.Value, itemCoords, ItemInitializationType.AtStart) as DownItem;
                            _field.AddAsItem(downItem, itemCoords);
                            break;
                        case ItemType.CatBox:
                            var catBox = _itemsPool.GetItem(ItemType.CatBox, itemData.Value, itemCoords, ItemInitializationType.AtStart) as CatBox;
                            _field.AddAsItem(catBox, itemCoords);
                            break;
                        case ItemType.Cat:
                            var cat = _itemsPool.GetItem(ItemType.Cat, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Cat;
                            _field.AddAsBlocker(cat, itemCoords);
                            break;
                        case ItemType.Bug:
                            var bug = _itemsPool.GetItem(ItemType.Bug, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Bug;
                            _field.AddAsItem(bug, itemCoords);
                            break;
                        case ItemType.Plate:
                            var plate = _itemsPool.GetItem(ItemType.Plate, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Plate;
                            _field.AddAsSubstrate(plate, itemCoords);
                            break;
                        case ItemType.Owl:
                            var owl = _itemsPool.GetItem(ItemType.Owl, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Owl;
                            _field.AddAsItem(owl, itemCoords);
                            break;
                        case ItemType.Totem:
                            // One Totem entry fills a 2x2 block starting at (i, j), going down and
                            // right. The anchor therefore needs i and j of at most 7 to stay
                            // inside the grid.
                            var totemController = new TotemController();
                            var coords = new List<ItemCoords>() { itemCoords, new ItemCoords(itemCoords.I + 1, itemCoords.J), new ItemCoords(itemCoords.I, itemCoords.J + 1), new ItemCoords(itemCoords.I + 1, itemCoords.J + 1) };
                            for (var totemPartIndex = 0; totemPartIndex < coords.Count; totemPartIndex++)
                            {
                                var totem = _itemsPool.GetItem(ItemType.Totem, itemData.Value, coords[totemPartIndex], ItemInitializationType.AtStart) as Totem;
                                // Part order 0..3 matches the coords list, so the casts give the
                                // anchor, below, right and diagonal parts, all sharing one
                                // controller.
                                totem.Initialize((TotemType)totemPartIndex, totemController);
                                _field.AddAsBlocker(totem, coords[totemPartIndex]);
                            }
                            break;
                        case ItemType.Empty:
                            //Do Nothing
                            break;
                        case ItemType.Rune:
                            var rune = _itemsPool.GetItem(ItemType.Rune, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Rune;
                            _field.AddAsItem(rune, itemCoords);
                            break;
                        case ItemType.Bomb:
                            var bomb = _itemsPool.GetItem(ItemType.Bomb, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Bomb;
                            _field.AddAsItem(bomb, itemCoords);
                            break;
                        case ItemType.Spirit:
                            var spirit = _itemsPool.GetItem(ItemType.Spirit, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Spirit;
                            _field.AddAsItem(spirit, itemCoords);
                            break;
                        case ItemType.Medallion:
                            var medallion = _itemsPool.GetItem(ItemType.Medallion, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Medallion;
                            _field.AddAsItem(medallion, itemCoords);
                            break;
                        case ItemType.Sand:
                            var sand = _itemsPool.GetItem(ItemType.Sand, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Sand;
                            _field.AddAsBlocker(sand, itemCoords);
                            break;
                        case ItemType.Clover:
                            var clover = _itemsPool.GetItem(ItemType.Clover, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Clover;
                            _field.AddAsItem(clover, itemCoords);
                            break;
                        case ItemType.RoundedHole:
                            _view.BackgroundLines[j].Item[i].SetActive(false);
                            var roundedHole = _itemsPool.GetItem(ItemType.RoundedHole, itemData.Value, itemCoords, ItemInitializationType.AtStart) as RoundedHole;
                            _field.AddAsItem(roundedHole, itemCoords);
                            break;
                        case ItemType.Parrot:
                            var parrot = _itemsPool.GetItem(ItemType.Parrot, itemData.Value, itemCoords, ItemInitializationType.AtStart) as Parrot;
                            _field.AddAsItem(parrot, itemCoords);
                            break;
                        default:
                            UnityEngine.Debug.LogError($"No implementation for {itemData.Key}");
                            break;
                    }
                }

                // Everything placed in this cell, plus its background, starts at zero scale so
                // nothing is visible at creation.
                _view.BackgroundLines[j].Item[i].transform.localScale = UnityEngine.Vector3.zero;
                if (_field.Cells[i, j].Item != null)
                {
                    _field.Cells[i, j].Item.transform.localScale = UnityEngine.Vector3.zero;
                }

                if (_field.Cells[i, j].Substrate != null)
                {
                    _field.Cells[i, j].Substrate.transform.localScale = UnityEngine.Vector3.zero;
                }

                foreach (var blocker in _field.Cells[i, j].Blockers)
                {
                    blocker.Value.transform.localScale = UnityEngine.Vector3.zero;
                }

                foreach(var bag in _view.BagsLine.Item)
                {
                    bag.transform.localScale = UnityEngine.Vector3.zero;
                }
            }
        }
    }

    private void SetupBags()
    {
        // Bags are shown only when the level task has a DownItem target. Otherwise the whole bag
        // row is hidden.
        if (!_levelData.Task.ContainsTarget(TaskType.DownItem))
        {
            _view.BagsParent.SetActive(false);
            return;
        }

        _view.BagsParent.SetActive(true);
        for (int column = 0; column < _levelData.Bags.Length; column++)
        {
            if (_levelData.Bags[column])
            {
                _view.BagsLine.Item[column].SetActive(true);
                // Walks one bag's column from index 8 downward. Each hole raises the bag by 70
                // until a non-hole cell is reached. For example, holes at 8 and 7 with none at 6
                // raise it by 140. If the walk reaches index 0, the bag is hidden.
                for (int j = 8; j >= 0; j--)
                {
                    if (_levelData.Contains(column, j, new List<ItemType>() { ItemType.Hole }))
                    {
                        if (j == 0)
                        {
                            _view.BagsLine.Item[column].SetActive(false);
                        }
                        else
                        {
                            _view.BagsLine.Item[column].transform.localPosition += new UnityEngine.Vector3(0, 70.0f, 0);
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
                _view.BagsLine.Item[column].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rolls a float in 0.._maxRange and returns the colour whose interval contains it. With the
    /// table Red [0,2) and Yellow [2,5), a roll of 2.7 gives Yellow.
    /// </summary>
    public ItemColor GetRandomizedColor()
    {
        float random = UnityEngine.Random.Range(0.0f, _maxRange);
        foreach (var chance in _chances)
        {
            if (chance.Value.MaxValue >= 0 && chance.Value.MinValue >= 0 && random >= chance.Value.MinValue && random < chance.Value.MaxValue)
            {
                return chance.Key;
            }
        }

        // Reached when no interval contains the roll, such as when every chance is zero and
        // _maxRange is 0.
        return ItemColor.Blue;
    }

    private void GetRandomizedField()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                foreach (var itemData in _levelData.MainField[i, j])
                {
                    if (itemData.Key != ItemType.Tile)
                    {
                        continue;
                    }

                    // The new colour is written into the level data object itself, which is what
                    // CreateItems later reads.
                    TileData dataToRandomize = itemData.Value as TileData;
                    if (dataToRandomize.IsRandomColor)
                    {
                        dataToRandomize.Color = GetRandomizedColor();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cells holding any hiding blocker type are not used as the end of a line.
    /// </summary>
    private bool HasCombinations()
    {
        var result = false;
        for (var i = 0; i < 9; i++)
        {
            for (var j = 0; j < 9; j++)
            {
                if (_itemsPriority.HidingBlockers.Intersect(_levelData.MainField[i, j].Keys.ToList()).ToList().Count > 0)
                {
                    continue;
                }

                if (CheckFieldGeneration(i, j))
                {
                    return true;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Counts matches starting from this cell and going up (i - n) and left (j - n) for n = 0..2.
    /// Index 0 is the cell itself. Because every cell is checked, any run of three is found from
    /// its last cell. For example, same-colour cells at j = 2, 3 and 4 in row 4 fill hor when (4,4)
    /// is checked.
    /// </summary>
    private bool CheckFieldGeneration(int i, int j)
    {
        var dictionary = _levelData.MainField[i, j];

        // Only the first coloured entry in the cell is compared. Cells without coloured data can
        // never end a line.
        ColoredItemData originalData = dictionary.FirstOrDefault(c => c.Value is ColoredItemData).Value as ColoredItemData;
        if (originalData == null)
        {
            return false;
        }

        var hor = new List<UnityEngine.Vector2>();
        var ver = new List<UnityEngine.Vector2>();

        for (int n = 0; n < 3; n++)
        {
            if (i - n >= 0)
            {
                if (_levelData.Contains(i - n, j, _itemsPriority.HidingBlockers) == false)
                {
                    if (IsSameColor(originalData, i - n, j))
                    {
                        ver.Add(new UnityEngine.Vector2(j, i - n));
                    }
                }
            }

            if (j - n >= 0)
            {
                if (_levelData.Contains(i, j - n, _itemsPriority.HidingBlockers) == false)
                {
                    if (IsSameColor(originalData, i, j - n))
                    {
                        hor.Add(new UnityEngine.Vector2(j - n, i));
                    }
                }
            }

            // A count of 3 needs all three cells to match, because one gap stops that list from
            // reaching 3.
            if (hor.Count == 3 || ver.Count == 3)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A neighbour matches only when it has coloured data, is allowed to form combinations, and
    /// shares the original's colour.
    /// </summary>
    private bool IsSameColor(ColoredItemData original, int i, int j)
    {
        var test = _levelData.GetColoredData(i, j);
        if (test != null && test.CanMakeCombination && test.Color == original.Color)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Holds one colour's weight and its [MinValue, MaxValue) slice of the cumulative roll range.
    /// </summary>
    public class ChanceData
    {
        public float Chance;
        public float MinValue;
        public float MaxValue;
    }
}
