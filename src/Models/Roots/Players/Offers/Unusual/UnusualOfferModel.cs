/*
 * Persists per-offer state for unusual offers, one UnusualOfferModel per OfferId inside
 * UnusualOffersModel.Offers, and binds that owner from the global model tree for injection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Zenject;

namespace Models.Roots.Players.Offers.Unusual
{
    public class UnusualOfferModel
    {
        [JsonProperty("is_purchased")]
        public bool IsPurchased;

        [JsonProperty("offer_id")]
        public UnusualOffers.UnusualOfferId OfferId;

        [JsonProperty("start_date")]
        public DateTime StartDate;

        [JsonProperty("was_available_at_last_check")]
        public bool WasAvailableAtLastCheck;

        public UnusualOfferModel()
        {
            // Local time one year back, so an offer that was never started reads as long past
            // rather than as DateTime.MinValue.
            this.StartDate = DateTime.Now.AddYears(-1);
        }

        public UnusualOfferModel(UnusualOffers.UnusualOfferId offerId):this()
        {
            this.OfferId = offerId;
        }

        #region Json

        [JsonProperty("last_show_dates")]
        public Dictionary<string, DateTime> ShowingDates = new Dictionary<string, DateTime>();

        #endregion
    }


    public class UnusualOffersModel : ModelNode
    {
        public UnusualOfferModel GetOffer(UnusualOffers.UnusualOfferId offerType)
        {
            // Returns the first entry with a matching id, or null when none is stored; any later
            // duplicates are ignored.
            return this.Offers.FirstOrDefault(o => o.OfferId == offerType);
        }

        #region Json

        [JsonIgnore]
        public bool IsSomeOfferPurchasedInThisSession;

        [JsonProperty("offers")]
        public List<UnusualOfferModel> Offers = new List<UnusualOfferModel>();

        #endregion
    }


    public class UnusualOffersModelInstaller : Installer<UnusualOffersModelInstaller>
    {
        public override void InstallBindings()
        {
            this.Container.
                Bind<UnusualOffersModel>().
                ToSelf().
                FromMethod(context => Model.Root.Player.Offers.UnusualOffers).
                AsSingle();
        }
    }
}
