/*
 * Runs a time-limited offer for players stuck at level 20 of a season with few coins and no
 * purchases. Its state lives in the AceInTheHole entry of the shared offers data. TryToStartOffer
 * opens a window at most once per 20 hours, and IsOfferAvailable limits that window to 15 minutes.
 * OnApplicationPaused schedules a reminder for when the 20-hour gap ends. Every change is saved
 * through WriteData, and changes that affect the map button also publish
 * UpdateAceInTheHoleButtonEvent.
 */
using System;
using RegularOffers;

public class AceInTheHoleOfferController : BaseRegularOfferController {
    private readonly IScenesController _scenesController;
    private readonly IWindowsController _windowsController;
    private readonly AceInTheHoleOfferData _data;
    private readonly NotificationSender _notificationSender;

    public AceInTheHoleOfferController(DataHolder dataHolder,
                                       IScenesController scenesController, IWindowsController windowsController,
                                       NotificationSender notificationSender) : base(dataHolder) {
        _scenesController = scenesController;
        _windowsController = windowsController;
        _notificationSender = notificationSender;
        // The as cast gives null if the stored entry is not AceInTheHoleOfferData.
        _data = _dataHolder.Data.OffersData[RegularOfferType.AceInTheHole] as AceInTheHoleOfferData;
    }

    public override RegularOfferType OfferType {
        get { return RegularOfferType.AceInTheHole; }
    }

    public AceInTheHoleOfferData Data {
        get { return _data; }
    }

    public override void ReportOfferPurchased() {
        _data.IsPurchased = true;
        _data.MapsCount++;
        _dataHolder.WriteData();
        EventPublisher.Publish(new Events.MapEvents.UpdateAceInTheHoleButtonEvent());
    }

    public override bool IsOfferPurchased() {
        return _data.IsPurchased;
    }

    public void TryToStartOffer(AceInTheHoleStartType startType) {
        // Enforces the 20-hour gap, measured from the previous StartDate.
        if ((DateTime.Now - _data.StartDate).TotalHours < 20.0) {
            return;
        }

        OpenedLevelData levelData = UserDataHolder.GetOpenedLevel();
        if ((UserDataHolder.GetTotalPurchasesCount() == 0) && (levelData.OpenedSeason > 0) &&
            (levelData.OpenedLevel == 20) && UserDataHolder.GetCoins() < 700 &&
            !UserDataHolder.IsPaywallLevelCompleted(21)) {
            // At startup the offer starts only if ReportUserStartedPaywallLevel was called since
            // the last start. Other start types skip this check.
            if (startType == AceInTheHoleStartType.OnStartUp && !_data.IsUserStartedPaywallLevel) {
                return;
            }

            _data.StartDate = DateTime.Now;
            _data.IsPurchased = false;
            _data.IsUserStartedPaywallLevel = false;
            _data.SeasonWhenOfferStarted = levelData.OpenedSeason;
            _dataHolder.WriteData();
            EventPublisher.Publish(new Events.MapEvents.UpdateAceInTheHoleButtonEvent());
        }
    }

    public void ReportUserStartedPaywallLevel() {
        _data.IsUserStartedPaywallLevel = true;
        _dataHolder.WriteData();
    }

    public void DecreaseMapsCount() {
        _data.MapsCount--;
        _dataHolder.WriteData();
    }

    public bool IsOfferAvailable() {
        OpenedLevelData levelData = UserDataHolder.GetOpenedLevel();
        // Available only within 15 minutes of StartDate: a start at 10:00 lasts until just before
        // 10:15. The player must also still be at level 20 of a season above 0.
        return !_data.IsPurchased && DateTime.Now >= _data.StartDate && DateTime.Now < _data.StartDate.AddMinutes(15) &&
               (levelData.OpenedSeason > 0) && (levelData.OpenedLevel == 20) &&
               !UserDataHolder.IsPaywallLevelCompleted(21);
    }

    public override void UpdateSavedData() {
        base.UpdateSavedData();
        EventPublisher.Publish(new Events.MapEvents.UpdateAceInTheHoleButtonEvent());
    }

    public void OnApplicationPaused() {
        // No reminder once the player is in a different season from the one the offer started in.
        if (Data.SeasonWhenOfferStarted != UserDataHolder.GetOpenedLevel().OpenedSeason) {
            return;
        }
        string text = LanguageController.GetText(LangElement.AceInTheHoleOfferNotification);
        TimeSpan time = DateTime.Now - _data.StartDate;
        // 72000 seconds is the same 20 hours TryToStartOffer waits. After 5 hours (18000 s) the
        // reminder is set 54000 s ahead, and none is set once that point has passed.
        if (time.TotalSeconds > 0 && time.TotalSeconds < 72000) {
            _notificationSender.SendNotification(text, 72000 - (int) time.TotalSeconds);
        }
    }
}
