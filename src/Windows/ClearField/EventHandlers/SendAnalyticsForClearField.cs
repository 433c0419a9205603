/*
 * Sends analytics for a bought clear-field: for each known type, one event to the main analytics
 * controller and one blocker-purchase event to a second analytics controller. It handles the event
 * published by the clear-field window and is registered only while that window is open.
 */
using Analytics.NorneRio;
using Analytics.Main;

namespace Windows.ClearField.EventHandlers
{
    public class SendAnalyticsForClearField : IEventHandler<Events.UserBoughtClearField>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly INorneRioAnalyticsController _norneRioAnalyticsController;
        
        
        /// <summary>
        /// Both controllers come in through the constructor, as the event subscription system
        /// builds the handler.
        /// </summary>
        public SendAnalyticsForClearField(IMainAnalyticsController mainAnalyticsController, INorneRioAnalyticsController norneRioAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
        }

        public void Handle(Events.UserBoughtClearField eventMessage)
        {
            // The Cats, Sands and Dragon events also carry that type's price from
            // CLEAR_FIELD_PRICES; the Bombs and Owls events carry none.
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
                    _mainAnalyticsController.SendFieldCapturedPurchasedEvent(ClearFieldType.Cats, Constants.CLEAR_FIELD_PRICES[ClearFieldType.Cats]);
                    _norneRioAnalyticsController.SendBlockerPurchaseYetis();
                    break;
                case ClearFieldType.Sands:                    
                    _mainAnalyticsController.SendFieldCapturedPurchasedEvent(ClearFieldType.Sands, Constants.CLEAR_FIELD_PRICES[ClearFieldType.Sands]);
                    _norneRioAnalyticsController.SendBlockerPurchaseQuickSand();
                    break;
                case ClearFieldType.Dragon:                    
                    _mainAnalyticsController.SendFieldCapturedPurchasedEvent(ClearFieldType.Dragon, Constants.CLEAR_FIELD_PRICES[ClearFieldType.Dragon]);
                    _norneRioAnalyticsController.SendBlockerPurchaseSnake();
                    break;
                default:                    
                    // Types without a case send nothing to either controller and only log.
                    Log.Info("No implementation for " + eventMessage.ClearFieldType);
                    break;
            }
        }
    }
}
