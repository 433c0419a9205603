// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity). Sign-in is not available here:
// FB.Init succeeds locally (it needs no network) and calls its callback with IsInitialized true, so
// FBAnalyticsController.ActivateFB goes on to ActivateApp and its app-start event, and
// FacebookMobileAdapter.Login goes on to the login dialog; LogInWithReadPermissions, FeedShare and
// AppRequest then answer with a result whose Error is set and IsLoggedIn stays false, which the adapter
// reports as CODE_HTTP_ERROR. App events (ActivateApp, LogAppEvent, LogPurchase) are recorded in
// FB.LoggedEvents, where a test can read them.
// Only a test's own call to FB.SetUserForTest(token) signs a user in: the login dialog then answers with that
// access token (the adapter reads the profile and friends through the Graph API, which the tests' stand-in
// server answers), FeedShare answers with a post id and AppRequest with a request id and its recipients, each
// recorded in Posts and AppRequests. No start, setting or other code calls it.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public const string NotAvailableError = "Facebook sign-in is not available in this build";

        /// <summary>Every app event the game logged, in order (read by tests).</summary>
        public static readonly List<FBLoggedEvent> LoggedEvents = new List<FBLoggedEvent>();

        /// <summary>The recipients of every app request sent, and the links of every feed post (read by tests).</summary>
        public static readonly List<string[]> AppRequests = new List<string[]>();
        public static readonly List<Uri> Posts = new List<Uri>();

        private static string _testUserToken;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get; private set; }

        /// <summary>
        /// For tests only: the user whose access token the login dialog gives; null makes sign-in unavailable again.
        /// </summary>
        public static void SetUserForTest(string accessToken)
        {
            _testUserToken = accessToken;
            IsLoggedIn = false;
            AppRequests.Clear();
            Posts.Clear();
        }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            LoggedEvents.Add(new FBLoggedEvent("ActivateApp", null, null, null));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(new FBLoggedEvent(logEvent, valueToSum, null, parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(new FBLoggedEvent("LogPurchase", logPurchase, currency, parameters));
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            IsLoggedIn = _testUserToken != null;
            if (callback != null)
            {
                callback(IsLoggedIn ? new Result("{}", new AccessToken(_testUserToken)) : new FailedResult());
            }
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, Action<IShareResult> callback)
        {
            if (IsLoggedIn)
            {
                Posts.Add(link);
            }
            if (callback != null)
            {
                callback(IsLoggedIn ? new Result("{\"postId\":\"post-" + Posts.Count + "\"}", null) : (IShareResult) new FailedResult());
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters,
            IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, Action<IAppRequestResult> callback)
        {
            var recipients = new List<string>(to ?? new string[0]);
            if (IsLoggedIn)
            {
                AppRequests.Add(recipients.ToArray());
            }
            if (callback != null)
            {
                string raw = "{\"request\":\"request-" + AppRequests.Count + "\",\"to\":[\"" + string.Join("\",\"", recipients) + "\"]}";
                callback(IsLoggedIn ? new Result(raw, null) : (IAppRequestResult) new FailedResult());
            }
        }

        /// <summary>The answer of a dialog for the signed-in test user.</summary>
        private class Result : ILoginResult, IShareResult, IAppRequestResult
        {
            public Result(string rawResult, AccessToken accessToken)
            {
                RawResult = rawResult;
                AccessToken = accessToken;
            }

            public string Error
            {
                get { return null; }
            }

            public string RawResult { get; private set; }

            public AccessToken AccessToken { get; private set; }
        }

        /// <summary>The answer of every dialog here: an error and no token.</summary>
        private class FailedResult : ILoginResult, IShareResult, IAppRequestResult
        {
            public string Error
            {
                get { return NotAvailableError; }
            }

            public string RawResult
            {
                get { return string.Empty; }
            }

            public AccessToken AccessToken
            {
                get { return null; }
            }
        }
    }

    /// <summary>One recorded app event: ActivateApp, a LogAppEvent call or a LogPurchase call.</summary>
    public class FBLoggedEvent
    {
        public readonly string Name;
        public readonly float? ValueToSum;
        public readonly string Currency;
        public readonly Dictionary<string, object> Parameters;

        public FBLoggedEvent(string name, float? valueToSum, string currency, Dictionary<string, object> parameters)
        {
            Name = name;
            ValueToSum = valueToSum;
            Currency = currency;
            Parameters = parameters;
        }
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public class AccessToken
    {
        public AccessToken(string tokenString)
        {
            TokenString = tokenString;
        }

        public string TokenString { get; private set; }
    }

    public static class AppEventName
    {
        public const string CompletedRegistration = "CompletedRegistration";
        public const string AchievedLevel = "AchievedLevel";
        public const string InitiatedCheckout = "InitiatedCheckout";
    }

    public static class AppEventParameterName
    {
        public const string ContentType = "ContentType";
        public const string ContentID = "ContentID";
        public const string Currency = "Currency";
        public const string RegistrationMethod = "RegistrationMethod";
        public const string Level = "Level";
    }
}

// Facebook.MiniJSON is only imported (src/UserData.cs); a namespace from a referenced assembly exists only
// through a type, so it holds this internal placeholder.
namespace Facebook.MiniJSON
{
    internal static class ImportOnlyPlaceholder
    {
    }
}
