// The saved progress (no file of the project held it), written from its callers: Main for the classic world,
// Portal for the current portal, and (in ProgressModel.LevelInfo.cs, which needs the match-3 level infos) GetLevel(levelInfo)
// for the progress of any level a match is played on.
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Progress.Portals;
using Newtonsoft.Json;

namespace Models.Roots.Players.Progress
{
    public partial class ProgressModel : ModelNode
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
    }
}
