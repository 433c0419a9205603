/*
 * Builds the playing field for the current level, and disposes its generators when the scene ends.
 * Initialize loads the level data and turns the level's color chances into cumulative ranges. It
 * then rerolls random tile colors until no ready-made three-in-a-row remains and fills the field
 * model with items, blockers and substrates from the item pool. After that it creates cell
 * generators, base generators, drop generators, bag slots and spinners. PostInitialize centers the
 * field parent and publishes the offset. The level data and the chance table are shared state that
 * these steps read and write in this fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using Game.Generation.Events;
using UnityEngine;
using Zenject;

namespace Game.Generation
{
    /// <summary>
    /// Zenject calls Initialize on every IInitializable before any PostInitialize, so generation
    /// has finished before the field is centered; Dispose runs when the container is torn down.
    /// </summary>
    public class FieldGenerator : IInitializable, System.IDisposable, IPostInitializable
    {
        /// <summary>
        /// One color's slice of the cumulative chance range: a draw v picks this color when
        /// MinValue &lt;= v &lt; MaxValue, while Chance keeps the raw weight.
        /// </summary>
        public class ChanceData
        {
            public float Chance;
            public float MinValue;
            public float MaxValue;
        }

        private readonly FieldGeneratorView _view;

        private readonly ILevelLoadingController _levelLoadingController;
        private readonly Scenes.SceneParamsHolder _sceneParamsHolder;
        private readonly IInstantiator _instantiator;
        private readonly IFieldModel _fieldModel;
        private readonly IItemsPool _itemsPool;
        private readonly ItemsPriority _itemsPriority;

        /// <summary>
        /// Per-color ranges built by CalculateChances and searched by GetRandomizedColor.
        /// </summary>
        private Dictionary<ItemColor, ChanceData> _chances = new Dictionary<ItemColor, ChanceData>();
        /// <summary>
        /// Sum of all positive chances; this is the upper end of the range GetRandomizedColor draws
        /// from.
        /// </summary>
        private float _maxRange;
        /// <summary>
        /// Null until Initialize runs. RandomizeField rewrites the colors of its random tiles in
        /// place, and PostInitialize stores the offsets in it.
        /// </summary>
        private LevelFieldData _levelData;

        public FieldGenerator(FieldGeneratorView view, ILevelLoadingController levelLoadingController,
            Scenes.SceneParamsHolder sceneParamsHolder, IInstantiator instantiator,
            IFieldModel fieldModel, IItemsPool itemsPool, ItemsPriority itemsPriority)
        {
            _view = view;
            _levelLoadingController = levelLoadingController;
            _sceneParamsHolder = sceneParamsHolder;
            _instantiator = instantiator;
            _fieldModel = fieldModel;
            _itemsPool = itemsPool;
            _itemsPriority = itemsPriority;
        }

        public void Initialize()
        {
            GenerateField();
        }

        public void PostInitialize()
        {
            CalculateFieldPositionOffsets();
        }

        /// <summary>
        /// Disposes every generator the model holds: per-cell generators, base generators and drop
        /// generators. Each collection and each entry is null-checked, so disposal also works on a
        /// model whose cells or lists were never filled.
        /// </summary>
        public void Dispose()
        {
            if (_fieldModel != null)
            {
                if (_fieldModel.Cells != null)
                {
                    Cell cell;
                    for (int i = 0; i < _fieldModel.Cells.GetLength(0); i++) {
                        for (int j = 0; j < _fieldModel.Cells.GetLength(1); j++) {
                            cell = _fieldModel.Cells[i, j];
                            if (cell != null && cell.Generator != null) {
                                cell.Generator.Dispose();
                            }
                        }
                    }
                }
                if (_fieldModel.GeneratorBases != null)
                {
                    foreach (var generator in _fieldModel.GeneratorBases)
                    {
                        if (generator != null)
                        {
                            generator.Dispose();
                        }
                    }
                }
                if (_fieldModel.DropGenerators != null)
                {
                    foreach (var generator in _fieldModel.DropGenerators)
                    {
                        if (generator != null)
                        {
                            generator.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bag slot objects from the view; SetupBags decides which of them are shown and where.
        /// </summary>
        public BackgroundCellLine Bags
        {
            get { return _view.BagsLine; }
        }

        /// <summary>
        /// Stays null until Initialize has loaded the level; the dX and dY in it are set only by
        /// PostInitialize.
        /// </summary>
        public LevelFieldData LevelData
        {
            get { return _levelData; }
        }

        private int GetRandomColorItems(List<BaseItem> listToAdd)
        {
            int counter = 0;

            ItemColor color = GetAvailableRandomColor();

            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (_fieldModel.Cells[i, j].Item == null)
                    {
                        continue;
                    }

                    IColorable colorable = _fieldModel.Cells[i, j].Item.GetColorableProperty();
                    if (colorable == null)
                    {
                        continue;
                    }

                    if (colorable.Color == color)
                    {
                        listToAdd.Add(_fieldModel.Cells[i, j].Item);
                        counter++;
                    }

                }
            }

            return counter;
        }

        private ItemColor GetAvailableRandomColor(ItemColor prevType = ItemColor.None)
        {
            List<ItemColor> availableColors = GetAvailableColors();
            int index = GameRandom.Range(0, availableColors.Count);
            var color = availableColors[index];

            if (prevType == ItemColor.None)
            {
                return color;
            }
            else
            {
                if (prevType == color)
                {
                    if (index < availableColors.Count - 1)
                    {
                        index++;
                    }
                    else if (index > 0)
                    {
                        index--;
                    }

                    return availableColors[index];
                }
                else
                {
                    return color;
                }
            }
        }

        private List<ItemColor> GetAvailableColors()
        {
            var list = new List<ItemColor>();
            foreach (var pair in _chances)
            {
                if (pair.Value.Chance > 0f)
                {
                    list.Add(pair.Key);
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

            if (i - 1 >= 0)
            {
                // has line
                if (mainField[i - 1, j] == ItemType.Empty)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsLastInLine(ItemType[,] mainField, int i, int j)
        {
            if (i == LevelFieldData.LINE_ITEMS_COUNT - 1)
            {
                return true;
            }

            if (i + 1 < LevelFieldData.LINE_ITEMS_COUNT)
            {
                // has line
                if (mainField[i + 1, j] == ItemType.Empty)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsFirstInColumn(ItemType[,] mainField, int i, int j)
        {
            if (j == 0)
            {
                return true;
            }

            if (j - 1 >= 0)
            {
                // has column
                if (mainField[i, j - 1] == ItemType.Empty)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsLastInColumn(ItemType[,] mainField, int i, int j)
        {
            if (j == LevelFieldData.COLUMN_ITEMS_COUNT - 1)
            {
                return true;
            }

            if (j + 1 < LevelFieldData.COLUMN_ITEMS_COUNT)
            {
                // has column
                if (mainField[i, j + 1] == ItemType.Empty)
                {
                    return true;
                }
            }

            return false;
        }

        #region Sector fields generation

        /// <summary>
        /// The order matters. Chances must exist before RandomizeField picks colors, and tile
        /// colors must be final before CreateItems requests pooled items with that data.
        /// </summary>
        private void GenerateField()
        {
            // The game scene's parameters select the level by season, level number and level type.
            var gameParams = _sceneParamsHolder.GetParams<GameParams>(Scenes.SceneId.Game);

            _levelData = _levelLoadingController.GetLevelFieldData(gameParams.Season, gameParams.Level, gameParams.LevelType);

            CalculateChances();
            RandomizeField();

            CreateItems();
            CreateGenerators();
            CreateGeneratorsBase();
            CreateDropGenerators();
            SetupBags();
            CreateSpinners();
        }

        /// <summary>
        /// Centers a field that is smaller than nine cells on an axis by shifting it half the
        /// unused space, in steps of 70. For example, 7 columns and 9 rows give dX = (9 - 7) * 70 /
        /// 2 = 70 and dY = 0, so the parent moves 70 to the right.
        /// </summary>
        private void CalculateFieldPositionOffsets()
        {
            _levelData.dX = (9 - _levelData.Columns) * 70 / 2;
            _levelData.dY = (9 - _levelData.Rows) * 70 / 2;

            // Y is negated, so a positive dY moves the field down in Unity's y-up space; the
            // published event carries the same signed offsets.
            _view.FieldParent.transform.localPosition += new Vector3(_levelData.dX, -_levelData.dY);

            EventPublisher.Publish(new FieldParentMoved(_levelData.dX, -_levelData.dY));
        }

        /// <summary>
        /// Lays the positive chances end to end, in the order the level data enumerates them. For
        /// colors A 2, B 0 and C 3 this gives A [0, 2) and C [2, 5), with _maxRange 5. Every color
        /// still gets an entry, including zero ones.
        /// </summary>
        private void CalculateChances()
        {
            _maxRange = 0;
            foreach (var pair in _levelData.Chances)
            {
                ChanceData newData = new ChanceData();
                newData.Chance = pair.Value;

                // A zero or negative chance leaves MinValue and MaxValue at 0, an empty range that
                // no draw can fall into, so that color is never rolled.
                if (newData.Chance > 0)
                {
                    newData.MinValue = _maxRange;
                    newData.MaxValue = _maxRange + newData.Chance;
                    _maxRange = newData.MaxValue;
                }

                // Each level color gets one entry; Dictionary.Add would throw on the first
                // repeated color if this ran twice on the same instance.
                _chances.Add(pair.Key, newData);
            }
        }

        /// <summary>
        /// Rerolls the random tile colors until no three-in-a-row exists, giving up after 1001
        /// failed rolls and keeping the last roll. Only tiles marked IsRandomColor change, so a run
        /// made entirely of fixed-color tiles survives every roll and always runs into the cap. A
        /// clean first roll logs "Mixes 0/1000"; reaching the cap logs 1001/1000.
        /// </summary>
        private void RandomizeField()
        {
            int counter = 0;

            while (true)
            {
                GetRandomizedField();

                if (!HasCombinations())
                {
                    break;
                }

                counter++;

                if (counter > 1000)
                {
                    break;
                }
            }

            Log.Info(string.Format("Mixes {0}/{1}", counter, 1000), LogContext.Game);
        }


        /// <summary>
        /// Creates one drop generator for each level entry with a positive Period and appends it to
        /// the model's list; entries whose Period is zero or below are skipped entirely.
        /// </summary>
        private void CreateDropGenerators()
        {
            foreach (var pair in _levelData.DropGeneratorsData)
            {
                if (pair.Value.Period <= 0)
                {
                    continue;
                }
                switch (pair.Key)
                {
                    case DropGeneratorType.DownItem:
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<DownItemDropGenerator>());
                        break;
                    case DropGeneratorType.Rune:
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<RuneDropGenerator>());
                        break;
                    case DropGeneratorType.Bomb:
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<BombDropGenerator>());
                        break;
                    case DropGeneratorType.Medallion:
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<MedallionDropGenerator>());
                        break;
                    case DropGeneratorType.Spirit:
                        _fieldModel.DropGenerators.Add(_instantiator.Instantiate<SpiritDropGenerator>());
                        break;
                    default:
                        Debug.LogError("No implementation for " + pair.Key);
                        break;
                }
                // The generator just appended is the last element in the list, so it receives the
                // data of the entry that created it.
                _fieldModel.DropGenerators[_fieldModel.DropGenerators.Count - 1].Initialize(pair.Value);
            }
        }

        /// <summary>
        /// Places a generator on each cell listed in the level data, chosen by generator type; two
        /// entries for the same cell leave only the later generator there.
        /// </summary>
        private void CreateGenerators()
        {
            foreach (var item in _levelData.GeneratorsData)
            {
                foreach (var dataElement in item.Value)
                {
                    Cell cell = _fieldModel.GetCell(dataElement.Coords);
                    switch (item.Key)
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
                        case GeneratorType.OwlNew:
                            cell.Generator = _instantiator.Instantiate<OwlNewGenerator>();
                            break;
                        case GeneratorType.Treasure:
                            cell.Generator = _instantiator.Instantiate<TreasureGenerator>();
                            break;
                        case GeneratorType.OwlNewSplit:
                            cell.Generator = _instantiator.Instantiate<OwlNewSplitGenerator>();
                            break;
                        default:
                            Debug.LogError("No implementation for " + item.Key);
                            break;
                    }
                    // Each generator is initialized with its own data element, the same element
                    // whose coordinates located the cell.
                    cell.Generator.Initialize(dataElement);
                }
            }
        }

        /// <summary>
        /// Builds one base generator per level entry, initializes it with that entry's data and
        /// records it in the model, so Dispose can release it.
        /// </summary>
        private void CreateGeneratorsBase()
        {
            foreach (var item in _levelData.GeneratorsBaseData)
            {
                BaseGeneratorBase generator = null;
                switch (item.Key)
                {
                    case GeneratorType.OwlNew:
                        generator = _instantiator.Instantiate<OwlNewGeneratorBase>();
                        break;
                    default:
                        Debug.LogError("No implementation for " + item.Key);
                        break;
                }
                generator.Initialize(item.Value);
                _fieldModel.GeneratorBases.Add(generator);
            }
        }

        /// <summary>
        /// Turns every data entry of every cell into a pooled item at coordinates (i, j), then
        /// hides the cell's visuals with zero scale. Each type is routed by its role: AddAsItem for
        /// the cell's main item, AddAsBlocker for covers and AddAsSubstrate for layers under the
        /// item. A cell may hold several entries, and each is added in turn.
        /// </summary>
        private void CreateItems()
        {
            // i runs over COLUMN_ITEMS_COUNT and j over LINE_ITEMS_COUNT, matching how MainField
            // is indexed elsewhere in this class.
            for (int i = 0; i < LevelFieldData.COLUMN_ITEMS_COUNT; i++)
            {
                for (int j = 0; j < LevelFieldData.LINE_ITEMS_COUNT; j++)
                {
                    foreach (var fieldData in _levelData.MainField[i, j])
                    {
                        ItemCoords coords = new ItemCoords(i, j);

                        switch (fieldData.Key)
                        {
                            case ItemType.Tile:
                                Tile tileItem = _itemsPool.GetItem(ItemType.Tile, fieldData.Value, coords, ItemInitializationType.AtStart) as Tile;
                                _fieldModel.AddAsItem(tileItem, coords);
                                break;
                            case ItemType.Chain:
                                var chainBlocker = _itemsPool.GetItem(ItemType.Chain, fieldData.Value, coords, ItemInitializationType.AtStart) as Chain;
                                _fieldModel.AddAsBlocker(chainBlocker, coords);
                                break;
                            case ItemType.Chest:
                                var chestBlocker = _itemsPool.GetItem(ItemType.Chest, fieldData.Value, coords, ItemInitializationType.AtStart) as Chest;
                                _fieldModel.AddAsBlocker(chestBlocker, coords);
                                break;
                            case ItemType.Hole:
                                // The background view is indexed [j].Item[i], the reverse of the
                                // field's [i, j]; a hole or rounded hole switches its background
                                // cell off.
                                _view.BackgroundLines[j].Item[i].SetActive(false);
                                Hole hole = _itemsPool.GetItem(ItemType.Hole, fieldData.Value, coords, ItemInitializationType.AtStart) as Hole;
                                _fieldModel.AddAsItem(hole, coords);
                                break;
                            case ItemType.DownItem:
                                DownItem downItem = _itemsPool.GetItem(ItemType.DownItem, fieldData.Value, coords, ItemInitializationType.AtStart) as DownItem;
                                _fieldModel.AddAsItem(downItem, coords);
                                break;
                            case ItemType.CatBox:
                                var catBox = _itemsPool.GetItem(ItemType.CatBox, fieldData.Value, coords, ItemInitializationType.AtStart) as CatBox;
                                _fieldModel.AddAsItem(catBox, coords);
                                break;
                            case ItemType.Cat:
                                var catBlocker = _itemsPool.GetItem(ItemType.Cat, fieldData.Value, coords, ItemInitializationType.AtStart) as Cat;
                                _fieldModel.AddAsBlocker(catBlocker, coords);
                                break;
                            case ItemType.Bug:
                                Bug bugItem = _itemsPool.GetItem(ItemType.Bug, fieldData.Value, coords, ItemInitializationType.AtStart) as Bug;
                                _fieldModel.AddAsItem(bugItem, coords);
                                break;
                            case ItemType.Plate:
                                Plate plateSubstrate = _itemsPool.GetItem(ItemType.Plate, fieldData.Value, coords, ItemInitializationType.AtStart) as Plate;
                                _fieldModel.AddAsSubstrate(plateSubstrate, coords);
                                break;
                            case ItemType.Owl:
                                Owl owlItem = _itemsPool.GetItem(ItemType.Owl, fieldData.Value, coords, ItemInitializationType.AtStart) as Owl;
                                _fieldModel.AddAsItem(owlItem, coords);
                                break;
                            case ItemType.Treasure:
                                Treasure treasureItem = _itemsPool.GetItem(ItemType.Treasure, fieldData.Value, coords, ItemInitializationType.AtStart) as Treasure;
                                _fieldModel.AddAsSubstrate(treasureItem, coords);
                                break;
                            case ItemType.SpinnerCell:
                                var spinnerCell = _itemsPool.GetItem(ItemType.SpinnerCell, fieldData.Value, coords, ItemInitializationType.AtStart) as SpinnerCell;
                                _fieldModel.AddAsSubstrate(spinnerCell, coords);
                                break;
                            case ItemType.Wall:
                                Wall wallBlocker = _itemsPool.GetItem(ItemType.Wall, fieldData.Value, coords, ItemInitializationType.AtStart) as Wall;
                                _fieldModel.AddAsBlocker(wallBlocker, coords);
                                break;
                            case ItemType.Skull:
                                Skull skullItem = (Skull)_itemsPool.GetItem(ItemType.Skull, fieldData.Value, coords, ItemInitializationType.AtStart);
                                _fieldModel.AddAsItem(skullItem, coords);
                                break;
                            // A totem fills a 2x2 block starting at the entry's cell: (I, J),
                            // (I+1, J), (I, J+1), (I+1, J+1). All four parts share one
                            // TotemController, and the loop index 0..3 is cast to TotemType, so
                            // each part's kind follows that list order. The level must place the
                            // entry where I+1 and J+1 still lie on the field.
                            case ItemType.Totem:
                                {
                                    TotemController totemController = _instantiator.Instantiate<TotemController>();
                                    List<ItemCoords> coordsList = new List<ItemCoords>()
                                    {
                                        coords,
                                        new ItemCoords(coords.I + 1, coords.J),
                                        new ItemCoords(coords.I, coords.J + 1),
                                        new ItemCoords(coords.I + 1, coords.J + 1),
                                    };

                                    for (int todo = 0; todo < coordsList.Count; todo++)
                                    {
                                        Totem totemBlocker = _itemsPool.GetItem(ItemType.Totem, fieldData.Value, coordsList[todo], ItemInitializationType.AtStart) as Totem;
                                        totemBlocker.Initialize((TotemType)todo, totemController);
                                        _fieldModel.AddAsBlocker(totemBlocker, coordsList[todo]);
                                    }
                                }
                                break;
                            case ItemType.Empty:
                                break;
                            case ItemType.Rune:
                                var rune = _itemsPool.GetItem(ItemType.Rune, fieldData.Value, coords, ItemInitializationType.AtStart) as Rune;
                                _fieldModel.AddAsItem(rune, coords);
                                break;
                            case ItemType.Bomb:
                                var bomb = _itemsPool.GetItem(ItemType.Bomb, fieldData.Value, coords, ItemInitializationType.AtStart) as Bomb;
                                _fieldModel.AddAsItem(bomb, coords);
                                break;
                            case ItemType.Spirit:
                                var spirit = _itemsPool.GetItem(ItemType.Spirit, fieldData.Value, coords, ItemInitializationType.AtStart) as Spirit;
                                _fieldModel.AddAsItem(spirit, coords);
                                break;
                            case ItemType.Medallion:
                                var medallion = _itemsPool.GetItem(ItemType.Medallion, fieldData.Value, coords, ItemInitializationType.AtStart) as Medallion;
                                _fieldModel.AddAsItem(medallion, coords);
                                break;
                            case ItemType.Sand:
                                var sand = _itemsPool.GetItem(ItemType.Sand, fieldData.Value, coords, ItemInitializationType.AtStart) as Sand;
                                _fieldModel.AddAsBlocker(sand, coords);
                                break;
                            case ItemType.Clover:
                                var clover = _itemsPool.GetItem(ItemType.Clover, fieldData.Value, coords, ItemInitializationType.AtStart) as Clover;
                                _fieldModel.AddAsItem(clover, coords);
                                break;
                            case ItemType.RoundedHole:
                                _view.BackgroundLines[j].Item[i].SetActive(false);
                                RoundedHole roundedHole = _itemsPool.GetItem(ItemType.RoundedHole, fieldData.Value, coords, ItemInitializationType.AtStart) as RoundedHole;
                                _fieldModel.AddAsItem(roundedHole, coords);
                                break;
                            case ItemType.Parrot:
                                var parrot = _itemsPool.GetItem(ItemType.Parrot, fieldData.Value, coords, ItemInitializationType.AtStart) as Parrot;
                                _fieldModel.AddAsItem(parrot, coords);
                                break;
                            case ItemType.Sphere:
                                Sphere sphere = _itemsPool.GetItem(ItemType.Sphere, fieldData.Value, coords, ItemInitializationType.AtStart) as Sphere;
                                _fieldModel.AddAsItem(sphere, coords);
                                break;
                            case ItemType.Dragon:
                                var dragon = _itemsPool.GetItem(ItemType.Dragon, fieldData.Value, coords, ItemInitializationType.AtStart) as Dragon;
                                _fieldModel.AddAsBlocker(dragon, coords);
                                break;
                            case ItemType.StoneEater:
                                // Only the entry's own cell gets a blue simple tile as its item.
                                // Four StoneEater blockers then cover the same 2x2 block a totem
                                // would use.
                                var tileUnderEater = _itemsPool.GetItem(ItemType.Tile, new TileData(ItemColor.Blue, SuperType.Simple), coords, ItemInitializationType.AtStart) as Tile;
                                _fieldModel.AddAsItem(tileUnderEater, coords);
                                List<ItemCoords> coordsStoneEaterList = new List<ItemCoords>()
                                    {
                                        coords,
                                        new ItemCoords(coords.I + 1, coords.J),
                                        new ItemCoords(coords.I, coords.J + 1),
                                        new ItemCoords(coords.I + 1, coords.J + 1),
                                    };
                                for (int todo = 0; todo < coordsStoneEaterList.Count; todo++)
                                {
                                    StoneEater stoneEaterBlocker = _itemsPool.GetItem(ItemType.StoneEater, fieldData.Value, coordsStoneEaterList[todo], ItemInitializationType.AtStart) as StoneEater;
                                    _fieldModel.AddAsBlocker(stoneEaterBlocker, coordsStoneEaterList[todo]);
                                }
                                break;
                            default:
                                Debug.LogError("No implementation for " + fieldData.Key);
                                break;
                        }
                    }
                    // Once all entries are added, this cell's background, item, substrates and
                    // blockers are set to zero scale, so they stay invisible until their scale is
                    // raised.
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
                    // Every bag slot is also set to zero scale.
                    foreach (var item in _view.BagsLine.Item)
                    {
                        item.transform.localScale = Vector3.zero;
                    }
                }
            }
        }

        /// <summary>
        /// Shows bag slots only when the level's task has a DownItem target. For each column whose
        /// Bags flag is set, the loop walks j from the last line toward 0 while the cell holds a
        /// Hole, raising the bag by 70 for each hole, and stops at the first cell without one. For
        /// example, holes in the last two cells of a column raise its bag by 140.
        /// </summary>
        private void SetupBags()
        {
            if (!_levelData.Task.ContainsTarget(Task.TaskType.DownItem))
            {
                _view.BagsParent.SetActive(false);
                return;
            }
            _view.BagsParent.SetActive(true);
            // Bags is indexed by the same i as BagsLine.Item, so the view needs at least as many
            // slots as the level has flags.
            for (int i = 0; i < _levelData.Bags.Length; i++)
            {
                if (_levelData.Bags[i])
                {
                    _view.BagsLine.Item[i].SetActive(true);
                    for (int j = LevelFieldData.LINE_ITEMS_COUNT - 1; j >= 0; j--)
                    {
                        if (_levelData.Contains(i, j, new List<ItemType>() { ItemType.Hole }))
                        {
                            // Reaching a hole at j == 0 means every cell of the column is a hole,
                            // so the bag is hidden instead of raised.
                            if (j == 0)
                            {
                                _view.BagsLine.Item[i].SetActive(false);
                            }
                            else
                            {
                                _view.BagsLine.Item[i].transform.localPosition += new Vector3(0, 70f);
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

        public void CreateSpinners()
        {
            foreach (var spinnerData in _levelData.Spinners)
            {
                _fieldModel.Spinners.Add(new SpinnerGroup(spinnerData));
            }
        }

        /// <summary>
        /// Draws a value between 0 and _maxRange and returns the color whose range holds it. With
        /// ranges A [0, 2) and C [2, 5), a draw of 3.1 returns C.
        /// </summary>
        public ItemColor GetRandomizedColor()
        {
            float value = GameRandom.Range(0, _maxRange);

            foreach (var pair in _chances)
            {
                if (pair.Value.MaxValue >= 0 && pair.Value.MinValue >= 0 && value >= pair.Value.MinValue && value < pair.Value.MaxValue)
                {
                    return pair.Key;
                }
            }

            // Blue is returned when no range matches, for instance when every chance is zero or
            // the draw lands exactly on _maxRange.
            return ItemColor.Blue;
        }

        /// <summary>
        /// Writes a new color straight into each Tile entry marked IsRandomColor, so every call
        /// overwrites the previous roll in the level data itself.
        /// </summary>
        private void GetRandomizedField()
        {
            for (int i = 0; i < LevelFieldData.COLUMN_ITEMS_COUNT; i++)
            {
                for (int j = 0; j < LevelFieldData.LINE_ITEMS_COUNT; j++)
                {
                    foreach (var pair in _levelData.MainField[i, j])
                    {
                        if (pair.Key != ItemType.Tile)
                        {
                            continue;
                        }

                        TileData tileData = pair.Value as TileData;
                        if (tileData.IsRandomColor)
                        {
                            tileData.Color = GetRandomizedColor();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one cell ends a run of three same-colored cells along i or along
        /// j; it returns false only after every cell has been checked.
        /// </summary>
        private bool HasCombinations()
        {
            bool hasCombos = false;
            for (int i = 0; i < LevelFieldData.COLUMN_ITEMS_COUNT; i++)
            {
                for (int j = 0; j < LevelFieldData.LINE_ITEMS_COUNT; j++)
                {
                    // Cells holding any type from HidingBlockers are not tried as run ends, and
                    // CheckFieldGeneration also leaves them out of runs.
                    if (_itemsPriority.HidingBlockers.Intersect(_levelData.MainField[i, j].Keys.Cast<ItemType>().ToList()).ToList().Count == 0)
                    {
                        if (CheckFieldGeneration(i, j))
                        {
                            return true;
                        }
                    }
                }
            }
            return hasCombos;
        }

        /// <summary>
        /// Checks whether cell (i, j) and the two cells before it along i, or along j, all share
        /// its color. Every cell is tried as the last cell of a run, so looking only backwards
        /// still finds every run of three.
        /// </summary>
        private bool CheckFieldGeneration(int i, int j)
        {
            var fieldData = _levelData.MainField[i, j];

            // The first entry with ColoredItemData supplies the reference color; a cell without
            // one cannot end a run.
            ColoredItemData colorData = fieldData.FirstOrDefault(c => c.Value is ColoredItemData).Value as ColoredItemData;
            if (colorData == null)
            {
                return false;
            }

            List<Vector2> linesForCheck = new List<Vector2>();
            List<Vector2> columnsForCheck = new List<Vector2>();
            // Each offset adds at most one cell to each list, so a list reaches 3 only when
            // offsets 0, 1 and 2 all match, and a gap is never bridged. Offset 0 is the cell
            // itself, which must also pass the hiding and CanMakeCombination checks.
            for (int offset = 0; offset < 3; offset++)
            {
                // The i - offset >= 0 guard keeps the look-back on the field; a hidden or
                // differently colored cell simply adds nothing.
                if (i - offset >= 0 && !_levelData.Contains(i - offset, j, _itemsPriority.HidingBlockers) && IsSameColor(colorData, i - offset, j))
                {
                    columnsForCheck.Add(new Vector2(j, i - offset));
                }

                // Example: matching cells at j = 2, 3 and 4 on one i give three entries when
                // checking j = 4, so the method returns true at offset 2.
                if (j - offset >= 0 && !_levelData.Contains(i, j - offset, _itemsPriority.HidingBlockers) && IsSameColor(colorData, i, j - offset))
                {
                    linesForCheck.Add(new Vector2(j - offset, i));
                }

                if (linesForCheck.Count == 3 || columnsForCheck.Count == 3)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A neighbor matches only when it has colored data, that data allows combinations and its
        /// color equals the reference color.
        /// </summary>
        private bool IsSameColor(ColoredItemData original, int i, int j)
        {
            var data = _levelData.GetColoredData(i, j);
            if (data != null && data.CanMakeCombination && data.Color == original.Color)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
