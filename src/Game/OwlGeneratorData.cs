/*
 * Holds the owl generator's settings read from a JSON entry of type bird, and turns per-colour
 * weights into adjacent ranges for a weighted colour draw. The constructor builds one ChanceData
 * per colour except None. It then lays each positive weight after the previous one, so that
 * _chanceMaxRange ends as their total. GetRandomizedColor draws a value within that total and
 * returns the colour whose range holds it.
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
    public class OwlGeneratorData : BaseGeneratorData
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

        public OwlGeneratorData(JSON json)
        {
            // Other entry types return with Chances empty and _chanceMaxRange at 0, so
            // GetRandomizedColor then returns Blue.
            if (json.ToString(TYPE_KEY) != "bird")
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
                // Weights come from the factor object under bird_ plus the colour's server name. A
                // colour with zero or negative weight keeps MinValue and MaxValue at 0, so it can
                // never be drawn.
                data.Data.Chance = json.ToJSON(FACTOR_KEY).ToFloat(string.Format("bird_{0}", data.Color.GetServerName()));
                if (data.Data.Chance <= 0)
                {
                    continue;
                }

                // Each range is [MinValue, MaxValue). With weights 2, 0 and 3 for the first three
                // colours, they get [0, 2), no range and [2, 5), and the total is 5.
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

                // The upper bound is excluded, so the empty [0, 0) ranges of zero-weight colours
                // never match.
                if(rndValue >= data.Data.MinValue && rndValue < data.Data.MaxValue)
                {
                    return data.Color;
                }
            }

            // Reached when the drawn value falls in no range, such as when every weight is zero.
            return ItemColor.Blue;
        }
    }
}
