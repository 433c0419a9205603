/*
 * Stores two version numbers, stable and forced, both zero until set or loaded.
 */
using Newtonsoft.Json;

namespace Models.Roots.Players.Other
{
    public class VersionCheckingModel : ModelNode
    {
        #region Json

        [JsonProperty("stable_version")]
        public int StableVersion;

        [JsonProperty("force_version")]
        public int ForceVersion;

        #endregion
    }
}
