using Newtonsoft.Json;

namespace Models.Roots.Players.Windows.Match3Win
{
    /// <summary>
    /// The win window's saved choice whether to share a win.
    /// </summary>
    public class Match3WinWindowModel : ModelNode
    {
        [JsonProperty("is_share_on")]
        public bool IsShareOn = true;
    }
}
