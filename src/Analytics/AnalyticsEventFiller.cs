/*
 * Fills the fields shared by every analytics event: device ids, app version and the player's
 * balances. Subclasses can override Fill and use their own parameter type for event-specific
 * fields.
 */
using System.Collections.Generic;
using Bonuses;
using Coins;
using Lives;
using UnityEngine;
using Currency;
using Mitaro.TreasureHunters;

namespace Analytics
{
    public class AnalyticsEventFiller<TEvent, TParams> where TEvent : AnalyticsEvent where TParams : AnalyticsEventFillerParams
    {
        protected readonly ICoinsController _coinsController;
        protected readonly ILivesController _livesController;
        protected readonly IBonusesController _bonusesController;
        protected readonly AnalyticsConfig _analyticsConfig;
        protected readonly LivesConverterForAnalytics _livesConverterForAnalytics;

        public AnalyticsEventFiller(ICoinsController coinsController,
                                    ILivesController livesController,
                                    IBonusesController bonusesController,
                                    AnalyticsConfig analyticsConfig,
                                    LivesConverterForAnalytics livesConverterForAnalytics)
        {
            _coinsController = coinsController;
            _livesController = livesController;
            _bonusesController = bonusesController;
            _analyticsConfig = analyticsConfig;
            _livesConverterForAnalytics = livesConverterForAnalytics;
        }

        public virtual void Fill(TEvent @event, TParams @params = null)
        {
            // Uses Device.DeviceId, and falls back to Unity's device unique identifier when that
            // id is null or empty.
            @event.IdfvGadid = !string.IsNullOrEmpty(Device.DeviceId) ? Device.DeviceId : SystemInfo.deviceUniqueIdentifier;
            @event.AndroidId = Device.AndroidId;
            // Joins the version and the build code with a dash, for example "1.2" and 34 give
            // "1.2-34".
            @event.AppVersion = ApplicationInfo.BundleVersion + "-" + ApplicationInfo.BundleVersionCode;
            @event.BalanceCoin = _coinsController.GetCoinsCount();
            // Counts only the Single, Line and Mixer bonus types, and builds a new list on each
            // call.
            @event.BalanceItem = _bonusesController.GetBonusesCount(new List<BonusType> { BonusType.Single, BonusType.Line, BonusType.Mixer });
            // The attempts balance comes from the lives converter.
            @event.BalanceAttempts = _livesConverterForAnalytics.GetLivesCount();
        }
    }

    /// <summary>
    /// Empty base, so that each filler can declare its own parameter type.
    /// </summary>
    public abstract class AnalyticsEventFillerParams
    {
    }
}
