/*
 * Turns each UserBoughtClearField event into purchase analytics. For each known field type it
 * sends one event through the main analytics controller and one through the second analytics
 * controller, both supplied through the constructor. Unknown types send nothing and only log.
 */
using Mitaro.TreasureHunters.Analytics.NorneRio;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Windows.ClearField.Events;

namespace Mitaro.TreasureHunters.Windows.ClearField.EventHandlers
{
    public class SendAnalyticsForClearField : IEventHandler<UserBoughtClearField>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly INorneRioAnalyticsController _norneRioAnalyticsController;

        public SendAnalyticsForClearField(IMainAnalyticsController mainAnalyticsController,
            INorneRioAnalyticsController norneRioAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
        }

        /// <summary>
        /// Runs for each UserBoughtClearField published while a subscription is active; it only
        /// sends events and changes no coins or game state.
        /// </summary>
        public void Handle(UserBoughtClearField eventMessage)
        {
            // Bombs and Owls use their own main events. Cats, Sands and Dragon share one main
            // event that also carries the type and its price from CLEAR_FIELD_PRICES, the same
            // table ClearFieldWindow charges from.
            switch (eventMessage.ClearFieldType)
            {
                case ClearFieldType.Bombs:
                    _mainAnalyticsController.SendTileTimerPurchase();
                    _norneRioAnalyticsController.SendBlockerPurchasePetard();
                    break;
                case ClearFieldType.Owls:
                    _mainAnalyticsController.SendLostTargetEvent();
                    _norneRioAnalyticsController.SendBlockerPurchaseBird();
                    break;
                case ClearFieldType.Cats:
                    _mainAnalyticsController.SendFieldCapturedPurchasedEvent(ClearFieldType.Cats, 
                        Constants.CLEAR_FIELD_PRICES[ClearFieldType.Cats]);
                    _norneRioAnalyticsController.SendBlockerPurchaseYetis();
                    break;
                case ClearFieldType.Sands:
                    _mainAnalyticsController.SendFieldCapturedPurchasedEvent(ClearFieldType.Sands, 
                        Constants.CLEAR_FIELD_PRICES[ClearFieldType.Sands]);
                    _norneRioAnalyticsController.SendBlockerPurchaseQuickSand();
                    break;
                case ClearFieldType.Dragon:
                    _mainAnalyticsController.SendFieldCapturedPurchasedEvent(ClearFieldType.Dragon, 
                        Constants.CLEAR_FIELD_PRICES[ClearFieldType.Dragon]);
                    _norneRioAnalyticsController.SendBlockerPurchaseSnake();
                    break;
                default:
                    Log.Info("No implementation for " + eventMessage.ClearFieldType, LogContext.Default);
                    break;
            }
        }
    }
}
