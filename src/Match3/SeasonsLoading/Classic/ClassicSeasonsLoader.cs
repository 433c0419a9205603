using System;
using System.Collections.Generic;
using JsonObject;
using Match3.Models.Seasons;
using Match3.Models.Seasons.Levels;

namespace Match3.SeasonsLoading.Classic
{
    /// <summary>
    /// Loads the classic seasons (no file of the project held it), written from its callers (the menu scenes load
    /// season 0 before a first launch's Play; LevelsGetter reads the levels): a season's levels and its paywall level
    /// come from the level file, read once a season. The file ships with the game, so the loading ends at once and
    /// the callback runs before LoadClassicSeasonAsync returns.
    /// </summary>
    public class ClassicSeasonsLoader
    {
        private const string SEASONS_KEY = "seasons";
        private const string PAYWALL_LEVEL_KEY = "paywall_level";

        private readonly Dictionary<int, SeasonModel> _seasons = new Dictionary<int, SeasonModel>();
        private readonly Dictionary<int, LevelModel> _paywallLevels = new Dictionary<int, LevelModel>();

        public void LoadClassicSeasonAsync(int seasonNumber, Action callback)
        {
            GetSeason(seasonNumber);
            if (callback != null)
            {
                callback();
            }
        }

        public SeasonModel GetSeason(int seasonNumber)
        {
            SeasonModel season;
            if (!_seasons.TryGetValue(seasonNumber, out season))
            {
                JSON seasonJson = LevelsFile.Root.ToArray<JSON>(SEASONS_KEY)[seasonNumber];
                season = new SeasonModel();
                season.ReadFromJson(seasonJson);
                var paywallLevel = new LevelModel();
                paywallLevel.ReadFromJson(seasonJson.ToJSON(PAYWALL_LEVEL_KEY));
                _seasons[seasonNumber] = season;
                _paywallLevels[seasonNumber] = paywallLevel;
            }
            return season;
        }

        public LevelModel GetPaywallLevel(int seasonNumber)
        {
            GetSeason(seasonNumber);
            return _paywallLevels[seasonNumber];
        }
    }
}
