/*
 * Handles the bought-clear-field event by sending a purchase event to two analytics controllers,
 * chosen by obstacle type. The clear-field window registers and removes it, and it receives both
 * controllers through its constructor.
 */
using UnityEngine;

namespace Windows_Legacy.ClearField.EventHandlers
{
    public class SendAnalyticsForClearField : IEventHandler<Events.UserBoughtClearField>
    {
        private readonly Analytics_Legacy.Main.IMainAnalyticsController _mainAnalyticsController;
        private readonly Analytics_Legacy.NorneRio.INorneRioAnalyticsController _norneRioAnalyticsController;

        public SendAnalyticsForClearField(Analytics_Legacy.Main.IMainAnalyticsController mainAnalyticsController,
            Analytics_Legacy.NorneRio.INorneRioAnalyticsController norneRioAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
        }

        public void Handle(Events.UserBoughtClearField eventMessage)
        {
            // The three field-captured types also report their price from the shared table. Types
            // without a case here, Liana among them, only log an info line.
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
                    Log.Info("No implementation for " + eventMessage.ClearFieldType);
                    break;
            }
        }
    }
}
