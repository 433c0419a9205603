/*
 * Decides when season offers are shown and tracks whether they were bought. Initialize loads offer
 * definitions from the "offers" resource and saved state from PlayerPrefs. UpdateSavedOffersData
 * then adds saved state for each active offer and rolls periodic offers into their current cycle.
 * Availability checks combine the definition (active flag, start season and level) with saved
 * state (purchased flag, cycle end). TryOpenSeasonOfferWindow adds throttling per call reason and
 * opens a window named after the offer type. A purchase is matched to an offer by shop item,
 * saved, and published as an event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Windows;

public class SeasonOffersController : ISeasonOffersController, IInitializable
{
    private const string OFFERS_DATA_PATH = "offers";

    private readonly IWindowsController _windowsController;

    private SeasonOffersDataHolder _dataHolder;
    private List<SeasonOfferBaseData> _offers = new List<SeasonOfferBaseData>();
    /// <summary>
    /// Flags set during play. The after-level popup needs IsAvailable to be true, and showing it
    /// resets them all.
    /// </summary>
    private AfterLevelShowConditions _afterLevelShowConditions;

    public SeasonOffersController(IWindowsController windowsController)
    {
        _windowsController = windowsController;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.WriteSeasonOfferPurchased>();

        _dataHolder = new SeasonOffersDataHolder();
        _afterLevelShowConditions = new AfterLevelShowConditions();
        ReadOffersFromFile();
        UpdateSavedOffersData();
    }

    public void UpdateSavedOffersData()
    {
        foreach (var offer in _offers)
        {
            if (!offer.IsActive)
                continue;

            // Saved state is matched by offer type; if a type appears twice, the first entry wins.
            var offerFromData = _dataHolder.Data.OffersData.FirstOrDefault(c => c.OfferType == offer.OfferType);

            if (offerFromData == null)
            {
                // New periodic state starts its first cycle now, through PeriodData's default
                // constructor.
                offerFromData = new SeasonOffersData.OfferData(offer.OfferType, offer.PeriodData != null);
                _dataHolder.Data.OffersData.Add(offerFromData);
            }
            else if (offer.PeriodData != null && offerFromData.Period != null)
            {
                // This is the time elapsed since the saved cycle start. Example: with
                // DaysUntilStart 7 and a start 16.5 days ago, the loop subtracts 7 twice to leave
                // 2.5. The purchase is cleared and the start moves to 2.5 days ago. Exactly 7 days
                // does not roll over, because the test is strict. DaysUntilStart must be positive
                // for the loop to end.
                var daysBeforeStart = (DateTime.Now - offerFromData.Period.StartDate).TotalDays;
                if (daysBeforeStart > offer.PeriodData.DaysUntilStart)
                {
                    while (daysBeforeStart > offer.PeriodData.DaysUntilStart)
                        daysBeforeStart -= offer.PeriodData.DaysUntilStart;
                    // Each new cycle clears the purchase so the offer can be bought again.
                    offerFromData.IsPurchased = false;
                    offerFromData.Period.StartDate = DateTime.Now.AddDays(-daysBeforeStart);
                }

            }

        }

        // Saved even when no entry changed.
        _dataHolder.WriteData();

        if (OnSavedDataUpdated != null)
            OnSavedDataUpdated();
    }

    public Action OnSavedDataUpdated { get; set; }

    public bool TryOpenSeasonOfferWindow(PopupWindowCallReason callReason, Action callback = null)
    {
        var activeOffer = GetActiveOffer();
        if (activeOffer == null || !IsOfferSuitableForLevel(activeOffer))
            return false;

        switch (callReason)
        {
            case PopupWindowCallReason.AppStart:
            case PopupWindowCallReason.Unpause:
                {
                    // AppStart and Unpause share one timestamp, so together they allow at most one
                    // popup per 24 hours.
                    var appStartDaysDifference = DateTime.Now - _dataHolder.Data.LastShowDateAsPopupAfterAppStartOrUnpause;
                    if (appStartDaysDifference.TotalDays < 1d)
                            return false;
                    _dataHolder.Data.LastShowDateAsPopupAfterAppStartOrUnpause = DateTime.Now;
                }
                break;
            case PopupWindowCallReason.AfterLevel:
                {
                    var appStartDaysDifference = DateTime.Now - _dataHolder.Data.LastShowDateAsPopupAfterLevel;
                    // An after-level popup needs an hour since the last one plus at least one
                    // trigger in the conditions.
                    if (appStartDaysDifference.TotalHours < 1d || !_afterLevelShowConditions.IsAvailable)
                            return false;
                    _dataHolder.Data.LastShowDateAsPopupAfterLevel = DateTime.Now;
                    _afterLevelShowConditions.Reset();
                }
                break;
        }
        // Any other call reason skips throttling and goes straight to saving and opening.
        _dataHolder.WriteData();
        // The window type is the offer type's name plus "Offer", so a SeasonOfferType X needs a
        // WindowType XOffer or Enum.Parse throws.
        var offerType = (WindowType)Enum.Parse(typeof(WindowType), activeOffer.OfferType.ToString() + "Offer");
        _windowsController.OpenWindow(offerType, new Windows.SeasonOfferWindowParams(callback, callReason));
        return true;
    }

    public TimeSpan GetTimeUntilEndForPeriodicOffer(SeasonOfferType offerType)
    {
        var offer = _offers.FirstOrDefault(c => c.OfferType == offerType);
        // Requires saved periodic state for the type; without it this dereference throws.
        var offerData = _dataHolder.Data.OffersData.FirstOrDefault(c => c.OfferType == offerType).Period;
        // Example: with a start 3 days ago and DaysUntilEnd 5, about 2 days remain. The result
        // turns negative once the end has passed.
        return offerData.StartDate.AddDays(offer.PeriodData.DaysUntilEnd) - DateTime.Now;
    }

    public AfterLevelShowConditions GetAfterLevelShowConditions()
    {
        return _afterLevelShowConditions;
    }

    public void WriteSeasonOfferPurchased(PurchaseData data)
    {
        // The first offer whose list holds the bought item is chosen, whether or not it is active.
        var purchasedOffer = _offers.FirstOrDefault(c => c.Purchases.Contains(data.Type));

        if (purchasedOffer == null)
            return;

        var offerType = purchasedOffer.OfferType;
        // Saved state is created only for offers that were active during an update, so the matched
        // offer needs such an entry here.
        _dataHolder.Data.OffersData.FirstOrDefault(c => c.OfferType == offerType).IsPurchased = true;
        _dataHolder.WriteData();
        EventPublisher.Publish(new Events.SeasonOfferPurchasedEvent(offerType));
    }

    public bool IsOfferAvailable(SeasonOfferType offerType)
    {
        var offer = _offers.FirstOrDefault(c => c.OfferType == offerType);
        // The type must exist among the loaded definitions, or offer is null.
        if (!offer.IsActive || !IsOfferSuitableForLevel(offer))
            return false;

        if (offer.PeriodData != null)
        {
            var offerData = _dataHolder.Data.OffersData.FirstOrDefault(c => c.OfferType == offer.OfferType);

            // A periodic offer is hidden once bought in this cycle, or once DaysUntilEnd days have
            // passed since the cycle start.
            if (offerData.IsPurchased || DateTime.Now > offerData.Period.StartDate.AddDays(offer.PeriodData.DaysUntilEnd))
                return false;
        }

        return true;
    }

    private SeasonOfferBaseData GetActiveOffer()
    {
        // Only the first active offer in file order is considered, even when it is unavailable.
        var activeOffer = _offers.FirstOrDefault(c => c.IsActive);

        if (activeOffer == null)
            return null;

        if (activeOffer.PeriodData != null)
        {
            var offerData = _dataHolder.Data.OffersData.FirstOrDefault(c => c.OfferType == activeOffer.OfferType);

            if (offerData.IsPurchased || DateTime.Now > offerData.Period.StartDate.AddDays(activeOffer.PeriodData.DaysUntilEnd))
                return null;
        }

        return activeOffer;
    }

    private void ReadOffersFromFile()
    {
        // The resource path and the array key inside it are the same string.
        var json = Resources.Load<TextAsset>(OFFERS_DATA_PATH).text;
        var offers = new JsonObject.JSON(json).ToArray<JsonObject.JSON>(OFFERS_DATA_PATH);
        foreach (var offer in offers)
            _offers.Add(new SeasonOfferBaseData(offer));
    }

    private bool IsOfferSuitableForLevel(SeasonOfferBaseData offerData)
    {
        var openedLevel = UserDataHolder.GetOpenedLevel();
        // Example: if the player has opened season 2 level 5 and the offer starts at season 2
        // level 10, this is false. Any level in season 3 passes.
        if (openedLevel.OpenedSeason < offerData.StartSeason ||
            (openedLevel.OpenedSeason == offerData.StartSeason && openedLevel.OpenedLevel < offerData.StartLevel))
            return false;

        return true;
    }

    public class AfterLevelShowConditions
    {
        public bool IsUserBoughtBonus;
        public bool IsUserUsedBonus;
        public bool IsUserUsedLastBonus;
        public bool IsUserBoughtMoves;
        public bool IsUserCancelledBankWindowForBonuses;
        public bool IsUserCancelledBankWindowForMoves;

        public bool IsAvailable
        {
            get
            {
                // && binds tighter than ||, so there are five separate triggers. A moves purchase
                // counts only when the coin balance is below 400.
                return (IsUserBoughtBonus && IsUserUsedBonus ||
                        IsUserUsedLastBonus ||
                        IsUserBoughtMoves && UserDataHolder.GetCoins() < 400 ||
                        IsUserCancelledBankWindowForBonuses ||
                        IsUserCancelledBankWindowForMoves);
            }
        }

        /// <summary>
        /// Clears all six flags so the next after-level popup needs a fresh trigger.
        /// </summary>
        public void Reset()
        {
            IsUserBoughtBonus = false;
            IsUserUsedBonus = false;
            IsUserUsedLastBonus = false;
            IsUserBoughtMoves = false;
            IsUserCancelledBankWindowForBonuses = false;
            IsUserCancelledBankWindowForMoves = false;
        }
    }
}
