/*
 * Checks a remote server for a newer app version and drives the update prompt. Initialize creates
 * the data holder and starts a coroutine that waits for connectivity, asks the server only when
 * the stored reply is a day old or missing, and stores the reply. The coroutine publishes
 * ApplicationUpdateAvailable when the reported version is higher than the running one. The version
 * properties read that stored reply, while a separate window record limits how often the update
 * window appears on its own. OpenMarket saves the running version before opening the store, and
 * SendEventIfUpdatedFromApplication later compares that saved version with the current one to
 * report a completed update.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Analytics.Main;
using ApplicationUpdate.EventHandlers;
using ApplicationUpdate.Events;
using Language;
using UnityEngine;
using Zenject;

namespace ApplicationUpdate
{
    public class ApplicationUpdateController : IApplicationUpdateController, IInitializable
    {
        /// <summary>
        /// This caps how many times the update window is shown automatically. The counter goes back
        /// to 0 whenever the server reports a different version.
        /// </summary>
        private const int AUTO_SHOWS_MAX_COUNT = 5;

        private readonly AsyncProcessor _asyncProcessor;
        private readonly ApplicationUpdateView _view;
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly ServerConfig _serverConfig;

        /// <summary>
        /// Created in Initialize. Every member below dereferences it, so none of them may be used
        /// before Initialize runs.
        /// </summary>
        private ApplicationUpdateDataHolder _dataHolder;
        /// <summary>
        /// Stays set while the request coroutine runs, so a second TryToGetDataFromServer call ends
        /// at once instead of starting a parallel request.
        /// </summary>
        private bool _isExecuting;

        /// <summary>
        /// Base server address for each server type; Dev and Test share the same address. This map
        /// is used only when the environment override is not set.
        /// </summary>
        private static Dictionary<ServerType, string> REQUEST_URLS = new Dictionary<ServerType, string>
        {
            {ServerType.Release, "http://treasurehunters.update-server.example:3031/"},
            {ServerType.Dev, "http://treasurehunters-dev.update-server.example:3031/"},
            {ServerType.Test, "http://treasurehunters-dev.update-server.example:3031/"}
        };

        public ApplicationUpdateController(AsyncProcessor asyncProcessor, ApplicationUpdateView view, IMainAnalyticsController mainAnalyticsController,
            ServerConfig serverConfig)
        {
            _asyncProcessor = asyncProcessor;
            _view = view;
            _mainAnalyticsController = mainAnalyticsController;
            _serverConfig = serverConfig;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<SendAnalyticsWhenApplicationUpdateButtonAvailable>();
            EventSubscriptions.Add<OnApplicationUnpausedEventHandler>();
            // The holder must exist before the coroutine starts, because the coroutine can read it
            // before StartCoroutine returns when the network is already reachable.
            _dataHolder = new ApplicationUpdateDataHolder();
            TryToGetDataFromServer();
        }

        public bool IsUpdateAvailable
        {
            get
            {
                // A missing reply, an uninitialized reply or an empty version all mean that no
                // update is available.
                if (_dataHolder.Data == null || !_dataHolder.Data.IsInitialized || 
                    string.IsNullOrEmpty(_dataHolder.Data.NewVersion))
                {
                    return false;
                }
                
                // Versions are compared part by part, so 1.3.0 counts as newer than 1.2.10.
                return CompareVersions(_dataHolder.Data.NewVersion, CurrentVersion) > 0;
            }
        }

        public string CurrentVersion => ApplicationInfo.BundleVersion;

        public string NewVersion
        {
            get
            {
                if (_dataHolder.Data == null || !_dataHolder.Data.IsInitialized || 
                    string.IsNullOrEmpty(_dataHolder.Data.NewVersion))
                {
                    return string.Empty;
                }
                
                return _dataHolder.Data.NewVersion;                
            }
        }

        public string ChangesMessage
        {
            get
            {
                if (_dataHolder.Data == null || !_dataHolder.Data.IsInitialized ||
                    string.IsNullOrEmpty(_dataHolder.Data.NewVersion))
                {
                    return string.Empty;
                }

                // Picks the change text for the current language from the stored language entries.
                return _dataHolder.Data.Changes[LanguageController.GetCurrentLanguage()];
            }
        }

        /// <summary>
        /// Both conditions must hold: fewer than 5 automatic showings, and at least a full day
        /// since the last one. For example, a window shown 23 hours ago gives 0.96 days, so it is
        /// not available yet.
        /// </summary>
        public bool IsApplicationUpdateWindowAvailable => _dataHolder.WindowData.AutoShowsCount < AUTO_SHOWS_MAX_COUNT &&
                                                          (DateTime.Now - _dataHolder.WindowData.LastShowTime).TotalDays >= 1;

        public void WriteLastShowTimeForUpdateWindow()
        {
            // Local time is used both here and in IsApplicationUpdateWindowAvailable, so both
            // sides of the one-day check use the same clock.
            _dataHolder.WindowData.LastShowTime = DateTime.Now;
            _dataHolder.WriteWindowData();
        }

        public void TryToGetDataFromServer()
        {
            _asyncProcessor.StartCoroutine(WaitForInternetAndRequest());
        }

        public void OpenMarket(ApplicationUpdateCallReason callReason)
        {
            // The marker is written to storage before the store opens, so it is there when
            // SendEventIfUpdatedFromApplication runs at a later start.
            _dataHolder.Data.WasMarketOpened = true;
            _dataHolder.Data.AppVersionWhenMarketWasOpened = CurrentVersion;
            _dataHolder.Data.UpdateCallReason = callReason;
            _dataHolder.WriteData();

            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.treasurehunters&referrer=utm_source%3Dcp_gp%26utm_campaign%3Dupdate-new-version%26utm_medium%3Dcrosspromo");
        }

        public void SendEventIfUpdatedFromApplication()
        {
            if (_dataHolder.Data == null || !_dataHolder.Data.WasMarketOpened)
            {
                return;
            }

            // Only a strictly higher version counts as an update. The saved old version is passed
            // as a number without dots; for example, 1.2.9 becomes 129. The marker is cleared
            // either way, so the event is sent at most once per store visit.
            if (CompareVersions(CurrentVersion, _dataHolder.Data.AppVersionWhenMarketWasOpened) > 0)
            {
                _mainAnalyticsController.SendUpdateCompletedSystem(_dataHolder.Data.UpdateCallReason, 
                    ParseVersion(_dataHolder.Data.AppVersionWhenMarketWasOpened));
            }
            
            ResetSavedMarketData();
        }

        public void ResetSavedMarketData()
        {
            if (_dataHolder.Data == null || !_dataHolder.Data.WasMarketOpened)
            {
                return;
            }

            _dataHolder.Data.WasMarketOpened = false;
            _dataHolder.Data.AppVersionWhenMarketWasOpened = string.Empty;
            _dataHolder.Data.UpdateCallReason = ApplicationUpdateCallReason.None;
            _dataHolder.WriteData();
        }

        public void IncreaseAutoShowsCount()
        {
            _dataHolder.WindowData.AutoShowsCount++;
            _dataHolder.WriteWindowData();
        }

        /// <summary>
        /// Compares dotted versions numerically, part by part, and treats a missing or empty part
        /// as 0. So 1.2 and 1.2.0 compare equal, and 1.10 beats 1.9 because 10 &gt; 9. It returns a
        /// negative, zero or positive value, like CompareTo. A non-numeric part makes int.Parse
        /// throw FormatException.
        /// </summary>
        private int CompareVersions(string left, string right)
        {
            string[] leftParts = left.Split('.');
            string[] rightParts = right.Split('.');
            int length = Math.Max(leftParts.Length, rightParts.Length);
            for (int i = 0; i < length; i++)
            {
                int leftPart = i < leftParts.Length && leftParts[i].Length > 0 ? int.Parse(leftParts[i]) : 0;
                int rightPart = i < rightParts.Length && rightParts[i].Length > 0 ? int.Parse(rightParts[i]) : 0;
                if (leftPart != rightPart)
                {
                    return leftPart.CompareTo(rightPart);
                }
            }

            return 0;
        }

        /// <summary>
        /// Removes the dots and parses the remaining digits as one number; for example, 1.2.10
        /// gives 1210.
        /// </summary>
        private int ParseVersion(string version)
        {
            return int.Parse(version.Replace(".", string.Empty));
        }

        private IEnumerator WaitForInternetAndRequest()
        {
            if (_isExecuting)
            {
                yield break;
            }

            _isExecuting = true;

            // Polls once per second until some network is reachable. During the wait, the
            // coroutine stays suspended and _isExecuting stays set.
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return new WaitForSeconds(1);
            }

            // A reply stored less than a day ago is reused, and no request is sent.
            if (_dataHolder.Data != null && 
                (DateTime.Now - _dataHolder.Data.CheckTime).TotalDays < 1)
            {
                _isExecuting = false;
                yield break;
            }

            var request = GetRequestUrl();
            WWW w = new WWW(request);
            yield return w;

            // On a network error the stored data stays as it was, and the guard is cleared so that
            // a later call can retry.
            if (!string.IsNullOrEmpty(w.error))
            {
                Log.Info("[ApplicationUpdate] " + w.error, LogContext.Default);
                _isExecuting = false;
                yield break;
            }
            
            // The previous version must be read before WriteData replaces the stored reply.
            // Otherwise the change test below could never see a difference.
            string lastWritedVersion = _dataHolder.Data != null ? _dataHolder.Data.NewVersion : string.Empty;

            ApplicationUpdateServerResponce serverResponce = new ApplicationUpdateServerResponce(new JsonObject.JSON(w.text));
            _dataHolder.WriteData(serverResponce);

            // A newly reported version starts a fresh allowance of automatic window showings.
            if (lastWritedVersion != _dataHolder.Data.NewVersion)
            {
                ResetAutoShowsCount();
            }

            if (IsUpdateAvailable)
            {
                EventPublisher.Publish<ApplicationUpdateAvailable>(new ApplicationUpdateAvailable());
            }
            
            _isExecuting = false;
        }

        /// <summary>
        /// Builds the check query with the platform fixed to Android. For example, version 1.2.3
        /// appends checkVersion?platform=Android&amp;version=1.2.3 to the base address.
        /// </summary>
        private string GetRequestUrl()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(GetServerUrl());
            stringBuilder.Append("checkVersion?");
            stringBuilder.AppendFormat("platform={0}&", "Android");
            stringBuilder.AppendFormat("version={0}", CurrentVersion);
            return stringBuilder.ToString();
        }

        private string GetServerUrl()
        {
            // The environment variable APPLICATION_UPDATE_SERVER_URL, when set, points the check at another server
            // (the stand-in on this machine in tests).
            return Environment.GetEnvironmentVariable("APPLICATION_UPDATE_SERVER_URL") ?? REQUEST_URLS[_serverConfig.ApplicationUpdateServerType];
        }

        private void ResetAutoShowsCount()
        {
            _dataHolder.WindowData.AutoShowsCount = 0;
            _dataHolder.WriteWindowData();
        }
    }
}
