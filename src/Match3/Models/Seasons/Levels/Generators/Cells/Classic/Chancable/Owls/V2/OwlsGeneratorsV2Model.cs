using System;

namespace Match3.Models.Seasons.Levels.Generators.Cells.Classic.Chancable.Owls.V2
{
    /// <summary>
    /// The owl spawner read from a "bird_new" entry when the level has "generators_base": only its
    /// cell; the owls' settings are in the level's base entry.
    /// </summary>
    [Serializable]
    public class OwlsGeneratorsV2Model : GeneratorModel
    {
        public OwlsGeneratorsV2Model()
        {
        }

        public OwlsGeneratorsV2Model(JsonObject.JSON json) : base(json)
        {
        }

        public override JsonObject.JSON ToJson()
        {
            var json = base.ToJson();

            json.fields.Add("type", "bird_new");

            return json;
        }
    }
}
