/*
 * Reads and writes a weighted chance table on top of the base drop settings. ReadFromJson fills
 * Chances from the "factors" object, one entry per field, and ToJson writes the entries back under
 * the same key.
 */
using System;
using System.Collections.Generic;

namespace Match3.Models.Seasons.Levels.Drops.Chancable
{
    /// <summary>
    /// A drop whose subtype is picked by weight from Chances ("factors": subtype name to weight).
    /// </summary>
    [Serializable]
    public class ChancableDropModel : DropModel
    {
        private const string FACTORS_KEY = "factors";

        public List<ChanceData> Chances = new List<ChanceData>();

        public override void ReadFromJson(JsonObject.JSON json)
        {
            base.ReadFromJson(json);
            // Chances is replaced before the null checks, so a reread never keeps entries from an
            // earlier read, and a null or factor-less object leaves it empty.
            Chances = new List<ChanceData>();

            var factors = json == null ? null : json.ToJSON(FACTORS_KEY);
            if (factors == null)
                return;

            foreach (var factor in factors.fields)
                Chances.Add(new ChanceData(factor.Key, factors.ToFloat(factor.Key)));
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();
            var factors = new JsonObject.JSON();
            // Setting by key means two entries with the same subtype leave only the later weight.
            Chances.ForEach(c => factors.fields[c.SubType] = c.Chance);
            json.fields.Add(FACTORS_KEY, factors);
            return json;
        }
    }
}
