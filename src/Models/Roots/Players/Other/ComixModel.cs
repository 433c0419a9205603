/*
 * Persists a single flag recording whether the comix was viewed.
 */
using Newtonsoft.Json;

namespace Models.Roots.Players.Other
{
    public class ComixModel : ModelNode
    {
        #region Json

        [JsonProperty("comix_was_viewed")]
        public bool ComixWasViewed;

        #endregion
    }
}
