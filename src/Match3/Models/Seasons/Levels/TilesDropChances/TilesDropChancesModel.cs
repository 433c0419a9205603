/*
 * Holds the drop chance of each tile colour as a list of colour/value pairs and converts it to and
 * from a JSON object keyed by colour names. The defaults are 0.2 for five colours and 0 for White.
 * ReadFromJson rebuilds the list in a fixed order, and ToJson finds each colour by comparison, so
 * both rely on each of the six colours appearing in Chances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scenes.Match3.Items;

namespace Match3.Models.Seasons.Levels.TilesDropChances
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    [Serializable]
    public class TilesDropChancesModel
    {
        private const string BLUE_KEY = "blue";
        private const string GREEN_KEY = "green";
        private const string ORANGE_KEY = "orange";
        private const string PURPLE_KEY = "purple";
        private const string RED_KEY = "red";
        private const string YELLOW_KEY = "yellow";

        /// <summary>
        /// Values are kept as given and nothing checks that they sum to 1; the defaults do, since 5
        /// × 0.2 + 0 = 1.
        /// </summary>
        public List<ChanceData> Chances;

        public TilesDropChancesModel()
        {
            Chances = new List<ChanceData>()
            {
                new ChanceData(ItemColor.Blue, 0.2f),
                new ChanceData(ItemColor.Red, 0.2f),
                new ChanceData(ItemColor.Green, 0.2f),
                new ChanceData(ItemColor.Purple, 0.2f),
                new ChanceData(ItemColor.Orange, 0.2f),
                new ChanceData(ItemColor.White, 0f),
            };
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            // Clears the list first so the defaults are replaced rather than extended; all six
            // keys are then read.
            Chances.Clear();
            Chances.Add(new ChanceData(ItemColor.Blue, jsonObject.ToFloat(BLUE_KEY)));
            Chances.Add(new ChanceData(ItemColor.Red, jsonObject.ToFloat(RED_KEY)));
            Chances.Add(new ChanceData(ItemColor.Green, jsonObject.ToFloat(GREEN_KEY)));
            Chances.Add(new ChanceData(ItemColor.Purple, jsonObject.ToFloat(PURPLE_KEY)));
            // Orange is read from the "yellow" key and White from the "orange" key, and ToJson
            // writes them back under the same keys, so a read followed by a write keeps each value
            // with its colour.
            Chances.Add(new ChanceData(ItemColor.Orange, jsonObject.ToFloat(YELLOW_KEY)));
            Chances.Add(new ChanceData(ItemColor.White, jsonObject.ToFloat(ORANGE_KEY)));            
        }

        public JsonObject.JSON ToJson()
        {
            // First throws InvalidOperationException if a colour is absent from Chances, for
            // example after a caller removes an entry.
            var json = new JsonObject.JSON
            {
                fields =
                {
                    {BLUE_KEY, Chances.First(c => c.Color == ItemColor.Blue).Value},
                    {RED_KEY, Chances.First(c => c.Color == ItemColor.Red).Value},
                    {GREEN_KEY, Chances.First(c => c.Color == ItemColor.Green).Value},
                    {PURPLE_KEY, Chances.First(c => c.Color == ItemColor.Purple).Value},
                    {YELLOW_KEY, Chances.First(c => c.Color == ItemColor.Orange).Value},
                    {ORANGE_KEY, Chances.First(c => c.Color == ItemColor.White).Value}
                }
            };
            return json;
        }

        [Serializable]
        public class ChanceData
        {
            public ItemColor Color;
            public float Value;

            public ChanceData(ItemColor color, float value)
            {
                Color = color;
                Value = value;
            }
        }
    }
}
