/*
 * Drives a timed one-product offer. The offer starts when the map scene loads or the paywall
 * window closes, provided at least 20 hours have passed since the last start and the player
 * qualifies. Starting records the time and season, clears the purchase flag, marks the model dirty
 * and fires the started signal. `IsOfferActive` then reports true for 15 minutes, unless the offer
 * is bought first. The inherited purchase handler sets `IsPurchased`, and this class additionally
 * fires its purchased signal.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Models.Roots.Players.Payments;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Resources.Coins;
using Newtonsoft.Json;
using Purchasing.Products;
using Scenes;
using Scenes.Signals;
using Utils.Extensions.Signals;
using Windows.Match3Paywall.Signals;
using Zenject;

namespace Models.Roots.Players.Offers.Classic.AceInTheHole
{
    public class AceInTheHoleOfferModel : ClassicOfferModel
    {
        [JsonIgnore] private MainProgressModel _mainProgressModel;
        [JsonIgnore] private PaymentsModel _paymentsModel;
        [JsonIgnore] private CoinsModel _coinsModel;
        [JsonIgnore] private AceInTheHoleOfferHasBeenPurchased _aceInTheHoleOfferHasBeenPurchased;
        [JsonIgnore] private AceInTheHoleOfferHasBeenStarted _aceInTheHoleOfferHasBeenStarted;
        [JsonIgnore] private SceneHasBeenLoaded _sceneHasBeenLoaded;
        [JsonIgnore] private UserClosedPaywallWindow _userClosedPaywallWindow;
        
        /// <summary>
        /// Defaults to one day ago. That already clears the 20-hour gate, but it falls outside the
        /// 15-minute active window.
        /// </summary>
        [JsonProperty("start_stamp")]
        public DateTime DateOfStart = DateTime.Now.AddDays(-1);
        
        [JsonProperty("offer_season_number")]
        public int SeasonNumber;

        [JsonIgnore]
        private readonly List<ProductId> _productsIds = new List<ProductId>
        {
            ProductId.AceInTheHole,
        };

        [JsonIgnore] 
        protected override List<ProductId> ProductsIds => _productsIds;

        /// <summary>
        /// The signal fields are subscribed here, so the handlers only work after injection has run
        /// on this node.
        /// </summary>
        [Inject]
        public void Construct
        (
            SceneHasBeenLoaded sceneHasBeenLoaded,
            MainProgressModel mainProgressModel, 
            PaymentsModel paymentsModel,
            CoinsModel coinsModel,
            UserClosedPaywallWindow userClosedPaywallWindow,
            AceInTheHoleOfferHasBeenPurchased aceInTheHoleOfferHasBeenPurchased,
            AceInTheHoleOfferHasBeenStarted aceInTheHoleOfferHasBeenStarted
        )
        {
            _sceneHasBeenLoaded = sceneHasBeenLoaded;
            _mainProgressModel = mainProgressModel;
            _paymentsModel = paymentsModel;
            _coinsModel = coinsModel;
            _userClosedPaywallWindow = userClosedPaywallWindow;
            _aceInTheHoleOfferHasBeenPurchased = aceInTheHoleOfferHasBeenPurchased;
            _aceInTheHoleOfferHasBeenStarted = aceInTheHoleOfferHasBeenStarted;
            _sceneHasBeenLoaded += OnSceneHasBeenLoaded;
            _userClosedPaywallWindow += OnUserClosedPaywallWindow;
        }
        
        [PublicAPI]
        public bool IsOfferActive()
        {
            // Active only inside `[DateOfStart, DateOfStart + 15 min)`. For example, a start at
            // 12:00 stays active until 11:59:59.999…, provided the offer is unpurchased, the
            // season number is above 0 and all non-paywall levels are complete.
            MainProgressPoint progressPoint = _mainProgressModel.GetProgressPoint();

            return !IsPurchased
                   && DateTime.Now >= DateOfStart
                   && DateTime.Now < DateOfStart.AddMinutes(15)
                   && progressPoint.SeasonNumber > 0
                   && progressPoint.AllLevelsExceptPaywallCompleted;
        }
        
        /// <summary>
        /// The base call runs first, so `IsPurchased` is already set when the signal fires.
        /// </summary>
        protected override void OnPurchaseHasBeenCompleted(ProductId productId)
        {
            base.OnPurchaseHasBeenCompleted(productId);
            
            if (productId != ProductId.AceInTheHole) return;
            
            _aceInTheHoleOfferHasBeenPurchased.Fire();
        }
        
        private void OnSceneHasBeenLoaded(SceneId sceneId)
        {
            // Other scenes are ignored; only the map scene can start the offer.
            if (sceneId != SceneId.Map) return;
            TryToStartOffer();
        }
        
        private void OnUserClosedPaywallWindow()
        {
            TryToStartOffer();
        }

        private void TryToStartOffer()
        {
            // Uses local time, as `IsOfferActive` does. A start at 08:00 allows the next start no
            // earlier than 04:00 the following day.
            TimeSpan timeSpan = DateTime.Now - DateOfStart;
            if (timeSpan.TotalHours < 20) return;
            
            MainProgressPoint progressPoint = _mainProgressModel.GetProgressPoint();

            // Paying users, season 0, unfinished non-paywall levels, or 700 coins or more each
            // block the start.
            if (_paymentsModel.IsUserPaying
                || progressPoint.SeasonNumber == 0
                || !progressPoint.AllLevelsExceptPaywallCompleted
                || _coinsModel.CoinsCount >= 700) return;

            DateOfStart = DateTime.Now;
            // Resetting the flag lets a previously bought offer run again in a new period.
            IsPurchased = false;
            SeasonNumber = progressPoint.SeasonNumber;
            // Marks the changes dirty before the signal fires.
            SetDirty();
            _aceInTheHoleOfferHasBeenStarted.Fire();
        }
    }
    
    /// <summary>
    /// Signals declared by `AceInTheHoleOfferInstaller`.
    /// </summary>
    public class AceInTheHoleOfferHasBeenPurchased : Signal<AceInTheHoleOfferHasBeenPurchased> { }
    public class AceInTheHoleOfferHasBeenStarted : Signal<AceInTheHoleOfferHasBeenStarted> { }
}
