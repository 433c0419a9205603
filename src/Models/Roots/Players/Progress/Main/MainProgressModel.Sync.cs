// The progress's exchange with the game's data server (SelmeTo), written from its callers: SelmeToServer fills
// the sync message with PrepareMessageForSync, the Synchronizer merges the server's answer into the progress with
// Sync. Both follow the primary's UserDataHolder.PrepareMessage/ChangeLocalData: seasons and levels go by their
// index from 0, a season is sent only with a played level or a won paywall, and a merge keeps the better value.
using System;

namespace Models.Roots.Players.Progress.Main
{
    public partial class MainProgressModel
    {
        public void PrepareMessageForSync(SelmeTo.BaseLevelsContainer message)
        {
            for (var seasonNumber = 0; seasonNumber < Seasons.Count; seasonNumber++)
            {
                var season = Seasons[seasonNumber];
                var seasonContainer = new SelmeTo.Season();
                for (var levelNumber = 0; levelNumber < season.Levels.Count; levelNumber++)
                {
                    var level = season.Levels[levelNumber];
                    if (level.Score == 0 && level.Stars == 0 && level.WinsCount == 0)
                    {
                        continue;
                    }
                    seasonContainer.Levels.Add(levelNumber, new SelmeTo.Level { Score = level.Score, Stars = level.Stars, Wins = level.WinsCount });
                }
                seasonContainer.PaywallLevel.Success = season.Paywall.IsCompleted;
                if (seasonContainer.Levels.Count > 0 || seasonContainer.PaywallLevel.Success)
                {
                    message.LevelsComplete.Add(seasonNumber, seasonContainer);
                }
            }
        }

        /// <summary>
        /// A remote paywall win is kept, but a remote loss never clears a local win.
        /// </summary>
        public void Sync(SelmeTo.SyncResponse response)
        {
            foreach (var seasonPair in response.Sync.LevelsComplete)
            {
                if (seasonPair.Key < 0)
                {
                    continue;
                }
                foreach (var levelPair in seasonPair.Value.Levels)
                {
                    if (levelPair.Key < 0 || levelPair.Key >= SeasonProgress.LevelsCount)
                    {
                        continue;
                    }
                    var level = GetClassicLevel(seasonPair.Key, levelPair.Key);
                    level.WinsCount = Math.Max(level.WinsCount, levelPair.Value.Wins);
                    level.Score = Math.Max(level.Score, levelPair.Value.Score);
                    level.Stars = Math.Max(level.Stars, levelPair.Value.Stars);
                }
                if (seasonPair.Value.PaywallLevel.Success && !GetPaywallLevel(seasonPair.Key).IsCompleted)
                {
                    GetPaywallLevel(seasonPair.Key).WinsCount = 1;
                }
            }
            SetDirty();
        }
    }
}
