/*
 * Keeps the saved count of portal skip tickets and increases it when a purchase completes.
 * Construct stores both signals and subscribes to purchase completion. Each completed
 * SkipPortalLevel purchase then adds one ticket, calls SetDirty and fires UserGotPortalTicket.
 */
namespace Models.Roots.Players.Resources.PortalSkipTickets
{
    using Models.Roots.Players.Resources.PortalSkipTickets.Signals;
    using Newtonsoft.Json;
    using CodeStage.AntiCheat.ObscuredTypes;
    using Prefs;
    using Purchasing.Signals;
    using Purchasing.Products;
    using Zenject;

    public class PortalSkipTicketsModel : ModelNode, IInjectable
    {
        [JsonProperty("tickets_count")]
        public ObscuredInt TicketsCount = 0;

        [JsonIgnore]
        private UserGotPortalTicket _userGotPortalTicket;

        [JsonIgnore]
        private PurchaseHasBeenCompleted _purchaseHasBeenCompleted;

        #region Injections

        [Inject]
        public void Construct(UserGotPortalTicket userGotPortalTicket, PurchaseHasBeenCompleted purchaseHasBeenCompleted)
        {
            _userGotPortalTicket = userGotPortalTicket;

            _purchaseHasBeenCompleted = purchaseHasBeenCompleted;
            // The handler is attached only here, so a model that Construct never ran on does not
            // react to purchases.
            _purchaseHasBeenCompleted += OnPurchaseHasBeenCompleted;
        }

        #endregion

        private void OnPurchaseHasBeenCompleted(ProductId productId)
        {
            // Any other product is ignored, so the count grows by exactly one per matching
            // purchase.
            if (productId != ProductId.SkipPortalLevel)
            {
                return;
            }

            TicketsCount = TicketsCount + 1;
            SetDirty();

            _userGotPortalTicket.Fire();
        }
    }
}
