/*
 * Asks a version server at most once a day whether a newer build exists, stores the answer in
 * ApplicationUpdateDataHolder, and publishes ApplicationUpdateAvailable when it is newer. The
 * version and changes properties feed the update UI. OpenMarket saves the version the player was
 * on when they left for the store, and on the next startup SendEventIfUpdatedFromApplication
 * compares it with the running version to report a completed update. Initialize must run first
 * because it creates the data holder that every member reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Zenject;

public class ApplicationUpdateController : IApplicationUpdateController, IInitializable
{
    /// <summary>
    /// Maps each ServerType to a base URL, and Dev and Test share one host. GetServerUrl indexes
    /// this map, so a ServerType that is not listed throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<ServerType, string> REQUEST_URLS = new Dictionary<ServerType, string>
    {
        {
            ServerType.Release,
            "http://treasurehunters.example:3031/"
        },
        {
            ServerType.Dev,
            "http://treasurehunters-dev.example:3031/"
        },
        {
            ServerType.Test,
            "http://treasurehunters-dev.example:3031/"
        }
    };

    private readonly AsyncProcessor _asyncProcessor;

    private readonly ApplicationUpdateView _view;

    private readonly IAnalyticsController _analyticsController;

    private readonly ServerConfig _serverConfig;

    private ApplicationUpdateDataHolder _dataHolder;

    /// <summary>
    /// Stops a second request coroutine from running while one is in progress. Every exit path of
    /// WaitForInternetAndRequest resets it.
    /// </summary>
    private bool _isExecuting;

    public bool IsUpdateAvailable
    {
        get
        {
            if (_dataHolder.Data == null || !_dataHolder.Data.IsInitialized || string.IsNullOrEmpty(_dataHolder.Data.NewVersion))
            {
                return false;
            }
            // Versions are compared part by part as integers, so "1.10.0" is newer than "1.9.0".
            return CompareVersions(_dataHolder.Data.NewVersion, CurrentVersion) > 0;
        }
    }

    public string CurrentVersion => _view.CurrentVersion;

    public string NewVersion
    {
        get
        {
            if (_dataHolder.Data == null || !_dataHolder.Data.IsInitialized || string.IsNullOrEmpty(_dataHolder.Data.NewVersion))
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
            if (_dataHolder.Data == null || !_dataHolder.Data.IsInitialized || string.IsNullOrEmpty(_dataHolder.Data.NewVersion))
            {
                return string.Empty;
            }
            return _dataHolder.Data.Changes[LanguageController.GetCurrentLanguage()];
        }
    }

    public bool IsApplicationUpdateWindowAvailable
    {
        get
        {
            // This uses local time. It becomes true once at least 24 hours have passed since
            // WriteLastShowTimeForUpdateWindow last stamped the window data.
            TimeSpan timeSpan = DateTime.Now - _dataHolder.WindowData.LastShowTime;
            return timeSpan.TotalDays >= 1.0;
        }
    }

    public ApplicationUpdateController(AsyncProcessor asyncProcessor, ApplicationUpdateView view, IAnalyticsController analyticsController, ServerConfig serverConfig)
    {
        _asyncProcessor = asyncProcessor;
        _view = view;
        _analyticsController = analyticsController;
        _serverConfig = serverConfig;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<ApplicationUpdate.EventHandlers.SendAnalyticsWhenApplicationUpdateButtonAvailable>();
        _dataHolder = new ApplicationUpdateDataHolder();
        TryToGetDataFromServer();
    }

    public void WriteLastShowTimeForUpdateWindow()
    {
        _dataHolder.WindowData.LastShowTime = DateTime.Now;
        _dataHolder.WriteWindowData();
    }

    public void TryToGetDataFromServer()
    {
        _asyncProcessor.StartCoroutine(WaitForInternetAndRequest());
    }

    public void OpenMarket(ApplicationUpdateCallReason callReason)
    {
        // Saves the market state before leaving the app so the next launch can tell whether the
        // version changed. It needs Data to be non-null.
        _dataHolder.Data.WasMarketOpened = true;
        _dataHolder.Data.AppVersionWhenMarketWasOpened = CurrentVersion;
        _dataHolder.Data.UpdateCallReason = callReason;
        _dataHolder.WriteData();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.treasureHunters&referrer=utm_source%3Dcp_gp%26utm_campaign%3Dupdate-new-version%26utm_medium%3Dcrosspromo");
    }

    /// <summary>
    /// Called at startup from ApplicationController. If the market was opened at "1.4.2" and
    /// "1.5.0" is now running, the comparison is positive and the event carries 142. The saved
    /// state is cleared either way, so a launch with no update still clears the flag.
    /// </summary>
    public void SendEventIfUpdatedFromApplication()
    {
        if (_dataHolder.Data != null && _dataHolder.Data.WasMarketOpened)
        {
            if (CompareVersions(CurrentVersion, _dataHolder.Data.AppVersionWhenMarketWasOpened) > 0)
            {
                _analyticsController.SendUpdateCompletedSystem(_dataHolder.Data.UpdateCallReason, ParseVersion(_dataHolder.Data.AppVersionWhenMarketWasOpened));
            }
            ResetSavedMarketData();
        }
    }

    public void ResetSavedMarketData()
    {
        if (_dataHolder.Data != null && _dataHolder.Data.WasMarketOpened)
        {
            _dataHolder.Data.WasMarketOpened = false;
            _dataHolder.Data.AppVersionWhenMarketWasOpened = string.Empty;
            _dataHolder.Data.UpdateCallReason = ApplicationUpdateCallReason.None;
            _dataHolder.WriteData();
        }
    }

    private int ParseVersion(string version)
    {
        // Drops the dots and parses what is left, so "1.4.2" gives 142 and "1.10.0" gives 1100. A
        // part that is not a number makes int.Parse throw.
        return int.Parse(version.Replace(".", string.Empty));
    }

    /// <summary>
    /// Returns the sign of the first part that differs, treating missing parts as 0, so "1.2"
    /// equals "1.2.0". For "1.10.0" against "1.9.0", the second part compares 10 with 9 and returns
    /// 1. A part that is not a number makes int.Parse throw.
    /// </summary>
    private int CompareVersions(string left, string right)
    {
        string[] leftParts = left.Split('.');
        string[] rightParts = right.Split('.');
        for (int i = 0; i < Math.Max(leftParts.Length, rightParts.Length); i++)
        {
            int leftPart = i < leftParts.Length ? int.Parse(leftParts[i]) : 0;
            int rightPart = i < rightParts.Length ? int.Parse(rightParts[i]) : 0;
            if (leftPart != rightPart)
            {
                return leftPart.CompareTo(rightPart);
            }
        }
        return 0;
    }

    private IEnumerator WaitForInternetAndRequest()
    {
        // A call made while a request is running ends at once without starting another.
        if (_isExecuting)
        {
            yield break;
        }
        _isExecuting = true;
        // Polls once a second and waits for as long as the device stays offline.
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return new WaitForSeconds(1f);
        }
        // Skips the request if the stored data was checked less than a day ago.
        if (_dataHolder.Data != null)
        {
            TimeSpan timeSpan = DateTime.Now - _dataHolder.Data.CheckTime;
            if (timeSpan.TotalDays < 1.0)
            {
                _isExecuting = false;
                yield break;
            }
        }
        string requestUrl = GetRequestUrl();
        WWW request = new WWW(requestUrl);
        yield return request;
        // On a network error it only logs. Nothing retries until TryToGetDataFromServer is called
        // again.
        if (!string.IsNullOrEmpty(request.error))
        {
            Debug.Log("[ApplicationUpdate] " + request.error);
            _isExecuting = false;
            yield break;
        }
        ApplicationUpdateServerResponce serverResponce = new ApplicationUpdateServerResponce(new JsonObject.JSON(request.text));
        // The response has to be stored before IsUpdateAvailable runs, because that property reads
        // the data holder.
        _dataHolder.WriteData(serverResponce);
        if (IsUpdateAvailable)
        {
            EventPublisher.Publish(new ApplicationUpdate.Events.ApplicationUpdateAvailable());
        }
        _isExecuting = false;
    }

    private string GetRequestUrl()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(GetServerUrl());
        stringBuilder.Append("checkVersion?");
        // The platform is always Android. The result looks like base +
        // "checkVersion?platform=Android&version=1.4.2", with the version not URL-escaped.
        stringBuilder.AppendFormat("platform={0}&", "Android");
        stringBuilder.AppendFormat("version={0}", CurrentVersion);
        return stringBuilder.ToString();
    }

    private string GetServerUrl()
    {
        return REQUEST_URLS[_serverConfig.ApplicationUpdateServerType];
    }
}
