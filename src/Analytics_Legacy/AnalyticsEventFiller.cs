/*
 * Fills the fields shared by all events from device info, app version and the player's balances.
 * Subclasses can extend Fill with event-specific parameters.
 */
using System;
using System.Collections.Generic;
using Bonuses;
using Currency;
using Lives;
using Scenes.Match3.Bonuses;
using UnityEngine;

namespace Analytics_Legacy
{
    public class AnalyticsEventFiller<TEvent, TParams>
        where TEvent : AnalyticsEvent where TParams : AnalyticsEventFillerParams
    {
        protected readonly ICoinsController _coinsController;
        protected readonly ILivesController _livesController;
        protected readonly IBonusesHolder _bonusesHolder;
        protected readonly AnalyticsConfig _analyticsConfig;
        protected readonly LivesConverterForAnalytics _livesConverterForAnalytics;

        public AnalyticsEventFiller(ICoinsController coinsController, ILivesController livesController,
            IBonusesHolder bonusesHolder, AnalyticsConfig analyticsConfig,
            LivesConverterForAnalytics livesConverterForAnalytics)
        {
            _coinsController = coinsController;
            _livesController = livesController;
            _bonusesHolder = bonusesHolder;
            _analyticsConfig = analyticsConfig;
            _livesConverterForAnalytics = livesConverterForAnalytics;
        }

        public virtual void Fill(TEvent @event, TParams @params = null)
        {
            // Uses the advertising ID when it is non-empty and falls back to Unity's device unique
            // identifier.
            @event.IdfvGadid = !String.IsNullOrEmpty(Devices.Device.AdvertisingId)
                ? Devices.Device.AdvertisingId
                : SystemInfo.deviceUniqueIdentifier;

            // May be empty here; the controller's send path then waits for the ID.
            @event.AndroidId = Devices.Device.Id;

            // Joins version and build code with a dash, for example "1.4.0" and "57" give
            // "1.4.0-57".
            @event.AppVersion = ApplicationInfo.BundleVersion + "-" + ApplicationInfo.BundleVersionCode;

            @event.BalanceCoin = _coinsController.GetCoinsCount();
            // The item balance counts only these three bonus kinds.
            @event.BalanceItem = _bonusesHolder.GetBonusesCount(new List<BonusId>
                {BonusId.Single, BonusId.Line, BonusId.Mixer});
            @event.BalanceAttempts = _livesConverterForAnalytics.GetLivesCount();
        }
    }
}
