/*
 * Root of the persisted player state: each field is a sub-model saved under its own JSON key.
 * Every field is created with defaults so a new player has a full tree, and is populated from
 * saved data on load. InitializeAfterLoading then lets resources and progress finish setting up
 * once their data is in place.
 */
using Models.Roots.Players.Advertisement;
using Models.Roots.Players.Meta;
using Models.Roots.Players.Offers;
using Models.Roots.Players.Options;
using Models.Roots.Players.Other;
using Models.Roots.Players.Payments;
using Models.Roots.Players.Progress;
using Models.Roots.Players.Resources;
using Models.Roots.Players.Scenes;
using Models.Roots.Players.SeasonsLoading;
using Models.Roots.Players.Social;
using Models.Roots.Players.SoftPurchases;
using Models.Roots.Players.Windows;
using Newtonsoft.Json;

namespace Models.Roots.Players
{
    public class PlayerModel : ModelNode
    {
        public void InitializeAfterLoading()
        {
            // Only Resources and Progress get a post-load step, with Resources first; the other
            // sub-models get none from here.
            this.Resources.InitializeAfterLoading();
	        this.Progress.InitializeAfterLoading();
        }



        #region Json

        [JsonProperty("advertisement")]
        public AdvertisementModel Advertisement = new AdvertisementModel();

        [JsonProperty("meta")]
        public MetaModel Meta = new MetaModel();

        [JsonProperty("offers")]
        public OffersModel Offers = new OffersModel();

        [JsonProperty("options")]
        public OptionsModel Options = new OptionsModel();

        [JsonProperty("other")]
        public OtherModel Other = new OtherModel();

        [JsonProperty("payments")]
        public PaymentsModel Payments = new PaymentsModel();
		
        [JsonProperty("progress")]
        public Progress.ProgressModel Progress = new Progress.ProgressModel();

        [JsonProperty("resources")]
        public ResourcesModel Resources = new ResourcesModel();

        [JsonProperty("social")]
        public SocialModel Social = new SocialModel();

        [JsonProperty("soft_purchases")]
        public SoftPurchases.SoftPurchases SoftPurchases = new SoftPurchases.SoftPurchases();

        [JsonProperty("scenes")]
        public ScenesModel Scenes = new ScenesModel();

        [JsonProperty("windows")]
        public WindowsModel Windows = new WindowsModel();

        [JsonProperty("seasons_loading")]
        public SeasonsLoadingModel SeasonsLoading = new SeasonsLoadingModel();

        #endregion
    }
}
