/*
 * Base ad manager that counts game sessions in the persisted advertisement model and decides when
 * a paid-ad button may appear.
 */
using System;
using Analytics_Legacy;
using Analytics_Legacy.Main;
using Models.Roots.Players.Advertisement;

namespace Ads_Legacy
{
    public abstract class AdsManager : IAdsManager
    {
        protected readonly IMainAnalyticsController _mainAnalyticsController;

        protected readonly AdvertisementModel _advertisement;

        public AdsManager(IMainAnalyticsController mainAnalyticsController, AdvertisementModel advertisement)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _advertisement = advertisement;
        }

        /// <summary>
        /// The count stops at 3. For example, going from 2 to 3 sends the new-button event once,
        /// and later calls leave it at 3. The model is marked dirty on every call.
        /// </summary>
        public virtual void ReportSessionStarted()
        {
            if (_advertisement.GamesCount < 3)
            {
                _advertisement.GamesCount++;
                if (_advertisement.GamesCount == 3)
                {
                    _mainAnalyticsController.SendPaidAdInterfaceShowNewButtonEvent();
                }
            }

            _advertisement.SetDirty();
        }

        /// <summary>
        /// True once three sessions are counted. It stays true until ResetAdSessions runs.
        /// </summary>
        public virtual bool IsSessionReady()
        {
            return _advertisement.GamesCount >= 3;
        }

        /// <summary>
        /// Called after a rewarded view so counting starts over.
        /// </summary>
        protected void ResetAdSessions()
        {
            _advertisement.GamesCount = 0;
            _advertisement.SetDirty();
        }

        public abstract bool IsVideoReady();

        public abstract void ShowAd(AdsContext callReason, Action onAdRewarded, Action onAdClosed);
    }
}
