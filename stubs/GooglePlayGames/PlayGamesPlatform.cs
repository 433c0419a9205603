// Stand-in for the Google Play Games plugin for Unity (GooglePlayGames.PlayGamesPlatform). Sign-in is
// not available here: Authenticate answers false (GPGController.Login then runs its failed-login path)
// and IsAuthenticated() stays false. Achievement updates (IncrementAchievement, ReportProgress) are
// recorded in PlayGamesPlatform.AchievementCalls, where a test can read them, and answer false; so are
// leaderboard scores (ReportScore) in ScoreCalls. The leaderboard screen (ShowLeaderboardUI) shows nothing.
// The enums, interfaces and the native helper already in src/GooglePlayGames compile beside this file;
// GooglePlayGames.Achievements and GooglePlayGames.Signals are the game's own.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance;

        /// <summary>Every achievement update the game sent, in order (read by tests).</summary>
        public static readonly List<AchievementCall> AchievementCalls = new List<AchievementCall>();

        /// <summary>Every leaderboard score the game sent, as (board id, score), in order (read by tests).</summary>
        public static readonly List<KeyValuePair<string, long>> ScoreCalls = new List<KeyValuePair<string, long>>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform();
                }
                return _instance;
            }
        }

        public static bool IsActivated { get; private set; }

        /// <summary>Makes this platform the active one; returns it.</summary>
        public static PlayGamesPlatform Activate()
        {
            IsActivated = true;
            return Instance;
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public void Authenticate(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            AchievementCalls.Add(new AchievementCall(achievementId, steps, null));
            if (callback != null)
            {
                callback(false);
            }
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            AchievementCalls.Add(new AchievementCall(achievementId, null, progress));
            if (callback != null)
            {
                callback(false);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            ScoreCalls.Add(new KeyValuePair<string, long>(board, score));
            if (callback != null)
            {
                callback(false);
            }
        }

        public void ShowLeaderboardUI()
        {
        }
    }

    /// <summary>One recorded achievement update: Steps for an increment, Progress for a progress report.</summary>
    public class AchievementCall
    {
        public readonly string AchievementId;
        public readonly int? Steps;
        public readonly double? Progress;

        public AchievementCall(string achievementId, int? steps, double? progress)
        {
            AchievementId = achievementId;
            Steps = steps;
            Progress = progress;
        }
    }
}

// The types that the pieces in src/GooglePlayGames name but do not hold (IVideoClient and
// CaptureOverlayStateListenerHelper); nothing built calls video capture.
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success,
        NotAuthorized
    }
}

namespace GooglePlayGames.BasicApi.Video
{
    public class VideoCapabilities
    {
    }

    public class VideoCaptureState
    {
    }
}

namespace GooglePlayGames.Native.Cwrapper
{
    internal static class Types
    {
        /// <summary>The native twin of BasicApi.VideoCaptureOverlayState.</summary>
        internal enum VideoCaptureOverlayState
        {
            Unknown = -1,
            Shown = 1,
            Started = 2,
            Stopped = 3,
            Dismissed = 4
        }
    }
}
