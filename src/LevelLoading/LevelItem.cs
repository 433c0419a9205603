/*
 * Holds the parsed contents of one map cell. ReadFromJson fills the public fields from the cell's
 * JSON object: plain values are read directly, while treasure, wall, skull, spinner, dragon and
 * absorber are detected by whether their key is present, and their nested data is read only in
 * that case. Dragon neighbours are turned into link records through GetDragonLinkData. The
 * callback passed by the caller runs when an absorber entry is found. IsHole starts as true and is
 * not changed by ReadFromJson.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using JsonObject;

namespace LevelLoading
{
    /// <summary>
    /// Класс хранит информацию об игровой ячейке карты.
    /// </summary>
    [Serializable]
    public class LevelItem
    {
        #region Constants

        /// <summary>
        /// Элемент льда
        /// </summary>
        private const string PLATE_KEY = "ice";

        /// <summary>
        /// Элемент эдаментов
        /// </summary>
        private const string TILE_KEY = "tile";

        /// <summary>
        /// Элемент эдаментов в структурах
        /// </summary>
        private const string SUPERTILE_KEY = "supertile";

        /// <summary>
        /// Элемент лентой
        /// </summary>
        private const string TAPE_KEY = "lock";

        /// <summary>
        /// Элемент медальонов
        /// </summary>
        private const string BOX_KEY = "box";

        /// <summary>
        /// Элемент венков
        /// </summary>
        private const string WREATH_KEY = "wreath";

        /// <summary>
        /// Элемент кошки
        /// </summary>
        private const string SNAKES_POT_KEY = "lair";

        /// <summary>
        /// Элемент коробки с кошкой
        /// </summary>
        private const string CAT_KEY = "yeti";

        /// <summary>
        /// Элемент снега
        /// </summary>
        private const string SNOW_KEY = "snowball";

        /// <summary>
        /// Элемент заварки
        /// </summary>
        private const string SWEET_KEY = "sweet";

        /// <summary>
        /// Элемент пустым клеток
        /// </summary>
        private const string BLANK_KEY = "blank";

        /// <summary>
        /// Таймер бомбы
        /// </summary>
        private const string PETARD_MOVES_KEY = "petardMoves";

        /// <summary>
        /// Таймер призрака
        /// </summary>
        private const string SPIRITMOVES_KEY = "spiritMoves";

        /// <summary>
        /// Элемент сфер
        /// </summary>
        private const string SPHERE_KEY = "garland";

        /// <summary>
        /// Элемент индекса сфер
        /// </summary>
        private const string SPHERE_INDEX_KEY = "garlandIndex";

        /// <summary>
        /// Дракон
        /// </summary>
        private const string DRAGON_KEY = "snake";

        /// <summary>
        /// Хвосточка дракона
        /// </summary>
        private const string DRAGON_NEXT_KEY = "next";

        /// <summary>
        /// Голова дракона
        /// </summary>
        private const string DRAGON_PREV_KEY = "prev";

        /// <summary>
        /// Колонна предыдущей/следующей секции дракона
        /// </summary>
        private const string DRAGON_COLUMN_KEY = "col";

        /// <summary>
        /// Строка предыдущей/следующей секции дракона
        /// </summary>
        private const string DRAGON_ROW_KEY = "row";

        /// <summary>
        /// Камнееды
        /// </summary>
        private const string STONEEATER_KEY = "absorber";

        /// <summary>
        /// Подарок
        /// </summary>
        private const string TREASURE_KEY = "treasure";

        /// <summary>
        /// Подарок
        /// </summary>
        private const string WALL_KEY = "wall";
        
        /// <summary>
        /// Слот подарка
        /// </summary>
        private const string WALL_SLOT = "wall_slot";

        /// <summary>
        /// Skull key; its presence sets IsSkull, and its value fills Skull.
        /// </summary>
        private const string SKULL_KEY = "skull";

        /// <summary>
        /// Спиннер
        /// </summary>
        private const string SPINNER_CELL_KEY = "spinnerCell";
        
        /// <summary>
        /// Колонна
        /// </summary>
        private const string COL_KEY = "col";

        /// <summary>
        /// Строка
        /// </summary>
        private const string ROW_KEY = "row";

        /// <summary>
        /// Горизонтальный тип подарка
        /// </summary>
        public const string HORIZONTAL = "horizontal";
        
        /// <summary>
        /// Вертикальный тип подарка
        /// </summary>
        public const string VERTICAL = "vertical";

        /// <summary>
        /// Двойной тип подарка
        /// </summary>
        public const string DOUBLE = "double";

        /// <summary>
        /// Цветной тип подарка
        /// </summary>
        public const string COLOR = "color";
        #endregion

        /// <summary>
        /// Ячейка доступна
        /// </summary>
        public  bool IsHole = true;

        public int Plate;
        public string Tile;
        public string SuperTile;
        public int Chain;
        public int Chest;
        public int BombTimer;
        public bool IsTotem;
        public bool IsTreasure;
        public bool IsCatBox;
        public int Cat;
        public int SpiritMoves;
        public bool IsBlank;
        public bool IsSand;
        public bool IsRoundedHole;
        public bool IsSphere;
        public int SphereIndex;
        public bool IsDragon;
        public bool IsStoneEater;

        /// <summary>
        /// Set only when the treasure key is present; otherwise it keeps its default value.
        /// </summary>
        public ItemCoords TreasureCoords;

        public bool IsWall;
        public string WallType;
        public string WallSlot;
        public bool IsSkull;
        public int Skull;

        public bool IsSpinner;
        /// <summary>
        /// Set only when the spinner cell key is present, from that sub-object's col and row
        /// fields.
        /// </summary>
        public ItemCoords SpinnerCoords;

        /// <summary>
        /// Filled by ReadFromJson with at most two entries per call, the Prev link first and then
        /// the Next link, each added only if its key exists.
        /// </summary>
        public List<DragonLinkData> DragonLinks = new List<DragonLinkData>();
        /// <summary>
        /// Replaced with a new list, not appended to, when the absorber key is present; otherwise
        /// it stays as it is.
        /// </summary>
        public List<string> StoneEaterTasks = new List<string>(); 

        /// <summary>
        /// switchUnknownMode may be null; it is invoked only for cells that have an absorber entry.
        /// </summary>
        public void ReadFromJson(JsonObject.JSON jsonObject, Action switchUnknownMode)
        {
            Plate = jsonObject.ToInt(PLATE_KEY);
            Tile = jsonObject.ToString(TILE_KEY);
            SuperTile = jsonObject.ToString(SUPERTILE_KEY);
            Chain = jsonObject.ToInt(TAPE_KEY);
            Chest = jsonObject.ToInt(BOX_KEY);
            IsTotem = jsonObject.ToBoolean(WREATH_KEY);

            // Presence decides the flag: a treasure key with any value makes IsTreasure true, and
            // its col and row are then read from the nested object.
            IsTreasure = jsonObject.fields.ContainsKey(TREASURE_KEY);
            if (IsTreasure)
            {
                var treasure = jsonObject.ToJSON(TREASURE_KEY);
                TreasureCoords = new ItemCoords(treasure.ToInt(COL_KEY), treasure.ToInt(ROW_KEY));
            }

            // WallType comes from the wall key itself as a string, and WallSlot from the separate
            // wall_slot key; neither is read when the wall key is absent.
            IsWall = jsonObject.fields.ContainsKey(WALL_KEY);
            if (IsWall)
            {
                WallType = jsonObject.ToString(WALL_KEY);
                WallSlot = jsonObject.ToString(WALL_SLOT);
            }

            // The flag and the value are separate: a skull key holding 0 gives IsSkull true and
            // Skull 0.
            IsSkull = jsonObject.fields.ContainsKey(SKULL_KEY);
            if (IsSkull)
            {
                Skull = jsonObject.ToInt(SKULL_KEY);
            }
            
            IsSpinner = jsonObject.fields.ContainsKey(SPINNER_CELL_KEY);
            if (IsSpinner)
            {
                var spinner = jsonObject.ToJSON(SPINNER_CELL_KEY);
                SpinnerCoords = new ItemCoords(spinner.ToInt(COL_KEY), spinner.ToInt(ROW_KEY));
            }

            // IsCatBox is read from the "lair" key and Cat from the "yeti" key, as the constants
            // map them.
            IsCatBox = jsonObject.ToBoolean(SNAKES_POT_KEY);
            Cat = jsonObject.ToInt(CAT_KEY);
            IsBlank = jsonObject.ToBoolean(BLANK_KEY);
            BombTimer = jsonObject.ToInt(PETARD_MOVES_KEY);
            SpiritMoves = jsonObject.ToInt(SPIRITMOVES_KEY);
            IsSand = jsonObject.ToBoolean(SNOW_KEY);

            // SphereIndex is read only for sphere cells; for other cells it keeps its previous
            // value.
            IsSphere = jsonObject.ToBoolean(SPHERE_KEY);
            if (IsSphere)
            {
                SphereIndex = jsonObject.ToInt(SPHERE_INDEX_KEY);
            }

            // A dragon key marks the cell as a dragon section even if it has neither a prev nor a
            // next link.
            if (jsonObject.fields.ContainsKey(DRAGON_KEY))
            {
                IsDragon = true;
                JsonObject.JSON dragon = jsonObject.ToJSON(DRAGON_KEY);

                if (dragon.fields.ContainsKey(DRAGON_PREV_KEY))
                {
                    DragonLinks.Add(GetDragonLinkData(dragon.ToJSON(DRAGON_PREV_KEY), DragonLinkType.Prev));
                }

                if (dragon.fields.ContainsKey(DRAGON_NEXT_KEY))
                {
                    DragonLinks.Add(GetDragonLinkData(dragon.ToJSON(DRAGON_NEXT_KEY), DragonLinkType.Next));
                }
            }

            // The absorber value is read as a string array and copied into a list, then the caller
            // is notified so it can switch its mode.
            if (jsonObject.fields.ContainsKey(STONEEATER_KEY))
            {
                IsStoneEater = true;
                StoneEaterTasks = jsonObject.ToArray<string>(STONEEATER_KEY).ToList();
                if (switchUnknownMode != null) switchUnknownMode();
            }
        }

        /// <summary>
        /// Builds a link from a nested object's col and row, passed column first. Example: {col: 3,
        /// row: 5} with Prev gives a Prev link at ItemCoords(3, 5).
        /// </summary>
        private DragonLinkData GetDragonLinkData(JsonObject.JSON json, DragonLinkType linkType)
        {
            return new DragonLinkData(linkType, new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY)));
        }
    }
}
