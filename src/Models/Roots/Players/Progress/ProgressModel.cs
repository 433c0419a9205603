// The saved progress (no file of the project held it), written from its callers: Main for the classic world,
// Portal for the current portal, and GetLevel(levelInfo) for the progress of any level a match is played on.
using Match3.Worlds;
using Match3.Worlds.LevelInfo;
using Match3.Worlds.LevelInfo.ClassicWorld;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Progress.Portals;
using Newtonsoft.Json;

namespace Models.Roots.Players.Progress
{
    public class ProgressModel : ModelNode
    {
        [JsonProperty("main")]
        public MainProgressModel MainProgress = new MainProgressModel();

        [JsonProperty("portal")]
        public PortalProgressModel Portal = new PortalProgressModel();

        /// <summary>
        /// Nothing to rebuild after a load; the levels are read as saved.
        /// </summary>
        public void InitializeAfterLoading()
        {
        }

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
