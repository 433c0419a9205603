// The saved progress on the classic world (no file of the project held it), written from its callers:
// GetClassicLevel/GetPaywallLevel give a level's progress, GetStarsForLevel/GetStarsForSeason the stars won,
// GetProgressPoint where the player stands, GetMaxCompletedThroughLevel the furthest level won. A season's progress
// is made when a caller first reaches it, with 20 classic levels and a paywall level (the map shows 20 a season).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Models.Roots.Players.Progress.Main
{
    public class MainProgressModel : ModelNode
    {
        [JsonProperty("seasons")]
        public List<SeasonProgress> Seasons = new List<SeasonProgress>();

        public LevelProgress GetClassicLevel(int seasonNumber, int levelNumber)
        {
            return GetSeason(seasonNumber).Levels[levelNumber];
        }

        public LevelProgress GetPaywallLevel(int seasonNumber)
        {
            return GetSeason(seasonNumber).Paywall;
        }

        public int GetStarsForLevel(int seasonNumber, int levelNumber)
        {
            return GetClassicLevel(seasonNumber, levelNumber).Stars;
        }

        public int GetStarsForSeason(int seasonNumber)
        {
            return GetSeason(seasonNumber).Levels.Sum(level => level.Stars);
        }

        /// <summary>
        /// The first classic level not won, in season order; on a season whose classic levels are all won but
        /// whose paywall is not, its last level with AllLevelsExceptPaywallCompleted; past the last season the
        /// player has, the last level of that season with AllAvailableSeasonsCompleted.
        /// </summary>
        public MainProgressPoint GetProgressPoint()
        {
            for (var seasonNumber = 0; seasonNumber < Seasons.Count; seasonNumber++)
            {
                var season = Seasons[seasonNumber];
                var levelNumber = season.Levels.FindIndex(level => !level.IsCompleted);
                if (levelNumber >= 0)
                    return new MainProgressPoint(seasonNumber, levelNumber, false, false);
                if (!season.Paywall.IsCompleted)
                    return new MainProgressPoint(seasonNumber, SeasonProgress.LevelsCount - 1, true, false);
            }

            if (Seasons.Count == 0)
                return new MainProgressPoint(0, 0, false, false);
            return new MainProgressPoint(Seasons.Count - 1, SeasonProgress.LevelsCount - 1, true, true);
        }

        /// <summary>
        /// The number, counted through the seasons from 1, of the furthest classic level won; 0 when none is.
        /// </summary>
        public int GetMaxCompletedThroughLevel()
        {
            for (var seasonNumber = Seasons.Count - 1; seasonNumber >= 0; seasonNumber--)
            {
                var levelNumber = Seasons[seasonNumber].Levels.FindLastIndex(level => level.IsCompleted);
                if (levelNumber >= 0)
                    return seasonNumber * SeasonProgress.LevelsCount + levelNumber + 1;
            }
            return 0;
        }

        private SeasonProgress GetSeason(int seasonNumber)
        {
            while (Seasons.Count <= seasonNumber)
                Seasons.Add(new SeasonProgress());
            return Seasons[seasonNumber];
        }
    }
}
