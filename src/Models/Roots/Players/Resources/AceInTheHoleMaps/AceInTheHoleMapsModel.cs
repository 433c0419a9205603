using Newtonsoft.Json;

namespace Models.Roots.Players.Resources.AceInTheHoleMaps
{
    /// <summary>
    /// The season maps (paywall keys) the player holds; callers change MapsCount and call SetDirty.
    /// </summary>
    public class AceInTheHoleMapsModel : ModelNode
    {
        [JsonProperty("maps_count")]
        public int MapsCount;
    }
}
