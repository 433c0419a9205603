using System;
using System.Collections.Generic;
using Match3.Models.Seasons.Levels.Drops;

namespace Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable
{
    using ChanceData = global::Match3.Models.Seasons.Levels.Drops.ChanceData;

    /// <summary>
    /// A classic spawner that picks the subtype of each spawned item by weight. The level file keeps
    /// the weights in its "factor" object under external names; Chances holds them under the
    /// internal enum names, and each subclass converts between the two.
    /// </summary>
    [Serializable]
    public abstract class ChanceGeneratorModel : ClassicGeneratorModel
    {
        private const string FACTOR_KEY = "factor";

        public List<ChanceData> Chances = new List<ChanceData>();

        protected ChanceGeneratorModel()
        {
        }

        protected ChanceGeneratorModel(JsonObject.JSON json) : base(json)
        {
            var factors = json.ToJSON(FACTOR_KEY);
            if (factors != null)
                foreach (var factor in factors.fields)
                    Chances.Add(new ChanceData(factor.Key, factors.ToFloat(factor.Key)));

            ConvertSubtypesToInternal();
        }

        protected abstract void ConvertSubtypesToInternal();

        protected abstract List<ChanceData> ConvertSubtypesToExternal();

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();

            var factors = new JsonObject.JSON();
            ConvertSubtypesToExternal().ForEach(c => factors.fields[c.SubType] = c.Chance);
            json.fields.Add(FACTOR_KEY, factors);

            return json;
        }
    }
}
