/*
 * Binds the owl generator to the "bird_" key prefix. Reading turns the prefixed colour keys into
 * internal colour names through the base helper, and writing converts a copy back and tags the
 * JSON with type "bird".
 */
using System;
using System.Collections.Generic;
using Match3.Models.Seasons.Levels.Drops;

namespace Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V1
{
    using ChanceData = global::Match3.Models.Seasons.Levels.Drops.ChanceData;

    /// <summary>
    /// The first owl spawner ("bird"): the owl's colour by weight, under factor keys "bird_" plus
    /// the colour's external name.
    /// </summary>
    [Serializable]
    public class OwlsGeneratorV1Model : ChanceGeneratorModel
    {
        private const string KEY_BASE = "bird_";

        public OwlsGeneratorV1Model()
        {
        }

        public OwlsGeneratorV1Model(JsonObject.JSON json) : base(json)
        {
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();

            json.fields.Add("type", "bird");

            return json;
        }

        protected override void ConvertSubtypesToInternal()
        {
            // This is called by the base JSON constructor once Chances is filled, so this class's
            // constructor needs no code of its own.
            ConvertColorSubtypesToInternal(KEY_BASE);
        }

        protected override List<ChanceData> ConvertSubtypesToExternal()
        {
            // Returns a converted clone, so Chances keeps its internal names after ToJson.
            return ConvertColorSubtypesToExternal(KEY_BASE);
        }
    }
}
