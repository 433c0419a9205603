/*
 * Holds the settings for the split owl generator: the cell, the start move, the spacing in moves
 * and the field cap. For each colour it also holds the amount still required, a move limit and a
 * draw chance. The parameterless constructor keeps the field defaults with IsActive false. The
 * JSON constructor sets IsActive, overwrites every setting from JSON without checking the entry
 * type, and fills Data in enum order, which the generator depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonObject;

namespace Game
{
    [Serializable]
    public class OwlNewSplitGeneratorData : BaseGeneratorData
    {
        [Serializable]
        public class GenerationData
        {
            public ItemColor Color;

            public int Amount;
            public int Moves;
            public float Chance;

            public GenerationData()
            {
            }

            public GenerationData(ItemColor color, int amount, int moves, float chance)
            {
                Color = color;
                Amount = amount;
                Moves = moves;
                Chance = chance;
            }
        }

        private const string TYPE_KEY = "type";
        private const string COL_KEY = "col";
        private const string ROW_KEY = "row";

        private const string START_STEP_KEY = "startStep";
        private const string STEP_KEY = "step";
        private const string MAX_ON_FIELD = "maxOnField";
        private const string TARGET_STOP_KEY = "targetStop";
        private const string AMOUNT_KEY = "amount";
        private const string MOVES_KEY = "moves";
        private const string FACTOR_KEY = "factor";

        /// <summary>
        /// These defaults apply only with the parameterless constructor; the JSON constructor
        /// replaces all three.
        /// </summary>
        public int StartStep = 1;
        public int Step = 2;
        public int MaxOnField = 3;
        public bool StopGenerateIfTaskComplete;

        public bool IsActive;

        public List<GenerationData> Data = new List<GenerationData>();

        public OwlNewSplitGeneratorData()
        {
        }

        public OwlNewSplitGeneratorData(JSON json)
        {
            IsActive = true;

            Coords = new ItemCoords(json.ToInt(COL_KEY), json.ToInt(ROW_KEY));
            StartStep = json.ToInt(START_STEP_KEY);
            Step = json.ToInt(STEP_KEY);
            MaxOnField = json.ToInt(MAX_ON_FIELD);
            StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);

            var amountJson = json.ToJSON(AMOUNT_KEY);
            var movesJson = json.ToJSON(MOVES_KEY);
            var chanceJson = json.ToJSON(FACTOR_KEY);

            // Each colour except None reads its amount, moves and factor under the same key: bird_
            // followed by the colour's server name.
            foreach (var colorName in Enum.GetValues(typeof(ItemColor)).Cast<ItemColor>())
            {
                if (colorName == ItemColor.None)
                {
                    continue;
                }

                var key = GetKeyNameForColor(colorName);

                Data.Add(new GenerationData(colorName, amountJson.ToInt(key), movesJson.ToInt(key), chanceJson.ToFloat(key)));
            }
        }

        private string GetKeyNameForColor(ItemColor color)
        {
            // Builds the same bird_ key format that OwlGeneratorData uses for its factor entries.
            return $"{"bird_"}{color.GetServerName()}";
        }
    }
}
