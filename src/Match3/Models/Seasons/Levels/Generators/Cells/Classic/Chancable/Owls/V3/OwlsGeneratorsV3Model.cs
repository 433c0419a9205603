/*
 * Describes one owl generator for a level cell as a serializable model that is loaded from level
 * JSON and written back to it. The JSON constructor reads the shared coordinates through the base
 * class, then the scalar settings. It then builds one GenerationData per colour from three sibling
 * objects, amount, moves and factor, each keyed by "bird_" plus the colour's external lower-case
 * name. ToJson reverses this, splitting each Data entry back across the same three objects and
 * tagging the result with type "bird_new", the tag GeneratorsModel switches on when reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.External;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions;

namespace Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V3
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    [Serializable]
    public class OwlsGeneratorsV3Model : GeneratorModel
    {
        private const string START_STEP_KEY = "startStep";
        private const string STEP_KEY = "step";
        private const string MAX_ON_FIELD = "maxOnField";
        private const string TARGET_STOP_KEY = "targetStop";

        private const string AMOUNT_KEY = "amount";
        private const string MOVES_KEY = "moves";
        private const string FACTOR_KEY = "factor";

        /// <summary>
        /// Read from and written to the "targetStop" key, so the JSON name differs from the field
        /// name.
        /// </summary>
        public bool StopGenerateIfTaskComplete;
        /// <summary>
        /// Only the JSON constructor sets this to true; the parameterless constructor leaves it
        /// false, and ToJson doesn't write it.
        /// </summary>
        public bool IsActive;

        /// <summary>
        /// These defaults hold only for the parameterless constructor; the JSON constructor
        /// overwrites all three with whatever the reader returns.
        /// </summary>
        public int StartStep = 1;
        public int Step = 2;
        public int MaxOnField = 3;

        public List<GenerationData> Data = new List<GenerationData>();

        [Serializable]
        public class GenerationData
        {
            public ItemColor Color;
            public int Amount;
            public int Moves;
            /// <summary>
            /// Read from and written to the "factor" object, not a "chance" key.
            /// </summary>
            public float Chance;
            public GenerationData(){}
            public GenerationData(ItemColor color,int amount, int moves, float chance)
            {
                Color = color;
                Amount = amount;
                Moves = moves;
                Chance = chance;
            }
        }
        
        public OwlsGeneratorsV3Model()
        {
        }

        public OwlsGeneratorsV3Model(JsonObject.JSON json) : base(json)
        {
            IsActive = true;
            StartStep = json.ToInt(START_STEP_KEY);
            Step = json.ToInt(STEP_KEY);
            MaxOnField = json.ToInt(MAX_ON_FIELD);
            StopGenerateIfTaskComplete = json.ToBoolean(TARGET_STOP_KEY);

            var amountJson = json.ToJSON(AMOUNT_KEY);
            var movesJson = json.ToJSON(MOVES_KEY);
            var factorJson = json.ToJSON(FACTOR_KEY);

            // Every ItemColor except Any gets one entry, so Data always holds one entry per
            // colour. A colour missing from the amount, moves or factor objects still gets an
            // entry, with whatever the To* readers return for an absent key.
            var colors = ((ItemColor[]) Enum.GetValues(typeof(ItemColor))).Cast<ItemColor>();
            foreach (var color in colors)
            {
                if (color == ItemColor.Any)
                    continue;
                // For example, a colour whose external lower string were "red" would be looked up
                // as "bird_red" in each of the three objects.
                var key = "bird_" + color.ToExternalLowerString();
                var data = new GenerationData(color, amountJson.ToInt(key), movesJson.ToInt(key), factorJson.ToFloat(key));
                Data.Add(data);
            }
        }
        
        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();
            
            json.fields.Add("type","bird_new");
            json.fields.Add(START_STEP_KEY, StartStep);
            json.fields.Add(STEP_KEY, Step);
            json.fields.Add(MAX_ON_FIELD, MaxOnField);
            json.fields.Add(TARGET_STOP_KEY, StopGenerateIfTaskComplete);

            var amountJson = new JsonObject.JSON();
            var movesJson = new JsonObject.JSON();
            var factorJson = new JsonObject.JSON();
            
            // Each entry adds its key to all three objects, so two entries with the same colour
            // would produce the same key twice in each object.
            foreach (var item in Data)
            {
                var key = "bird_" + item.Color.ToExternalLowerString();
                factorJson.fields.Add(key, item.Chance);
                movesJson.fields.Add(key, item.Moves);
                amountJson.fields.Add(key, item.Amount);
            }

            json.fields.Add(AMOUNT_KEY, amountJson);
            json.fields.Add(MOVES_KEY, movesJson);
            json.fields.Add(FACTOR_KEY,factorJson);
            
            return json;
        }
    }
}
