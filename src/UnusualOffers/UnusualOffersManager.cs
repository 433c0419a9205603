/*
 * Decides which configured special offers are running, when each starts and expires, and which one
 * to open in a window. Offer definitions come from a config asset loaded in Initialize, so every
 * other public method needs Initialize to have run first. Runtime state for each offer (start
 * date, purchased flag, last show date per show-period setting) lives in UnusualOffersModel, and
 * each step that changes it calls SetDirty. UpdateModels expires offers and then auto-starts them;
 * it runs at startup, on unpause and after a purchase. OpenSuitableOffer filters active offers by
 * show cooldown and by purchases made this session, then opens the one with the highest priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models.Roots.Players.Offers.Unusual;
using Models.Roots.Players.Other;
using Windows;
using Map.WindowsQueues;
using Models.Roots.Players.Options;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Progress.Signals;
using Modules.ApplicationPauses.Signals;
using UnityEngine;
using UnusualOffers.Configs;
using UnusualOffers.Configs.Offers;
using UnusualOffers.Configs.Offers.AutomaticStart;
using UnusualOffers.Configs.Offers.ShowPeriod;
using UnusualOffers.Signals;
using Windows.UnusualOffers;
using Zenject;

namespace UnusualOffers
{
    public class UnusualOffersManager : IInitializable, IDisposable
    {
        private readonly UnusualOffersModel _unusualOffersModel;
        private readonly OptionsModel _optionsModel;
        private readonly MainProgressModel _mainProgressModel;
        private readonly UnusualOfferHasBeenPurchased _unusualOfferHasBeenPurchased;

        /// <summary>
        /// Not readonly because the += and -= in Initialize and Dispose assign back to these
        /// fields.
        /// </summary>
        private Purchasing.Signals.PurchaseHasBeenCompleted _purchaseHasBeenCompleted;
        private ApplicationHasBeenUnpaused _applicationHasBeenUnpaused;
        private UserWonLevel _userWonLevel;

        /// <summary>
        /// Null until Initialize loads it; every lookup of an offer definition goes through it.
        /// </summary>
        private UnusualOffersConfig _config;

        public UnusualOffersManager(UnusualOffersModel unusualOffersModel, OptionsModel optionsModel
            , MainProgressModel mainProgressModel, ApplicationHasBeenUnpaused applicationHasBeenUnpaused
            , Purchasing.Signals.PurchaseHasBeenCompleted purchaseHasBeenCompleted, UserWonLevel userWonLevel
            , UnusualOfferHasBeenPurchased unusualOfferHasBeenPurchased
        )
        {
            _unusualOffersModel = unusualOffersModel;
            _optionsModel = optionsModel;
            _mainProgressModel = mainProgressModel;
            _applicationHasBeenUnpaused = applicationHasBeenUnpaused;
            _purchaseHasBeenCompleted = purchaseHasBeenCompleted;
            _userWonLevel = userWonLevel;
            _unusualOfferHasBeenPurchased = unusualOfferHasBeenPurchased;
        }

        public void Initialize()
        {
            _purchaseHasBeenCompleted += OnPurchaseHasBeenCompleted;
            _applicationHasBeenUnpaused += OnApplicationHasBeenUnpaused;
            _userWonLevel += OnUserWonLevel;

            _config = Resources.Load<UnusualOffersConfig>("Modules/UnusualOffers/Configs/UnusualOffersConfig");

            // Runs once at startup, so expired offers are cleared and auto-start offers are
            // started before any OpenSuitableOffer call.
            UpdateModels();
        }

        public void Dispose()
        {
            _purchaseHasBeenCompleted -= OnPurchaseHasBeenCompleted;
            _applicationHasBeenUnpaused -= OnApplicationHasBeenUnpaused;
            _userWonLevel -= OnUserWonLevel;
        }

        /// <summary>
        /// Returns true only when a window was opened. Filters run in this order: the offer is
        /// active, its show period for this call reason has elapsed (this check may also seed
        /// missing show dates), and then offers hidden after a purchase in this session are
        /// dropped. The callback is handed to the window through its params.
        /// </summary>
        public bool OpenSuitableOffer(WindowsQueueCallReason callReason, Action callback = null)
        {
            var availableOffers = GetAvailableOffers();

            if (availableOffers.Count == 0) return false;
            CheckShowPeriodSettings(availableOffers, callReason);
            if (_unusualOffersModel.IsSomeOfferPurchasedInThisSession)
                availableOffers.RemoveAll(o => o.DontShowIfAnyOfferPurchased);

            if (availableOffers.Count == 0) return false;

            ShowOfferWithMaxPriority(availableOffers, callReason, callback);
            return true;
        }

        /// <summary>
        /// Zero when the offer is not running, a very large span when it has no duration, otherwise
        /// start plus Duration minus now. For example, start at T, Duration 3600, now T+45min gives
        /// 15 minutes. The result can be negative until DisableOffers clears the running flag.
        /// </summary>
        public TimeSpan GetTimeUntilEnd(UnusualOfferId offerId)
        {
            var offer = _config.OffersCollection.GetOffer(offerId);
            var offerModel = _unusualOffersModel.GetOffer(offerId);

            if (!offerModel.WasAvailableAtLastCheck) return new TimeSpan(0, 0, 0);
            if (!offer.UseDuration) return new TimeSpan(999, 999, 999, 999, 999);

            return offerModel.StartDate.AddSeconds(offer.Duration) - DateTime.Now;
        }

        public bool IsOfferActive(UnusualOfferId offerType)
        {
            var offer = _config.OffersCollection.GetOffer(offerType);
            return IsOfferActive(offer);
        }

        /// <summary>
        /// Skips unknown or inactive config entries. An offer that is already running is restarted,
        /// which moves its start date and resets its show cooldowns.
        /// </summary>
        private void StartOffer(UnusualOfferId offerType)
        {
            var offer = _config.OffersCollection.GetOffer(offerType);
            if (offer == null || !offer.IsActive) return;
            var offerModel = _unusualOffersModel.GetOffer(offerType);
            WriteStartOfferToModel(offer, offerModel, DateTime.Now);
        }

        private void OnApplicationHasBeenUnpaused()
        {
            // Time may have passed while the app was paused, so expiry and auto-start are
            // evaluated again.
            UpdateModels();
        }

        private void UpdateModels()
        {
            // DisableOffers must come first. It creates any missing model entry for an active
            // offer, and EnableOffers throws without one. Expiring first also lets an auto-start
            // rule restart the offer in the same pass.
            DisableOffers();
            EnableOffers();
        }

        /// <summary>
        /// Starts the new-season offer only on the first win of level 0 in a season numbered above
        /// 0, and only for the Classic world with the Classic level type. For example, the first
        /// win of season 2, level 0 starts it; season 0, or level 5, does nothing.
        /// </summary>
        private void OnUserWonLevel(Match3.Match3LevelResult match3LevelResult)
        {
            if (match3LevelResult.LevelInfo.LevelWorld != Match3.Worlds.LevelWorld.Classic) return;
            
            // These casts rely on the world and level-type checks just above them.
            var levelInfo = ((Match3.Worlds.LevelInfo.ClassicWorld.ClassicWorldLevelInfo) match3LevelResult.LevelInfo);
            var levelType = levelInfo.LevelType;
            if (levelType != Match3.Worlds.ClassicWorldLevelType.Classic) return;
            
            var classicLevelInfo = (Match3.Worlds.LevelInfo.ClassicWorld.Normal.ClassicLevelInfo) levelInfo;
            if (classicLevelInfo.SeasonNumber <= 0) return;
            if (classicLevelInfo.LevelNumber != 0) return;
            if (!match3LevelResult.IsFirstWin) return;
            
             StartOffer(UnusualOfferId.NewSeasonOffer);
        }

        /// <summary>
        /// Links a completed product purchase to the first configured offer whose Products list
        /// contains that product; products that belong to no offer are ignored. It marks the offer
        /// purchased, sets the session flag used by OpenSuitableOffer, re-runs UpdateModels, and
        /// only then fires UnusualOfferHasBeenPurchased.
        /// </summary>
        private void OnPurchaseHasBeenCompleted(Purchasing.Products.ProductId productId)
        {
            var targetOffer = _config.OffersCollection.Offers
                .FirstOrDefault(c => c.Products.Contains(productId));

            if (targetOffer == null) return;
            
            var offerId = targetOffer.OfferId;
            var modelOffer = _unusualOffersModel.Offers.FirstOrDefault(c => c.OfferId == offerId);
            // If there is no model entry, only the session flag and the signal record the
            // purchase.
            if (modelOffer != null) modelOffer.IsPurchased = true;
            _unusualOffersModel.SetDirty();

            _unusualOffersModel.IsSomeOfferPurchasedInThisSession = true;
            UpdateModels();

            _unusualOfferHasBeenPurchased.Fire(targetOffer.OfferId);
        }

        /// <summary>
        /// Callers pass a non-empty list. OrderByDescending is a stable sort, so offers with equal
        /// priority keep their order in the list. The show date is written before the window opens,
        /// which starts the cooldown at once.
        /// </summary>
        private void ShowOfferWithMaxPriority(List<UnusualOffer> offers, WindowsQueueCallReason callReason,
            Action callback)
        {
            // Reassigns only the local variable; the caller's list keeps its order.
            offers = offers.OrderByDescending(o => o.Priority).ToList();
            WriteLastShowDate(offers[0], callReason, DateTime.Now);
            
            WindowsManager.OpenWindow(offers[0].WindowId, new UnusualOfferWindowParams(callReason,callback));
        }

        /// <summary>
        /// Removes offers from the caller's list in place. The index advances only when an offer is
        /// kept, so RemoveAt never causes the next offer to be skipped.
        /// </summary>
        private void CheckShowPeriodSettings(IList<UnusualOffer> offers, WindowsQueueCallReason callReason)
        {
            var i = 0;
            while (i < offers.Count)
            {
                if (!IsShowPeriodSettingsValid(offers[i], callReason))
                    offers.RemoveAt(i);
                else
                    i++;
            }
        }

        /// <summary>
        /// Uses the first show-period setting whose CallReasons include this reason. If none
        /// matches, the offer is never shown for that reason. For example, with ShowPeriod 3600 and
        /// a last show at T, the check fails at T+30min and passes at T+61min.
        /// </summary>
        private bool IsShowPeriodSettingsValid(UnusualOffer unusualOffer, WindowsQueueCallReason callReason)
        {
            var offerModel = _unusualOffersModel.GetOffer(unusualOffer.OfferId);
            var settings = unusualOffer.ShowingPeriodsSettings.Settings.FirstOrDefault(s =>
                s.CallReasons.Contains(callReason));
            if (settings == null) return false;

            if (!offerModel.ShowingDates.ContainsKey(settings.Id))
            {
                // Seeds a date one year back, so the first check passes unless ShowPeriod is
                // longer than a year.
                offerModel.ShowingDates.Add(settings.Id, DateTime.Now.AddYears(-1));
                _unusualOffersModel.SetDirty();
            }
            
            return DateTime.Now > offerModel.ShowingDates[settings.Id].AddSeconds(settings.ShowPeriod);
        }

        /// <summary>
        /// Uses the same first-match lookup as IsShowPeriodSettingsValid, so the date written here
        /// is the one that check later reads.
        /// </summary>
        private void WriteLastShowDate(UnusualOffer unusualOffer, WindowsQueueCallReason callReason, DateTime dateTime)
        {
            var offerModel = _unusualOffersModel.GetOffer(unusualOffer.OfferId);
            var settings = unusualOffer.ShowingPeriodsSettings.Settings.FirstOrDefault(s =>
                s.CallReasons.Contains(callReason));
            if (settings == null) return;

            offerModel.ShowingDates[settings.Id] = dateTime;
            _unusualOffersModel.SetDirty();
        }

        /// <summary>
        /// Marks the offer running from the given date, which for SpecificDate starts lies in the
        /// past. It can clear the purchased flag, and it resets every show cooldown so the new run
        /// can be shown at once.
        /// </summary>
        private void WriteStartOfferToModel(UnusualOffer unusualOffer, UnusualOfferModel offerModel, DateTime dateTime)
        {
            offerModel.WasAvailableAtLastCheck = true;
            offerModel.StartDate = dateTime;
            if (unusualOffer.ResetPurchasedFlagOnStart) offerModel.IsPurchased = false;

            // The keys are copied first, so the dictionary is not written while its key collection
            // is being enumerated.
            var keys = offerModel.ShowingDates.Keys.ToList();
            foreach (var key in keys)
            {
                // Uses the current time, not the dateTime argument.
                offerModel.ShowingDates[key] = DateTime.Now.AddYears(-1);
            }

            _unusualOffersModel.SetDirty();

            Log.Info("Offer " + unusualOffer.OfferId + " started", LogContext.Offers);
        }

        /// <summary>
        /// Requires the config entry to be active and the required level to be reached, and throws
        /// if the model entry is missing. It then checks that the offer is running and not past its
        /// duration, that it is not purchased when DisableIfPurchased is set, and that the player's
        /// language matches when a language filter is set. Expiry is checked here on its own, so an
        /// offer reads inactive even before DisableOffers clears its flag.
        /// </summary>
        private bool IsOfferActive(UnusualOffer unusualOffer)
        {
            if (unusualOffer == null || !unusualOffer.IsActive || !IsRequiredLevelOpened(unusualOffer))
                return false;

            var offerModel = _unusualOffersModel.Offers.FirstOrDefault(c => c.OfferId == unusualOffer.OfferId);
            
            if (offerModel == null)
                throw new Exception("null offers model");

            var isAvailable = true;

            if (!offerModel.WasAvailableAtLastCheck) isAvailable = false;
            else if (unusualOffer.UseDuration && DateTime.Now > offerModel.StartDate.AddSeconds(unusualOffer.Duration))
                isAvailable = false;
            if (unusualOffer.DisableIfPurchased && offerModel.IsPurchased) isAvailable = false;
            if (unusualOffer.OnlyForSpecificLanguages && !unusualOffer.Languages.Contains(_optionsModel.Language))
                isAvailable = false;

            return isAvailable;
        }

        /// <summary>
        /// For each active config offer, ensures a model entry exists, then clears the running flag
        /// once its duration has passed. For example, Duration 86400 and a start at T clears the
        /// flag at any check after T+24h. Offers with no duration stay running here.
        /// </summary>
        private void DisableOffers()
        {
            foreach (var unusualOffer in _config.OffersCollection.Offers)
            {
                if (!unusualOffer.IsActive) continue;

                var offerModel = _unusualOffersModel.GetOffer(unusualOffer.OfferId);
                if (offerModel == null)
                {
                    offerModel = new UnusualOfferModel(unusualOffer.OfferId);
                    _unusualOffersModel.Offers.Add(offerModel);
                }

                if (!offerModel.WasAvailableAtLastCheck || !unusualOffer.UseDuration ||
                    !(DateTime.Now > offerModel.StartDate.AddSeconds(unusualOffer.Duration))) continue;

                offerModel.WasAvailableAtLastCheck = false;
            }

            _unusualOffersModel.SetDirty();
        }

        /// <summary>
        /// Evaluates every auto-start rule of each active offer in order. Each rule acts only while
        /// the offer is not running, so once one rule starts the offer, the rules after it do
        /// nothing.
        /// </summary>
        private void EnableOffers()
        {
            foreach (var offer in _config.OffersCollection.Offers)
            {
                if (!offer.IsActive) continue;

                var offerModel = _unusualOffersModel.Offers.FirstOrDefault(o => o.OfferId == offer.OfferId);
                if (offerModel == null)
                    throw new Exception("null offer model");

                foreach (var autoStartSettings in offer.AutoStartSettings.Settings)
                {
                    switch (autoStartSettings.Type)
                    {
                        case AutoStartType.None:
                            break;
                        case AutoStartType.Now:
                            if (!offerModel.WasAvailableAtLastCheck)
                                WriteStartOfferToModel(offer, offerModel, DateTime.Now);
                            break;
                        // Restarts the offer once TimeAfterLastStart seconds have passed since its
                        // previous StartDate. For example, 604800 restarts it a week after the
                        // last start.
                        case AutoStartType.SpecificTimeAfterLastStart:
                            if (!offerModel.WasAvailableAtLastCheck &&
                                DateTime.Now >= offerModel.StartDate.AddSeconds(autoStartSettings.TimeAfterLastStart))
                                WriteStartOfferToModel(offer, offerModel, DateTime.Now);
                            break;
                        // The date string must match the exact invariant-culture format, or
                        // ParseExact throws FormatException. The offer starts only inside the
                        // range from the configured time to that time plus Duration, and the
                        // configured time is stored as StartDate. For example, with Duration 7200,
                        // a check one hour after that time starts the offer with one hour left; a
                        // check three hours after does not.
                        case AutoStartType.SpecificDate:
                            if (!offerModel.WasAvailableAtLastCheck)
                            {
                                var startDate = DateTime.ParseExact(autoStartSettings.Date, "yyyy/MM/dd HH:mm:ss",
                                    System.Globalization.CultureInfo.InvariantCulture);
                                if (DateTime.Now >= startDate)
                                {
                                    if (!offer.UseDuration ||
                                        (offer.UseDuration && DateTime.Now < startDate.AddSeconds(offer.Duration)))
                                    {
                                        WriteStartOfferToModel(offer, offerModel, startDate);
                                    }
                                }
                            }

                            break;
                    }
                }
            }

            _unusualOffersModel.SetDirty();
        }

        /// <summary>
        /// Inactive config entries are filtered out first; IsOfferActive then applies the remaining
        /// rules.
        /// </summary>
        private List<UnusualOffer> GetAvailableOffers()
        {
            var result = new List<UnusualOffer>();
            var offers = _config.OffersCollection.Offers.Where(c => c.IsActive).ToList();
            if (offers.Count == 0) return result;

            foreach (var offer in offers)
            {
                if (IsOfferActive(offer))
                    result.Add(offer);
            }

            return result;
        }

        /// <summary>
        /// The offer opens when the highest level completed, as reported by MainProgressModel, is
        /// at least RequiredLevel.
        /// </summary>
        private bool IsRequiredLevelOpened(UnusualOffer unusualOffer)
        {
            var maxCompletedThroughLevel = _mainProgressModel.GetMaxCompletedThroughLevel();
            return maxCompletedThroughLevel >= unusualOffer.RequiredLevel;
        }
    }
}
