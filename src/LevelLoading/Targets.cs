/*
 * Collects a level's goals from its task JSON into a list of LevelTarget entries. ReadFromJson
 * probes a fixed set of keys. For some of them ReadColoredTargets also builds color-suffixed
 * variants. ReadTarget adds an entry only when that key's count is positive, together with an
 * optional nearly value. When all keys have been read, the list is sorted by quantity, largest
 * first. GetTargets returns that list object itself, so a caller's changes affect this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using JsonObject;
using UnityEngine;
using Game_Legacy;
using Task = Game.Task;

namespace LevelLoading
{
    /// <summary>
    /// Задание уровня.
    /// </summary>
    [Serializable]
    public class Targets
    {
        #region Constants

        /// <summary>
        /// Field names inside each target's sub-object, not target keys themselves.
        /// </summary>
        private const string COUNT_KEY = "count";
        private const string NEARLY_KEY = "nearly";

        /// <summary>
        /// Кошка1
        /// </summary>
        private const string CAT_1_KEY = "yeti_1";

        /// <summary>
        /// Кошка2
        /// </summary>
        private const string CAT_2_KEY = "yeti_2";

        /// <summary>
        /// Кошка
        /// </summary>
        private const string CAT_KEY = "yeti";

        /// <summary>
        /// Задание конфет
        /// </summary>
        private const string TREASURE_KEY = "treasure";

        /// <summary>
        /// Задание сов
        /// </summary>
        private const string OWL_KEY = "bird";

        /// <summary>
        /// Задание бомбы
        /// </summary>
        private const string BOMB_KEY = "petard";

        /// <summary>
        /// Сврчок
        /// </summary>
        private const string ELF_KEY = "elf";

        /// <summary>
        /// Задание тотемов
        /// </summary>
        private const string TOTEM_KEY = "wreath";

        /// <summary>
        /// Задание рун
        /// </summary>
        private const string RUNE_KEY = "diamond";

        /// <summary>
        /// Задание льда
        /// </summary>
        private const string PLATE_KEY = "ice";

        /// <summary>
        /// Задание сумок
        /// </summary>
        private const string DOWN_ITEM_KEY = "bag";

        private const string SPIRIT_KEY = "spirit";

        /// <summary>
        /// Medallion targets for any shape use this key; the numbered variants in ReadFromJson
        /// select particular shapes.
        /// </summary>
        private const string MEDALLION_KEY = "cookie";

        /// <summary>
        /// Задание снега
        /// </summary>
        private const string SNOW_KEY = "snowball";

        /// <summary>
        /// Задание заварки
        /// </summary>
        private const string SWEET_KEY = "sweet";

        /// <summary>
        /// Задание попугая
        /// </summary>
        private const string PARROT_KEY = "elf_girl";

        /// <summary>
        /// Задание сфер
        /// </summary>
        private const string SPHERE_KEY = "garland";

        /// <summary>
        /// Задание дракона
        /// </summary>
        private const string DRAGON_KEY = "snake";

        /// <summary>
        /// Задание на очки
        /// </summary>
        private const string SCORE_KEY = "score";

        #endregion

        /// <summary>
        /// Неизвестные цели уровня.
        /// </summary>
        public bool IsUnknownMode;

        /// <summary>
        /// SerializeField lets Unity serialize this private list. Reading only adds entries, and
        /// the final sort swaps in a newly built list.
        /// </summary>
        [SerializeField] private List<LevelTarget> _targets = new List<LevelTarget>();

        public List<LevelTarget> GetTargets()
        {
            return _targets;
        }

        #region Methods

        public void ReadFromJson(JSON jsonObject)
        {
            // A null key makes the bare color names themselves the tile target keys.
            ReadColoredTargets(null, jsonObject, Task.TaskType.Tile);

            // Three cat keys map to the silver, gold and any subtypes, so one level may carry up
            // to three separate cat targets.
            ReadTarget(CAT_1_KEY, jsonObject, Task.TaskType.Cats, CatType.Silver.ToString());
            ReadTarget(CAT_2_KEY, jsonObject, Task.TaskType.Cats, CatType.Gold.ToString());
            ReadTarget(CAT_KEY, jsonObject, Task.TaskType.Cats, CatType.Any.ToString());
            
            // Owl, bomb, spirit and parrot each read an uncolored key with subtype None plus six
            // colored variants of the form key_color.
            ReadTarget(OWL_KEY, jsonObject, Task.TaskType.Owl, ItemColor.None.ToString());
            ReadColoredTargets(OWL_KEY, jsonObject, Task.TaskType.Owl);

            ReadTarget(BOMB_KEY, jsonObject, Task.TaskType.Bomb, ItemColor.None.ToString());
            ReadColoredTargets(BOMB_KEY, jsonObject, Task.TaskType.Bomb);

            ReadTarget(SPIRIT_KEY, jsonObject, Task.TaskType.Spirit, ItemColor.None.ToString());
            ReadColoredTargets(SPIRIT_KEY, jsonObject, Task.TaskType.Spirit);

            ReadTarget(PARROT_KEY, jsonObject, Task.TaskType.Parrot, ItemColor.None.ToString());
            ReadColoredTargets(PARROT_KEY, jsonObject, Task.TaskType.Parrot);

            // These targets pass no subtype, so it stays null.
            ReadTarget(ELF_KEY, jsonObject, Task.TaskType.Bug);
            ReadTarget(TOTEM_KEY, jsonObject, Task.TaskType.Totem);
            ReadTarget(RUNE_KEY, jsonObject, Task.TaskType.Rune);
            ReadTarget(PLATE_KEY, jsonObject, Task.TaskType.Plate);
            ReadTarget(DOWN_ITEM_KEY, jsonObject, Task.TaskType.DownItem);

            // The plain cookie key means any medallion shape; the suffixes 1, 2 and 3 map to
            // circle, triangle and square.
            ReadTarget(MEDALLION_KEY, jsonObject, Task.TaskType.Medallion, MedallionType.Any.ToString());
            ReadTarget("cookie_1", jsonObject, Task.TaskType.Medallion, MedallionType.Circle.ToString());
            ReadTarget("cookie_2", jsonObject, Task.TaskType.Medallion, MedallionType.Triangle.ToString());
            ReadTarget("cookie_3", jsonObject, Task.TaskType.Medallion, MedallionType.Square.ToString());

            ReadTarget(SNOW_KEY, jsonObject, Task.TaskType.Sand);
            ReadTarget(SWEET_KEY, jsonObject, Task.TaskType.Clover);
            ReadTarget(SPHERE_KEY, jsonObject, Task.TaskType.Sphere);
            ReadTarget(DRAGON_KEY, jsonObject, Task.TaskType.Dragon);
            ReadTarget(SCORE_KEY, jsonObject, Task.TaskType.Score);
            ReadTarget(TREASURE_KEY, jsonObject, Task.TaskType.Treasure);

            // OrderByDescending is a stable sort: quantities 5, 10, 5 become 10, 5, 5, and the two
            // fives keep the order they were read in.
            _targets = _targets.OrderByDescending(t => t.Quantity).ToList();
        }

        /// <summary>
        /// Both values come from the same sub-object. A missing sub-object or a count of 0 or less
        /// adds nothing. Nearly is -1 when it is not given.
        /// </summary>
        public void ReadTarget(string key, JSON jsonObject, Task.TaskType taskType, string subType = null)
        {
            var value = ReadValueForTarget(jsonObject, key);
            var nearly = ReadNearlyForTarget(jsonObject, key);
            if (value > 0)
            {
                _targets.Add(LevelTarget.Create(taskType, subType, value, key, nearly, false));
            }
        }

        public void ReadColoredTargets(string key, JSON jsonObject, Task.TaskType taskType)
        {
            // Only the first six entries of Constants.COLOR_NAMES are used.
            for (int i = 0; i < 6; ++i)
            {
                var currentColor = Constants.COLOR_NAMES[i];

                // Example: key "petard" and color name c give "petard_c"; a null or empty key uses
                // c alone.
                var currentKey = string.IsNullOrEmpty(key) ? currentColor : string.Format("{0}_{1}", key, currentColor);

                // The subtype is the item color derived from the name, not the name string itself.
                ReadTarget(currentKey, jsonObject, taskType, currentColor.GetItemColor().ToString());
            }
        }

        /// <summary>
        /// Returns 0 when the sub-object is null, which ReadTarget treats as no target.
        /// </summary>
        private int ReadValueForTarget(JSON taskRoot, string name)
        {
            JSON tape = taskRoot.ToJSON(name);
            if (tape != null)
            {
                return tape.ToInt(COUNT_KEY);
            }
            return 0;
        }

        private float ReadNearlyForTarget(JSON taskRoot, string name)
        {
            JSON tape = taskRoot.ToJSON(name);
            if (tape != null)
            {
                // -1 stands for "no nearly value", both when the sub-object is missing and when it
                // lacks the nearly field.
                return tape.fields.ContainsKey(NEARLY_KEY) ? tape.ToFloat(NEARLY_KEY) : -1;
            }
            return -1;
        }

        #endregion
    }
}
