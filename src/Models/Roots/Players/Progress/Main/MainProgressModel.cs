// The saved progress on the classic world (no file of the project held it), written from its callers:
// GetClassicLevel/GetPaywallLevel give a level's progress, GetStarsForLevel/GetStarsForSeason the stars won,
// GetProgressPoint where the player stands, GetMaxCompletedThroughLevel the furthest level won. A season's progress
// is made when a caller first reaches it, with 20 classic levels and a paywall level (the map shows 20 a season).
// The game's server keeps a copy: PrepareMessageForSync writes the won levels into a sync message, and Sync takes
// what the server holds, keeping the better of the two for each level.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SelmeTo;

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

        /// <summary>
        /// Writes each won level (and each season's paywall) into the message, by season and level number.
        /// </summary>
        public void PrepareMessageForSync(BaseLevelsContainer container)
        {
            for (var seasonNumber = 0; seasonNumber < Seasons.Count; seasonNumber++)
            {
                var seasonProgress = Seasons[seasonNumber];
                var season = new Season();
                for (var levelNumber = 0; levelNumber < seasonProgress.Levels.Count; levelNumber++)
                {
                    var levelProgress = seasonProgress.Levels[levelNumber];
                    if (!levelProgress.IsCompleted)
                        continue;
                    season.Levels[levelNumber] = new Level
                    {
                        Attempts = levelProgress.LevelTryCount,
                        Score = levelProgress.Score,
                        Stars = levelProgress.Stars,
                        Wins = levelProgress.WinsCount
                    };
                }
                season.PaywallLevel.Attempts = seasonProgress.Paywall.LevelTryCount;
                season.PaywallLevel.Success = seasonProgress.Paywall.IsCompleted;
                container.LevelsComplete[seasonNumber] = season;
            }
        }

        /// <summary>
        /// Takes the progress the server holds: for each level the higher score, stars, wins and attempts of the two
        /// copies, and a paywall the server knows as passed counts as passed.
        /// </summary>
        public void Sync(SyncResponse syncResponse)
        {
            foreach (var seasonPair in syncResponse.Sync.LevelsComplete)
            {
                var seasonProgress = GetSeason(seasonPair.Key);
                foreach (var levelPair in seasonPair.Value.Levels)
                {
                    if (levelPair.Key < 0 || levelPair.Key >= seasonProgress.Levels.Count)
                        continue;
                    var levelProgress = seasonProgress.Levels[levelPair.Key];
                    var level = levelPair.Value;
                    levelProgress.LevelTryCount = System.Math.Max(levelProgress.LevelTryCount, level.Attempts);
                    levelProgress.Score = System.Math.Max(levelProgress.Score, level.Score);
                    levelProgress.Stars = System.Math.Max(levelProgress.Stars, level.Stars);
                    levelProgress.WinsCount = System.Math.Max(levelProgress.WinsCount, level.Wins);
                }
                var paywall = seasonPair.Value.PaywallLevel;
                seasonProgress.Paywall.LevelTryCount = System.Math.Max(seasonProgress.Paywall.LevelTryCount, paywall.Attempts);
                if (paywall.Success && !seasonProgress.Paywall.IsCompleted)
                    seasonProgress.Paywall.WinsCount = 1;
            }
            SetDirty();
        }

        private SeasonProgress GetSeason(int seasonNumber)
        {
            while (Seasons.Count <= seasonNumber)
                Seasons.Add(new SeasonProgress());
            return Seasons[seasonNumber];
        }
    }
}
