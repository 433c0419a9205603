/*
 * Holds the parsed settings for new owl generation: an empty serializable base type and a subclass
 * built from a level JSON object. The JSON constructor reads the pacing values, then builds one
 * GenerationData entry per item color. Each entry takes its amount, move deadline and chance from
 * three nested objects that share one key per color. The owl base generator copies the resulting
 * Data list and indexes into it at generation time.
 */
namespace Mitaro.TreasureHunters.Game
{
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using UnityEngine;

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
        public int StartStep = 1;
        public int Step = 2;
        public int MaxOnField = 3;
        
        public bool IsActive;
        public List<GenerationData> Data = new List<GenerationData>();

        /// <summary>
        /// Leaves IsActive false and keeps the field defaults (start step 1, step 2, three on the
        /// field) with an empty Data list.
        /// </summary>
        public OwlNewGeneratorBaseData()
        {
        }
        
        public OwlNewGeneratorBaseData(JsonObject.JSON json)
        {
            this.IsActive = true;
            this.StartStep = json.ToInt(START_STEP_KEY);
            this.Step = json.ToInt(STEP_KEY);
            this.MaxOnField = json.ToInt(MAX_ON_FIELD);
            this.StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);

            var amountJSON = json.ToJSON(AMOUNT_KEY);
            var movesJSON = json.ToJSON(MOVES_KEY);
            var factorJSON = json.ToJSON(FACTOR_KEY);

            var itemColors = Enum.GetValues(typeof(ItemColor)).Cast<ItemColor>();

            // Entries follow the declaration order of ItemColor, skipping None; the owl base
            // generator relies on this order when it pairs its copies with Data by index.
            foreach (var color in itemColors)
            {
                if (color == ItemColor.None)
                {
                    continue;
                }
                
                var key = this.GetKeyNameForColor(color);
                this.Data.Add(new GenerationData(color, amountJSON.ToInt(key), movesJSON.ToInt(key), factorJSON.ToFloat(key)));
            }
        }

        private string GetKeyNameForColor(ItemColor color)
        {
            return "bird_" + color.GetServerName();
        }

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
                this.Color = color;
                this.Amount = amount;
                this.Moves = moves;
                this.Chance = chance;
            }
        }
    }
}
