/*
 * Runs social network login, friend lists, the server sync of progress and social messages, wall
 * posts, invites and app requests. Each result is reported both through C# events and through
 * EventPublisher messages. Login is a callback chain: integration login, a one-frame coroutine, a
 * fetch of in-app friends, a fetch of invitable friends, a server sync in RefreshData, and finally
 * OnRefreshDataFinihed, which saves the session; any failure along the way goes to
 * OnLoginQueryFailed. The saved SocialData decides whether the player counts as logged in.
 * Initialize must run before other calls, since it loads that data and creates the message
 * dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lives;
using ServerDataModel;
using Social.Integration;
using UnityEngine;
using Windows;
using Windows.Authorization;
using Zenject;

namespace Social
{
    public class SocialController : IInitializable, ISocialController
    {
        /// <summary>
        /// Local result codes, kept negative so they stay apart from the ResponseCodes values that
        /// the integration and server return. CODE_ALREADY_SYNC is produced only by Login and
        /// recognised by OnSyncFinished.
        /// </summary>
        public const int CODE_NO_INTERNET = -99;
        public const int CODE_USER_CANCEL = -101;
        public const int CODE_ALREADY_SYNC = -103;

        /// <summary>
        /// Each event is raised only when it has subscribers; most outcomes are also published
        /// through EventPublisher, so listeners may use either channel.
        /// </summary>
        public event Action                                                                OnLogoutFinished;
        public event Action<bool, PostWallData>                                            OnPostFinished;
        public event Action<bool, InviteData>                                              OnInviteFinished;
        public event Action<bool>                                                          OnInviteWindowFinished;
        public event Action<bool, InviteData>                                              OnAppRequestFinished;
        public event Action<int, bool>                                                     OnConsumeMessageFinished;
        public event Action<bool>                                                          OnConsumeMessagePackFinished;
        public event Action<bool, InviteData>                                              OnGetCoinsFromFriendFinished;
        public event Action<bool>                                                          OnServerSyncFinished;
        public event Action<LoginResponse>                                                 OnLoginFinished;
        public event Action                                                                OnLoginStarted;
        public event Action<InviteData, PostMessageType, bool>                             OnSendMessageWithAppRequestFinished;
        public event Action<PostMessageType, bool>                                         OnSendMessageWithoutAppRequestFinished;
        public event Action<InviteData, PostMessageType, bool, bool>                       OnMessageAccepted;
        public event Action<FriendsBestScore> OnGetFriendsBestScore;

        /// <summary>
        /// Maps a message type to the ppids of users with pending requests. RefreshData rebuilds it
        /// on every server sync, FireOnMessageAccepted removes ids as requests are accepted, and
        /// Logout clears it.
        /// </summary>
        public Dictionary<PostMessageType, List<string>> Requests
        {
            get { return _requests; }
        }

        /// <summary>
        /// Same shape as Requests, but holds incoming responses such as life replies and life
        /// gifts; accepting a non-request message removes the sender ids here.
        /// </summary>
        public Dictionary<PostMessageType, List<string>> Responses
        {
            get { return _responses; }
        }

        /// <summary>
        /// Ids of friends whose life request is still cooling down: RefreshData replaces the list
        /// from the server countdowns, and SendMessageImpl appends to it when lives are requested.
        /// </summary>
        public List<string> AlreadyRequestedLives
        {
            get { return _alreadyRequestedLives; }
        }

        private readonly SocialView              _view;
        private readonly ServerController        _serverController;
        private readonly IIntegrationController  _integrationController;
        private readonly ServerConfig            _serverConfig;
        private readonly IWindowsController      _windowsController;
        private readonly ILivesController        _livesController;

        /// <summary>
        /// Exposed directly as well as through AlreadyRequestedLives; RefreshData swaps in a new
        /// list instance, so callers holding the old reference keep the stale list.
        /// </summary>
        public                 List<string>                              _alreadyRequestedLives = new List<string>();
        private                Dictionary<PostMessageType, List<string>> _requests;
        private                Dictionary<PostMessageType, List<string>> _responses;
        /// <summary>
        /// Saved login state loaded in Initialize. Its Type decides IsLogined and WasLoginedBefore,
        /// and its UserId decides NeverLoginedBefore.
        /// </summary>
        private                SocialData                                _socialData;
        /// <summary>
        /// Live profile from the integration, filled near the end of a successful login and set to
        /// null by Logout; several methods fall back to _socialData when it is null.
        /// </summary>
        private                SocialProfile                             _userProfile;
        private                bool                                      socialProfileChanged;
        /// <summary>
        /// Guard that keeps two sync logins from overlapping: Login sets it, and OnSyncFinished
        /// clears it for every result except CODE_ALREADY_SYNC.
        /// </summary>
        private                bool                                      _isSyncStarted;
        /// <summary>
        /// Set once the in-app friend list has arrived during login; it is never reset, not even by
        /// Logout.
        /// </summary>
        private                bool                                      _isAppFriendsReceived = false;
        private                bool                                      _isInvFriendsReceived = false;
        /// <summary>
        /// Friends already in the app, replaced on every successful login and emptied in place by
        /// Logout.
        /// </summary>
        private                List<SocialProfile>                       _appFriends           = new List<SocialProfile>();
        /// <summary>
        /// Friends who can be invited, with every app friend removed from the list during login.
        /// </summary>
        private                List<SocialProfile>                       _invitableFriends     = new List<SocialProfile>();
        /// <summary>
        /// Persisted cache of app friends and friends' best scores, read in Initialize and written
        /// when app friends arrive.
        /// </summary>
        private                SocialDataHolder                          _socialDataHolder = new SocialDataHolder();
        
        /// <summary>
        /// Only stores dependencies; no saved data is loaded until Initialize runs, so most members
        /// would fail on null before that.
        /// </summary>
        public SocialController(SocialView view, ServerController serverController, IIntegrationController integrationController, ServerConfig serverConfig, IWindowsController windowsController, ILivesController livesController)
        {
            _view                 = view;
            _serverController     = serverController;
            _integrationController = integrationController;
            _serverConfig          = serverConfig;
            _windowsController     = windowsController;
            _livesController       = livesController;
        }

        /// <summary>
        /// Called by Zenject after construction. It loads the saved social data and the persistent
        /// cache, creates empty message dictionaries and sets the web view close label from the
        /// current language.
        /// </summary>
        public void Initialize()
        {
            EventSubscriptions.Add<Social.EventHandlers.SendAnalytics>();

            _socialData   = PlayerPrefsSaver.ReadSocialData();
            _socialDataHolder.ReadData();
            _requests     = new Dictionary<PostMessageType, List<string>>();
            _responses    = new Dictionary<PostMessageType, List<string>>();
            WebViewObject.ExitButtonLabel = Language.LanguageController.GetText(LangElement.ButtonLabelClose);
        }

        /// <summary>
        /// With no network, only the NoInternet window and noInternetCallback run, and
        /// checkingFinished is never invoked. Online with a saved network, checkingFinished gets
        /// true at once; online without one, the Auth window opens and receives checkingFinished,
        /// so the window reports the outcome.
        /// </summary>
        public void CheckAuthAndLoginIfOffline(Action<bool> checkingFinished, AuthWindowCallReason authWindowCallReason, Action noInternetCallback = null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // no internet
                _windowsController.OpenWindow(WindowType.NoInternet);
                if (noInternetCallback != null)
                {
                    noInternetCallback();
                }
            }
            else
            {
                // has internet
                if (!IsLogined())
                {
                    // need to open login window
                    _windowsController.OpenWindow(WindowType.Auth,
                        new AuthWindowParams(
                            checkingFinished,
                            authWindowCallReason,
                            UserDataHolder.GetLastSocialType()
                        )
                    );
                }
                else
                {
                    // A null checkingFinished is allowed, since this check only runs it when
                    // present.
                    if (checkingFinished != null)
                    {
                        checkingFinished(true);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the login chain and always ends in callback, either through OnRefreshDataFinihed
        /// on success or through OnLoginQueryFailed. With sync true it doubles as the server sync
        /// used by StartSync, and OnLoginFinished and SocialLoginFinished are not raised.
        /// </summary>
        public void Login(SocialNetworkType type, Action<LoginResponse> callback, bool sync = false)
        {
            EventPublisher.Publish(new Events.SocialLoginStarted());
            if (OnLoginStarted != null)
            {
                OnLoginStarted();
            }

            // Set again on each login, so the close label follows a language change made after
            // Initialize.
            WebViewObject.ExitButtonLabel = Language.LanguageController.GetText(LangElement.ButtonLabelClose);

            if (IsInternet())
            {
                if (sync)
                {
                    // A second sync while one is running is refused with CODE_ALREADY_SYNC and
                    // does not touch the guard, so the running sync still owns it and clears it
                    // when it finishes.
                    if (_isSyncStarted)
                    {
                        LoginResponse resp = new LoginResponse();
                        resp.Text = "syncronization already started";
                        resp.Code = CODE_ALREADY_SYNC;
                        Log.Info("syncronization already started");
                        // sync is passed as true here, so even this refusal skips the
                        // login-finished events and the logout in OnLoginQueryFailed.
                        OnLoginQueryFailed(callback, resp, true);
                        return;
                    }
                    else
                    {
                        _isSyncStarted = true;
                    }
                }

                // Published only when no network type is saved, which is the case both for a first
                // login and after a logout.
                if (!WasLoginedBefore())
                {
                    EventPublisher.Publish(new Events.UserOpenedAuthForm(type));
                }

                LoginOptions options = new LoginOptions();
                options.SocialNetwork = type;

                // The integration controller does the network-side login; its response starts the
                // friend and sync stages of the chain.
                _integrationController.Login(options, (LoginResponse response) =>
                {
                    OnNetworkLoginFinished(response, callback, sync);
                });
            }
            else
            {
                // Without internet the sync guard is left untouched; OnSyncFinished later clears
                // it, which changes nothing because it was never set.
                LoginResponse resp = new LoginResponse();
                resp.Text = "No internet";
                resp.Code = CODE_NO_INTERNET;

                OnLoginQueryFailed(callback, resp, sync);
            }
        }

        /// <summary>
        /// Maps the saved network type to a short prefix; any other type, None included, gives an
        /// empty string.
        /// </summary>
        public string GetCurrentSocialPrefix()
        {
            switch (GetCurrentType())
            {
                case SocialNetworkType.Facebook:
                    return "fb";
                case SocialNetworkType.OK:
                    return "ok";
                case SocialNetworkType.VK:
                    return "vk";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// True once the in-app friend list of a login arrived; Logout does not reset it.
        /// </summary>
        public bool IsAppFriendsReceived()
        {
            return _isAppFriendsReceived;
        }

        /// <summary>
        /// True once the invitable list was fetched and the refresh stage started; Logout does not
        /// reset it.
        /// </summary>
        public bool IsInvFriendsReceived()
        {
            return _isInvFriendsReceived;
        }

        /// <summary>
        /// Runs the next stage as a coroutine so it can wait on asset unloading and one extra
        /// frame.
        /// </summary>
        private void OnNetworkLoginFinished(LoginResponse loginResponse, Action<LoginResponse> callback, bool sync = false)
        {
            CoroutineExtensions.Execute(LoginIenumerator(loginResponse,  callback, sync));
        }

        /// <summary>
        /// Waits for unused assets to unload and one more frame before it fetches friends. Internet
        /// is checked again here because the login request may have taken a while.
        /// </summary>
        private IEnumerator LoginIenumerator(LoginResponse loginResponse, Action<LoginResponse> callback, bool sync = false)
        {
            yield return Resources.UnloadUnusedAssets();
            yield return null;

            if (IsInternet())
            {
                // Only AccessGranted moves the chain forward; any other code is passed on to the
                // caller through OnLoginQueryFailed.
                if (loginResponse.Code == (int)ResponseCodes.AccessGranted)
                {
                     // InApp true asks for friends who already use the app, the first of the two
                     // friend requests.
                     var options = new GetFriendsOptions();
                     options.InApp = true;
                     GetFriends(options, (inAppFriends) =>
                     {
                         OnGetAppFriendsFinished(inAppFriends, callback, loginResponse, sync);
                     });
                }
                else
                {
                    OnLoginQueryFailed(callback, loginResponse, sync);
                }
            }
            else
            {
                // The response's own code is overwritten so callers see CODE_NO_INTERNET rather
                // than the integration's result.
                loginResponse.Code = CODE_NO_INTERNET;
                OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }

        /// <summary>
        /// Stores the in-app friends in memory and in the persistent cache, announces them, then
        /// asks for the invitable friends. A failed friend request turns its code into the login
        /// response's code, so the caller sees why the chain stopped.
        /// </summary>
        private void OnGetAppFriendsFinished(FriendsListResponse friendsListResponse, Action<LoginResponse> callback, LoginResponse loginResponse, bool sync = false)
        {
            if (IsInternet())
            {
                if (friendsListResponse.Code == (int)ResponseCodes.AccessGranted)
                {
                    EventPublisher.Publish(new Events.UserGotAppFriends(GetCurrentType()));

                    _appFriends = friendsListResponse.FriendsList;
                    _socialDataHolder.Container.AppFriends = _appFriends;
                    // Written at once, so GetCachedAppFrirends and
                    // GetAppFriendSocialProfileFromCache return the new list even if a later login
                    // stage fails.
                    _socialDataHolder.WriteData();

                       EventPublisher.Publish(new Events.GetAppFriendsFinishedEvent(_appFriends));

                    GetFriendsOptions options = new GetFriendsOptions();
                    options.InApp = false;

                    GetFriends(options, (invFriends) =>
                    {
                        OnGetInvFriendsFinished(invFriends, callback, loginResponse, sync);
                    });

                    // The flag is set after the invitable request is issued, so an integration
                    // that answers synchronously runs the next stage while the flag is still
                    // false.
                    _isAppFriendsReceived = true;
                }
                else
                {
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

        /// <summary>
        /// Drops every app friend from the invitable list by Uid, reads the live profile, then runs
        /// the server sync. The login response object is reused all along, so codes set here reach
        /// the final callback.
        /// </summary>
        private void OnGetInvFriendsFinished(FriendsListResponse invFriends, Action<LoginResponse> callback, LoginResponse loginResponse, bool sync = false)
        {
            if (IsInternet())
            {
                if (invFriends.Code == (int)ResponseCodes.AccessGranted)
                {
                    EventPublisher.Publish(new Events.UserGotAllFriends(GetCurrentType()));
                  
                    // Matching is by Uid; for example, with app friends A and B and invitable list
                    // A, C, the stored invitable list is C.
                    foreach (var appFriend in _appFriends)
                    {
                        for (int i = 0; i < invFriends.FriendsList.Count; i++)
                        {
                            if (appFriend.Uid == invFriends.FriendsList[i].Uid)
                            {
                                invFriends.FriendsList.Remove(invFriends.FriendsList[i]);
                            }
                        }
                    }
                       
                    _invitableFriends = invFriends.FriendsList;
                    // Read before RefreshData because the sync request and the saved user name
                    // both use this profile.
                    _userProfile = _integrationController.GetUserProfile();

                    RefreshData(loginResponse, (dataRefreshed) =>
                    {
                        OnRefreshDataFinihed(dataRefreshed, loginResponse, callback, sync);
                    });

                    // As with the app flag, this is set after RefreshData starts, so a synchronous
                    // refresh completes before the flag turns true.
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

        /// <summary>
        /// Raises the C# event and then publishes SocialLoginFinished with the current profile,
        /// which is null after a failed login that logged out.
        /// </summary>
        private void FireOnLoginFinishedEvent(LoginResponse loginResponse)
        {
            if (OnLoginFinished != null)
            {
                OnLoginFinished(loginResponse);
            }
            EventPublisher.Publish(new Events.SocialLoginFinished(loginResponse, _userProfile));
        }

        /// <summary>
        /// On success it decides the first-login reward, replaces the saved social data, records
        /// the last network and user id, and then notifies. A failed sync is reported as
        /// RefreshDataError through OnLoginQueryFailed.
        /// </summary>
        private void OnRefreshDataFinihed(bool dataRefreshed, LoginResponse loginResponse, Action<LoginResponse> callback, bool sync = false)
        {
            if (dataRefreshed)
            {
                // Must run before _socialData.Clear(), because it reads the user id saved by an
                // earlier login; once it is overwritten, every login would look like a repeat.
                if (NeverLoginedBefore())
                {
                    EventPublisher.Publish(new Events.UserLoggedFirstTime());
                    loginResponse.RewardToken = true;
                }
                else
                {
                    loginResponse.RewardToken = false;
                }

                _socialData.Clear();
                _socialData.UserId     = loginResponse.UserId;
                // The cached display name is built from first and last name with one space between
                // them; GetCurrentCashedSocialProfile later returns it as Name.
                _socialData.UserName   = _userProfile.FirstName + " " + _userProfile.LastName;
                _socialData.UserPic    = _userProfile.PictureUrl;
                _socialData.Type       = loginResponse.Type;
                _socialData.AccessToken = loginResponse.AccessToken;

                PlayerPrefsSaver.WriteSocialData(_socialData);

                // These values are stored only after the sync. IsResetProgress, run during the
                // sync, therefore compares the new login with the previous one and not with
                // itself.
                UserDataHolder.SetLastSocialType(_socialData.Type);
                UserDataHolder.SetLastSocialUserId(_socialData.UserId);
                UserDataHolder.WriteUserData();

                // Sync logins report only through the callback, which for StartSync is
                // OnSyncFinished.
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
                // Whatever code the network login gave is replaced, so callers only learn that the
                // server refresh failed.
                loginResponse.Code = (int)ResponseCodes.RefreshDataError;
                OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }

        /// <summary>
        /// Reports a failed login. If the integration is still logged in, this is not a sync, and
        /// no network type is saved, it logs out first and notifies only when the logout finishes.
        /// In every other case it notifies at once. AuthFailed is published on every path, right
        /// away, even while that logout is still pending.
        /// </summary>
        private void OnLoginQueryFailed(Action<LoginResponse> callback, LoginResponse response, bool sync)
        {
            if (_integrationController.IsLogined() && !sync)
            {
                if (!WasLoginedBefore())
                {
                    Logout(()=>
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

            // Uses the response's Text, which the chain never changes after a failure, while the
            // Code may have been replaced.
            EventPublisher.Publish(new Events.AuthFailed(response.Text));
        }

        /// <summary>
        /// Sends the login and app friend ids to the server and replaces local progress and message
        /// lists with the reply. When sync is disabled in the server config, nothing is sent and
        /// success is reported at once.
        /// </summary>
        private void RefreshData(LoginResponse response, Action<bool> callback)
        {
            if (!_serverConfig.IsSyncEnable)
            {
                if (callback != null)
                {
                    callback(true);
                }

                return;
            }

            AuthRequestData authData = new AuthRequestData();
            authData.Id        = response.UserId;
            var appFriends = new List<string>();

            // The server receives only the Uids of the app friends fetched in this login.
            foreach (var appFriend in _appFriends)
            {
                appFriends.Add(appFriend.Uid);
            }

            authData.Friends   = appFriends;
            authData.type      = response.Type;
            authData.AccessToken   = response.AccessToken;
            authData.SecretKey = string.Empty;

            // Profile fields are filled only when the live profile is loaded; otherwise they keep
            // the defaults of AuthRequestData.
            if (_userProfile != null)
            {
                authData.FirstName = _userProfile.FirstName;
                authData.LastName  = _userProfile.LastName;
                authData.sex       = _userProfile.Sex;
            }

            // Local progress is cleared before the server sync, so a different account never
            // merges its progress into the previous player's data.
            if (IsResetProgress(response))
            {
                UserDataHolder.ResetUserProgress();
            }

            _serverController.Sync(authData, (SyncResponse syncResponse) =>
            {
                // A null reply means the sync failed; the local data and message lists then stay
                // as they were.
                if (syncResponse != null)
                {
                    UserDataHolder.ChangeLocalData(syncResponse);

                    // Cleared first because Dictionary.Add throws when a key already exists, and
                    // each sync adds the same three keys again.
                    _requests.Clear();
                    _responses.Clear();
                   
                    AddRequest(PostMessageType.Lives, syncResponse.sync.requests.get_life);
                    AddResponse(PostMessageType.Lives, syncResponse.sync.responses.get_life);
                    AddResponse(PostMessageType.LivesGift, syncResponse.sync.responses.life_gift);

                    // A new list rather than Clear, so a reference obtained earlier through
                    // AlreadyRequestedLives keeps the old contents.
                    _alreadyRequestedLives = new List<string>();

                    foreach (var requestedLife in syncResponse.sync.countdown_requested_lives)
                    {
                        // Keeps a friend only while the countdown has not run out: with
                        // server_time 1000, an entry of 1200 is kept and one of 900 is dropped.
                        if (syncResponse.server_time < requestedLife.Value)
                        {
                            _alreadyRequestedLives.Add(requestedLife.Key);
                        }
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
        /// Decides whether the new login belongs to another player. No saved network gives false. A
        /// different network gives true. The same network with a stored user id that differs from
        /// the new one gives true. The same network with no stored id gives false.
        /// </summary>
        private bool IsResetProgress(LoginResponse response)
        {
            bool reset = false;
            if (UserDataHolder.GetLastSocialType() != SocialNetworkType.None)
            {
                if (UserDataHolder.GetLastSocialType() == response.Type)
                {
                    // An empty stored id is never treated as a different player, so the first
                    // login that records an id keeps local progress.
                    if (!String.IsNullOrEmpty(UserDataHolder.GetLastSocialUserId()) && UserDataHolder.GetLastSocialUserId() != response.UserId)
                    {
                        reset = true;
                    }
                }
                else
                {
                    reset = true;
                }
            }

            return reset;
        }

        /// <summary>
        /// Turns mail items into a list of sender ppids, keeping order and duplicates.
        /// Dictionary.Add throws if the type is already present, which is why RefreshData clears
        /// the dictionaries first.
        /// </summary>
        private void AddRequest(PostMessageType type, List<BaseSocialMailItem> mail)
        {
            List<string> users = new List<string>();
            foreach (var item in mail)
            {
                users.Add(item.ppid);
            }
            _requests.Add(type, users);
        }

        /// <summary>
        /// Same as AddRequest but fills the responses dictionary.
        /// </summary>
        private void AddResponse(PostMessageType type, List<BaseSocialMailItem> mail)
        {
            List<string> users = new List<string>();
            foreach (var item in mail)
            {
                users.Add(item.ppid);
            }
            _responses.Add(type, users);
        }

        /// <summary>
        /// Re-runs the login chain on the saved network in sync mode. It relies on Initialize
        /// having loaded _socialData and on a saved network type.
        /// </summary>
        public void StartSync()
        {
            Login(_socialData.Type, OnSyncFinished, true);
        }

        /// <summary>
        /// Releases the sync guard whatever the result, except for a call rejected because a sync
        /// is already running. Success means AccessGranted only.
        /// </summary>
        private void OnSyncFinished(LoginResponse result)
        {
            // A refused second sync must not clear the guard, because the first sync is still
            // running and will clear it itself.
            if (result.Code == CODE_ALREADY_SYNC)
            {
                return;
            }

            _isSyncStarted = false;

            if (OnServerSyncFinished != null)
            {
                OnServerSyncFinished(result.Code == (int)ResponseCodes.AccessGranted);
            }

            EventPublisher.Publish(new Events.UserGotUserData(GetCurrentType()));
        }

        #region Social

        /// <summary>
        /// Posts to the wall when the integration is logged in. Otherwise it lets the player pick a
        /// network, logs in and then posts. Without internet the callback gets CODE_NO_INTERNET
        /// before ShowNoInternetMessage runs.
        /// </summary>
        public void PostWall(PostWallData post, Action<BaseResponse> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (_integrationController.IsLogined())
                {
                    _integrationController.WallPost(post, callback);
                }
                else
                {
                    ChooseSocialNetwork((type) => OnPostWallSocialNetworkChoosen(type, post, callback));
                }
            }
            else
            {
                BaseResponse resp = new BaseResponse();
                resp.Code = CODE_NO_INTERNET;
                resp.Text = "No internet";
                callback(resp);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// ChooseSocialNetwork reports None when the Auth window closed without a login, which
        /// becomes a cancel result here.
        /// </summary>
        public void OnPostWallSocialNetworkChoosen(SocialNetworkType type, PostWallData post, Action<BaseResponse> callback)
        {
            if (type == SocialNetworkType.None)
            {
                BaseResponse resp = new BaseResponse();
                resp.Text = "Cancel";
                resp.Code = CODE_USER_CANCEL;
                callback(resp);
            }
            else
            {
                Login(type, (LoginResponse loginResponse) => { PostWallLoginFinished(loginResponse, post, callback); });
            }
        }

        /// <summary>
        /// Maps a login result to a post attempt: AccessGranted posts and leaves the reply to the
        /// integration, InteractionCancelled becomes CODE_USER_CANCEL, and any other code is passed
        /// on with its text.
        /// </summary>
        public void PostWallLoginFinished(LoginResponse loginResponse, PostWallData post, Action<BaseResponse> callback)
        {
            BaseResponse resp = new BaseResponse();
            switch (loginResponse.Code)
            {
                case (int)ResponseCodes.AccessGranted:
                    _integrationController.WallPost(post, callback);
                    break;
                case (int)ResponseCodes.InteractionCancelled:
                    resp.Text = "Cancel";
                    resp.Code = SocialController.CODE_USER_CANCEL;
                    callback(resp);
                    break;
                default:
                    resp.Text = loginResponse.Text;
                    resp.Code = loginResponse.Code;
                    callback(resp);
                    break;
            }
        }

        /// <summary>
        /// For callers that listen to OnPostFinished or PostWallFinishedEvent rather than passing a
        /// callback; the posted data travels with the result.
        /// </summary>
        public void PostWallNoCallback(PostWallData data)
        {
            PostWall(data, (response) => FirePostFinishedEvent(response, data));
        }

        /// <summary>
        /// Success means exactly AccessGranted; every other code, the local negative ones included,
        /// counts as failure.
        /// </summary>
        public void FirePostFinishedEvent(BaseResponse response, PostWallData data)
        {
            if (OnPostFinished != null)
            {
                OnPostFinished(response.Code == (int)ResponseCodes.AccessGranted, data);
            }
            EventPublisher.Publish(new Events.PostWallFinishedEvent(response.Code == (int)ResponseCodes.AccessGranted, data));
        }

        /// <summary>
        /// Same login-on-demand pattern as PostWall, but the final action is InviteFriends on the
        /// integration.
        /// </summary>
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
                    ChooseSocialNetwork((type) =>
                    {
                        if (type == SocialNetworkType.None)
                        {
                            BaseResponse resp = new BaseResponse();
                            resp.Text = "Cancel";
                            resp.Code = CODE_USER_CANCEL;
                            callback(resp);
                        }
                        else
                        {
                            Login(type, (loginResponse) =>
                            {
                                // Login failures are translated the same way as in
                                // PostWallLoginFinished, so callers see CODE_USER_CANCEL for a
                                // cancelled login.
                                BaseResponse resp = new BaseResponse();
                                switch (loginResponse.Code)
                                {
                                    case (int)ResponseCodes.AccessGranted:
                                        _integrationController.InviteFriends(invite, callback);
                                        break;
                                    case (int)ResponseCodes.InteractionCancelled:
                                        resp.Text = "Cancel";
                                        resp.Code = SocialController.CODE_USER_CANCEL;
                                        callback(resp);
                                        break;
                                    default:
                                        resp.Text = loginResponse.Text;
                                        resp.Code = loginResponse.Code;
                                        callback(resp);
                                        break;
                                }
                            });
                        }
                    });
                }
            }
            else
            {
                BaseResponse resp = new BaseResponse();
                resp.Code = CODE_NO_INTERNET;
                resp.Text = "No internet";
                callback(resp);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Fire-and-forget form: the C# event tests for AccessGranted, while the published event is
        /// built with its own comparison against 10.
        /// </summary>
        public void Invite(InviteData invite)
        {
            Invite(invite, (result) =>
            {
                if (OnInviteFinished != null)
                {
                    OnInviteFinished(result.Code == (int)ResponseCodes.AccessGranted, invite);
                }
                EventPublisher.Publish(new Events.InviteFinishedEvent(result.Code == 10, invite));
            });
        }

        /// <summary>
        /// Same login-on-demand pattern, ending in the integration's SendAppRequest. Only the
        /// public overload and the message methods in this class call it.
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
                    ChooseSocialNetwork((type) =>
                    {
                        if (type == SocialNetworkType.None)
                        {
                            BaseResponse resp = new BaseResponse();
                            resp.Text = "Cancel";
                            resp.Code = CODE_USER_CANCEL;
                            callback(resp);
                        }
                        else
                        {
                            Login(type, (loginResponse) =>
                            {
                                BaseResponse resp = new BaseResponse();
                                switch (loginResponse.Code)
                                {
                                    case (int)ResponseCodes.AccessGranted:
                                        _integrationController.SendAppRequest(data, callback);
                                        break;
                                    case (int)ResponseCodes.InteractionCancelled:
                                        resp.Text = "Cancel";
                                        resp.Code = SocialController.CODE_USER_CANCEL;
                                        callback(resp);
                                        break;
                                    default:
                                        resp.Text = loginResponse.Text;
                                        resp.Code = loginResponse.Code;
                                        callback(resp);
                                        break;
                                }
                            });
                        }
                    });
                }
            }
            else
            {
                BaseResponse resp = new BaseResponse();
                resp.Code = CODE_NO_INTERNET;
                resp.Text = "No internet";
                callback(resp);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Fire-and-forget form that reports through OnAppRequestFinished and
        /// AppRequestFinishedEvent.
        /// </summary>
        public void SendAppRequest(InviteData data)
        {
            SendAppRequest(data, (result) =>
            {
                if (OnAppRequestFinished != null)
                {
                    OnAppRequestFinished(result.Code == (int)ResponseCodes.AccessGranted, data);
                }

                EventPublisher.Publish(new Events.AppRequestFinishedEvent(result.Code == 10, data));
            });
        }

        /// <summary>
        /// Accepts an incoming message. A request needs a logged-in integration and a successful
        /// app request before the server is told; a response goes straight to the server. Without
        /// internet only ShowNoInternetMessage runs and no result event is fired.
        /// </summary>
        public void AcceptPost(InviteData data, PostMessageType type, bool isRequest)
        {
            if (IsInternet())
            {
                if (isRequest)
                {
                    if (_integrationController.IsLogined())
                    {
                        SendAppRequest(data, (appRequestResult) =>
                        {
                            if (appRequestResult.Code == (int)ResponseCodes.AccessGranted)
                            {
                                AcceptRequestImpl(data, type, isRequest, (success) =>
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
                        // When the integration is not logged in, no login is offered; the accept
                        // is reported as failed.
                        FireOnMessageAccepted(data, type, false, isRequest);
                    }
                }
                else
                {
                    AcceptRequestImpl(data, type, isRequest, (success) =>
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

        /// <summary>
        /// Tells the server which friends' messages of the given type were accepted, using the
        /// saved user id and network. It reports false without a saved network, without internet,
        /// on a null reply or on success false.
        /// </summary>
        private void AcceptRequestImpl(InviteData data, PostMessageType type, bool isRequest, Action<bool> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (WasLoginedBefore())
                {
                    AcceptRequestData requestData = new AcceptRequestData();
                    requestData.Category = type;
                    requestData.Id = _socialData.UserId;
                    requestData.IsRequest = isRequest;
                    requestData.Friends = new List<string>();
                    // Copied so the request carries its own list rather than sharing the
                    // InviteData array.
                    foreach(var user in data.UserIds)
                    {
                        requestData.Friends.Add(user);
                    }
                    requestData.type = _socialData.Type;

                    _serverController.AcceptPost(requestData, (response) =>
                    {
                        if (response != null)
                        {
                            if (response.success)
                            {
                                callback(true);
                            }
                            else
                            {
                                callback(false);
                            }
                        }
                        else
                        {
                            callback(false);
                        }
                    });
                }
                else
                {
                    callback(false);
                }
            }
            else
            {
                callback(false);
            }
        }

        /// <summary>
        /// On success it credits lives and then removes the accepted ids from the matching pending
        /// list, so GetTotalMessagesCount drops. It fires OnMessageAccepted and
        /// MessageAcceptedEvent for success and failure alike, with isRequest passed before
        /// success.
        /// </summary>
        private void FireOnMessageAccepted(InviteData data, PostMessageType type, bool success, bool isRequest)
        {
            if (success)
            {
                if (!isRequest)
                {
                    switch (type)
                    {
                        case PostMessageType.Lives:
                            int added       = Mathf.Min(5, _livesController.GetLivesCount() + data.UserIds.Length) - _livesController.GetLivesCount();
                            // One life per sender for Lives, for example three accepted senders
                            // add three; the cap applied to added is not passed to IncreaseLives.
                            _livesController.IncreaseLives(data.UserIds.Length);
                            break;
                        case PostMessageType.LivesGift:
                            // A gift adds exactly one life however many senders the message lists.
                            _livesController.IncreaseLives(1);
                            break;
                        default: break;
                    }

                    // The type may be missing, for example before the first sync or after Logout,
                    // so the key is checked before indexing.
                    if (_responses.ContainsKey(type))
                    {
                        foreach (var id in data.UserIds)
                        {
                            if (_responses[type].Contains(id))
                            {
                                // List.Remove drops only the first match, so an id listed twice
                                // stays once.
                                _responses[type].Remove(id);
                            }
                        }
                    }
                }
                else
                {
                    if (_requests.ContainsKey(type))
                    {
                        foreach (var id in data.UserIds)
                        {
                            if (_requests[type].Contains(id))
                            {
                                _requests[type].Remove(id);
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
        /// Sums every pending id across both dictionaries: requests Lives with 2 ids plus responses
        /// Lives with 1 and LivesGift with 3 gives 6. Before Initialize the dictionaries are null
        /// and the count is 0.
        /// </summary>
        public int GetTotalMessagesCount()
        {
            int total = 0;
            if (_requests != null)
            {
                foreach (var type in _requests)
                {
                    total += type.Value.Count;
                }
            }
            
            if (_responses != null)
            {
                foreach (var type in _responses)
                {
                    total += type.Value.Count;
                }
            }

            return total;
        }

        /// <summary>
        /// Counts non-empty lists, and the two dictionaries are counted separately: with the
        /// example above it gives 3, and with LivesGift empty it gives 2. A type present in both
        /// dictionaries can count twice.
        /// </summary>
        public int GetTotalNotEmptyMessagesTypes()
        {
            int total = 0;
            if (_requests != null)
            {
                foreach (var type in _requests)
                {
                    if (type.Value.Count > 0)
                    {
                        total ++;
                    }
                }
            }
            
            if (_responses != null)
            {
                foreach (var type in _responses)
                {
                    if (type.Value.Count > 0)
                    {
                        total ++;
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// Sends the platform app request first and asks the server to record the message only if
        /// that succeeded. Every failure, no internet included, is reported through the same
        /// finished event with false.
        /// </summary>
        public void SendPostMessageWithAppRequest(InviteData data, PostMessageType type)
        {
            if (IsInternet())
            {
                if (_integrationController.IsLogined())
                {
                    SendAppRequest(data, (appRequestResult) =>
                    {
                        if (appRequestResult.Code == (int)ResponseCodes.AccessGranted)
                        {
                            // A copy of the id array, because SendMessageImpl keeps the list in
                            // the request and may append it to _alreadyRequestedLives.
                            SendMessageImpl(new List<string>(data.UserIds), type, (serverSuccess) =>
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

        /// <summary>
        /// Skips the platform app request and only records the message on the server.
        /// </summary>
        public void SendPostMessageWithoutAppRequest(List<string> uids, PostMessageType type)
        {
            SendMessageImpl(uids, type, (serverSuccess) =>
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

        /// <summary>
        /// The sender id comes from the live profile when it is loaded, otherwise from the saved
        /// data, while the network type comes from the saved data.
        /// </summary>
        private void SendMessageImpl(List<string> data, PostMessageType type, Action<bool> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (WasLoginedBefore())
                {
                    PostRequestData requestData = new PostRequestData();
                    requestData.Id          = _userProfile != null ? _userProfile.Uid : _socialData.UserId;
                    requestData.type        = _socialData.Type;
                    requestData.requestType = type;
                    requestData.Friends     = data;

                    // Life requests are marked as already requested before the server answers, so
                    // the ids stay in the list even if the post fails, until the next sync
                    // replaces the list.
                    switch (type)
                    {
                        case PostMessageType.Lives:
                            _alreadyRequestedLives.AddRange(data);
                            break;
                        default:
                            break;
                    }

                    // A null reply and success false both count as failure.
                    _serverController.PostMessage(requestData, (sendMessageResult) =>
                    {
                        if (sendMessageResult != null)
                        {
                            if (sendMessageResult.success)
                            {
                                callback(true);
                            }
                            else
                            {
                                callback(false);
                            }
                        }
                        else
                        {
                            callback(false);
                        }
                    });
                }
                else
                {
                    callback(false);
                }
            }
            else
            {
                ShowNoInternetMessage();
                callback(false);
            }
        }

        /// <summary>
        /// Asks the server for friends' scores on one level. Nothing is sent and no event fires
        /// unless a network is saved. On a reply it caches the raw response and raises
        /// OnGetFriendsBestScore with a FriendsBestScore built from it; on a null reply it raises
        /// the event with null.
        /// </summary>
        public void GetFriendsBestScore(int seasonIndex, int levelIndex)
        {
            if (IsLogined())
            {
                BestScoreRequestData requestData = new BestScoreRequestData();
                requestData.Id = _socialData.UserId;
                requestData.type = _socialData.Type;
                requestData.season = seasonIndex;
                requestData.level = levelIndex;

                _serverController.GetBestFriends(requestData, (response) =>
                {
                    if (response != null)
                    {
                        FriendsBestScore data   = new FriendsBestScore();
                        data.Level              = levelIndex;
                        data.Season             = seasonIndex;
                        foreach (var friend in response.data)
                        {
                            FriendsLevelInfo info = new FriendsLevelInfo();
                            info.Score            = friend.data.score;
                            info.Uid              = friend.ppid;

                            data.LevelInfo.Add(info);
                        }
                        // The holder takes the level index before the season index, in this call
                        // and in GetBestScore below.
                        _socialDataHolder.AddBestScore(response, levelIndex, seasonIndex);
                        FireOnGetFriendsBestScore(data);
                        
                    }
                    else
                    {
                        FireOnGetFriendsBestScore(null);
                    }
                });
            }
        }

        /// <summary>
        /// Reads only the cache filled by GetFriendsBestScore and Initialize; no request is made.
        /// </summary>
        public FriendsBestScore GetFriendsBestScoreCache(int seasonIndex, int levelIndex)
        {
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
        /// Same login-on-demand pattern as PostWall, ending in the integration's profile request.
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
                    ChooseSocialNetwork((type) =>
                    {
                        if (type == SocialNetworkType.None)
                        {
                            ProfileResponse resp = new ProfileResponse();
                            resp.Text            = "Cancel";
                            resp.Code            = CODE_USER_CANCEL;
                            callback(resp);
                        }
                        else
                        {
                            Login(type, (loginResponse) =>
                            {
                                ProfileResponse resp = new ProfileResponse();
                                switch (loginResponse.Code)
                                {
                                    case (int)ResponseCodes.AccessGranted:
                                        _integrationController.GetUserProfile(options, callback);
                                        break;
                                    case (int)ResponseCodes.InteractionCancelled:
                                        resp.Text = "Cancel";
                                        resp.Code = SocialController.CODE_USER_CANCEL;
                                        callback(resp);
                                        break;
                                    default:
                                        resp.Text = loginResponse.Text;
                                        resp.Code = loginResponse.Code;
                                        callback(resp);
                                        break;
                                }
                            });
                        }
                    });
                }
            }
            else
            {
                ProfileResponse resp = new ProfileResponse();
                resp.Code            = CODE_NO_INTERNET;
                resp.Text            = "No internet";
                callback(resp);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Same pattern for friend lists; the login chain itself calls this while the integration
        /// is already logged in.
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
                    ChooseSocialNetwork((type) =>
                    {
                        if (type == SocialNetworkType.None)
                        {
                            FriendsListResponse resp = new FriendsListResponse();
                            resp.Text                = "Cancel";
                            resp.Code                = CODE_USER_CANCEL;
                            callback(resp);
                        }
                        else
                        {
                            Login(type, (loginResponse) =>
                            {
                                FriendsListResponse resp = new FriendsListResponse();
                                switch (loginResponse.Code)
                                {
                                    case (int)ResponseCodes.AccessGranted:
                                        _integrationController.GetFriends(options, callback);
                                        break;
                                    case (int)ResponseCodes.InteractionCancelled:
                                        resp.Text = "Cancel";
                                        resp.Code = SocialController.CODE_USER_CANCEL;
                                        callback(resp);
                                        break;
                                    default:
                                        resp.Text = loginResponse.Text;
                                        resp.Code = loginResponse.Code;
                                        callback(resp);
                                        break;
                                }
                            });
                        }
                    });
                }
            }
            else
            {
                FriendsListResponse resp = new FriendsListResponse();
                resp.Code                = CODE_NO_INTERNET;
                resp.Text                = "No internet";
                callback(resp);
                ShowNoInternetMessage();
            }
        }

        #endregion

        /// <summary>
        /// Opens the Auth window and reports the saved network type once it closes, ignoring the
        /// window's own success flag. Callers treat None as a cancel; a login done in the window
        /// shows up as the saved type.
        /// </summary>
        public void ChooseSocialNetwork(Action<SocialNetworkType> callback)
        {
            Action<bool> closeWindowCallback = (isSuccess) =>
            {
                callback(GetCurrentType());
            };

            _windowsController.OpenWindow(WindowType.Auth, new AuthWindowParams(closeWindowCallback, AuthWindowCallReason.PlayButton, UserDataHolder.GetLastSocialType()));
        }

        public void ShowNoInternetMessage()
        {
        }

        /// <summary>
        /// Checks only the saved network type, which Logout resets to None.
        /// </summary>
        public bool WasLoginedBefore()
        {
            return (_socialData.Type != SocialNetworkType.None);
        }

        /// <summary>
        /// Checks the saved user id, which Logout leaves in place, so after a logout this stays
        /// false while WasLoginedBefore is also false.
        /// </summary>
        public bool NeverLoginedBefore()
        {
            return (String.IsNullOrEmpty(_socialData.UserId));
        }

        public SocialNetworkType GetPrevNetworkType()
        {
            return _socialData.Type;
        }

        /// <summary>
        /// With 50 or fewer it returns the stored list itself. With more it returns 50 consecutive
        /// friends from a random start: for 120 friends the start is drawn from 0 to 69, because
        /// the integer Range excludes its upper bound.
        /// </summary>
        public List<SocialProfile> Get50InvitableFriends()
        {
            if (_invitableFriends.Count <= 50)
            {
                return _invitableFriends;
            }

            List<SocialProfile> result = new List<SocialProfile>();
            int remainder              = _invitableFriends.Count - 50;
            int index                  = UnityEngine.Random.Range(0, remainder);
            result                     = _invitableFriends.GetRange(index, 50);

            return result;
        }

        /// <summary>
        /// Returns null for a null or empty invitable list.
        /// </summary>
        public SocialProfile GetRandomizedFriend()
        {
            if (_invitableFriends != null && _invitableFriends.Count > 0)
            {
                int idx = UnityEngine.Random.Range(0, _invitableFriends.Count);

                return _invitableFriends[idx];
            }

            return null;
        }

        /// <summary>
        /// Picks up to count distinct app friends by redrawing any index whose friend is already in
        /// the result, comparing by reference. A count above the list size is reduced, so 3 friends
        /// and a count of 5 give 3. An empty list gives null rather than an empty array.
        /// </summary>
        public SocialProfile[] GetRandomizedAppFriends(int count)
        {
            if (count > _appFriends.Count)
            {
                count = _appFriends.Count;
            }

            SocialProfile[] result = new SocialProfile[count];

            if (_appFriends != null && _appFriends.Count > 0)
            {
                int randomRes = -1;
                int i = 0;

                while (i < count)
                {
                    randomRes = UnityEngine.Random.Range(0, _appFriends.Count);
                    for (int j = 0; j < i; j++)
                    {
                        if (result[j] == _appFriends[randomRes])
                        {
                            randomRes = -1;
                            break;
                        }
                    }

                    if (randomRes >= 0)
                    {
                        result[i] = _appFriends[randomRes];
                        i++;
                    }
                }

                return result;
            }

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

        /// <summary>
        /// Goes by the saved network type only, not by the integration's own session.
        /// </summary>
        public bool IsLogined()
        {
            return (GetCurrentType() != SocialNetworkType.None);
        }

        /// <summary>
        /// Returns None when the data was never loaded, so it is usable before Initialize.
        /// </summary>
        public SocialNetworkType GetCurrentType()
        {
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

        /// <summary>
        /// Built from saved data, so it works after a restart before any login; Name holds the
        /// combined name saved at login.
        /// </summary>
        public SocialProfile GetCurrentCashedSocialProfile()
        {
            return new SocialProfile
            {
                Name = _socialData.UserName,
                Uid = _socialData.UserId,
                PictureUrl = _socialData.UserPic
            };
        }

        /// <summary>
        /// Logs out of the integration and then clears the saved network type, message lists,
        /// friend lists, profile, cache and server session. The caller's callback runs before
        /// OnLogoutFinished and SocialLogoutFinished.
        /// </summary>
        public void Logout(Action callback = null)
        {
            EventPublisher.Publish(new Events.SocialLogoutStarted());

            _integrationController.Logout((result) =>
            {
                // Only the type is reset; the saved user id and name stay, which
                // NeverLoginedBefore and GetCurrentCashedSocialProfile still read.
                _socialData.Type = SocialNetworkType.None;
                PlayerPrefsSaver.WriteSocialData(_socialData);
                _requests.Clear();
                _responses.Clear();
                
                if (_invitableFriends != null)
                {
                    _invitableFriends.Clear();
                }

                if (_appFriends != null)
                {
                    // Cleared in place, so lists handed out earlier by GetAppFriends and
                    // GetInvitableFriends are emptied as well.
                    _appFriends.Clear();
                }

                _userProfile = null;
                _socialDataHolder.Clean();
                _serverController.ResetSession();

                if (callback != null)
                {
                    callback();
                }

                if (OnLogoutFinished != null)
                {
                    OnLogoutFinished();
                }

                // The network type argument below is read when Logout is called, before the
                // callback resets it to None.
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

        /// <summary>
        /// Looks only in the friends of the current login; it returns null after Logout or when no
        /// friend has that uid.
        /// </summary>
        public SocialProfile GetFriendSocialProfile(string uid)
        {
            for (int i = 0; i < _appFriends.Count; i ++)
            {
                if (_appFriends[i].Uid == uid)
                {
                    return _appFriends[i];
                }
            }
            return null;
        }
        
        /// <summary>
        /// Searches the persisted cache, so it can find a friend after a restart before a new
        /// login.
        /// </summary>
        public SocialProfile GetAppFriendSocialProfileFromCache(string uid)
        {
            var appFriends = _socialDataHolder.Container.AppFriends;
            foreach (var appFriend in appFriends)
            {
                if (appFriend.Uid == uid)
                {
                    return appFriend;
                }
            }
                
            return null;
        }

        /// <summary>
        /// Returns a new empty list rather than null when the cache or its friend list is missing.
        /// </summary>
        public List<SocialProfile> GetCachedAppFrirends()
        {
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

        /// <summary>
        /// Returns the same live list as GetAppFriends.
        /// </summary>
        public List<SocialProfile> GetCurrentAppFrirends()
        {
            return _appFriends;
        }
    }
}
