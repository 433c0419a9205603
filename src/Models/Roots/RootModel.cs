using Models.Roots.Players;
using Newtonsoft.Json;

namespace Models.Roots
{
    /// <summary>
    /// The top of the saved tree.
    /// </summary>
    public class RootModel : ModelNode
    {
        [JsonProperty("player")]
        public PlayerModel Player = new PlayerModel();
    }
}
