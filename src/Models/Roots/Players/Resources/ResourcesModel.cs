/*
 * Groups the player's resource sub-models into one node, saved under snake_case JSON keys. Each
 * field starts as a new instance, so a save missing a key still leaves a usable object.
 * InitializeAfterLoading forwards post-load setup to Bonuses alone.
 */
namespace Models.Roots.Players.Resources
{
    using Models.Roots.Players.Resources.AceInTheHoleMaps;
    using Models.Roots.Players.Resources.Bonuses;
    using Models.Roots.Players.Resources.Coins;
    using Models.Roots.Players.Resources.Lives;
    using Models.Roots.Players.Resources.PortalSkipTickets;
    using Models.Roots.Players.Resources.ScratchLotteryTickets;
    using Newtonsoft.Json;

    public class ResourcesModel : ModelNode
    {
        [JsonProperty("ace_in_the_hole_maps")]
        public AceInTheHoleMapsModel AceInTheHoleMaps = new AceInTheHoleMapsModel();

        [JsonProperty("bonuses")]
        public BonusesModel Bonuses = new BonusesModel();

        [JsonProperty("coins")]
        public CoinsModel Coins = new CoinsModel();

        [JsonProperty("lives")]
        public LivesModel Lives = new LivesModel();

        /// <summary>
        /// Portal skip tickets are stored under the key metaworld_v2_skip_tickets. Changing that
        /// key would stop existing saves from filling this field.
        /// </summary>
        [JsonProperty("metaworld_v2_skip_tickets")]
        public PortalSkipTicketsModel PortalSkipTickets = new PortalSkipTicketsModel();

        [JsonProperty("scratch_lottery_tickets")]
        public ScratchLotteryTicketsModel ScratchLotteryTickets = new ScratchLotteryTicketsModel();

        #region Mixins

        /// <summary>
        /// Only Bonuses receives this call; the other sub-models get no post-load step here.
        /// </summary>
        public void InitializeAfterLoading()
        {
            Bonuses.InitializeAfterLoading();
        }

        #endregion
    }
}
