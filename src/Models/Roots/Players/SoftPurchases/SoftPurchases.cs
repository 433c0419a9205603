using Newtonsoft.Json;

namespace Models.Roots.Players.SoftPurchases
{
    /// <summary>
    /// The running numbers the analytics give to purchases made with coins: extra purchases (moves, bonuses, lives,
    /// targets, episodes) and soft purchases.
    /// </summary>
    public class SoftPurchases : ModelNode
    {
        [JsonProperty("extra_purchase_id")]
        private int _extraPurchaseId;

        [JsonProperty("soft_purchase_id")]
        private int _softPurchaseId;

        /// <summary>
        /// The number of this extra purchase: 1 for the first.
        /// </summary>
        public int GetAndIncreaseExtraPurchaseId()
        {
            _extraPurchaseId++;
            SetDirty();
            return _extraPurchaseId;
        }

        /// <summary>
        /// The number of this soft purchase: 1 for the first.
        /// </summary>
        public int GetAndIncreaseSoftPurchaseId()
        {
            _softPurchaseId++;
            SetDirty();
            return _softPurchaseId;
        }
    }
}
