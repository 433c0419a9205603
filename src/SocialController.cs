/*
 * Runs social-network login, keeps the friend lists, and exchanges life requests and responses
 * with the game server. A login runs as a chain of callbacks: Login, then the integration login,
 * then LoginIenumerator, then the app-friends fetch, then the invitable-friends fetch, then
 * RefreshData's server sync, and finally OnRefreshDataFinihed, which saves the session. Any failed
 * step goes to OnLoginQueryFailed instead. The shared state is the persisted _socialData, the
 * per-type _requests and _responses id lists, the two friend lists and the _isSyncStarted guard,
 * and Initialize must run before any of it is used. PostWall, Invite, SendAppRequest,
 * GetUserProfile and GetFriends share one pattern: with a live session they delegate at once,
 * otherwise they open the authorization window and log in first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Facebook.Unity;
using ServerDataModel;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Implements IInitializable, so Zenject calls Initialize after construction. Members that read
/// _socialData, _requests or _responses depend on that call having happened.
/// </summary>
public class SocialController : ISocialController, IInitializable
{
    /// <summary>
    /// These negative codes are produced locally and travel in the same Code field as the network's
    /// results. Every branch in this class treats code 10 as success.
    /// </summary>
    public const int CODE_NO_INTERNET = -99;
    public const int CODE_USER_CANCEL = -101;
    /// <summary>
    /// OnSyncFinished checks for this code so that a rejected duplicate sync does not clear the
    /// flag held by the sync already running.
    /// </summary>
    public const int CODE_ALREADY_SYNC = -103;

    public event Action OnLogoutFinished;
    public event Action<bool, PostWallData> OnPostFinished;
    public event Action<bool, InviteData> OnInviteFinished;
    public event Action<bool> OnInviteWindowFinished;
    public event Action<bool, InviteData> OnAppRequestFinished;
    public event Action<int, bool> OnConsumeMessageFinished;
    public event Action<bool> OnConsumeMessagePackFinished;
    public event Action<bool, InviteData> OnGetCoinsFromFriendFinished;
    public event Action<bool> OnServerSyncFinished;
    public event Action<LoginResponse> OnLoginFinished;
    public event Action OnLoginStarted;
    public event Action<InviteData, PostMessageType, bool> OnSendMessageWithAppRequestFinished;
    public event Action<PostMessageType, bool> OnSendMessageWithoutAppRequestFinished;
    /// <summary>
    /// FireOnMessageAccepted raises this event with the arguments (data, type, isRequest, success),
    /// so the first bool is the request flag and the second is the outcome.
    /// </summary>
    public event Action<InviteData, PostMessageType, bool, bool> OnMessageAccepted;
    public event Action<FriendsBestScore> OnGetFriendsBestScore;

    /// <summary>
    /// Returns the live dictionary rather than a copy, so callers see FireOnMessageAccepted's
    /// removals and the clear-and-refill done by each successful server sync.
    /// </summary>
    public Dictionary<PostMessageType, List<string>> Requests
    {
        get { return _requests; }
    }

    public Dictionary<PostMessageType, List<string>> Responses
    {
        get { return _responses; }
    }

    /// <summary>
    /// Each sync replaces this list with a new instance, so a reference taken before a sync keeps
    /// the old contents.
    /// </summary>
    public List<string> AlreadyRequestedLives
    {
        get { return _alreadyRequestedLives; }
    }

    private readonly SocialView _view;
    private readonly ServerController _serverController;
    private readonly IIntegrationController _integrationController;
    private readonly IAnalyticsController _analyticsController;
    private readonly ServerConfig _serverConfig;
    private readonly IWindowsController _windowsController;

    /// <summary>
    /// Maps a message type to the sender ids (ppid) of pending incoming requests. It is null until
    /// Initialize runs and is refilled by RefreshData.
    /// </summary>
    private Dictionary<PostMessageType, List<string>> _requests;
    /// <summary>
    /// Holds the same kind of id lists as _requests, but for responses, including gifts.
    /// </summary>
    private Dictionary<PostMessageType, List<string>> _responses;

    /// <summary>
    /// Persisted login record. Logout resets Type to None but keeps UserId, and WasLoginedBefore
    /// and NeverLoginedBefore test those two fields separately.
    /// </summary>
    private SocialData _socialData;

    /// <summary>
    /// Sender ids that already have a lives request pending. SendMessageImpl appends to it, and
    /// RefreshData rebuilds it from the server's countdowns.
    /// </summary>
    public List<string> _alreadyRequestedLives = new List<string>();
    /// <summary>
    /// Friends who use the app, replaced from the network on each login and mirrored into
    /// _socialDataHolder's cache.
    /// </summary>
    private List<SocialProfile> _appFriends = new List<SocialProfile>();
    /// <summary>
    /// Friends the network lists as invitable, minus any whose Uid matches an app friend.
    /// </summary>
    private List<SocialProfile> _invitableFriends = new List<SocialProfile>();
    private SocialProfile _userProfile;
    /// <summary>
    /// Disk-backed cache of app friends and best scores. Initialize loads it, and it stays readable
    /// after the live lists are cleared.
    /// </summary>
    private SocialDataHolder _socialDataHolder = new SocialDataHolder();

    private bool socialProfileChanged;

    /// <summary>
    /// Set by Login only for sync calls and cleared by OnSyncFinished. While it is set, further
    /// sync logins are refused.
    /// </summary>
    private bool _isSyncStarted;

    /// <summary>
    /// Set to true once the login chain has requested the corresponding friend list.
    /// </summary>
    private bool _isAppFriendsReceived;
    private bool _isInvFriendsReceived;

    public SocialController(SocialView view, ServerController serverController, IIntegrationController integrationController,
        IAnalyticsController analyticsController, ServerConfig serverConfig, IWindowsController windowsController)
    {
        _view = view;
        _serverController = serverController;
        _integrationController = integrationController;
        _analyticsController = analyticsController;
        _serverConfig = serverConfig;
        _windowsController = windowsController;
    }

    public void Initialize()
    {
        // Registers the logout, login and lives-reward handlers with the global event
        // subscriptions.
        EventSubscriptions.Add<EventHandlers.LogoutSocial>();
        EventSubscriptions.Add<EventHandlers.LoginSocial>();
        EventSubscriptions.Add<EventHandlers.ShowRewardWindowForLivesFromFriends>();

        // Loads the saved social record before anything reads _socialData. GetCurrentType is the
        // only reader here that tolerates it being null.
        _socialData = PlayerPrefsSaver.ReadSocialData();
        _socialDataHolder.ReadData();

        // Starts both dictionaries empty so the message counters and FireOnMessageAccepted work
        // before the first sync.
        _requests = new Dictionary<PostMessageType, List<string>>();
        _responses = new Dictionary<PostMessageType, List<string>>();

        // Sets the web view close-button text from the current language. Login sets it again
        // before each attempt.
        WebViewObject.ExitButtonLabel = LanguageController.GetText(LangElement.ButtonLabelClose);
    }

    /// <summary>
    /// The start event and OnLoginStarted fire before the internet check, so even an immediate
    /// no-internet failure follows a start notification. When sync is true, the login-finished
    /// events are suppressed and the result goes only to the callback.
    /// </summary>
    public void Login(SocialNetworkType type, Action<LoginResponse> callback, bool sync = false)
    {
        EventPublisher.Publish(new Events.SocialLoginStarted());

        if (OnLoginStarted != null)
        {
            OnLoginStarted();
        }

        WebViewObject.ExitButtonLabel = LanguageController.GetText(LangElement.ButtonLabelClose);
        if (IsInternet())
        {
            if (sync)
            {
                // A second sync while one is running is rejected with CODE_ALREADY_SYNC. It passes
                // sync=true so that no login-finished event fires and the running sync's flag
                // stays set.
                if (_isSyncStarted)
                {
                    LoginResponse lr = new LoginResponse();
                    lr.Text = "syncronization already started";
                    lr.Code = CODE_ALREADY_SYNC;
                    Debug.Log("syncronization already started");
                    OnLoginQueryFailed(callback, lr, true);
                    return;
                }
                else
                {
                    _isSyncStarted = true;
                }
            }

            // The auth-form analytics event is sent only when the saved record has no network
            // type, meaning the user is not logged in or has logged out.
            if (!WasLoginedBefore())
            {
                _analyticsController.SendAuthOpenFormEvent(type);
            }
            LoginOptions options = new LoginOptions();
            options.SocialNetwork = type;
            // The integration's response continues in OnNetworkLoginFinished, which carries the
            // same callback and sync flag.
            _integrationController.Login(options, response => OnNetworkLoginFinished(response, callback, sync));
        }
        else
        {
            LoginResponse lr = new LoginResponse();
            lr.Text = "No internet";
            lr.Code = CODE_NO_INTERNET;
            OnLoginQueryFailed(callback, lr, sync);
        }
    }

    public string GetCurrentSocialPrefix()
    {
        // Uses the saved network type, so the prefix stays available after the session ends until
        // Logout resets the type. Any other value gives an empty string.
        switch(GetCurrentType()){
            case SocialNetworkType.Facebook :return "fb";
            case SocialNetworkType.Vk :return "vk";
            case SocialNetworkType.Ok :return "ok";
            default : return String.Empty;
        }
    }

    private void SendFirstLoginEvent()
    {

    }

    public bool IsAppFriendsReceived()
    {
        return _isAppFriendsReceived;
    }

    public bool IsInvFriendsReceived()
    {
        return _isInvFriendsReceived;
    }

    private void OnNetworkLoginFinished(LoginResponse loginResponse, Action<LoginResponse> callback, bool sync = false)
    {
        // This check must run before OnRefreshDataFinihed writes UserId, because after that write
        // NeverLoginedBefore is false.
        if (NeverLoginedBefore())
        {
            SendFirstLoginEvent();
        }

        CoroutineExtensions.Execute(LoginIenumerator(loginResponse, callback, sync));
    }

    private IEnumerator LoginIenumerator(LoginResponse loginResponse, Action<LoginResponse> callback, bool sync = false)
    {
        // Frees unused assets and waits one frame before continuing. Internet is then checked
        // again because the connection may have dropped during the network login.
        yield return Resources.UnloadUnusedAssets();
        yield return null;
        if (IsInternet())
        {
            // Only a code of 10 continues the chain, by fetching in-app friends. Any other code is
            // passed on to OnLoginQueryFailed unchanged.
            if (loginResponse.Code == 10)
            {
                GetFriendsOptions options = new GetFriendsOptions();
                options.InApp = true;
                GetFriends(options, inAppFriends => OnGetAppFriendsFinished(inAppFriends, callback, loginResponse, sync));
            }
            else
            {
                OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }
        else
        {
            // Overwrites only the code and keeps the rest of the network's response, including its
            // Text.
            loginResponse.Code = CODE_NO_INTERNET;
            OnLoginQueryFailed(callback, loginResponse, sync);
        }
    }

    private void OnGetAppFriendsFinished(FriendsListResponse friendsListResponse, Action<LoginResponse> callback, LoginResponse loginResponse, bool sync = false)
    {
        if (IsInternet())
        {
            // On success the list is kept in memory, written to the cache and published before the
            // invitable list is requested. The received flag is set right after that second
            // request is issued, not when it completes.
            if (friendsListResponse.Code == 10)
            {
                _analyticsController.SendGetFriendsInAppEvent(GetCurrentType());
                _appFriends = friendsListResponse.FriendsList;
                _socialDataHolder.Container.AppFriends = _appFriends;
                _socialDataHolder.WriteData();

                EventPublisher.Publish(new Events.GetAppFriendsFinishedEvent(_appFriends));

                GetFriendsOptions options = new GetFriendsOptions();
                options.InApp = false;
                GetFriends(options, invFriends => OnGetInvFriendsFinished(invFriends, callback, loginResponse, sync));
                _isAppFriendsReceived = true;
            }
            else
            {
                // The friends-list code replaces the login code, so the caller sees the step that
                // actually failed.
                loginResponse.Code = friendsListResponse.Code;
                OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }
        else
        {
            loginResponse.Code = CODE_NO_INTERNET;
            OnLoginQueryFailed(callback, loginResponse, sync);
        }
    }

    private void OnGetInvFriendsFinished(FriendsListResponse invFriends, Action<LoginResponse> callback, LoginResponse loginResponse, bool sync = false)
    {
        if (IsInternet())
        {
            if (invFriends.Code == 10)
            {
                _analyticsController.SendGetAllFriendsEvent(GetCurrentType());
                // Drops invitable entries whose Uid matches an app friend. For example, app
                // friends {A} and invitable {A, B} leave invitable as {B}.
                foreach (var app in _appFriends)
                {
                    for (int i = 0; i < invFriends.FriendsList.Count; i++)
                    {
                        if (app.Uid == invFriends.FriendsList[i].Uid)
                        {
                            invFriends.FriendsList.Remove(invFriends.FriendsList[i]);
                        }
                    }
                }
                _invitableFriends = invFriends.FriendsList;
                // The profile is read from the integration now, so OnRefreshDataFinihed can take
                // the name and picture from it.
                _userProfile = _integrationController.GetUserProfile();
                // The server refresh decides whether the login succeeds. Both friend lists are
                // already stored by this point, even if the refresh later fails.
                RefreshData(loginResponse, dataRefreshed => OnRefreshDataFinihed(dataRefreshed, loginResponse, callback, sync));
                _isInvFriendsReceived = true;
            }
            else
            {
                loginResponse.Code = invFriends.Code;
                OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }
        else
        {
            loginResponse.Code = CODE_NO_INTERNET;
            OnLoginQueryFailed(callback, loginResponse, sync);
        }
    }

    private void FireOnLoginFinishedEvent(LoginResponse loginResponse)
    {
        // The C# event goes to direct subscribers, and the same response is then published on the
        // global EventPublisher.
        if (OnLoginFinished != null)
        {
            OnLoginFinished(loginResponse);
        }

        EventPublisher.Publish(new Events.SocialLoginFinishedEvent(loginResponse));
    }

    private void OnRefreshDataFinihed(bool dataRefreshed, LoginResponse loginResponse, Action<LoginResponse> callback, bool sync = false)
    {
        if (dataRefreshed)
        {
            // The first-login test reads the old UserId and must come before the assignments
            // below. Only a record that has never held a user id earns the reward token.
            if (NeverLoginedBefore())
            {
                UserDataHolder.OnSucessLoginedFirstTime();
                loginResponse.RewardToken = true;
            }
            else
            {
                loginResponse.RewardToken = false;
            }

            _socialData.Clear();

            // The saved record is rebuilt from the login response and the live profile, then
            // written to PlayerPrefs together with the last type and id that IsResetProgress
            // compares against at the next login.
            _socialData.UserId = loginResponse.UserId;
            _socialData.UserName = _userProfile.FirstName + " " + _userProfile.LastName;
            _socialData.UserPic = _userProfile.PictureUrl;
            _socialData.Type = loginResponse.Type;
            _socialData.AccessToken = loginResponse.AccessToken;
            // Three or more app friends trigger the viral report at each successful login, not
            // only the first one.
            if (_appFriends.Count >= 3)
            {
                ViralController.Report3FriendsInGame();
            }

            _analyticsController.AddSocialData(_userProfile, _appFriends.Count, _invitableFriends.Count);

            PlayerPrefsSaver.WriteSocialData(_socialData);
            UserDataHolder.SetLastSocialType(_socialData.Type);
            UserDataHolder.SetLastSocialUserId(_socialData.UserId);
            UserDataHolder.WriteUserData();

            // A sync login reports only through its callback, which is OnSyncFinished, so
            // listeners do not see a fresh login each time a sync runs.
            if (!sync)
            {
                FireOnLoginFinishedEvent(loginResponse);
            }

            if (callback != null)
            {
                callback(loginResponse);
            }
        }
        else
        {
            // This code marks a server refresh failure. Before that, the network login and both
            // friend fetches had succeeded.
            loginResponse.Code = -11;
            OnLoginQueryFailed(callback, loginResponse, sync);
        }
    }

    private void OnLoginQueryFailed(Action<LoginResponse> callback, LoginResponse response, bool sync)
    {
        // When a live session exists, this is not a sync and no network type is saved, the session
        // is logged out before the result is reported. In every other case the result is reported
        // at once.
        if (_integrationController.IsLogined() && !sync)
        {
            if (!WasLoginedBefore())
            {
                Logout(() =>
                {
                    if (!sync)
                    {
                        FireOnLoginFinishedEvent(response);
                    }

                    if (callback != null)
                    {
                        callback(response);
                    }
                });
            }
            else
            {
                if (!sync)
                {
                    FireOnLoginFinishedEvent(response);
                }

                if (callback != null)
                {
                    callback(response);
                }
            }
        }
        else
        {
            if (!sync)
            {
                FireOnLoginFinishedEvent(response);
            }

            if (callback != null)
            {
                callback(response);
            }
        }

        // The analytics failure event is sent in every branch. In the logout branch it can go out
        // before the callback, because the callback waits for the logout to finish.
        _analyticsController.SendAuthFailEvent(response.Text);
    }

    private void RefreshData(LoginResponse response, Action<bool> callback)
    {
        // When server sync is disabled, this succeeds at once without a server call, and the
        // message dictionaries keep their current contents.
        if (!_serverConfig.IsSyncEnable)
        {
            if (callback != null)
            {
                callback(true);
            }

            return;
        }

        AuthRequestData request = new AuthRequestData();
        request.Id = response.UserId;
        List<string> jsonFriends = new List<string>();
        // The server receives the uids of app friends only, not of invitable ones.
        foreach (SocialProfile app in _appFriends)
        {
            jsonFriends.Add(app.Uid);
        }

        request.Friends = jsonFriends;
        request.type = response.Type;
        request.AccessToken = response.AccessToken;
        request.SecretKey = string.Empty;

        if (_userProfile != null)
        {
            request.FirstName = _userProfile.FirstName;
            request.LastName = _userProfile.LastName;
            request.sex = _userProfile.Sex;
        }

        // Local progress is wiped before the server sync whenever the account differs from the
        // last one that logged in successfully.
        if (IsResetProgress(response))
        {
            UserDataHolder.ResetUserProgress();
        }

        _serverController.Sync(request, syncResponse =>
        {
            if (syncResponse != null)
            {
                // Server data replaces local user data first. The message lists are then rebuilt
                // from the same response.
                UserDataHolder.ChangeLocalData(syncResponse);

                // The dictionaries must be cleared first because AddRequest and AddResponse use
                // Dictionary.Add, which throws on a key that is already present.
                _requests.Clear();
                _responses.Clear();

                AddRequest(PostMessageType.Lives, syncResponse.sync.requests.get_life);
                AddResponse(PostMessageType.Lives, syncResponse.sync.responses.get_life);
                AddResponse(PostMessageType.LivesGift, syncResponse.sync.responses.life_gift);

                _alreadyRequestedLives = new List<string>();
                // Keeps only ids whose countdown ends after the server time. For example,
                // server_time 1000 with {a:1200, b:900} keeps only a.
                foreach (var item in syncResponse.sync.countdown_requested_lives)
                {
                    if (syncResponse.server_time < item.Value)
                    {
                        _alreadyRequestedLives.Add(item.Key);
                    }
                }

                // Lives can be requested again only when the server's get_life post count is zero
                // or less.
                if (syncResponse.sync.posts.get_life <= 0)
                {
                    _view.IsLivesRequestAvaliable = true;
                }
                else
                {
                    _view.IsLivesRequestAvaliable = false;
                }

                callback(true);
            }
            else
            {
                callback(false);
            }
        });
    }
    /// <summary>
    /// Returns false when no type was saved, and true when the saved type differs from the
    /// response's type. With the same type, it returns true only if a saved id exists and differs.
    /// For example, Vk saved with id 1 and a Vk login as id 2 gives true, and the same case with no
    /// saved id gives false.
    /// </summary>
    private bool IsResetProgress(LoginResponse response)
    {
        bool result = false;
        if (UserDataHolder.GetLastSocialType() != SocialNetworkType.None)
        {
            if (UserDataHolder.GetLastSocialType() == response.Type)
            {
                if (!string.IsNullOrEmpty(UserDataHolder.GetLastSocialUserId()))
                {
                    if (UserDataHolder.GetLastSocialUserId() != response.UserId)
                    {
                        result = true;
                    }
                }
            }
            else
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Collects each mail item's ppid. The type must not already be a key, which RefreshData
    /// ensures by clearing first.
    /// </summary>
    private void AddRequest(PostMessageType type, List<BaseSocialMailItem> mail)
    {
        List<string> requestsList = new List<string>();
        foreach (BaseSocialMailItem item in mail)
        {
            requestsList.Add(item.ppid);
        }

        _requests.Add(type, requestsList);
    }

    private void AddResponse(PostMessageType type, List<BaseSocialMailItem> mail)
    {
        List<string> responsesList = new List<string>();
        foreach (BaseSocialMailItem item in mail)
        {
            responsesList.Add(item.ppid);
        }

        _responses.Add(type, responsesList);
    }

    public void StartSync()
    {
        // Runs the whole login chain again for the saved network type in sync mode. OnSyncFinished
        // receives the result.
        Login(_socialData.Type, OnSyncFinished, true);
    }

    private void OnSyncFinished(LoginResponse result)
    {
        // Clearing the flag here is what allows the next StartSync. It happens on success and on
        // failure alike, but not for a call refused because a sync is already running.
        if (result.Code == CODE_ALREADY_SYNC)
        {
            return;
        }
        _isSyncStarted = false;
        if (OnServerSyncFinished != null)
        {
            // Listeners get true only for code 10. The analytics event after it is sent whatever
            // the result.
            OnServerSyncFinished(result.Code == 10);
        }
        _analyticsController.SendGetUserDataEvent(GetCurrentType());
    }

    public void PostWall(PostWallData post, Action<BaseResponse> callback)
    {
        // Without internet, the callback gets CODE_NO_INTERNET synchronously and the network is
        // never asked.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (_integrationController.IsLogined())
            {
                _integrationController.WallPost(post, callback);
            }
            else
            {
                // With no session, the post waits for the auth window and then a login.
                // OnPostWallSocialNetworkChoosen continues the flow.
                ChooseSocialNetwork(type => OnPostWallSocialNetworkChoosen(type, post, callback));
            }
        }
        else
        {
            BaseResponse br = new BaseResponse();
            br.Code = CODE_NO_INTERNET;
            br.Text = "No internet";
            callback.Invoke(br);
            ShowNoInternetMessage();
        }
    }

    public void OnPostWallSocialNetworkChoosen(SocialNetworkType type, PostWallData post, Action<BaseResponse> callback)
    {
        // The chooser returns None when the auth window leaves no saved network type, and this is
        // reported as a user cancel.
        if (type == SocialNetworkType.None)
        {
            BaseResponse br = new BaseResponse();
            br.Text = "Cancel";
            br.Code = CODE_USER_CANCEL;
            callback.Invoke(br);
        }
        else
        {
            Login(type, loginResponse => PostWallLoginFinished(loginResponse, post, callback));
        }
    }

    public void PostWallLoginFinished(LoginResponse loginResponse, PostWallData post, Action<BaseResponse> callback)
    {
        BaseResponse br = new BaseResponse();
        // A login code of -13 becomes CODE_USER_CANCEL, and code 10 goes on to the wall post,
        // whose own result reaches the callback. Any other code is copied into the callback as it
        // is.
        switch (loginResponse.Code)
        {
            case -13:
                br.Text = "Cancel";
                br.Code = CODE_USER_CANCEL;
                break;
            case 10:
                _integrationController.WallPost(post, callback);
                return;
            default:
                br.Text = loginResponse.Text;
                br.Code = loginResponse.Code;
                break;
        }

        callback.Invoke(br);
    }

    public void PostWallNoCallback(PostWallData data)
    {
        // Turns the callback-based PostWall into OnPostFinished and the global event.
        PostWall(data, response => FirePostFinishedEvent(response, data));
    }

    public void FirePostFinishedEvent(BaseResponse response, PostWallData data)
    {
        if (OnPostFinished != null)
        {
            if (response.Code == 10)
            {
                // The paid-post report is made only on success with a positive Price, and only
                // when OnPostFinished has subscribers, since it sits inside that check.
                if (data.Price > 0)
                {
                    UserDataHolder.ReportPayPost(data.Price);
                }

                OnPostFinished(true, data);
            }
            else
            {
                OnPostFinished(false, data);
            }
        }
        // The global event is published whatever the result and whether or not anyone subscribed
        // to OnPostFinished.
        EventPublisher.Publish(new Events.PostWallFinishedEvent(response.Code == 10, data));
    }

    public void Invite(InviteData invite, Action<BaseResponse> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (_integrationController.IsLogined())
            {
                _integrationController.InviteFriends(invite, callback);
            }
            else
            {
                // With no session, this follows the same choose-then-login path as PostWall, with
                // the login result mapping written inline.
                ChooseSocialNetwork(type =>
                {
                    if (type == SocialNetworkType.None)
                    {
                        BaseResponse br = new BaseResponse();
                        br.Text = "Cancel";
                        br.Code = CODE_USER_CANCEL;
                        callback.Invoke(br);
                    }
                    else
                    {
                        Login(type, loginResponse =>
                        {
                            BaseResponse br = new BaseResponse();
                            switch (loginResponse.Code)
                            {
                                case -13:
                                    br.Text = "Cancel";
                                    br.Code = CODE_USER_CANCEL;
                                    break;
                                case 10:
                                    _integrationController.InviteFriends(invite, callback);
                                    return;
                                default:
                                    br.Text = loginResponse.Text;
                                    br.Code = loginResponse.Code;
                                    break;
                            }

                            callback.Invoke(br);
                        });
                    }
                });
            }
        }
        else
        {
            BaseResponse br = new BaseResponse();
            br.Code = CODE_NO_INTERNET;
            br.Text = "No internet";
            callback.Invoke(br);
            ShowNoInternetMessage();
        }
    }

    public void Invite(InviteData invite)
    {
        // Converts the callback result into OnInviteFinished and InviteFinishedEvent, with success
        // meaning code 10.
        Invite(invite, result =>
        {
            if (OnInviteFinished != null)
            {
                OnInviteFinished(result.Code == 10, invite);
            }
            EventPublisher.Publish(new Events.InviteFinishedEvent(result.Code == 10, invite));
        });
    }

    /// <summary>
    /// Follows the same pattern as Invite but calls the integration's SendAppRequest. AcceptPost
    /// and SendPostMessageWithAppRequest use this overload for its raw result.
    /// </summary>
    private void SendAppRequest(InviteData data, Action<BaseResponse> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (_integrationController.IsLogined())
            {
                _integrationController.SendAppRequest(data, callback);
            }
            else
            {
                ChooseSocialNetwork(type =>
                {
                    if (type == SocialNetworkType.None)
                    {
                        BaseResponse br = new BaseResponse();
                        br.Text = "Cancel";
                        br.Code = CODE_USER_CANCEL;
                        callback.Invoke(br);
                    }
                    else
                    {
                        Login(type, loginResponse =>
                        {
                            BaseResponse br = new BaseResponse();
                            switch (loginResponse.Code)
                            {
                                case -13:
                                    br.Text = "Cancel";
                                    br.Code = CODE_USER_CANCEL;
                                    break;
                                case 10:
                                    _integrationController.SendAppRequest(data, callback);
                                    return;
                                default:
                                    br.Text = loginResponse.Text;
                                    br.Code = loginResponse.Code;
                                    break;
                            }

                            callback.Invoke(br);
                        });
                    }
                });
            }
        }
        else
        {
            BaseResponse br = new BaseResponse();
            br.Code = CODE_NO_INTERNET;
            br.Text = "No internet";
            callback.Invoke(br);
            ShowNoInternetMessage();
        }
    }

    public void SendAppRequest(InviteData data)
    {
        SendAppRequest(data, result =>
        {
            if (OnAppRequestFinished != null)
            {
                OnAppRequestFinished(result.Code == 10, data);
            }
            EventPublisher.Publish(new Events.AppRequestFinishedEvent(result.Code == 10, data));
        });
    }

    /// <summary>
    /// Accepting a request needs a live session and a successful network app request before the
    /// server call. Accepting a response goes straight to the server. Without internet, only the
    /// no-internet message is shown and no accepted event fires.
    /// </summary>
    public void AcceptPost(InviteData data, PostMessageType type, bool isRequest)
    {
        if (IsInternet())
        {
            if (isRequest)
            {
                if (_integrationController.IsLogined())
                {
                    SendAppRequest(data, appRequestResult =>
                    {
                        if (appRequestResult.Code == 10)
                        {
                            AcceptRequestImpl(data, type, isRequest, success =>
                            {
                                FireOnMessageAccepted(data, type, success, isRequest);
                            });
                        }
                        else
                        {
                            FireOnMessageAccepted(data, type, false, isRequest);
                        }
                    });
                }
                else
                {
                    // With no session, the request fails without opening the auth window.
                    FireOnMessageAccepted(data, type, false, isRequest);
                }
            }
            else
            {
                AcceptRequestImpl(data, type, isRequest, success =>
                {
                    FireOnMessageAccepted(data, type, success, isRequest);
                });
            }
        }
        else
        {
            ShowNoInternetMessage();
        }
    }

    private void AcceptRequestImpl(InviteData data, PostMessageType type, bool isRequest, Action<bool> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Works from the saved record rather than the live session. It needs a saved network
            // type, and the server id and type come from _socialData.
            if (WasLoginedBefore())
            {
                AcceptRequestData request = new AcceptRequestData();
                request.Category = type;
                request.Id = _socialData.UserId;
                request.IsRequest = isRequest;
                request.Friends = new List<string>();
                // Copies the sender ids into a new list for the request.
                foreach (var item in data.UserIds)
                {
                    request.Friends.Add(item);
                }
                request.type = _socialData.Type;
                _serverController.AcceptPost(request, response =>
                {
                    // A null response and an unsuccessful one both map to false.
                    if (response != null)
                    {
                        if (response.success)
                        {
                            callback.Invoke(true);
                        }
                        else
                        {
                            callback.Invoke(false);
                        }
                    }
                    else
                    {
                        callback.Invoke(false);
                    }
                });
            }
            else
            {
                callback.Invoke(false);
            }
        }
        else
        {
            callback.Invoke(false);
        }
    }

    private void FireOnMessageAccepted(InviteData data, PostMessageType type, bool success, bool isRequest)
    {
        if (success)
        {
            // A successful response grants lives and removes its ids from _responses. A successful
            // request only removes its ids from _requests. On failure neither list changes.
            if (isRequest == false)
            {
                switch (type)
                {
                    case PostMessageType.Lives:
                        {
                            int maxLives = Mathf.Min(5, UserDataHolder.GetLives() + data.UserIds.Length);
                            int deltaLives = maxLives - UserDataHolder.GetLives();
                            // Lives restoration gets one count per sender id. A gift always
                            // restores exactly one life.
                            UserDataHolder.RestoreLivesWithFriends(data.UserIds.Length);
                        }
                        break;
                    case PostMessageType.LivesGift:
                        {
                            UserDataHolder.RestoreLivesWithGift(1);
                        }
                        break;
                }
                // Only the types added by the last sync exist as keys: Lives in requests, and
                // Lives and LivesGift in responses. Other types skip removal.
                if (_responses.ContainsKey(type))
                {
                    foreach (var uid in data.UserIds)
                    {
                        if (_responses[type].Contains(uid))
                        {
                            _responses[type].Remove(uid);
                        }
                    }
                }
            }
            else
            {
                if (_requests.ContainsKey(type))
                {
                    foreach (var uid in data.UserIds)
                    {
                        if (_requests[type].Contains(uid))
                        {
                            _requests[type].Remove(uid);
                        }
                    }
                }
            }
        }

        if (OnMessageAccepted != null)
        {
            OnMessageAccepted(data, type, isRequest, success);
        }

        EventPublisher.Publish(new Events.MessageAcceptedEvent(data, type, isRequest, success));
    }

    /// <summary>
    /// Sums the ids over every type in both dictionaries. The null checks let it return 0 before
    /// Initialize.
    /// </summary>
    public int GetTotalMessagesCount()
    {
        int totalCount = 0;

        if (_requests != null)
        {
            foreach (var item in _requests)
            {
                totalCount += item.Value.Count;
            }
        }

        if (_responses != null)
        {
            foreach (var item in _responses)
            {
                totalCount += item.Value.Count;
            }
        }

        return totalCount;
    }

    /// <summary>
    /// Counts the type lists that hold at least one id. With the keys a sync adds, the result is at
    /// most 3.
    /// </summary>
    public int GetTotalNotEmptyMessagesTypes()
    {
        int totalCount = 0;

        if (_requests != null)
        {
            foreach (var item in _requests)
            {
                if (item.Value.Count > 0)
                {
                    totalCount++;
                }
            }
        }

        if (_responses != null)
        {
            foreach (var item in _responses)
            {
                if (item.Value.Count > 0)
                {
                    totalCount++;
                }
            }
        }
        return totalCount;
    }

    /// <summary>
    /// Sends a network app request and then the server post, and any failed step reports false.
    /// Unlike AcceptPost, no internet still raises the finished event, with false.
    /// </summary>
    public void SendPostMessageWithAppRequest(InviteData data, PostMessageType type)
    {
        if (IsInternet())
        {
            if (_integrationController.IsLogined())
            {
                SendAppRequest(data, appRequestResult =>
                {
                    if (appRequestResult.Code == 10)
                    {
                        // The ids are copied into a new list because SendMessageImpl stores that
                        // list in the request and, for Lives, appends it to
                        // _alreadyRequestedLives.
                        SendMessageImpl(new List<string>(data.UserIds), type, serverSuccess =>
                        {
                            FireOnSendMessageWithAppRequestFinished(data, type, serverSuccess);
                        });
                    }
                    else
                    {
                        FireOnSendMessageWithAppRequestFinished(data, type, false);
                    }
                });
            }
            else
            {
                FireOnSendMessageWithAppRequestFinished(data, type, false);
            }
        }
        else
        {
            FireOnSendMessageWithAppRequestFinished(data, type, false);
            ShowNoInternetMessage();
        }
    }

    public void SendPostMessageWithoutAppRequest(List<string> uids, PostMessageType type)
    {
        // Skips the network app request and posts straight to the server with the given uids.
        SendMessageImpl(uids, type, serverSuccess =>
        {
            FireOnSendMessageWithoutAppRequestFinished(type, serverSuccess);
        });
    }

    private void FireOnSendMessageWithAppRequestFinished(InviteData data, PostMessageType type, bool success)
    {
        if (OnSendMessageWithAppRequestFinished != null)
        {
            OnSendMessageWithAppRequestFinished(data, type, success);
        }
    }

    private void FireOnSendMessageWithoutAppRequestFinished(PostMessageType type, bool success)
    {
        if (OnSendMessageWithoutAppRequestFinished != null)
        {
            OnSendMessageWithoutAppRequestFinished(type, success);
        }
    }

    private void SendMessageImpl(List<string> data, PostMessageType type, Action<bool> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (WasLoginedBefore())
            {
                PostRequestData request = new PostRequestData();
                // The sender id comes from the live profile when one is loaded, otherwise from
                // saved data; the network type comes from saved data.
                request.Id = _userProfile != null ? _userProfile.Uid : _socialData.UserId;
                request.type = _socialData.Type;
                request.requestType = type;
                request.Friends = data;
                switch (type)
                {
                    case PostMessageType.Lives:
                        // Lives ids are marked as already requested before the server replies, and
                        // they stay marked even if the post fails, until the next sync rebuilds
                        // the list.
                        _alreadyRequestedLives.AddRange(data);
                        break;
                }
                _serverController.PostMessage(request, sendMessageResult =>
                {
                    if (sendMessageResult != null)
                    {
                        if (sendMessageResult.success)
                        {
                            callback.Invoke(true);
                        }
                        else
                        {
                            callback.Invoke(false);
                        }
                    }
                    else
                    {
                        callback.Invoke(false);
                    }
                });
            }
            else
            {
                callback.Invoke(false);
            }
        }
        else
        {
            ShowNoInternetMessage();
            callback.Invoke(false);
        }
    }

    public void GetFriendsBestScore(int seasonIndex, int levelIndex)
    {
        // Returns without raising any event when there is no live session.
        if (!IsLogined())
        {
            return;
        }

        BestScoreRequestData data = new BestScoreRequestData();
        data.Id = _socialData.UserId;
        data.type = _socialData.Type;
        data.season = seasonIndex;
        data.level = levelIndex;

        _serverController.GetBestFriends(data, response =>
        {
            if (response != null)
            {
                FriendsBestScore bestScore = new FriendsBestScore();
                bestScore.Level = levelIndex;
                bestScore.Season = seasonIndex;
                // Converts each server entry to a FriendsLevelInfo, copying its score and ppid
                // into the result.
                foreach (var item in response.data)
                {
                    FriendsLevelInfo info = new FriendsLevelInfo();
                    info.Score = item.data.score;
                    info.Uid = item.ppid;
                    bestScore.LevelInfo.Add(info);
                }

                // The raw response is cached before listeners are notified. A null server response
                // raises the event with null and leaves the cache unchanged.
                _socialDataHolder.AddBestScore(response, levelIndex, seasonIndex);
                FireOnGetFriendsBestScore(bestScore);
            }
            else
            {
                FireOnGetFriendsBestScore(null);
            }
        });
    }

    public FriendsBestScore GetFriendsBestScoreCache(int seasonIndex, int levelIndex)
    {
        // The holder takes level first and season second, which is the reverse of this method's
        // parameter order.
        return _socialDataHolder.GetBestScore(levelIndex, seasonIndex);
    }

    private void FireOnGetFriendsBestScore(FriendsBestScore data)
    {
        if (OnGetFriendsBestScore != null)
        {
            OnGetFriendsBestScore(data);
        }
    }

    /// <summary>
    /// Follows the same choose-then-login pattern as PostWall, with ProfileResponse carrying the
    /// cancel and no-internet codes.
    /// </summary>
    public void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (_integrationController.IsLogined())
            {
                _integrationController.GetUserProfile(options, callback);
            }
            else
            {
                ChooseSocialNetwork(type =>
                {
                    if (type == SocialNetworkType.None)
                    {
                        ProfileResponse profileResponse = new ProfileResponse();
                        profileResponse.Text = "Cancel";
                        profileResponse.Code = CODE_USER_CANCEL;
                        callback.Invoke(profileResponse);
                    }
                    else
                    {
                        Login(type, loginResponse =>
                        {
                            ProfileResponse profileResponse = new ProfileResponse();
                            switch (loginResponse.Code)
                            {
                                case -13:
                                    profileResponse.Text = "Cancel";
                                    profileResponse.Code = CODE_USER_CANCEL;
                                    break;
                                case 10:
                                    _integrationController.GetUserProfile(options, callback);
                                    return;
                                default:
                                    profileResponse.Text = loginResponse.Text;
                                    profileResponse.Code = loginResponse.Code;
                                    break;
                            }

                            callback.Invoke(profileResponse);
                        });
                    }
                });
            }
        }
        else
        {
            ProfileResponse profileResponse = new ProfileResponse();
            profileResponse.Code = CODE_NO_INTERNET;
            profileResponse.Text = "No internet";
            callback.Invoke(profileResponse);
            ShowNoInternetMessage();
        }
    }

    /// <summary>
    /// The login chain calls this for both friend lists. There a session has normally just been
    /// created, so the integration is called directly.
    /// </summary>
    public void GetFriends(GetFriendsOptions options, Action<FriendsListResponse> callback)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (_integrationController.IsLogined())
            {
                _integrationController.GetFriends(options, callback);
            }
            else
            {
                ChooseSocialNetwork(type =>
                {
                    if (type == SocialNetworkType.None)
                    {
                        FriendsListResponse friendsResponse = new FriendsListResponse();
                        friendsResponse.Text = "Cancel";
                        friendsResponse.Code = CODE_USER_CANCEL;
                        callback.Invoke(friendsResponse);
                    }
                    else
                    {
                        Login(type, loginResponse =>
                        {
                            FriendsListResponse friendsResponse = new FriendsListResponse();
                            switch (loginResponse.Code)
                            {
                                case -13:
                                    friendsResponse.Text = "Cancel";
                                    friendsResponse.Code = CODE_USER_CANCEL;
                                    break;
                                case 10:
                                    _integrationController.GetFriends(options, callback);
                                    return;
                                default:
                                    friendsResponse.Text = loginResponse.Text;
                                    friendsResponse.Code = loginResponse.Code;
                                    break;
                            }

                            callback.Invoke(friendsResponse);
                        });
                    }
                });
            }
        }
        else
        {
            FriendsListResponse friendsResponse = new FriendsListResponse();
            friendsResponse.Code = CODE_NO_INTERNET;
            friendsResponse.Text = "No internet";
            callback.Invoke(friendsResponse);
            ShowNoInternetMessage();
        }
    }

    public void ChooseSocialNetwork(Action<SocialNetworkType> callback)
    {
        // The window's bool is ignored. The caller gets the saved network type as it stands when
        // the window reports back, and callers treat None as a cancel.
        Action<bool> cb = isSuccess =>
        {
            callback.Invoke(GetCurrentType());
        };

        // The window opens with the play-button reason and preselects the last network used.
        _windowsController.OpenWindow(WindowType.Authorization, 
            new Windows.AuthWindowParams(cb, Windows.AuthWindowCallReason.PlayButton, UserDataHolder.GetLastSocialType()));
    }

    public void ShowNoInternetMessage()
    {
    }

    public bool WasLoginedBefore()
    {
        // Tests the current type, which Logout resets to None. NeverLoginedBefore tests UserId,
        // which Logout keeps, so after a logout both methods return false.
        return _socialData.Type != SocialNetworkType.None;
    }

    public bool NeverLoginedBefore()
    {
        return string.IsNullOrEmpty(_socialData.UserId);
    }

    public SocialNetworkType GetPrevNetworkType()
    {
        return _socialData.Type;
    }

    public List<SocialProfile> Get50InvitableFriends()
    {
        // Up to 50 friends, it returns the live list itself rather than a copy.
        if (_invitableFriends.Count <= 50)
        {
            return _invitableFriends;
        }
        List<SocialProfile> outList = new List<SocialProfile>();
        // Takes a contiguous run of 50 from a random start. For example, with 120 friends the
        // start is drawn from 0 to 69, since the int Random.Range excludes its maximum.
        int randomMax = _invitableFriends.Count - 50;
        int randStart = UnityEngine.Random.Range(0, randomMax);
        outList = _invitableFriends.GetRange(randStart, 50);
        return outList;
    }

    public SocialProfile GetRandomizedFriend()
    {
        if (_invitableFriends != null && _invitableFriends.Count > 0)
        {
            // Returns a uniform random invitable friend, or null when the list is empty.
            int randIndex = UnityEngine.Random.Range(0, _invitableFriends.Count);
            return _invitableFriends[randIndex];
        }
        return null;
    }

    public SocialProfile[] GetRandomizedAppFriends(int count)
    {   
        // The count is capped at the number of app friends. For example, asking for 3 with 2
        // friends returns an array of 2.
        if (count > _appFriends.Count)
        {
            count = _appFriends.Count;
        }

        SocialProfile[] result = new SocialProfile[count];
        if (_appFriends != null && _appFriends.Count > 0)
        {
            int randIndex = -1;
            int index = 0;

            // Draws indexes until count distinct profiles are chosen, rejecting any profile
            // (compared by reference) that was already picked.
            while (index < count)
            {
                randIndex = UnityEngine.Random.Range(0, _appFriends.Count);
                for (int i = 0; i < index; i++)
                {
                    if (result[i] == _appFriends[randIndex])
                    {
                        randIndex = -1;
                        break;
                    }
                }
                if (randIndex >= 0)
                {
                    result[index] = _appFriends[randIndex];
                    index++;
                }
            }
            return result;
        }
        // Returns null rather than an empty array when there are no app friends.
        return null;
    }

    public int GetAppFriendsCount()
    {
        return _appFriends.Count;
    }

    public List<SocialProfile> GetAppFriends()
    {
        return _appFriends;
    }

    public List<SocialProfile> GetInvitableFriends()
    {
        return _invitableFriends;
    }

    public bool IsLogined()
    {
        return _integrationController.IsLogined();
    }

    public SocialNetworkType GetCurrentType()
    {
        // Null-safe, so it can be called before Initialize has loaded the saved record.
        if (_socialData != null)
        {
            return _socialData.Type;
        }
        return SocialNetworkType.None;
    }

    public SocialProfile GetCurrentSocialProfile()
    {
        return _userProfile;
    }

    public SocialProfile GetCurrentCashedSocialProfile()
    {
        // Builds a new profile from the saved record, so it works without a live session, for
        // example after a restart.
        SocialProfile socialProfile = new SocialProfile();
        socialProfile.Name = _socialData.UserName;
        socialProfile.Uid = _socialData.UserId;
        socialProfile.PictureUrl = _socialData.UserPic;
        return socialProfile;
    }

    public void Logout(Action callback = null)
    {
        EventPublisher.Publish(new Events.SocialLogoutStarted());

        // The argument _socialData.Type is evaluated when Logout is called, so the integration
        // receives the network that was active before the reset inside the callback.
        _integrationController.Logout(result =>
        {
            // On any logout result, only the type is reset and saved, while UserId, name and
            // picture stay in the record.
            _socialData.Type = SocialNetworkType.None;
            PlayerPrefsSaver.WriteSocialData(_socialData);
            ViralController.ReportLogout();
            _requests.Clear();
            _responses.Clear();
            if (_invitableFriends != null)
            {
                _invitableFriends.Clear();
            }

            if (_appFriends != null)
            {
                _appFriends.Clear();
            }
            _userProfile = null;
            // The disk cache is cleaned along with the in-memory friend and message lists. The
            // server session is reset before the callback and the logout events run.
            _socialDataHolder.Clean();
            ViralController.ReportClearFriends();
            _serverController.ResetSession();
            if (callback != null)
            {
                callback();
            }

            if (OnLogoutFinished != null)
            {
                OnLogoutFinished();
            }
            EventPublisher.Publish(new Events.SocialLogoutFinished());
        }, _socialData.Type);
    }

    public bool IsInternet()
    {
        return (Application.internetReachability != NetworkReachability.NotReachable);
    }

    public bool IsSyncStarted()
    {
        return _isSyncStarted;
    }

    public SocialProfile GetFriendSocialProfile(string uid)
    {
        // Searches only the live app-friends list, which is empty after Logout.
        for (int i = 0; i < _appFriends.Count; i++)
        {
            if (_appFriends[i].Uid == uid)
            {
                return _appFriends[i];
            }
        }
        return null;
    }

    public SocialProfile GetAppFriendSocialProfileFromCache(string uid)
    {
        // Searches the disk-cached app friends instead, which Initialize loads before any login.
        foreach (var item in _socialDataHolder.Container.AppFriends)
        {
            if (item.Uid == uid)
            {
                return item;
            }
        }
        return null;
    }

    public List<SocialProfile> GetCachedAppFrirends()
    {
        // When the cache has no list, it returns a new empty list that is not stored, so adding to
        // it does not change the cache.
        if (_socialDataHolder != null && _socialDataHolder.Container != null && _socialDataHolder.Container.AppFriends != null)
        {
            return _socialDataHolder.Container.AppFriends;
        }
        return new List<SocialProfile>();
    }

    public SocialDataContainer GetContainer()
    {
        return _socialDataHolder.Container;
    }

    public List<SocialProfile> GetCurrentAppFrirends()
    {
        return _appFriends;
    }
}
