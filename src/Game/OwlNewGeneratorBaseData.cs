/*
 * Level data for the owl generator. It holds the start step, spacing, on-field cap and stop flag,
 * plus one entry per item color except None. Each entry has an amount, a move count and a spawn
 * factor read from JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonObject;

namespace Game
{
    /// <summary>
    /// Empty base class for level-wide generator data.
    /// </summary>
    [Serializable]
    public class BaseGeneratorBaseData
    {
    }

    [Serializable]
    public class OwlNewGeneratorBaseData : BaseGeneratorBaseData
    {
        private const string START_STEP_KEY = "startStep";
        private const string STEP_KEY = "step";
        private const string MAX_ON_FIELD = "maxOnField";
        private const string TARGET_STOP_KEY = "targetStop";

        private const string AMOUNT_KEY = "amount";
        private const string MOVES_KEY = "moves";
        private const string FACTOR_KEY = "factor";

        public bool StopGenerateIfTaskComplete;

        public bool IsActive;
        /// <summary>
        /// These defaults apply only through the parameterless constructor; the JSON constructor
        /// overwrites them.
        /// </summary>
        public int StartStep = 1;
        public int Step = 2;
        public int MaxOnField = 3;

        public List<GenerationData> Data = new List<GenerationData>();
        
        public OwlNewGeneratorBaseData()
        {
        }

        public OwlNewGeneratorBaseData(JSON json)
        {
            IsActive = true;
            StartStep = json.ToInt(START_STEP_KEY);
            Step = json.ToInt(STEP_KEY);
            MaxOnField = json.ToInt(MAX_ON_FIELD);
            StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);

            JSON amountJSON = json.ToJSON(AMOUNT_KEY);
            JSON movesJSON = json.ToJSON(MOVES_KEY);
            JSON factorJSON = json.ToJSON(FACTOR_KEY);

            // Entries follow the enum's declaration order. Each is read from the amount, moves and
            // factor objects under the key "bird_" plus the color's server name.
            IEnumerable<ItemColor> arr = Enum.GetValues(typeof(ItemColor)).Cast<ItemColor>();
            foreach (ItemColor color in arr)
            {
                if (color == ItemColor.None)
                {
                    continue;
                }
                
                string colorKeyName = GetKeyNameForColor(color);
                Data.Add(new GenerationData(color, amountJSON.ToInt(colorKeyName), movesJSON.ToInt(colorKeyName),
                    factorJSON.ToFloat(colorKeyName)));
            }
        }

        private string GetKeyNameForColor(ItemColor color)
        {
            return $"bird_{color.GetServerName()}";
        }

        /// <summary>
        /// Holds one color's configured amount, move count and spawn factor.
        /// </summary>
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
    }
}
