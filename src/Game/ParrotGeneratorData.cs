/*
 * Holds the parrot generator's settings from a JSON entry of type elf_girl and draws a colour by
 * weight. The constructor creates one entry per colour except None. For each colour with a
 * positive factor, it assigns a range starting where the last one ended, and _chanceMaxRange ends
 * as the total. GetRandomizedColor picks a value below that total and returns the colour whose
 * range contains it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Utils;
using JsonObject;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class ParrotGeneratorData : BaseGeneratorData
    {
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

        public int Step;
        public int MaxCount;

        public bool IsInfinityCount;

        public int MaxCountOnField;

        public bool StopGenerateIfTaskComplete;

        [SerializeField]
        private float _chanceMaxRange;

        public List<ChanceData> Chances = new List<ChanceData>();
        private const string TYPE_KEY = "type";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";
        private const string FACTOR_KEY = "factor";
        private const string MAXCOUNT_KEY = "maxCount";
        private const string MAX_ON_FIELD_KEY = "maxOnField";
        private const string STEP_KEY = "step";
        private const string INFINITY_KEY = "infinityMaxCount";
        private const string TARGET_STOP_KEY = "targetStop";

        public ParrotGeneratorData(JSON json)
        {
            // Non-matching entries keep an empty Chances list and a zero total, so every draw
            // falls back to Blue.
            if (json.ToString(TYPE_KEY) != "elf_girl")
            {
                return;
            }

            foreach (var color in Enum.GetValues(typeof(ItemColor)).Cast<ItemColor>())
            {
                if (color == ItemColor.None)
                {
                    continue;
                }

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

            foreach (var data in Chances)
            {
                // Weights are read from the factor object under elf_girl_ plus the colour's server
                // name. Zero or negative weights are skipped and leave both bounds at 0.
                data.Data.Chance = json.ToJSON(FACTOR_KEY).ToFloat(string.Format("elf_girl_{0}", data.Color.GetServerName()));
                if (data.Data.Chance <= 0)
                {
                    continue;
                }

                // With weights 1, 4 and 0, the ranges are [0, 1), [1, 5) and none, for a total of
                // 5.
                data.Data.MinValue = _chanceMaxRange;
                data.Data.MaxValue = _chanceMaxRange + data.Data.Chance;

                _chanceMaxRange = data.Data.MaxValue;
            }
        }

        public ItemColor GetRandomizedColor()
        {
            var rndValue = GameRandom.Range(0, _chanceMaxRange);

            foreach (var data in Chances)
            {
                if(data.Data.MaxValue < 0 || data.Data.MinValue < 0)
                {
                    continue;
                }

                // The half-open test keeps zero-weight [0, 0) ranges from ever matching, and it
                // gives a shared bound only to the later range.
                if(rndValue >= data.Data.MinValue && rndValue < data.Data.MaxValue)
                {
                    return data.Color;
                }
            }

            // Fallback when no range holds the value, as when all weights are zero.
            return ItemColor.Blue;
        }
    }
}
