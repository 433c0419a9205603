/*
 * Persisted advertisement state, stored under JSON key `games_count`.
 */
using Newtonsoft.Json;
using Prefs;

namespace Models.Roots.Players.Advertisement
{
    public class AdvertisementModel : ModelNode
    {
        [JsonProperty("games_count")]
        public int GamesCount;
    }
}
