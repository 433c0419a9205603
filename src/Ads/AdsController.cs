// The game's own code, written from its callers: UnityAdsController and MockAdsController derive
// from it; GameController reports sessions and AdButton asks IsSessionReady (IAdsController).
using System;
using UnityEngine;
using Windows;

namespace Ads
{
    /// <summary>
    /// Counts the games played since the last watched ad, kept in PlayerPrefs; the ad button is
    /// offered from the third game on, and a watched ad resets the count.
    /// </summary>
    public abstract class AdsController : IAdsController
    {
        private const string AD_SESSIONS_KEY = "AdSessions";
        private const int SESSIONS_FOR_AD = 3;

        protected readonly IWindowsController _windowsController;
        protected readonly Analytics.Main.IMainAnalyticsController _mainAnalyticsController;

        protected int _adSessions;

        protected AdsController(IWindowsController windowsController, Analytics.Main.IMainAnalyticsController mainAnalyticsController)
        {
            _windowsController = windowsController;
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void ReportSessionStarted()
        {
            if (_adSessions < SESSIONS_FOR_AD)
            {
                _adSessions++;
                if (_adSessions == SESSIONS_FOR_AD)
                {
                    _mainAnalyticsController.SendPaidAdInterfaceShowNewButtonEvent();
                }
                WriteAdData();
            }
        }

        public bool IsSessionReady()
        {
            return _adSessions >= SESSIONS_FOR_AD;
        }

        public abstract bool IsVideoReady();

        public abstract void ShowAd(AdsContext callReason, Action<bool> callback);

        protected int ReadAdData()
        {
            return PlayerPrefs.GetInt(AD_SESSIONS_KEY, 0);
        }

        protected void ResetAdSessions()
        {
            _adSessions = 0;
            WriteAdData();
        }

        private void WriteAdData()
        {
            PlayerPrefs.SetInt(AD_SESSIONS_KEY, _adSessions);
            PlayerPrefs.Save();
        }
    }
}
