/*
 * Offers to clear a blocked field for coins, showing the group and price that match the requested
 * type. While open, it registers a handler that sends purchase analytics when the purchase event
 * is published. The caller learns the outcome through the callback in its params: cancelled on
 * retry, bought after coins are deducted. If coins are short, it opens the bank with the needed
 * amount and stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytics.Main;
using Coins;
using Payment;
using UnityEngine;
using Windows.Bank;
using Zenject;
using Currency;

namespace Windows.ClearField
{
	public class ClearFieldWindow : BaseWindow
	{
		[Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
		[Inject] private readonly ICoinsController _coinsController;

		private ClearFieldWindowParams _params;

		/// <summary>
		/// One configured entry per field type: the UI group to show, its price label and the
		/// reason passed to the bank.
		/// </summary>
		[Serializable] private class ClearFieldTypeData
		{
			public ClearFieldType Type;
			public GameObject Group;
			public TextMeshController Price;
			public TransactionReason TransactionReason;
		}

		[SerializeField] private List<ClearFieldTypeData> _typesData = new List<ClearFieldTypeData>();

		public override void Initialize(BaseWindowParams @params)
		{
			// Registered before base.Initialize and removed in OnClose, so purchase analytics are
			// sent only while this window is open.
			EventSubscriptions.Add<EventHandlers.SendAnalyticsForClearField>();
			base.Initialize(@params);
			_params = @params as ClearFieldWindowParams;
			foreach (var typeData in _typesData)
			{
				// Only the group of the requested type is visible; every configured entry still
				// gets its price text, so each configured type needs a price in
				// CLEAR_FIELD_PRICES.
				typeData.Group.SetActive(typeData.Type == _params.Type);
				typeData.Price.SetText(
					string.Format(Language.LanguageController.GetText(LangElement.ClearFieldWindowFor), Constants.CLEAR_FIELD_PRICES[typeData.Type]));
			}
			switch (_params.Type)
			{
				case ClearFieldType.Bombs:					
					_mainAnalyticsController.SendTileTimerScreenView();
					break;
                case ClearFieldType.Owls:					
                    _mainAnalyticsController.SendLostTargetScreenViewEvent();
					break;
				case ClearFieldType.Cats:					
					_mainAnalyticsController.SendFieldCapturedScreenViewEvent(ClearFieldType.Cats);
					break;
				case ClearFieldType.Sands:					
					_mainAnalyticsController.SendFieldCapturedScreenViewEvent(ClearFieldType.Sands);
					break;
				case ClearFieldType.Dragon:					
					_mainAnalyticsController.SendFieldCapturedScreenViewEvent(ClearFieldType.Dragon);
					break;
                default:					
					// Types without a case only log; no view event is sent for them.
					Log.Info("No implementation for "+_params.Type);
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
			// The callback runs before the window closes.
			_params.Callback(_params.Type, ClearFieldResult.UserCancelledPurchase);
			_windowsController.CloseWindow(WindowType, true, false);
		}

		private void BuyButtonClick()
		{
			// A balance equal to the price is enough; e.g. 30 coins buy a field priced 30 and
			// leave 0, while 29 coins open the bank.
			if (_coinsController.GetCoinsCount() >= Constants.CLEAR_FIELD_PRICES[_params.Type])
			{
				_coinsController.DecreaseCoinsCount(Constants.CLEAR_FIELD_PRICES[_params.Type]);
				_params.Callback(_params.Type, ClearFieldResult.UserBoughtClearField);
				// Published after the coins are deducted and the callback has run; the registered
				// handler sends the purchase analytics.
				EventPublisher.Publish(new Events.UserBoughtClearField(_params.Type));
				_windowsController.CloseWindow(WindowType, true, false);
			}
			else
			{
				// Relies on _typesData holding an entry for the current type; the bank gets that
				// entry's reason and the full price.
				var typeData = _typesData.FirstOrDefault(c => c.Type == _params.Type);
				_windowsController.OpenWindow(WindowType.Bank,
					new BankWindowParams(new TransactionContext(typeData.TransactionReason, Constants.CLEAR_FIELD_PRICES[_params.Type]), null));
			}
		}
	}
}
