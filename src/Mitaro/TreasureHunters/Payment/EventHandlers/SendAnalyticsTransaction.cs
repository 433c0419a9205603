/*
 * Reports purchase outcomes to analytics, then removes the saved transaction context for the shop
 * item. On success it sends a successful-transaction event. If a context exists for the item and
 * was made in the game scene, it also sends one event chosen by the context's reason, followed by
 * per-bonus extra events for certain offers. On failure it sends a cancelled event. In both
 * handlers the context is removed last, so any reading of it must come before RemoveContext.
 */
using Mitaro.TreasureHunters.Analytics;
using Mitaro.TreasureHunters.Analytics.NorneRio;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Payment.Events;
using Mitaro.TreasureHunters.Scenes;

namespace Mitaro.TreasureHunters.Payment.EventHandlers
{
    public class SendAnalyticsTransaction : IEventHandler<ItemPurchaseSucceded>, IEventHandler<ItemPurchaseFailed>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly INorneRioAnalyticsController _norneRioAnalyticsController;

        private readonly TransactionContextsController _transactionContextsController;

        public SendAnalyticsTransaction(IMainAnalyticsController mainAnalyticsController, INorneRioAnalyticsController norneRioAnalyticsController,
            TransactionContextsController transactionContextsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
            _transactionContextsController = transactionContextsController;
        }

        public void Handle(ItemPurchaseSucceded eventMessage)
        {
            // Only a check result code of 0 counts. Any other code sends nothing and leaves the
            // stored context in place, because RemoveContext is only reached inside this branch.
            if (eventMessage.PurchaseData.CheckResult.GetCode() == 0) //Success
            {
                _mainAnalyticsController.SendSuccessfulTransactionEvent(eventMessage.PurchaseData);
                // The context is looked up by the purchased item's shop type and may be null. In
                // that case the reason-based event is skipped, but the offer events below still go
                // out.
                var context = _transactionContextsController.GetContext(eventMessage.PurchaseData.Type);
                if (context != null && context.Scene == SceneId.Game)
                {
                    // Owl, Bomb, Cats and Sands all share the same blocker-removal event; a reason
                    // with no case sends nothing.
                    switch (context.TransactionReason)
                    {
                        case TransactionReason.Coins:
                            _norneRioAnalyticsController.SendTransactionGetCoins();
                            break;

                        case TransactionReason.Lives:
                            _norneRioAnalyticsController.SendTransactionGetCoinsForAttempts();
                            break;

                        case TransactionReason.Owl:
                        case TransactionReason.Bomb:
                        case TransactionReason.Cats:
                        case TransactionReason.Sands:
                            _norneRioAnalyticsController.SendTransactionGetCoinsForRemoveBlocker();
                            break;

                        case TransactionReason.Bonus:
                            _norneRioAnalyticsController.SendTransactionGetCoinsForItems();
                            break;

                        case TransactionReason.Moves:
                            _norneRioAnalyticsController.SendTransactionGetCoinsForMoves();
                            break;

                        case TransactionReason.MetaworldSkipLevel:
                            _norneRioAnalyticsController.SendTransactionSkipLevel();
                            break;
                    }
                }

                // Extra events per offer: OfferNovice and OfferFairytale2 send Line, Single and
                // Mixer once each, which makes 3 events. OfferFairytale1 sends that sequence
                // twice, and NewSeasonOffer sends each bonus twice grouped by type, so both make 6
                // events. Any other item type sends none.
                switch (eventMessage.PurchaseData.Type)
                {
                    case ShopItemType.OfferNovice:
                    case ShopItemType.OfferFairytale2:
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer, eventMessage.PurchaseData.Type);
                        break;
                    case ShopItemType.OfferFairytale1:
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer, eventMessage.PurchaseData.Type);
                        
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer, eventMessage.PurchaseData.Type);
                        break;
                    case ShopItemType.NewSeasonOffer:
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer, eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer, eventMessage.PurchaseData.Type);
                        break;
                }

                // Removed only after both switches have read the context.
                _transactionContextsController.RemoveContext(eventMessage.PurchaseData.Type);
            }
        }

        public void Handle(ItemPurchaseFailed eventMessage)
        {
            // The failure event carries only the shop type, so the context is dropped without
            // being read.
            _mainAnalyticsController.SendCanceledTransactionEvent(eventMessage.ShopType);
            _transactionContextsController.RemoveContext(eventMessage.ShopType);
        }
    }
}
