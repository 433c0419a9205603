/*
 * Parses an owl generator's settings from level JSON and picks random owl colors by weight.
 * Settings are read only when the entry's type is "bird". Otherwise every field keeps its default,
 * Chances stays empty and GetRandomizedColor returns Blue. Each non-None color takes a weight from
 * the "factor" object under "bird_" plus the color's server name, and positive weights are laid
 * end to end as ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    [Serializable]
    public class OwlGeneratorData : BaseGeneratorData
    {
        private const string TYPE_KEY = "type";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";
        private const string FACTOR_KEY = "factor";
        private const string MAXCOUNT_KEY = "maxCount";
        private const string MAX_ON_FIELD_KEY = "maxOnField";
        private const string STEP_KEY = "step";
        private const string INFINITY_KEY = "infinityMaxCount";
        private const string TARGET_STOP_KEY = "targetStop";
        public int Step;
        public int MaxCount;
        public bool IsInfinityCount;
        public int MaxCountOnField;
        public bool StopGenerateIfTaskComplete;
        /// <summary>
        /// Has one entry per ItemColor except None, in Enum.GetValues order. Zero-weight entries
        /// keep MinValue and MaxValue at 0.
        /// </summary>
        public List<ChanceData> Chances = new List<ChanceData>();
        /// <summary>
        /// Sum of all positive weights, used as the upper bound of the random draw.
        /// </summary>
        [SerializeField]
        private float _chanceMaxRange;

        public OwlGeneratorData(JsonObject.JSON json)
        {
            if (json.ToString(TYPE_KEY) == "bird")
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
                    chance.Data.Chance = json.ToJSON(FACTOR_KEY).ToFloat(string.Format("bird_{0}", chance.Color.GetServerName()));
                    // Example: weights 2, 0, 3 give ranges [0,2), none and [2,5), leaving
                    // _chanceMaxRange at 5.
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
            // Returns the entry whose [MinValue, MaxValue) holds the draw; a zero-weight entry has
            // an empty range and can't match. A draw outside every range, as when all weights are
            // zero, falls through to Blue.
            float random = GameRandom.Range(0f, _chanceMaxRange);

            foreach (ChanceData data in Chances)
            {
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
