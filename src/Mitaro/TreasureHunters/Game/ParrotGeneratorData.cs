/*
 * Reads parrot generator settings from level JSON and chooses parrot colors by weight. Values are
 * parsed only for entries of type "elf_girl". Any other entry leaves defaults, an empty Chances
 * list and a Blue result from GetRandomizedColor. Weights come from the "factor" object under
 * "elf_girl_" plus each color's server name, and each positive weight takes the next slice of [0,
 * _chanceMaxRange).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    [Serializable]
    public class ParrotGeneratorData : BaseGeneratorData
    {
        private const string TYPE_KEY = "type";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";
        private const string FACTOR_KEY = "factor";
        private const string MAXCOUNT_KEY = "maxCount";
        private const string MAX_ON_FIELD_KEY = "maxOnField";
        public int Step;
        public int MaxCount;
        public bool IsInfinityCount;
        public int MaxCountOnField;
        public bool StopGenerateIfTaskComplete;
        /// <summary>
        /// Holds every ItemColor except None, in Enum.GetValues order. Colors with weight 0 keep an
        /// empty [0, 0) range.
        /// </summary>
        public List<ChanceData> Chances = new List<ChanceData>();
        private const string STEP_KEY = "step";
        private const string INFINITY_KEY = "infinityMaxCount";
        private const string TARGET_STOP_KEY = "targetStop";
        /// <summary>
        /// Total of the positive weights, used as the upper bound of the random draw.
        /// </summary>
        [SerializeField]
        private float _chanceMaxRange;

        public ParrotGeneratorData(JsonObject.JSON json)
        {
            if (json.ToString(TYPE_KEY) == "elf_girl")
            {
                foreach (ItemColor color in Enum.GetValues(typeof(ItemColor)).Cast<ItemColor>())
                {
                    if (color != ItemColor.None)
                        Chances.Add(new ChanceData(color));
                }

                Step = json.ToInt(STEP_KEY);
                Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
                MaxCount = json.ToInt(MAXCOUNT_KEY);
                IsInfinityCount = json.ToBoolean(INFINITY_KEY);
                MaxCountOnField = json.ToInt(MAX_ON_FIELD_KEY);
                Step = json.ToInt(STEP_KEY);
                StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);
                _chanceMaxRange = 0;
                foreach (ChanceData chance in Chances)
                {
                    chance.Data.Chance = json.ToJSON(FACTOR_KEY).ToFloat(string.Format("elf_girl_{0}", chance.Color.GetServerName()));
                    // Example: weights 1, 3, 0, 1 produce [0,1), [1,4), nothing and [4,5), so a
                    // draw of 2.7 selects the second color.
                    if (chance.Data.Chance > 0)
                    {
                        chance.Data.MinValue = _chanceMaxRange;
                        chance.Data.MaxValue = _chanceMaxRange + chance.Data.Chance;
                        _chanceMaxRange = chance.Data.MaxValue;
                    }
                }
            }
        }

        public ItemColor GetRandomizedColor()
        {
            float random = GameRandom.Range(0f, _chanceMaxRange);

            foreach (ChanceData data in Chances)
            {
                // Zero-weight colors never match because their range is empty. If no range holds
                // the draw, for instance when every weight is 0, the result is Blue.
                if (data.Data.MaxValue >= 0 && data.Data.MinValue >= 0 && random >= data.Data.MinValue && random < data.Data.MaxValue)
                    return data.Color;
            }

            return ItemColor.Blue;
        }

        [Serializable]
        public class ChanceValueData
        {
            public float Chance;
            public float MaxValue;
            public float MinValue;
        }

        [Serializable]
        public class ChanceData
        {
            public ItemColor Color;
            public ChanceValueData Data = new ChanceValueData();

            public ChanceData(ItemColor color)
            {
                Color = color;
            }
        }
    }
}
