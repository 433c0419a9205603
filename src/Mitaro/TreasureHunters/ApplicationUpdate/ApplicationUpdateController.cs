/*
 * Asks a version server whether a newer build exists, stores the answer in a data holder, and
 * drives the update window and the store redirect. Initialize creates the holder, so it must run
 * before any other member is used. It then starts a coroutine that waits for network access and
 * skips the request if the last check is less than a day old. Otherwise it stores the response and
 * publishes ApplicationUpdateAvailable when the server version is newer. Automatic window shows
 * are limited to five and to one per day, and the count resets whenever the server reports a
 * different version. Opening the store saves the current version, so a later start can detect a
 * finished update and send analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.ApplicationUpdate.Events;
using Mitaro.TreasureHunters.ApplicationUpdate.EventHandlers;
using Mitaro.TreasureHunters.Language;

namespace Mitaro.TreasureHunters.ApplicationUpdate {
	public class ApplicationUpdateController : IApplicationUpdateController, IInitializable {
		/// <summary>
		/// Limit on automatic window shows, counted since the last change of the server-reported
		/// version.
		/// </summary>
		private const int AUTO_SHOWS_MAX_COUNT = 5;
		
		/// <summary>
		/// Base URL for each server type. GetServerUrl indexes this map with the configured type,
		/// so a type missing here throws KeyNotFoundException.
		/// </summary>
		private static Dictionary<ServerType, string> REQUEST_URLS = new Dictionary<ServerType, string> {
			{ ServerType.Release, "http://release.example:3031/" },
			{ ServerType.Dev, "http://dev.example:3031/" },
			{ ServerType.Test, "http://dev.example:3031/" }
		};
		
		private readonly AsyncProcessor _asyncProcessor;
		private readonly ApplicationUpdateView _view;
		private readonly IMainAnalyticsController _mainAnalyticsController;
		private readonly ServerConfig _serverConfig;

		private ApplicationUpdateDataHolder _dataHolder;
		/// <summary>
		/// Keeps requests from overlapping. A coroutine started while another is running exits at
		/// once.
		/// </summary>
		private bool _isExecuting;
		
		public ApplicationUpdateController(AsyncProcessor asyncProcessor, ApplicationUpdateView view,
		                                   IMainAnalyticsController mainAnalyticsController, ServerConfig serverConfig) {
			_asyncProcessor = asyncProcessor;
			_view = view;
			_mainAnalyticsController = mainAnalyticsController;
			_serverConfig = serverConfig;
		}
		
		public void Initialize() {
			EventSubscriptions.Add<SendAnalyticsWhenApplicationUpdateButtonAvailable>();
			EventSubscriptions.Add<OnApplicationUnpausedEventHandler>();

			_dataHolder = new ApplicationUpdateDataHolder();
			TryToGetDataFromServer();
		}

		public bool IsUpdateAvailable {
			get {
				// No stored response, an uninitialized one or an empty version all count as no
				// update.
				if (_dataHolder.Data == null || !_dataHolder.Data.IsInitialized || string.IsNullOrEmpty(_dataHolder.Data.NewVersion)) {
					return false;
				}

				// Example: "1.3.0" is newer than "1.2.10", since the parts are compared one by one.
				return CompareVersions(_dataHolder.Data.NewVersion, CurrentVersion) > 0;
			}
		}
		
		public string CurrentVersion {
			get {
				return ApplicationInfo.BundleVersion;
			}
		}

		public string NewVersion {
			get {
				if (_dataHolder.Data == null || !_dataHolder.Data.IsInitialized || string.IsNullOrEmpty(_dataHolder.Data.NewVersion)) {
					return string.Empty;
				}
				
				return _dataHolder.Data.NewVersion;
			}
		}

		public string ChangesMessage {
			get {
				if (_dataHolder.Data == null || !_dataHolder.Data.IsInitialized || string.IsNullOrEmpty(_dataHolder.Data.NewVersion)) {
					return string.Empty;
				}

				// The text is looked up with the dictionary indexer, so a current language with no
				// entry throws KeyNotFoundException.
				return _dataHolder.Data.Changes[LanguageController.GetCurrentLanguage()];
			}
		}

		public bool IsApplicationUpdateWindowAvailable {
			// Both conditions must hold. With 2 shows and a last show 25 hours ago this is true;
			// with 5 shows, or a last show 23 hours ago, it is false.
			get { return _dataHolder.WindowData.AutoShowsCount < AUTO_SHOWS_MAX_COUNT && (DateTime.Now - _dataHolder.WindowData.LastShowTime).TotalDays >= 1f; }
		}

		public void WriteLastShowTimeForUpdateWindow() {
			_dataHolder.WindowData.LastShowTime = DateTime.Now;
			_dataHolder.WriteWindowData();
		}
		
		/// <summary>
		/// Can be called repeatedly. A call made while a request is running does nothing because of
		/// the _isExecuting guard.
		/// </summary>
		public void TryToGetDataFromServer() {
			_asyncProcessor.StartCoroutine(WaitForInternetAndRequest());
		}

		/// <summary>
		/// The version and reason are saved before the store opens, so
		/// SendEventIfUpdatedFromApplication can compare versions on a later start.
		/// </summary>
		public void OpenMarket(ApplicationUpdateCallReason callReason) {
			_dataHolder.Data.WasMarketOpened = true;
			_dataHolder.Data.AppVersionWhenMarketWasOpened = CurrentVersion;
			_dataHolder.Data.UpdateCallReason = callReason;
			_dataHolder.WriteData();
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.mitaro.treasureHunters&referrer=utm_source%3Dcp_gp%26utm_campaign%3Dupdate-new-version%26utm_medium%3Dcrosspromo");
		}

		public void SendEventIfUpdatedFromApplication() {
			if (_dataHolder.Data == null || !_dataHolder.Data.WasMarketOpened) {
				return;
			}

			// Only a strictly higher current version counts as an update. With a saved 1.2.9 and a
			// current 1.3.0, the event is sent with 129 as the old version; with the same version
			// nothing is sent. In both cases the saved market data is cleared afterwards.
			if (CompareVersions(CurrentVersion, _dataHolder.Data.AppVersionWhenMarketWasOpened) > 0) {
				_mainAnalyticsController.SendUpdateCompletedSystem(_dataHolder.Data.UpdateCallReason,
					ParseVersion(_dataHolder.Data.AppVersionWhenMarketWasOpened));
			}
			
			ResetSavedMarketData();
		}

		public void ResetSavedMarketData() {
			if (_dataHolder.Data == null || !_dataHolder.Data.WasMarketOpened) {
				return;
			}

			_dataHolder.Data.WasMarketOpened = false;
			_dataHolder.Data.AppVersionWhenMarketWasOpened = string.Empty;
			_dataHolder.Data.UpdateCallReason = ApplicationUpdateCallReason.None;
			_dataHolder.WriteData();
		}

		public void IncreaseAutoShowsCount() {
			_dataHolder.WindowData.AutoShowsCount++;
			_dataHolder.WriteWindowData();
		}

		private int ParseVersion(string version) {
			// Removes the dots and parses the rest as one integer, so "1.2.10" gives 1210. A
			// non-numeric part throws FormatException.
			return int.Parse(version.Replace(".", string.Empty));
		}

		/// <summary>
		/// Compares dotted versions part by part; missing parts count as zero.
		/// </summary>
		private int CompareVersions(string left, string right) {
			var leftParts = left.Split('.');
			var rightParts = right.Split('.');
			// For "1.2" against "1.2.0": 1=1, 2=2, then the missing part counts as 0 against 0, so
			// the result is 0. A non-numeric part throws FormatException from int.Parse.
			for (var i = 0; i < Math.Max(leftParts.Length, rightParts.Length); i++) {
				var leftPart = i < leftParts.Length ? int.Parse(leftParts[i]) : 0;
				var rightPart = i < rightParts.Length ? int.Parse(rightParts[i]) : 0;
				if (leftPart != rightPart) {
					return leftPart.CompareTo(rightPart);
				}
			}
			return 0;
		}

		private IEnumerator WaitForInternetAndRequest() {
			if (_isExecuting) {
				yield break;
			}

			_isExecuting = true;
			
			// Polls once a second until the device reports any kind of reachability.
			while (Application.internetReachability == NetworkReachability.NotReachable) {
				yield return new WaitForSeconds(1f);
			}

			if (_dataHolder.Data != null) {
				// A check less than a day old is reused without a new request. CheckTime comes
				// from the last stored response.
				if ((DateTime.Now - _dataHolder.Data.CheckTime).TotalDays < 1f) {
					_isExecuting = false;
					yield break;
				}
			}
			
			var requestUrl = GetRequestUrl();
			
			var www = new WWW(requestUrl);
			yield return www;

			// On an error the stored data is kept and the guard is cleared, so a later call can
			// retry.
			if (!string.IsNullOrEmpty(www.error)) {
				Log.Info("[ApplicationUpdate] " + www.error, LogContext.Default);
				_isExecuting = false;
				yield break;
			}

			// The previous version is read before WriteData replaces the data. Without that, a
			// change in the server version could not be detected to reset the show count.
			var lastWritedVersion = _dataHolder.Data != null ? _dataHolder.Data.NewVersion : string.Empty;
			
			var serverResponce = new ApplicationUpdateServerResponce(new JsonObject.JSON(www.text));
			_dataHolder.WriteData(serverResponce);

			if (lastWritedVersion != _dataHolder.Data.NewVersion) {
				ResetAutoShowsCount();
			}
			
			if (IsUpdateAvailable) {
				EventPublisher.Publish(new ApplicationUpdateAvailable());
			}

			_isExecuting = false;
		}

		private string GetRequestUrl() {
			var builder = new StringBuilder();
			builder.Append(GetServerUrl());
			builder.Append("checkVersion?");
			// The platform parameter is always Android, giving a query such as
			// checkVersion?platform=Android&version=1.2.0 after the base URL.
			builder.AppendFormat("platform={0}&", "Android");
			builder.AppendFormat("version={0}", CurrentVersion);
			return builder.ToString();
		}
		
		private string GetServerUrl() {
			return REQUEST_URLS[_serverConfig.ApplicationUpdateServerType];
		}

		private void ResetAutoShowsCount() {
			_dataHolder.WindowData.AutoShowsCount = 0;
			_dataHolder.WriteWindowData();
		}
	}
}
