/*
 * Persisted digger meta-game state: tutorial flag, best score and a purchase id, each under its
 * own JSON key.
 */
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using Prefs;

namespace Models.Roots.Players.Meta.Digger
{
    public class DiggerModel : ModelNode
    {
        [JsonProperty("is_tutorial_completed")]
        public bool IsTutorialCompleted;
        
        /// <summary>
        /// `ObscuredInt` keeps the stored score obscured in memory.
        /// </summary>
        [JsonProperty("max_score")]
        public ObscuredInt MaxScore = 0;
        
        [JsonProperty("purchase_id")]
        public int PurchaseId;
    }
}
