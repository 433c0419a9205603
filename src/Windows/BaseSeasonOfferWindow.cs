/*
 * Shared base for seasonal offer windows. It keeps the opening parameters and turns a package
 * purchase into an analytics click event followed by a payment request. Subclasses call BuyPackage
 * from their buttons and may extend it.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class BaseSeasonOfferWindow : BaseWindow
	{
		[Inject] protected readonly IPaymentController _paymentController;
		[Inject] protected readonly IShopController _shopController;
		[Inject] protected readonly IAnalyticsController _offerAnalyticsController;

		protected SeasonOfferWindowParams _params;

		public override void Initialize(BaseWindowParams @params)
		{
			 base.Initialize(@params);
			
			 // The as-cast leaves _params null for any other parameter type, so BuyPackage needs
			 // this window opened with SeasonOfferWindowParams.
			 _params = @params as SeasonOfferWindowParams;
		}

		protected virtual void BuyPackage(ShopType shopType)
		{
			// Call reasons not listed in the switch keep this start-app default.
			TransactionCallReason reason = TransactionCallReason.OfferPopupAtStartApp;
			
			switch (_params.CallReason)
			{
				case PopupWindowCallReason.AfterLevel:
					reason = TransactionCallReason.OfferPopupAfterLevel;
					break;
				case PopupWindowCallReason.AppStart:
				case PopupWindowCallReason.Unpause:
					reason = TransactionCallReason.OfferPopupAtStartApp;
					break;
				case PopupWindowCallReason.ButtonClick:
					reason = TransactionCallReason.OfferOfferMapButtonClick;
					break;
				case PopupWindowCallReason.LevelClick:
					reason = TransactionCallReason.OfferPopupAtLevelClick;
					break;
			}
			
			_offerAnalyticsController.SendClickBuyEvent(TransactionItem.None, reason, shopType);
			
			_paymentController.PurchaseItem(shopType);
		}
	}
}
