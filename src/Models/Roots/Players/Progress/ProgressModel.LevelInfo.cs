using Match3.Worlds;
using Match3.Worlds.LevelInfo;
using Match3.Worlds.LevelInfo.ClassicWorld;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;

namespace Models.Roots.Players.Progress
{
    public partial class ProgressModel
    {
        /// <summary>
        /// Portal infos always give the current portal level. Other infos must be
        /// ClassicWorldLevelInfo, and non-paywall ones ClassicLevelInfo, or the casts throw.
        /// </summary>
        public LevelProgress GetLevel(ILevelInfo levelInfo)
        {
            if (levelInfo.LevelWorld == LevelWorld.Portal)
                return Portal.GetCurrentLevel();

            var classicWorldLevelInfo = (ClassicWorldLevelInfo) levelInfo;
            if (classicWorldLevelInfo.LevelType == ClassicWorldLevelType.Paywall)
                return MainProgress.GetPaywallLevel(classicWorldLevelInfo.SeasonNumber);
            return MainProgress.GetClassicLevel(classicWorldLevelInfo.SeasonNumber, ((ClassicLevelInfo) levelInfo).LevelNumber);
        }
    }
}
