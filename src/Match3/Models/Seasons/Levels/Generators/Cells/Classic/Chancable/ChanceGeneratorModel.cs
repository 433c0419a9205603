using System;
using System.Collections.Generic;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.External;
using Utils.Extensions;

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

        /// <summary>
        /// For spawners whose factor keys are a prefix and an item colour's external name (e.g. "elf_girl_" plus a
        /// colour): the prefix goes, the first letter is upper-cased and the name is parsed as ExternalColor and
        /// stored as the internal colour's name. A subtype that is not a valid colour name fails at ToEnum.
        /// </summary>
        protected void ConvertColorSubtypesToInternal(string keyBase)
        {
            foreach (var item in Chances)
                item.SubType = item.SubType
                    .Replace(keyBase, string.Empty)
                    .FirstCharToUpper()
                    .ToEnum<ExternalColor>()
                    .ToInternal()
                    .ToString();
        }

        /// <summary>
        /// The inverse, on a clone, so the model's Chances keep their internal names after writing. Only the returned
        /// list carries the prefixed names.
        /// </summary>
        protected List<ChanceData> ConvertColorSubtypesToExternal(string keyBase)
        {
            var dropPackage = Chances.Clone();

            foreach (var item in dropPackage)
                item.SubType = keyBase + item.SubType
                    .ToEnum<Scenes.Match3.Items.ItemColor>()
                    .ToExternalLowerString();

            return dropPackage;
        }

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
