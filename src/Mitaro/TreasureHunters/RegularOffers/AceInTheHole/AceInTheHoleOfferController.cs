/*
 * Runs a time-limited offer. TryToStartOffer stamps a start time when the player's progress and
 * purchase history match, and IsOfferAvailable then reports a 15-minute window from that stamp. A
 * purchase marks the offer bought and adds one map. Every change is written through the shared
 * DataHolder, and several of them publish AceInTheHoleDataUpdated so listeners refresh. On pause
 * it may schedule a notification for 72000 seconds (20 hours) after the start, which matches the
 * 20-hour cooldown in TryToStartOffer.
 */
using System;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole.Events;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows;
using JsonObject;

namespace Mitaro.TreasureHunters.RegularOffers.AceInTheHole
{
	public class AceInTheHoleOfferController : BaseRegularOfferController
	{
		private readonly IScenesController _scenesController;
		private readonly IWindowsController _windowsController;
		private readonly AceInTheHoleOfferData _data;
		private readonly NotificationSender _notificationSender;
		private readonly ICoinsController _coinsController;

		public override RegularOfferType OfferType { get { return RegularOfferType.AceInTheHole; } }

		public AceInTheHoleOfferData Data { get { return _data; } }

		public AceInTheHoleOfferController(
			DataHolder dataHolder,
			IScenesController scenesController,
			IWindowsController windowsController,
			NotificationSender notificationSender,
			ICoinsController coinsController)
			: base(dataHolder)
		{
			_scenesController = scenesController;
			_windowsController = windowsController;
			_notificationSender = notificationSender;
			_coinsController = coinsController;
			// The as cast yields null if the stored entry is not AceInTheHoleOfferData; both Data
			// constructors create that type under this key.
			_data = _dataHolder.Data.OffersData[RegularOfferType.AceInTheHole] as AceInTheHoleOfferData;
		}

		public override void ReportOfferPurchased()
		{
			_data.IsPurchased = true;
			// MapsCount grows by one per purchase. DecreaseMapsCount takes one away when the
			// purchase handler opens a season with it.
			_data.MapsCount++;
			_dataHolder.WriteData();
			EventPublisher.Publish(new AceInTheHoleDataUpdated());
		}

		public override bool IsOfferPurchased() { return _data.IsPurchased; }

		public void TryToStartOffer(AceInTheHoleStartType startType)
		{
			// Cooldown: the offer cannot restart within 20 hours of the last start. For example, a
			// start 19.5 hours ago gives 19.5 < 20, so the method returns. A fresh data entry
			// starts one day back, so the first check passes.
			if ((DateTime.Now - _data.StartDate).TotalHours < 20)
				return;

			var openedLevel = UserDataHolder.GetOpenedLevel();
			// A start needs all of these: no purchases at all, level 20 of a season above 0, fewer
			// than 700 coins, and paywall level 48 not completed.
			if (
				UserDataHolder.GetTotalPurchasesCount() == 0 &&
				openedLevel.OpenedSeason > 0 &&
				openedLevel.OpenedLevel == 20 &&
				_coinsController.GetCoinsCount() < 700 &&
				!UserDataHolder.IsPaywallLevelCompleted(48))
			{
				// The BeforePaywall path waits until ReportUserStartedPaywallLevel has set the
				// flag. The AfterPaywallDefeat path, used on scene init, skips this wait.
				if (startType == AceInTheHoleStartType.BeforePaywall && !_data.IsUserStartedPaywallLevel)
				{
					return;
				}

				// Starts a new cycle. The purchase flag is cleared, the paywall flag is consumed,
				// and the season is recorded so OnApplicationPaused can compare against it.
				_data.StartDate = DateTime.Now;
				_data.IsPurchased = false;
				_data.IsUserStartedPaywallLevel = false;
				_data.SeasonWhenOfferStarted = openedLevel.OpenedSeason;
				_dataHolder.WriteData();
				EventPublisher.Publish(new AceInTheHoleDataUpdated());
			}
		}
		public void ReportUserStartedPaywallLevel()
		{
			_data.IsUserStartedPaywallLevel = true;
			_dataHolder.WriteData();
		}

		public void DecreaseMapsCount()
		{
			_data.MapsCount--;
			_dataHolder.WriteData();
		}

		public bool IsOfferAvailable()
		{
			var openedLevel = UserDataHolder.GetOpenedLevel();

			// Shown only within 15 minutes of StartDate; a start at 10:00 shows until just before
			// 10:15. It repeats the level and paywall checks from the start but not the coin or
			// purchase-count checks.
			return !_data.IsPurchased &&
				DateTime.Now >= _data.StartDate &&
				DateTime.Now < _data.StartDate.AddMinutes(15) &&
				openedLevel.OpenedSeason > 0 &&
				openedLevel.OpenedLevel == 20 &&
				!UserDataHolder.IsPaywallLevelCompleted(48);
		}

		public override void UpdateSavedData()
		{
			base.UpdateSavedData();
			EventPublisher.Publish(new AceInTheHoleDataUpdated());
		}

		public void OnApplicationPaused()
		{
			// No notification is sent if the offer was started in a different season than the one
			// open now.
			var wasOfferStartedThisSeason = Data.SeasonWhenOfferStarted == UserDataHolder.GetOpenedLevel().OpenedSeason;
			if (!wasOfferStartedThisSeason)
				return;
			string text = LanguageController.GetText(LangElement.AceInTheHoleOfferNotification);
			TimeSpan wasted = DateTime.Now - _data.StartDate;
			// The delay is chosen so the notification fires 72000 s after the start. For example,
			// a pause 18000 s after the start gives 72000 - 18000 = 54000 s. Outside the range of
			// 0 to 72000 s nothing is sent.
			if (wasted.TotalSeconds > 0 && wasted.TotalSeconds < 72000)
				_notificationSender.SendNotification(text, 72000 - (int)(wasted.TotalSeconds));
		}
	}
}
