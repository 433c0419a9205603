using Models.Roots.Players.Windows.Match3Win;
using Newtonsoft.Json;

namespace Models.Roots.Players.Windows
{
    /// <summary>
    /// What the windows keep between runs.
    /// </summary>
    public class WindowsModel : ModelNode
    {
        [JsonProperty("match3_win")]
        public Match3WinWindowModel Match3Win = new Match3WinWindowModel();
    }
}
