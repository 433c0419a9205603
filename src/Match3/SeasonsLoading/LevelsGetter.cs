using JsonObject;
using Match3.Models.Seasons;
using Match3.Models.Seasons.Levels;
using Match3.SeasonsLoading.Classic;
using Match3.Worlds.LevelInfo;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Match3.Worlds.LevelInfo.ClassicWorld.Paywall;
using Match3.Worlds.LevelInfo.Portal;

namespace Match3.SeasonsLoading
{
    /// <summary>
    /// Gives the level model of a level info (no file of the project held it), written from its callers (the match
    /// starter, the level start window, the paywall's play component): a classic level or a season's paywall level from
    /// the classic seasons loader, a portal level from the level file's "metaworld" levels (the primary's Metaworld is
    /// the rewrite's portal).
    /// </summary>
    public class LevelsGetter
    {
        private const string PORTAL_KEY = "metaworld";

        private readonly ClassicSeasonsLoader _classicSeasonsLoader;
        private SeasonModel _portal;

        public LevelsGetter(ClassicSeasonsLoader classicSeasonsLoader)
        {
            _classicSeasonsLoader = classicSeasonsLoader;
        }

        public LevelModel GetLevel(ILevelInfo levelInfo)
        {
            var classicLevelInfo = levelInfo as ClassicLevelInfo;
            if (classicLevelInfo != null)
            {
                return _classicSeasonsLoader.GetSeason(classicLevelInfo.SeasonNumber).Levels[classicLevelInfo.LevelNumber];
            }
            var paywallLevelInfo = levelInfo as PaywallLevelInfo;
            if (paywallLevelInfo != null)
            {
                return _classicSeasonsLoader.GetPaywallLevel(paywallLevelInfo.SeasonNumber);
            }
            if (_portal == null)
            {
                _portal = new SeasonModel();
                _portal.ReadFromJson(LevelsFile.Root.ToJSON(PORTAL_KEY));
            }
            return _portal.Levels[((PortalLevelInfo)levelInfo).LevelNumber];
        }
    }
}
