/*
 * Adds the "elf" type tag to the classic generator's JSON and leaves reading to the base
 * constructor.
 */
using System;

namespace Match3.Models.Seasons.Levels.Generators.Cells.Classic.Bugs
{
    /// <summary>
    /// The bug ("elf") spawner: the classic settings only.
    /// </summary>
    [Serializable]
    public class BugGeneratorModel : ClassicGeneratorModel
    {
        /// <summary>
        /// Leaves every classic setting at its default.
        /// </summary>
        public BugGeneratorModel()
        {
        }

        public BugGeneratorModel(JsonObject.JSON json) : base(json)
        {
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();

            json.fields.Add("type", "elf");

            return json;
        }
    }
}
