/*
 * Turns a loaded Level into a 9 by 9 grid of per-cell item dictionaries, plus generator, drop,
 * chance, task and bag data. Read copies the level's fields, then walks every cell. It stores the
 * cell position in _i and _j so that the parameterless TryAdd helpers can read that cell's level
 * entry and push item data through AddToMainField. Read is meant for a fresh instance: a second
 * call on the same object throws, because Dictionary.Add meets generator and drop keys that are
 * already present. Contains and GetColoredData query the grid afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LevelLoading;
using Game;
using Game_Legacy;

public class LevelFieldData
{
    public const int COLUMN_ITEMS_COUNT = 9;
    public const int LINE_ITEMS_COUNT = 9;

    /// <summary>
    /// Each cell maps an ItemType to its data, so a cell holds at most one item per type. Read
    /// stores level.items[i][j] at MainField[j, i], while Contains and GetColoredData index
    /// MainField directly with their own arguments.
    /// </summary>
    public Dictionary<ItemType, BaseItemData>[,] MainField;
    public Dictionary<GeneratorType, List<BaseGeneratorData>> GeneratorsData = new Dictionary<GeneratorType, List<BaseGeneratorData>>();
    public Dictionary<DropGeneratorType, BaseLevelDropData> DropGeneratorsData = new Dictionary<DropGeneratorType, BaseLevelDropData>();
    /// <summary>
    /// The shared settings of the new owl generators, present when the level has them.
    /// </summary>
    public Dictionary<GeneratorType, BaseGeneratorBaseData> GeneratorsBaseData = new Dictionary<GeneratorType, BaseGeneratorBaseData>();
    public List<SpinnerGroupData> Spinners = new List<SpinnerGroupData>();
    public Dictionary<ItemColor, float> Chances = new Dictionary<ItemColor, float>();
    public TaskData Task = new TaskData();
    /// <summary>
    /// One flag per level target output, filled by ReadBags; slots beyond the level's outputs stay
    /// false.
    /// </summary>
    public bool[] Bags = new bool[9];

    public int Columns;
    public int Rows;
    public int Balance;

    public float dX;
    public float dY;

    private Level _level;

    /// <summary>
    /// The cell Read is visiting. Every TryAdd helper and AddToMainField read these, so those
    /// helpers give meaningful results only while Read's loop runs.
    /// </summary>
    private int _i, _j;

    public LevelFieldData()
    {
        // InitializeArray then gives every cell an empty dictionary, so queries on an unread
        // instance find nothing instead of null.
        MainField = new Dictionary<ItemType, BaseItemData>[9, 9];

        InitializeArray();
    }

    public void Read(Level level)
    {
        _level = level;
        Columns = level.cols;
        Rows = level.rows;
        Balance = level.balance;

        // ToDictionary throws ArgumentException if the level lists the same colour twice.
        Chances = level.factor.Chances.ToDictionary(key => key.Color, value => value.Value);

        // Each generator list becomes a new list of the base type. Add throws if Read has already
        // filled this instance.
        GeneratorsData.Add(GeneratorType.Bomb, _level.BombGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.Owl, _level.OwlGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.Cat, _level.CatGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.Bug, _level.BugGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.Parrot, _level.ParrotGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.OwlNew, _level.OwlNewGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.OwlNewSplit, _level.OwlNewSplitGenerators.Cast<BaseGeneratorData>().ToList());
        GeneratorsData.Add(GeneratorType.Treasure, _level.TreasureGenerators.Cast<BaseGeneratorData>().ToList());
        // The new owl generators share one base, read from the level's generators_base.
        if (_level.OwlNewGenerators.Count > 0)
        {
            GeneratorsBaseData.Add(GeneratorType.OwlNew, _level.OwlNewGeneratorBase);
        }
        // Assigns the level's list itself, so this object and the level share one List.
        Spinners = _level.Spinners;

        // The loops cover all 9 by 9 cells whatever Columns and Rows hold, so level.items must be
        // at least that large.
        for (int i = 0; i < 9; i++)
        {
            _i = i;

            for (int j = 0; j < 9; j++)
            {
                _j = j;

                // A hole gets only HoleData, and nothing else of that cell is read; a rounded hole
                // below ends the cell the same way.
                if (level.items[i][j].IsHole)
                {
                    AddHole();
                    continue;
                }

                if (TryAddRoundedHole())
                {
                    continue;
                }

                // A stone eater fills its square: the field generator puts a tile under it, and
                // nothing else is read for that cell.
                if (TryAddStoneEater())
                {
                    continue;
                }

                //ORDER MATTERS!

                TryAddParrot();
                TryAddBomb();
                TryAddOwl();
                TryAddSpirit();
                TryAddRune();
                TryAddMedallion();
                TryAddClover();
                TryAddBug();

                // A cat box, a sphere or a skull takes the place of the tile, and a blank cell gets
                // no tile either. The items below are added in every case.
                if (TryAddCatBox() == false && TryAddSphere() == false && TryAddSkull() == false)
                {
                    var blank = IsBlank();
                    if (blank == false)
                    {
                        TryAddTile();
                    }
                }
                
                // The down item is read from the Tile string as well. For example, Tile "sock"
                // fails IsTile, so the cell gets DownItemData(Binoculars) and no TileData.
                TryAddDownItem();
                TryAddChain();
                TryAddChest();
                TryAddTotem();
                TryAddPlate();
                TryAddCat();
                TryAddSand();
                TryAddDragon();
                TryAddTreasure();
                TryAddWall();
                TryAddSpinnerCell();
            }
        }

        Task.Read(level);

        // The level's bag drop feeds the DownItem generator. Each drop type is added once, keyed
        // by its generator type.
        DropGeneratorsData.Add(DropGeneratorType.DownItem, new DownItemDropGenerationData(level.drops.bag));
        DropGeneratorsData.Add(DropGeneratorType.Bomb, new BombDropGenerationData(level.drops.bomb));
        DropGeneratorsData.Add(DropGeneratorType.Rune, new RuneDropGenerationData(level.drops.rune));
        DropGeneratorsData.Add(DropGeneratorType.Medallion, new MedallionDropGenerationData(level.drops.medallion));
        DropGeneratorsData.Add(DropGeneratorType.Spirit, new SpiritDropGenerationData(level.drops.spirit));

        ReadBags();
    }

    /// <summary>
    /// Returns true when the cell holds any of the listed types; an empty list gives false. The
    /// arguments index MainField as stored, that is with the level's inner index first.
    /// </summary>
    public bool Contains(int i, int j, List<ItemType> itemTypes)
    {
        foreach (var itemType in itemTypes)
        {
            if (MainField[i, j].ContainsKey(itemType))
            {
                return true;
            }            
        }

        return false;
    }

    public ColoredItemData GetColoredData(int i, int j)
    {
        // Gives the first ColoredItemData met in the cell, or null when there is none, since
        // FirstOrDefault yields a default pair whose Value is null.
        var coloredData = MainField[i, j].FirstOrDefault(c => c.Value is ColoredItemData).Value as ColoredItemData;

        return coloredData;
    }

    private void InitializeArray()
    {
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                MainField[i, j] = new Dictionary<ItemType, BaseItemData>();
            }
        }
    }

    private void AddHole()
    {
        var holeData = new HoleData();

        AddToMainField(holeData);
    }

    private bool TryAddRoundedHole()
    {
        if (_level.items[_i][_j].IsRoundedHole == false)
        {
            return false;
        }

        var holeData = new RoundedHoleData();

        AddToMainField(holeData);

        return true;
    }

    private void TryAddBomb()
    {
        var tile = _level.items[_i][_j].Tile;

        // A bomb tile is "petard_" plus a colour name. "petard_red" leaves "red" for
        // GetColorFromString, and the timer comes from the cell's BombTimer.
        if (tile.StartsWith("petard_") == false)
        {
            return;
        }

        var tileColorString = tile.Replace("petard_", string.Empty);
        var color = GetColorFromString(tileColorString);

        var itemData = new BombData(color, _level.items[_i][_j].BombTimer);
        AddToMainField(itemData);
    }

    private void TryAddParrot()
    {
        var tile = _level.items[_i][_j].Tile;

        // Same prefix scheme as bombs, with "elf_girl_"; the exact name "elf" is a bug instead,
        // and the two do not collide.
        if (tile.StartsWith("elf_girl_") == false)
        {
            return;
        }

        var tileColorString = tile.Replace("elf_girl_", string.Empty);
        var color = GetColorFromString(tileColorString);

        var itemData = new ParrotData(color);
        AddToMainField(itemData);
    }

    private void TryAddOwl()
    {
        var tile = _level.items[_i][_j].Tile;

        if (tile.StartsWith("bird_") == false)
        {
            return;
        }

        var tileColorString = tile.Replace("bird_", string.Empty);
        var color = GetColorFromString(tileColorString);

        var itemData = new OwlData(color);
        AddToMainField(itemData);
    }

    private void TryAddRune()
    {
        var tile = _level.items[_i][_j].Tile;

        // Exact match only: "diamond" gives a RuneData, and any other tile gives nothing.
        if (tile != "diamond")
        {
            return;
        }

        var itemData = new RuneData();
        AddToMainField(itemData);
    }

    private void TryAddBug()
    {
        var tile = _level.items[_i][_j].Tile;

        if (tile != "elf")
        {
            return;
        }

        var itemData = new BugData();
        AddToMainField(itemData);
    }

    private void TryAddChain()
    {
        // Chain, Chest and Plate use zero for none; any other number is passed on as the item's
        // value.
        if (_level.items[_i][_j].Chain == 0)
        {
            return;
        }

        var itemData = new ChainData(_level.items[_i][_j].Chain);
        AddToMainField(itemData);
    }

    private void TryAddTotem()
    {
        if (_level.items[_i][_j].IsTotem == false)
        {
            return;
        }

        var itemData = new TotemData();
        AddToMainField(itemData);
    }

    private void TryAddChest()
    {
        if (_level.items[_i][_j].Chest == 0)
        {
            return;
        }

        var itemData = new ChestData(_level.items[_i][_j].Chest);
        AddToMainField(itemData);
    }

    private void TryAddPlate()
    {
        if (_level.items[_i][_j].Plate == 0)
        {
            return;
        }

        var itemData = new PlateData(_level.items[_i][_j].Plate);
        AddToMainField(itemData);
    }

    private void TryAddCat()
    {
        if (_level.items[_i][_j].Cat == 0)
        {
            return;
        }

        // Cat is an integer cast straight to CatType; zero means no cat.
        var itemData = new CatData((CatType)_level.items[_i][_j].Cat);
        AddToMainField(itemData);
    }

    private void TryAddSand()
    {
        if (_level.items[_i][_j].IsSand == false)
        {
            return;
        }

        var itemData = new SandData();
        AddToMainField(itemData);
    }

    private void TryAddClover()
    {
        var tile = _level.items[_i][_j].Tile;

        if (tile.StartsWith("sweet_") == false)
        {
            return;
        }

        // The rest of the tile is the clover number: "sweet_3" gives CloverData(3). int.Parse
        // throws FormatException if the rest is not a number.
        var number = int.Parse(tile.Replace("sweet_", string.Empty));

        var itemData = new CloverData(number);
        AddToMainField(itemData);
    }

    private void TryAddMedallion()
    {
        var tile = _level.items[_i][_j].Tile;

        if (tile.StartsWith("cookie_") == false)
        {
            return;
        }

        // The number is 1-based in the tile and 0-based in the cast: "cookie_2" gives
        // (MedallionType)1.
        var type = int.Parse(tile.Replace("cookie_", string.Empty)) - 1;

        var itemData = new MedallionData((MedallionType)type);
        AddToMainField(itemData);
    }

    private bool IsBlank()
    {
        return _level.items[_i][_j].IsBlank;
    }

    private bool TryAddCatBox()
    {
        if (_level.items[_i][_j].IsCatBox == false)
        {
            return false;
        }

        AddToMainField(new CatBoxData());

        return true;
    }

    private void TryAddSpirit()
    {
        var tile = _level.items[_i][_j].Tile;

        if (tile.StartsWith("spirit_") == false)
        {
            return;
        }

        var tileColorString = tile.Replace("spirit_", string.Empty);
        var color = GetColorFromString(tileColorString);

        var itemData = new SpiritData(color, _level.items[_i][_j].SpiritMoves);

        AddToMainField(itemData);
    }

    private bool TryAddStoneEater()
    {
        if (_level.items[_i][_j].IsStoneEater == false)
        {
            return false;
        }

        AddToMainField(new StoneEaterData(_level.items[_i][_j].StoneEaterTasks));

        return true;
    }

    private bool TryAddSphere()
    {
        if (_level.items[_i][_j].IsSphere == false)
        {
            return false;
        }

        AddToMainField(new SphereData(_level.items[_i][_j].SphereIndex));

        return true;
    }

    private bool TryAddSkull()
    {
        if (_level.items[_i][_j].IsSkull == false)
        {
            return false;
        }

        AddToMainField(new SkullData(_level.items[_i][_j].Skull));

        return true;
    }

    /// <summary>
    /// A dragon segment links to its previous and next segments; the head has no Prev and the
    /// last segment no Next.
    /// </summary>
    private void TryAddDragon()
    {
        if (_level.items[_i][_j].IsDragon == false)
        {
            return;
        }

        var links = _level.items[_i][_j].DragonLinks;
        // Only the first Next link and the first Prev link are used; a missing one comes back as
        // FirstOrDefault's default.
        var next = links.FirstOrDefault(link => link.LinkType == DragonLinkType.Next);
        var prev = links.FirstOrDefault(link => link.LinkType == DragonLinkType.Prev);

        AddToMainField(new DragonData(next, prev));
    }

    private void TryAddTreasure()
    {
        if (_level.items[_i][_j].IsTreasure == false)
        {
            return;
        }

        AddToMainField(new TreasureData(_level.items[_i][_j].TreasureCoords));
    }

    /// <summary>
    /// The wall's side is named like WallType, in any case ("bottom" gives Bottom); its slot is a
    /// colour name like the tiles', and no slot gives None.
    /// </summary>
    private void TryAddWall()
    {
        if (_level.items[_i][_j].IsWall == false)
        {
            return;
        }

        WallType wallType;
        // On a failed parse, TryParse leaves wallType at default(WallType), and the wall is still
        // added.
        Enum.TryParse(_level.items[_i][_j].WallType, true, out wallType);
        var wallSlot = GetColorFromString(_level.items[_i][_j].WallSlot);

        AddToMainField(new WallData(wallType, wallSlot));
    }

    private void TryAddSpinnerCell()
    {
        if (_level.items[_i][_j].IsSpinner == false)
        {
            return;
        }

        AddToMainField(new SpinnerCellData());
    }

    private void TryAddDownItem()
    {
        var tile = _level.items[_i][_j].Tile;
        var downItemType = GetDownItemTypeFromString(tile);
        if (downItemType == DownItemType.None)
        {
            return;
        }
        var itemData = new DownItemData(downItemType);
        AddToMainField(itemData);
    }

    private void TryAddTile()
    {
        var tile = _level.items[_i][_j].Tile;

        // An empty Tile also passes IsTile, so a non-blank cell with no tile name still gets a
        // TileData. TileData marks it IsRandomColor when the colour comes back None.
        if (IsTile(tile) == false)
        {
            return;
        }

        var color = GetColorFromString(tile);
        // SuperTile is a separate field of the cell; GetSuperTypeFromString turns it into the
        // special kind.
        var superType = GetSuperTypeFromString(_level.items[_i][_j].SuperTile);
        var itemData = new TileData(color, superType);

        AddToMainField(itemData);
    }

    private void AddToMainField(BaseItemData data)
    {
        // Cells start non-null from InitializeArray; this check only matters if a cell was set to
        // null.
        if (MainField[_j, _i] == null)
        {
            MainField[_j, _i] = new Dictionary<ItemType, BaseItemData>();
        }

        // Add throws ArgumentException if the cell already has an item of this type.
        MainField[_j, _i].Add(data.ItemType, data);
    }

    private void RemoveFromMainField(ItemType itemType, int i, int j)
    {
        // Takes (i, j) in the level's order and swaps them, as AddToMainField does; a null cell or
        // an absent type changes nothing.
        if (MainField[j, i] == null)
        {
            return;
        }

        if (MainField[j, i].ContainsKey(itemType))
        {
            MainField[j, i].Remove(itemType);
        }
    }

    private bool IsTile(string value)
    {
        // Colour names match by prefix, so any tile string that starts with one counts as a tile.
        return value.StartsWith("blue")
               || value.StartsWith("green")
               || value.StartsWith("red")
               || value.StartsWith("purple")
               || value.StartsWith("yellow")
               || value.StartsWith("orange")
               || string.IsNullOrEmpty(value);
    }

    private ItemColor GetColorFromString(string value)
    {
        return value.GetItemColor();
    }

    private SuperType GetSuperTypeFromString(string superType)
    {
        if (string.IsNullOrEmpty(superType))
        {
            return SuperType.Simple;
        }

        // Names are exact and case-sensitive: "double" gives Cross, "color" gives SuperLong, and
        // any other text gives Simple.
        switch (superType)
        {
            case "horizontal":
                return SuperType.LongHorizontal;
            case "vertical":
                return SuperType.LongVertical;
            case "double":
                return SuperType.Cross;
            case "color":
                return SuperType.SuperLong;
        }

        return SuperType.Simple;
    }

    private DownItemType GetDownItemTypeFromString(string downItemType)
    {
        // Only these three exact tile names are down items; every other string gives None.
        switch (downItemType)
        {
            case "sock":
                return DownItemType.Binoculars;
            case "cap":
                return DownItemType.Compass;
            case "candy":
                return DownItemType.Flask;
        }

        return DownItemType.None;
    }

    private void ReadBags()
    {
        // Bags has 9 slots, so more than 9 target outputs throws IndexOutOfRangeException, and
        // fewer leave the rest false.
        for (var i = 0; i < _level.targetOutputs.Length; i++)
        {
            Bags[i] = _level.targetOutputs[i];
        }
    }
}
