/*
 * Runs a timed offer. TryToStartOffer starts it when the player meets the purchase, level, coin
 * and paywall conditions and 20 hours have passed since the last start. IsOfferAvailable then
 * keeps it showing for 15 minutes after that start. A purchase sets the flag and adds a map. Each
 * state change is saved through the shared DataHolder and announced with AceInTheHoleDataUpdated.
 */
using System;
using Coins;
using RegularOffers.AceInTheHole.Events;
using Scenes;
using Windows;
using Zenject;
using Currency;

namespace RegularOffers.AceInTheHole
{
	public class AceInTheHoleOfferController : BaseRegularOfferController
	{
		private readonly IScenesController _scenesController;
		private readonly IWindowsController _windowsController;
		private readonly AceInTheHoleOfferData _data;
		private readonly NotificationSender _notificationSender;
		private readonly ICoinsController _coinsController;

		public AceInTheHoleOfferController(
			DataHolder dataHolder,
			IScenesController scenesController,
			IWindowsController windowsController,
			NotificationSender notificationSender,
			ICoinsController coinsController) : base(dataHolder)
		{
			_scenesController = scenesController;
			_windowsController = windowsController;
			_notificationSender = notificationSender;
			_coinsController = coinsController;

			// The entry is an AceInTheHoleOfferData because Data creates that type for this key,
			// and changes to it are saved by writing the whole DataHolder.
			_data = _dataHolder.Data.OffersData[RegularOfferType.AceInTheHole] as AceInTheHoleOfferData;
		}

		public override RegularOfferType OfferType => RegularOfferType.AceInTheHole;

		public AceInTheHoleOfferData Data => _data;

		public override void ReportOfferPurchased()
		{
			_data.IsPurchased = true;
			// Each purchase adds one map; DecreaseMapsCount takes maps away.
			_data.MapsCount++;
			_dataHolder.WriteData();
			EventPublisher.Publish(new AceInTheHoleDataUpdated());
		}

		public override bool IsOfferPurchased()
		{
			return _data.IsPurchased;
		}

		public void TryToStartOffer(AceInTheHoleStartType startType)
		{
			// 72000 секунд = 20 часов
			if ((DateTime.Now - _data.StartDate).TotalHours < 20)
				return;

			var openedLevelWithSeason = UserDataHolder.GetOpenedLevel();

			// проверяем все условия сразу
			if (UserDataHolder.GetTotalPurchasesCount() == 0 &&
				openedLevelWithSeason.OpenedSeason > 0 &&
				openedLevelWithSeason.OpenedLevel == 20 &&
				_coinsController.GetCoinsCount() < 700 &&
				!UserDataHolder.IsPaywallLevelCompleted(50))
			{
				// When the start comes from AfterPaywallDefeat, it also needs
				// ReportUserStartedPaywallLevel to have been called since the last start, because
				// starting clears that flag.
				if (startType == AceInTheHoleStartType.AfterPaywallDefeat && !_data.IsUserStartedPaywallLevel)
					return;

				// запускаем оффер
				_data.StartDate = DateTime.Now;
				_data.IsPurchased = false;
				_data.IsUserStartedPaywallLevel = false;
				// Recorded so that OnApplicationPaused schedules a notification only while the
				// player is still in this season.
				_data.SeasonWhenOfferStarted = openedLevelWithSeason.OpenedSeason;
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
			// The offer shows from StartDate up to, but not including, StartDate plus 15 minutes;
			// a start at 10:00 is available until just before 10:15.
			var openedLevelWithSeason = UserDataHolder.GetOpenedLevel();

			// здесь все проверки на условия оффера, что бы таймер кнопки не утёк в игровую сессию после временного отключения оффера
			return !_data.IsPurchased &&
				DateTime.Now >= _data.StartDate &&
				DateTime.Now < _data.StartDate.AddMinutes(15) &&
				openedLevelWithSeason.OpenedSeason > 0 &&
				openedLevelWithSeason.OpenedLevel == 20 &&
				!UserDataHolder.IsPaywallLevelCompleted(50);
		}

		public override void UpdateSavedData()
		{
			base.UpdateSavedData();
			EventPublisher.Publish(new AceInTheHoleDataUpdated());
		}

		public void OnApplicationPaused()
		{
			if (Data.SeasonWhenOfferStarted != UserDataHolder.GetOpenedLevel().OpenedSeason)
				return;

			var notificationText = Language.LanguageController.GetText(LangElement.AceInTheHoleOfferNotification);
			var delta = DateTime.Now - _data.StartDate;
			// The notification fires when 20 hours have passed since the start. For example, 5
			// hours in (18000 s) the delay is 54000 s. Nothing is sent outside that range.
			if (delta.TotalSeconds > 0 && delta.TotalSeconds < 72000)
			{
				_notificationSender.SendNotification(notificationText, 72000 - (int)delta.TotalSeconds);
			}
		}
	}
}
