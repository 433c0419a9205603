/*
 * Offers to clear the field for coins, for one ClearFieldType. Initialize shows only the group for
 * the requested type, writes each type's price from the shared price table and sends a per-type
 * screen view. Retry reports a cancelled purchase and closes. Buy either records the clearing,
 * tells the caller and closes, or, when coins fall short, opens the bank for that type's item and
 * leaves this window open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Events;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class ClearFieldWindow : BaseWindow
    {
        /// <summary>
        /// Inspector data per clear-field type: its visual group, price label, and the item and
        /// reason passed to the bank when coins are short.
        /// </summary>
        [Serializable]
        private class ClearFieldTypeData
        {
            public ClearFieldType Type;
            public GameObject Group;
            public TextMeshController Price;
            public TransactionItem TransactionItem;
            public TransactionCallReason BankWindowCallReason;
        }
        #region Unity Inspector fields
        [SerializeField]
        private List<ClearFieldTypeData> _typesData = new List<ClearFieldTypeData>();
        #endregion

        #region Zenject fields
        [Inject]
        private readonly IAnalyticsController _analyticsController;
        #endregion

        #region Private fields
        private ClearFieldWindowParams _params;
        #endregion

        #region Init / De-init

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as ClearFieldWindowParams;
            // Every type's label gets its price, although only the matching group is shown.
            foreach (var data in _typesData)
            {
                data.Group.SetActive(data.Type == _params.Type);
                data.Price.SetText(string.Format(LanguageController.GetText(LangElement.ClearFieldWindowFor), Constants.CLEAR_FIELD_PRICES[data.Type]));
            }

            switch (_params.Type)
            {
                case ClearFieldType.Bombs:
                    _analyticsController.SendTileTimerScreenView();
                    break;
                case ClearFieldType.Owls:
                    _analyticsController.SendLostTargetScreenViewEvent();
                    break;
                case ClearFieldType.Cats:
                    _analyticsController.SendFieldCapturedScreenViewEvent(ClearFieldType.Cats);
                    break;
                case ClearFieldType.Sands:
                    _analyticsController.SendFieldCapturedScreenViewEvent(ClearFieldType.Sands);
                    break;
                default:
                    Debug.Log("No implementation for " + _params.Type);
                    break;
            }
        }

        public override void OnClose()
        {
            base.OnClose();
        }
        #endregion

        #region Unity Inspector methods
        private void RetryButtonClick()
        {
            // The caller is told before the window closes.
            _params.Callback(_params.Type, ClearFieldResult.UserCancelledPurchase);

            _windowsController.CloseWindow(WindowType, true);
        }

        private void BuyButtonClick()
        {
            // Equal coins suffice: with 300 coins and a price of 300 the purchase goes ahead.
            if (UserDataHolder.GetCoins() >= Constants.CLEAR_FIELD_PRICES[_params.Type])
            {
                // The field is recorded as cleared in user data before the caller is told the
                // purchase happened.
                UserDataHolder.ReportFieldCleared(_params.Type);

                _params.Callback(_params.Type, ClearFieldResult.UserBoughtClearField);


                switch (_params.Type)
                {
                    case ClearFieldType.Bombs:
                        _analyticsController.SendTileTimerPurchase();
                        break;
                    case ClearFieldType.Owls:
                        _analyticsController.SendLostTargetEvent();
                        break;
                    case ClearFieldType.Cats:
                        _analyticsController.SendFieldCapturedPurchasedEvent(ClearFieldType.Cats, Constants.CLEAR_FIELD_PRICES[ClearFieldType.Cats]);
                        break;
                    case ClearFieldType.Sands:
                        _analyticsController.SendFieldCapturedPurchasedEvent(ClearFieldType.Sands, Constants.CLEAR_FIELD_PRICES[ClearFieldType.Sands]);
                        break;
                    default:
                        Debug.Log("No implementation for " + _params.Type);
                        break;
                }
                _windowsController.CloseWindow(WindowType, true);
            }
            else
            {
                // Needs a _typesData entry for the type; its item and reason label the bank
                // opening.
                var data = _typesData.FirstOrDefault(c => c.Type == _params.Type);
                var bankWindowParams = new BankWindowParams(data.TransactionItem, data.BankWindowCallReason);
                _windowsController.OpenWindow(WindowType.Bank, bankWindowParams);
            }
        }

        #endregion
    }
}
