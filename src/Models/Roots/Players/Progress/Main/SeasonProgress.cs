using System.Collections.Generic;
using Newtonsoft.Json;

namespace Models.Roots.Players.Progress.Main
{
    /// <summary>
    /// The progress on one season: its classic levels and its paywall level.
    /// </summary>
    public class SeasonProgress : ModelNode
    {
        public const int LevelsCount = 20;

        [JsonProperty("levels")]
        public List<LevelProgress> Levels = new List<LevelProgress>();

        [JsonProperty("paywall")]
        public LevelProgress Paywall = new LevelProgress();

        public SeasonProgress()
        {
            for (var i = 0; i < LevelsCount; i++)
                Levels.Add(new LevelProgress());
        }
    }
}
