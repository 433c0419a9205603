/*
 * Season offer window with two purchasable packages and a countdown to the end of the offer.
 * Prices and coin amounts come from the payment controller. The countdown is decremented locally
 * each second and reset from the offers controller whenever its saved data updates. When the
 * countdown reaches zero the window closes itself and refreshes the map button, and buying a
 * package also closes it after the base purchase flow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Map;
using UnityEngine;
using Windows;
using Zenject;
using Windows.SeasonOffer;
using Language;

namespace Windows
{
	public class VelvetSeasonOfferWindow : BaseSeasonOfferWindow
	{
		[Inject]
		private readonly ISeasonOffersController _seasonOffersController;

		[Inject]
		private readonly VelvetSeasonButton _velvetSeasonButton;
		
		[Inject]
		private readonly IAnalyticsController _analyticsController;

		[SerializeField]
		private TextMeshController _timer;
		
		[SerializeField]
		private TextMeshController _header;
		
		private TimeSpan _timeUntilEnd;
		
		[Serializable]
		private class PackageData
		{
			 public ShopType ShopType;
			 public TextMeshController Coins;
			 public TextMeshController Price;
			 public TextMeshController DiscountTitle;
			
		}

		[SerializeField]
		private List<PackageData> _packages = new List<PackageData>();
		
		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			_seasonOffersController.OnSavedDataUpdated += UpdateTimer;

			_header.SetText(LanguageController.GetText(LangElement.VelvetSeasonOfferWindowHeader).ToUpper());
			
			InitializePackages();
			UpdateTimer();
			StartCoroutine(TimerCoroutine());
			// The special offer event always names the first package, whichever package is bought
			// later.
			_analyticsController.SendSpecialOfferEvent(ShopType.OfferVelvetSeason1, _params.CallReason);
		}

		public override void OnClose()
		{
			base.OnClose();
			
			_seasonOffersController.OnSavedDataUpdated -= UpdateTimer;
		}

		private void UpdateTimer()
		{
			_timeUntilEnd = _seasonOffersController.GetTimeUntilEndForPeriodicOffer(SeasonOfferType.VelvetSeason);			
		}
		
		private IEnumerator TimerCoroutine()
		{
			// With 3 seconds left the text shows three values, one per second, then the loop ends
			// and the window closes; if no time remains at open, it closes at once.
			while (_timeUntilEnd.TotalSeconds > 0)
			{
				string timeUntilEndStr = _timeUntilEnd.FormatToTimer();

				_timer.SetText(LanguageController.GetText(LangElement.VelvetSeasonOfferWindowTimer) + " " + timeUntilEndStr);

				yield return new WaitForSeconds(1);

				_timeUntilEnd = _timeUntilEnd.Subtract(new TimeSpan(0, 0, 1));
			}
						
			_windowsController.CloseWindow(WindowType, true);

			_velvetSeasonButton.UpdateState();
		}
		
		private void InitializePackages()
		{
			foreach (var package in _packages)
			{
				package.Coins.SetText(_paymentController.GetRewardForPurchase(package.ShopType)[RewardType.Coins].ToString());
				package.Price.SetText(_paymentController.GetPriceValueForPackage(package.ShopType).ToString("0.00") + _paymentController.GetCurrencyCodeForPackage(package.ShopType));
				package.DiscountTitle.SetText(LanguageController.GetText(LangElement.VelvetSeasonOfferWindowDiscount).ToUpper());
			}			
		}
		
		private void FirstPackageBuyButtonOnClick()
		{
			BuyPackage(ShopType.OfferVelvetSeason1);
		}
		
		private void SecondPackageBuyButtonOnClick()
		{
			BuyPackage(ShopType.OfferVelvetSeason2);
		}

		protected override void BuyPackage(ShopType shopType)
		{
			base.BuyPackage(shopType);
			
			// Closes after the base call, so the click analytics and the purchase request are both
			// issued first.
			_windowsController.CloseWindow(WindowType, true);
		}
	}
}
