/*
 * Offers to clear one kind of field obstacle for coins. Initialize registers the clear-field
 * analytics handler, shows only the inspector group whose type matches the params, writes each
 * group's price from the shared price table, and sends a view event chosen by type. Buying with
 * enough coins deducts the price, tells the caller, publishes the bought event to that handler and
 * closes. Without enough coins, the coin store opens with the entry's transaction reason. Retry
 * reports a cancelled purchase and closes. OnClose removes the handler registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytics_Legacy.Core;
using Analytics_Legacy.Main;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.ClearField
{
    public class ClearFieldWindow : BaseWindow
    {
        [Inject] readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject] readonly Currency.ICoinsController _coinsController;
        
        /// <summary>
        /// One entry per obstacle type. Every entry's type needs a key in the price table, because
        /// all entries get a price formatted, not only the visible one.
        /// </summary>
        [SerializeField] List<ClearFieldTypeData> _typesData = new List<ClearFieldTypeData>();
        
        private ClearFieldWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            EventSubscriptions.Add<EventHandlers.SendAnalyticsForClearField>();
            
            base.Initialize(@params);

            _params = @params as ClearFieldWindowParams;

            foreach (var typeData in _typesData)
            {
                // Groups of other types are hidden, so only one price row is visible.
                typeData.Group.SetActive(typeData.Type == _params.Type);
                typeData.Price.SetText(string.Format(Languages.Localization.GetText(LocalizationStringId.ClearFieldWindowFor), Constants.CLEAR_FIELD_PRICES[typeData.Type]));
            }

            switch (_params.Type)
            {
                case ClearFieldType.Bombs:
                    _mainAnalyticsController.SendTileTimerScreenView();
                    break;
                case ClearFieldType.Owls:
                    _mainAnalyticsController.SendLostTargetScreenViewEvent();
                    break;
                // These four types share one view event that carries the type.
                case ClearFieldType.Cats:
                case ClearFieldType.Sands:
                case ClearFieldType.Dragon:
                case ClearFieldType.Liana:
                    _mainAnalyticsController.SendFieldCapturedScreenViewEvent(_params.Type);
                    break;
                default:
                    Log.Info("No implementation for " + _params.Type);
                    break;
            }
        }

        public override void OnClose()
        {
            EventSubscriptions.Remove<EventHandlers.SendAnalyticsForClearField>();
            
            base.OnClose();
        }

        private void RetryButtonClick()
        {
            // The callback is invoked without a null check, so callers must always pass one; it
            // runs before the window closes.
            _params.Callback.Invoke(_params.Type, ClearFieldResult.UserCancelledPurchase);
            
            WindowsManager.CloseWindow(WindowType, true, false);
        }

        private void BuyButtonClick()
        {
            // An equal balance is enough; for example, a price of 50 with exactly 50 coins buys
            // and leaves 0.
            if (_coinsController.GetCoinsCount() >= Constants.CLEAR_FIELD_PRICES[_params.Type])
            {
                _coinsController.DecreaseCoinsCount(Constants.CLEAR_FIELD_PRICES[_params.Type]);
                    
                // The caller is told before the event is published and the window closes.
                _params.Callback.Invoke(_params.Type, ClearFieldResult.UserBoughtClearField);

                EventPublisher.Publish(new Events.UserBoughtClearField(_params.Type));
                
                WindowsManager.CloseWindow(WindowType, true, false);
            }
            else
            {
                // Looks up this type's entry only for its transaction reason; the list must
                // contain an entry for the type.
                var typeData = _typesData.FirstOrDefault(c => c.Type == _params.Type);
                
                WindowsManager.OpenWindow(
                    WindowType.Bank,
                    new Bank.BankWindowParams(new Models.Roots.Players.Payments.TransactionContext_Legacy(
                            Models.Roots.Players.Payments.TransactionContextType_Legacy.Default ,
                            typeData.TransactionReason,
                            Constants.CLEAR_FIELD_PRICES[_params.Type]),
                        null));
            }
        }

        [Serializable]
        private class ClearFieldTypeData
        {
            public ClearFieldType Type;
            public GameObject Group;
            public TextMeshController Price;
            public Payment.TransactionReason TransactionReason;
        }
    }

    public class ClearFieldWindowParams : BaseWindowParams
    {
        public ClearFieldType Type;
        public Action<ClearFieldType, ClearFieldResult> Callback;

        public ClearFieldWindowParams(ClearFieldType type, Action<ClearFieldType, ClearFieldResult> callback)
        {
            Type = type;
            Callback = callback;
        }
    }
}
