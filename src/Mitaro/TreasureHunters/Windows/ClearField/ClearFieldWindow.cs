/*
 * Offers to clear a blocked field of one ClearFieldType for coins. Initialize shows the group for
 * the requested type, fills the price labels and sends a screen-view event for that type. Buying
 * deducts the price, reports the purchase through the caller's callback and the event publisher,
 * then closes; with too few coins it opens the bank instead and stays open. The analytics handler
 * for the published event stays subscribed for the window's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Windows.ClearField.Events;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.ClearField
{
    public class ClearFieldWindow : BaseWindow
    {
        #region Inject

        [Inject] private readonly Analytics.Main.IMainAnalyticsController _mainAnalyticsController;
        [Inject] private readonly Coins.ICoinsController _coinsController;

        #endregion

        private ClearFieldWindowParams _params;

        /// <summary>
        /// One entry per type, set in the inspector: the group to show, its price label and the
        /// bank transaction reason.
        /// </summary>
        [SerializeField] private List<ClearFieldTypeData> _typesData = new List<ClearFieldTypeData>();

        public override void Initialize(BaseWindowParams @params)
        {
            EventSubscriptions.Add<EventHandlers.SendAnalyticsForClearField>();
            base.Initialize(@params);
            _params = @params as ClearFieldWindowParams;

            // Every group gets its price label, but only the one matching the requested type stays
            // active.
            foreach (var typeData in _typesData)
            {
                typeData.Group.SetActive(typeData.Type == _params.Type);
                typeData.Price.SetText(string.Format(LanguageController.GetText(LangElement.ClearFieldWindowFor),
                    Constants.CLEAR_FIELD_PRICES[typeData.Type]));
            }

            // Cats, Sands and Dragon share one screen-view event that carries the type; unknown
            // types only log.
            switch (_params.Type)
            {
                case ClearFieldType.Bombs:
                    _mainAnalyticsController.SendTileTimerScreenView();
                    break;
                case ClearFieldType.Owls:
                    _mainAnalyticsController.SendLostTargetScreenViewEvent();
                    break;
                case ClearFieldType.Cats:
                    _mainAnalyticsController.SendFieldCapturedScreenViewEvent(_params.Type);
                    break;
                case ClearFieldType.Sands:
                    _mainAnalyticsController.SendFieldCapturedScreenViewEvent(_params.Type);
                    break;
                case ClearFieldType.Dragon:
                    _mainAnalyticsController.SendFieldCapturedScreenViewEvent(_params.Type);
                    break;
                default:
                    Log.Info("No implementation for " + _params.Type, LogContext.Default);
                    break;
            }
        }

        public override void OnClose()
        {
            EventSubscriptions.Remove<EventHandlers.SendAnalyticsForClearField>();
            base.OnClose();
        }

        /// <summary>
        /// Reports the cancellation to the caller before closing.
        /// </summary>
        private void RetryButtonClick()
        {
            _params.Callback.Invoke(_params.Type, ClearFieldResult.UserCancelledPurchase);
            _windowsController.CloseWindow(WindowType, true, false);
        }

        private void BuyButtonClick()
        {
            // The price is checked and deducted from the same table entry, so the charge matches
            // the shown price; for example, 100 coins against a price of 100 is enough to buy.
            if (_coinsController.GetCoinsCount() >= Constants.CLEAR_FIELD_PRICES[_params.Type])
            {
                _coinsController.DecreaseCoinsCount(Constants.CLEAR_FIELD_PRICES[_params.Type]);
                _params.Callback.Invoke(_params.Type, ClearFieldResult.UserBoughtClearField);
                // Published before CloseWindow, while the handler added in Initialize is still
                // registered.
                EventPublisher.Publish(new UserBoughtClearField(_params.Type));
                _windowsController.CloseWindow(WindowType, true, false);
            }
            else
            {
                // The bank opens with this type's transaction reason and the full price; the
                // window stays open and no callback runs.
                var buyData = _typesData.FirstOrDefault(c => c.Type == _params.Type);
                _windowsController.OpenWindow(WindowType.Bank,
                    new Bank.BankWindowParams(new TransactionContext(buyData.TransactionReason,
                        Constants.CLEAR_FIELD_PRICES[_params.Type]), null));
            }
        }

        [Serializable]
        private class ClearFieldTypeData
        {
            public ClearFieldType Type;
            public GameObject Group;
            public TextMeshController Price;
            public TransactionReason TransactionReason;
        }
    }
}
