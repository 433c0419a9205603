/*
 * Keeps a locally stored copy of the season levels in step with a server. Initialize restores the
 * last check time from PlayerPrefs, or sets it one day back when none is stored, so the first
 * CheckLevels refreshes. A refresh posts a hash request. OnRemoteHashRecieved compares the hash it
 * gets back with the stored hash, or with the level controller's hash when none is stored. On a
 * mismatch it posts a levels request, stores the reply with its hash and calls ChangeSource.
 * _isReady lets only one refresh run at a time.
 */
using System;
using System.Collections;
using System.Text;
using Boosters;
using Game;
using Game.GameModes;
using GameSocialData;
using JsonObject;
using LevelLoading;
using RSG;
using UnityEngine;
using Zenject;

public class RemoteLevelLoadingController : IInitializable, IRemoteLevelLoadingController
{
    /// <summary>
    /// LevelLoadingController.ChangeSource reads levels from this same key.
    /// </summary>
    public const string LOCAL_LEVELS_KEY = "LocalLevels";
    public const string LOCAL_LEVELS_HASH = "LocalLevelsHash";
    private const string CHECK_TIME = "CheckTime";
    /// <summary>
    /// Sent as the "version" parameter in both the hash request and the levels request.
    /// </summary>
    private const string SEASONS_VERSION = "v2";

    private readonly ILevelLoadingController _levelLoadingController;
    private readonly ServerConnector _serverConnector;

    private DateTime _checkTime;

    private const bool _debugMode = true;

    private bool _isReady = true;

    public RemoteLevelLoadingController(ILevelLoadingController levelLoadingController, ServerConnector serverConnector)
    {
        _levelLoadingController = levelLoadingController;
        _serverConnector = serverConnector;
    }

    public void Initialize()
    {
        _checkTime = DateTime.Now;
        if (PlayerPrefs.HasKey(CHECK_TIME))
        {
            var dateString = PlayerPrefs.GetString(CHECK_TIME);
            // If parsing fails, TryParse sets _checkTime to DateTime.MinValue, so the next
            // CheckLevels sees a huge delta and refreshes.
            DateTime.TryParse(dateString, out _checkTime);
        }
        else
        {
            _checkTime = DateTime.Now - new TimeSpan(24, 0, 0);
            PlayerPrefs.SetString(CHECK_TIME, _checkTime.ToString("yyyy.MM.dd HH:mm:ss"));
        }
    }

    public void CheckLevels()
    {
        // _checkTime advances only after a successful hash reply, so failed checks are retried.
        // Example: a check 30 hours ago gives 1.25 days and starts a refresh.
        var deltaTime = DateTime.Now - _checkTime;
        WriteLog("[RemoteLevelLoader] check time delta: " + deltaTime.TotalHours);

        if (deltaTime.TotalDays >= 1)
        {
            RefreshLevels();
        }
    }

    public void RefreshLevels()
    {
        // While offline nothing happens, and _isReady is left unchanged.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (_isReady)
            {
                // Blocks overlapping refreshes; it is set back to true when the refresh ends,
                // with or without a level download.
                _isReady = false;
                LoadRemoteHash(OnRemoteHashRecieved).Execute();
                WriteLog("[RemoteLevelLoader] start refresh");
            }
            else
            {
                WriteLog("[RemoteLevelLoader] not ready");
            }
        }
    }

    private void OnRemoteHashRecieved(string remoteHash)
    {
        WriteLog("[RemoteLevelLoader] hash: " + remoteHash);

        // An empty hash means the request failed or was rejected; only the busy flag is cleared.
        if (!string.IsNullOrEmpty(remoteHash))
        {
            var invokeLoad = false;
            var localHash = string.Empty;
            if (PlayerPrefs.HasKey(LOCAL_LEVELS_HASH))
            {
                localHash = PlayerPrefs.GetString(LOCAL_LEVELS_HASH);
            }

            // A stored local hash takes precedence; the level controller's hash is compared only
            // when nothing is stored.
            if (!string.IsNullOrEmpty(localHash))
            {
                if (localHash != remoteHash)
                {
                    WriteLog(string.Format("[RemoteLevelLoader] Local-({0},{1})", remoteHash, localHash));
                    invokeLoad = true;
                }
            }
            else if (_levelLoadingController.LevelsHash != remoteHash)
            {
                WriteLog(string.Format("[RemoteLevelLoader] Static-({0},{1})", remoteHash,
                    _levelLoadingController.LevelsHash));
                invokeLoad = true;
            }

            if (invokeLoad)
            {
                LoadRemoteLevel(remoteHash).Execute();
            }
            else
            {
                _isReady = true;
                WriteLog("[RemoteLevelLoader] End refresh - no changes");
            }
        }
        else
        {
            _isReady = true;
        }
    }

    /// <summary>
    /// Posts {method, ppid, params: {version}} to the server URL. In every outcome the callback
    /// runs once, which is how _isReady is cleared.
    /// </summary>
    private IEnumerator LoadRemoteHash(Action<string> callback)
    {
        WriteLog("[RemoteLevelLoader] Start load hash");

        JSON request = new JSON();
        request.fields.Add("method", "data/seasons_hash");
        request.fields.Add("ppid", true);

        JSON @params = new JSON();
        @params.fields.Add("version", SEASONS_VERSION);

        request.fields.Add("params", @params);

        byte[] postData = Encoding.UTF8.GetBytes(request.serialized);
        WWW www = new WWW(_serverConnector.GetServerUrl(), postData);
        // Suspends the coroutine until the WWW request finishes.
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            JSON json = new JSON(www.text);
            bool success = json.ToBoolean("success");

            if (success)
            {
                _checkTime = DateTime.Now;
                PlayerPrefs.SetString(CHECK_TIME, _checkTime.ToString("yyyy.MM.dd HH:mm:ss"));

                JSON data = json.ToJSON("data");

                string hash = data.ToString("hash");
                callback(hash);
            }
            else
            {
                callback(string.Empty);
            }
        }
        else
        {
            callback(string.Empty);
        }
    }

    private IEnumerator LoadRemoteLevel(string hash)
    {
        WriteLog("[RemoteLevelLoader] start load levels");

        JSON request = new JSON();
        request.fields.Add("method", "data/seasons");
        request.fields.Add("ppid", true);

        JSON @params = new JSON();
        @params.fields.Add("version", SEASONS_VERSION);

        request.fields.Add("params", @params);

        byte[] postData = Encoding.UTF8.GetBytes(request.serialized);
        WWW www = new WWW(_serverConnector.GetServerUrl(), postData);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            JSON json = new JSON(www.text);
            bool success = json.ToBoolean("success");

            if (success)
            {
                // The hash is saved together with the levels text only when the download succeeds,
                // so after a failure the old hash remains and a later refresh tries again.
                PlayerPrefs.SetString(LOCAL_LEVELS_HASH, hash);
                PlayerPrefs.SetString(LOCAL_LEVELS_KEY, www.text);

                _levelLoadingController.ChangeSource();
            }
        }

        // Cleared in every outcome, so a failed download doesn't block later refreshes.
        _isReady = true;
        WriteLog("[RemoteLevelLoader] End load levels");
    }

    private void WriteLog(string log)
    {
        Log.Info(log);
    }
}
