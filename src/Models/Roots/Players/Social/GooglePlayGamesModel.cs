using Newtonsoft.Json;

namespace Models.Roots.Players.Social
{
    /// <summary>
    /// The Google Play Games part of the social data.
    /// </summary>
    public class GooglePlayGamesModel : ModelNode
    {
        [JsonProperty("achievements")]
        public GpgAchievementsModel GpgAchievements = new GpgAchievementsModel();
    }
}
