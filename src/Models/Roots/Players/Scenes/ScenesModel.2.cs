using Models.Roots.Players.Scenes.Match3;
using Newtonsoft.Json;

namespace Models.Roots.Players.Scenes
{
    /// <summary>
    /// The match's models (its field, tasks, moves, score and tutorials).
    /// </summary>
    public partial class ScenesModel
    {
        [JsonProperty("match3")]
        public Match3Model Match3 = new Match3Model();
    }
}
