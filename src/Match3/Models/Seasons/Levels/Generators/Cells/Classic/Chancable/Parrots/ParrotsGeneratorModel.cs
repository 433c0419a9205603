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
        /// Turns the stored subtypes into internal colour names in place: "elf_girl_" plus a colour gives the colour.
        /// </summary>
        protected override void ConvertSubtypesToInternal()
        {
            ConvertColorSubtypesToInternal(KEY_BASE);
        }

        /// <summary>
        /// Only the returned list carries the "elf_girl_" prefixed names.
        /// </summary>
        protected override List<Models.Seasons.Levels.Drops.ChanceData> ConvertSubtypesToExternal()
        {
            return ConvertColorSubtypesToExternal(KEY_BASE);
        }
    }
}
