using System;
using System.Collections.Generic;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.External;
using Utils.Extensions;

namespace Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Parrots
{
    [Serializable]
    public class ParrotsGeneratorModel : ChanceGeneratorModel
    {
        private const string KEY_BASE = "elf_girl_";

        public ParrotsGeneratorModel()
        {
        }

        public ParrotsGeneratorModel(JsonObject.JSON json) : base(json)
        {
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();

            json.fields.Add("type", "elf_girl");

            return json;
        }

        /// <summary>
        /// Turns the stored subtypes into internal colour names in place. For example, "elf_girl_"
        /// plus a colour loses the prefix, gets its first letter upper-cased and is parsed as
        /// ExternalColor. A subtype that is not a valid colour name fails at ToEnum.
        /// </summary>
        protected override void ConvertSubtypesToInternal()
        {
            foreach (var item in Chances)
                item.SubType = item.SubType
                    .Replace(KEY_BASE, string.Empty)
                    .FirstCharToUpper()
                    .ToEnum<ExternalColor>()
                    .ToInternal()
                    .ToString();
        }

        /// <summary>
        /// Works on a clone, so the model's Chances keep their internal names after writing. Only
        /// the returned list carries the "elf_girl_" prefixed names.
        /// </summary>
        protected override List<Models.Seasons.Levels.Drops.ChanceData> ConvertSubtypesToExternal()
        {
            var dropPackage = Chances.Clone();

            foreach (var item in dropPackage)
                item.SubType = KEY_BASE + item.SubType
                    .ToEnum<Scenes.Match3.Items.ItemColor>()
                    .ToExternalLowerString();

            return dropPackage;
        }
    }
}
