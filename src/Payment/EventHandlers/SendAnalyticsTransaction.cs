/*
 * Sends purchase analytics based on the transaction context stored for the bought item type. A
 * successful purchase whose check code is Success produces a main transaction event, a reason
 * event taken from the context, and extra events per bonus type for offer items, after which the
 * context is removed. A failed purchase sends a canceled event and removes the context.
 */
using System;
using Analytics;
using Analytics.NorneRio;
using Analytics.Main;
using Rewards;

namespace Payment.EventHandlers
{
    using Events;
    using Rewards.RewardRepos;
    using Scenes;

    [EventHandlerOrder(-99999)]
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
            // Only a Success code sends anything. For any other code nothing is sent and the
            // context stays stored, so a later purchase of the same type reads it; CheckResult
            // must be attached here or GetCode throws.
            if (eventMessage.PurchaseData.CheckResult.GetCode() == PaymentCheckResultCode.Success)
            {
                _mainAnalyticsController.SendSuccessfulTransactionEvent(eventMessage.PurchaseData);
                var context = _transactionContextsController.GetContext(eventMessage.PurchaseData.Type);
                // Reason events need a stored context that was recorded in the Game scene; reasons
                // without a case below send nothing.
                if (context != null && context.Scene == SceneId.Game)
                {
                    switch (context.TransactionReason)
                    {
                        case TransactionReason.Coins:
                            _norneRioAnalyticsController.SendTransactionGetCoins();
                            break;
                        case TransactionReason.Lives:
                            _norneRioAnalyticsController.SendTransactionGetCoinsForAttempts();
                            break;
                        // All four blocker-removal reasons share one event.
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
                // This switch depends only on the purchased type, not on the context. OfferNovice
                // and OfferFairytale2 send one Line, one Single and one Mixer event.
                // OfferFairytale1 and NewSeasonOffer send each of these twice, and other types
                // send none.
                switch (eventMessage.PurchaseData.Type)
                {
                    case ShopItemType.OfferNovice:
                    case ShopItemType.OfferFairytale2:
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer,
                            eventMessage.PurchaseData.Type);
                        break;
                    case ShopItemType.OfferFairytale1:
                        // Line, Single, Mixer, then the same three again: six calls.
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer,
                            eventMessage.PurchaseData.Type);
                        break;
                    case ShopItemType.NewSeasonOffer:
                        // Each bonus type twice in a row, Line then Single then Mixer: six calls.
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Line,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Single,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer,
                            eventMessage.PurchaseData.Type);
                        _mainAnalyticsController.SendExtraTransactionEvent(BonusType.Mixer,
                            eventMessage.PurchaseData.Type);
                        break;
                }
                // Removing the context keeps it from being applied to the next purchase of the
                // same type.
                _transactionContextsController.RemoveContext(eventMessage.PurchaseData.Type);
            }
        }

        public void Handle(ItemPurchaseFailed eventMessage)
        {
            // Runs on every failure, whether or not a context was stored.
            _mainAnalyticsController.SendCanceledTransactionEvent(eventMessage.ShopType);
            _transactionContextsController.RemoveContext(eventMessage.ShopType);
        }
    }
}
