/*
 * Describes one item placed in a level cell as an ItemId plus a list of string key/value params.
 * The typed Param constructors each pick a fixed key from the constants below and store the value
 * as text. The indexer, GetParam and ContainsParam look params up by key and take the first match
 * when a key repeats. Structured values, such as group children coords, are stored as serialized
 * JSON text inside a param.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scenes.Match3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Items.Main.Medallions;
using Scenes.Match3.Items.Main.DownItems;
using Scenes.Match3.Items.Substrates.Treasures;
using DrareRen.Match3;
using Utils.Extensions;

namespace Match3.Models.Seasons.Levels.Rows.Cells.Items
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;
    using CatType = global::DrareRen.Match3.CatType;

    [Serializable]
    public class ItemModel
    {
        /// <summary>
        /// Keys under which Param values are stored and looked up; lookups use plain string
        /// equality, so case matters.
        /// </summary>
        public const string ITEM_COLOR_KEY = "ItemColor";
        public const string MEDALLION_TYPE_KEY = "MedallionType";
        public const string DOWN_ITEM_TYPE_KEY = "DownItemType";
        public const string CAT_TYPE_KEY = "CatType";
        public const string SUPER_TYPE_KEY = "SuperType";
        public const string TREASURE_TYPE_KEY = "TreasureType";
        public const string PORTAL_TYPE_KEY = "PortalType";
        public const string EDGE_TYPE_KEY = "EdgeType";
        public const string GROUP_PARENT_COORDS_KEY = "GroupParentCoords";
        public const string GROUP_CHILDREN_COORDS_KEY = "GroupChildrenCoords";
        public const string MARK_KEY = "Mark";
        public const string LEVEL_KEY = "Level";
        public const string MOVES_KEY = "Moves";
        public const string TIMER_KEY = "Timer";
        public const string ID_KEY = "Id";
        public const string IS_RANDOM_COLOR_KEY = "IsRandomColor";
        public const string INDEX_KEY = "Index";
        /// <summary>
        /// Shares the text "Data" with DRAGON_DATA_KEY, so a lookup by either constant returns the
        /// first "Data" param on the item.
        /// </summary>
        public const string STONE_EATER_DATA_KEY = "Data";
        public const string DRAGON_DATA_KEY = "Data";

        public ItemId ItemId;
        /// <summary>
        /// Kept in insertion order; nothing prevents two params with the same key, and lookups then
        /// see only the first.
        /// </summary>
        public List<Param> Params = new List<Param>();

        public ItemModel(ItemId itemId)
        {
            ItemId = itemId;
        }

        /// <summary>
        /// The constructors chain, so params are appended in argument order: the three-param form
        /// calls the two-param form, which calls the one-param form.
        /// </summary>
        public ItemModel(ItemId itemId, Param param1)
            : this(itemId)
        {
            Params.Add(param1);
        }

        public ItemModel(ItemId itemId, Param param1, Param param2)
            : this(itemId, param1)
        {
            Params.Add(param2);
        }

        public ItemModel(ItemId itemId, Param param1, Param param2, Param param3)
            : this(itemId, param1, param2)
        {
            Params.Add(param3);
        }

        /// <summary>
        /// Reads or writes the Value of the first param whose Key equals the given key; the getter
        /// logs an error when no param has that key.
        /// </summary>
        public string this[string key]
        {
            get
            {
                Param param = Params.FirstOrDefault(p => p.Key == key);
                if (param == null)
                {
                    Log.Error("Dont have param " + key);
                }
                return param.Value;
            }
            set { Params.FirstOrDefault(p => p.Key == key).Value = value; }
        }

        /// <summary>
        /// Returns null when no param has the key, which lets callers test for absence without the
        /// logging the indexer does.
        /// </summary>
        public Param GetParam(string key)
        {
            return Params.FirstOrDefault(p => p.Key == key);
        }

        public bool ContainsParam(string key)
        {
            return Params.Any(p => p.Key == key);
        }

        [Serializable]
        public class Param
        {
            public string Key;
            public string Value;

            public Param(string key, string value)
            {
                Key = key;
                Value = value;
            }

            /// <summary>
            /// Stores the number through int.ToString(), so 12 becomes "12"; the caller must parse
            /// it back when reading.
            /// </summary>
            public Param(string key, int value)
                : this(key, value.ToString())
            {
            }

            /// <summary>
            /// Each typed constructor from here on fixes the key from the constants above and
            /// stores the value's FastToString text.
            /// </summary>
            public Param(ItemColor color)
                : this(ITEM_COLOR_KEY, color.FastToString())
            {
            }

            public Param(MedallionId medallionId)
                : this(MEDALLION_TYPE_KEY, medallionId.FastToString())
            {
            }

            public Param(CatType catType)
                : this(CAT_TYPE_KEY, catType.FastToString())
            {
            }

            public Param(DownItemId downItemId)
                : this(DOWN_ITEM_TYPE_KEY, downItemId.FastToString())
            {
            }

            public Param(SuperId superId)
                : this(SUPER_TYPE_KEY, superId.FastToString())
            {
            }

            public Param(TreasureId treasureId)
                : this(TREASURE_TYPE_KEY, treasureId.FastToString())
            {
            }

            /// <summary>
            /// Every Coords param is filed under GROUP_PARENT_COORDS_KEY, with Coords.ToString() as
            /// the value.
            /// </summary>
            public Param(Coords coords)
                : this(GROUP_PARENT_COORDS_KEY, coords.ToString())
            {
            }

            /// <summary>
            /// The children coords are kept as their serialized JSON text, not as a nested object.
            /// </summary>
            public Param(GroupChildrenCoords groupChildrenCoords)
                : this(GROUP_CHILDREN_COORDS_KEY, groupChildrenCoords.ToJson().serialized)
            {
            }

            public Param(PortalType portalType)
                : this(PORTAL_TYPE_KEY, portalType.FastToString())
            {
            }

            public Param(EdgeType edgeType)
                : this(EDGE_TYPE_KEY, edgeType.FastToString())
            {
            }
        }
    }
}
