/*
 * Runs the player's social-network session: login, friend lists, wall posts, invites, app requests
 * and the in-game exchange of lives messages with the game server. A login runs as a chain: Login
 * asks the integration controller to log in, then LoginIenumerator, OnGetAppFriendsFinished,
 * OnGetInvFriendsFinished, RefreshData (server sync) and OnRefreshDataFinihed run in turn; any
 * failed step goes to OnLoginQueryFailed. _socialData holds the saved login, and its Type decides
 * whether the player counts as logged in, while _requests and _responses are filled by each sync
 * and drained as messages are accepted. Initialize must run before the other members because it
 * loads _socialData and creates both dictionaries. Calls that need a network session either go
 * straight to the integration controller or first open the auth window through ChooseSocialNetwork
 * and log in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Lives;
using Mitaro.TreasureHunters.Social.Events;
using Mitaro.TreasureHunters.Social.Integration;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.Authorization;
using UnityEngine;
namespace Mitaro.TreasureHunters.Social
{
    /// <summary>
    /// Zenject builds this class with its constructor dependencies and calls Initialize afterwards,
    /// so no saved state is available until that second step has run.
    /// </summary>
    public class SocialController : Zenject.IInitializable, ISocialController
    {
        /// <summary>
        /// The three negative codes go into the same Code field that the integration and server
        /// responses fill. Callers compare against them to tell no internet, a user cancel or a
        /// refused second sync apart from network results.
        /// </summary>
        public const int CODE_NO_INTERNET = -99;
        public const int CODE_USER_CANCEL = -101;
        /// <summary>
        /// Returned only by Login when a sync-mode call arrives while _isSyncStarted is already
        /// set; OnSyncFinished uses it to ignore that refused call.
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
        
        /// <summary>
        /// Raised only for non-sync logins, on success and on failure alike; sync logins report
        /// through OnServerSyncFinished instead.
        /// </summary>
        public event Action<LoginResponse> OnLoginFinished;
        public event Action OnLoginStarted;
        
        public event Action<InviteData, PostMessageType, bool> OnSendMessageWithAppRequestFinished;
        public event Action<PostMessageType, bool> OnSendMessageWithoutAppRequestFinished;
        /// <summary>
        /// The arguments are data, type, isRequest, success, in that order. FireOnMessageAccepted
        /// takes success before isRequest but swaps them when it raises this event.
        /// </summary>
        public event Action<InviteData, PostMessageType, bool, bool> OnMessageAccepted;
        public event Action<FriendsBestScore> OnGetFriendsBestScore;
        
        /// <summary>
        /// Maps each message type to the sender ids (ppid) from the last sync. The live dictionary
        /// is returned, so callers see later removals and clears; it is null until Initialize runs.
        /// </summary>
        public Dictionary<PostMessageType, List<String>> Requests
        {
            get { return _requests; }
        }
        
        /// <summary>
        /// Same shape as Requests, holding the response side, for example lives sent back or
        /// gifted; accepted ids are removed from these lists.
        /// </summary>
        public Dictionary<PostMessageType, List<String>> Responses
        {
            get { return _responses; }
        }

        private readonly SocialView _view;
        private readonly ServerController _serverController;
        private readonly IIntegrationController _integrationController;
        private readonly ServerConfig _serverConfig;
        private readonly IWindowsController _windowsController;
        private readonly ILivesController _livesController;

        private Dictionary<PostMessageType, List<string>> _requests;
        private Dictionary<PostMessageType, List<string>> _responses;
        /// <summary>
        /// Ids of friends who were already asked for lives. The property and the public field
        /// expose the same list, but RefreshData swaps in a new instance on each sync, so a
        /// reference kept from before a sync goes stale.
        /// </summary>
        public List<String> AlreadyRequestedLives
        {
            get { return _alreadyRequestedLives; }
        }
        
        public  List<string> _alreadyRequestedLives = new List<string>();
        /// <summary>
        /// Saved login data, read in Initialize and written back after each successful login and on
        /// logout. A Type other than None is what IsLogined, WasLoginedBefore and GetCurrentType
        /// treat as logged in.
        /// </summary>
        private SocialData _socialData;
        /// <summary>
        /// Profile fetched from the integration controller during the login chain. It stays null
        /// until the invitable-friends step has run and is set back to null on logout.
        /// </summary>
        private SocialProfile _userProfile;
        /// <summary>
        /// Friends who already use the app, filled by the login chain; RefreshData sends their ids
        /// to the server.
        /// </summary>
        private List<SocialProfile> _appFriends = new List<SocialProfile>();
        /// <summary>
        /// Friends who do not yet use the app: the integration's invitable list with every app
        /// friend's uid removed.
        /// </summary>
        private List<SocialProfile> _invitableFriends = new List<SocialProfile>();
        private bool socialProfileChanged;
        /// <summary>
        /// Stores app friends and friends' best scores through ReadData/WriteData, so
        /// GetCachedAppFrirends and the cache lookups still work before a fresh login in a new
        /// session.
        /// </summary>
        private SocialDataHolder _socialDataHolder = new SocialDataHolder();
        /// <summary>
        /// Set by a sync-mode Login and cleared only in OnSyncFinished, so at most one server sync
        /// chain runs at a time.
        /// </summary>
        private bool _isSyncStarted = false;
        private bool _isAppFriendsReceived = false;
        private bool _isInvFriendsReceived = false;

        /// <summary>
        /// Only stores the injected services; all loading of saved data waits for Initialize.
        /// </summary>
        public SocialController(SocialView view, ServerController serverController,
            IIntegrationController integrationController,
            ServerConfig serverConfig, IWindowsController windowsController,
            ILivesController livesController)
        {
            _view = view;
            _serverController = serverController;
            _integrationController = integrationController;
            _serverConfig = serverConfig;
            _windowsController = windowsController;
            _livesController = livesController;
        }

        public void Initialize()
        {
            // Registers the analytics handler with the event subscriptions, so the events this
            // class publishes can reach it.
            EventSubscriptions.Add<EventHandlers.SendAnalytics>();
            
            // Must come before any call that reads _socialData. WasLoginedBefore and similar
            // members read its fields without a null check.
            _socialData = PlayerPrefsSaver.ReadSocialData();
            
            _socialDataHolder.ReadData();
            // Both dictionaries start empty, so GetTotalMessagesCount returns 0 until the first
            // sync fills them.
            _requests = new Dictionary<PostMessageType, List<string>>();
            _responses = new Dictionary<PostMessageType, List<string>>();
              
            // Set here and again at the start of every Login, so the web view's close button uses
            // the current language.
            WebViewObject.ExitButtonLabel = LanguageController.GetText(LangElement.ButtonLabelClose);
        }

        /// <summary>
        /// Reports through one of three paths. With no reachability it opens the NoInternet window
        /// and calls only noInternetCallback, so checkingFinished is never called. Without a saved
        /// login it hands checkingFinished to the auth window. With a saved login it calls
        /// checkingFinished(true) at once.
        /// </summary>
        public void CheckAuthAndLoginIfOffline(Action<bool> checkingFinished, AuthWindowCallReason authWindowCallReason, Action noInternetCallback = null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                if (noInternetCallback != null)
                {
                    noInternetCallback();
                }
                return;
            }
            // IsLogined reads the saved type, not the integration controller's own session flag.
            if (!IsLogined())
            {
                // The auth window receives the last used network type so it can preselect it; that
                // window decides when checkingFinished runs.
                _windowsController.OpenWindow(WindowType.Auth, new AuthWindowParams(checkingFinished, authWindowCallReason, UserDataHolder.GetLastSocialType()));
            }
            else
            {
                if (checkingFinished != null)
                {
                    checkingFinished(true);
                }  
            }
        }

        /// <summary>
        /// Starts the login chain described above; callback receives the final LoginResponse,
        /// whether it succeeded or failed. With sync set, the chain also refreshes server data but
        /// does not raise OnLoginFinished.
        /// </summary>
        public void Login(SocialNetworkType type, Action<LoginResponse> callback, bool sync = false)
        {
            EventPublisher.Publish(new SocialLoginStarted());
            
            if (OnLoginStarted != null)
            {
                OnLoginStarted();
            }
            
            WebViewObject.ExitButtonLabel = LanguageController.GetText(LangElement.ButtonLabelClose);
            if (IsInternet())
            {
                if (sync)
                {
                    // A second sync while one is running fails at once with CODE_ALREADY_SYNC and
                    // leaves the flag set, because OnSyncFinished ignores that code.
                    if (_isSyncStarted)
                    {
                        LoginResponse response = new LoginResponse();
                        response.Text = "syncronization already started";
                        response.Code = CODE_ALREADY_SYNC;
                        Log.Info("syncronization already started");
                        OnLoginQueryFailed(callback, response, sync);
                        return;
                    }
                    // The flag is set only on the reachable path. An offline sync still reaches
                    // OnSyncFinished through OnLoginQueryFailed, which clears the flag anyway.
                    _isSyncStarted = true;
                }

                // UserOpenedAuthForm is published only while no login type is saved, that is, for
                // a first login or a login after a logout.
                if (!WasLoginedBefore())
                {
                    EventPublisher.Publish(new UserOpenedAuthForm(type));
                }
                
                var loginOptions = new LoginOptions();
                loginOptions.SocialNetwork = type;
                // The integration answers asynchronously; everything after this continues in
                // OnNetworkLoginFinished.
                _integrationController.Login(loginOptions, response =>
                {
                    OnNetworkLoginFinished(response, callback, sync);
                });
            }
            else
            {
                LoginResponse response = new LoginResponse();
                response.Text = "No internet";
                response.Code = CODE_NO_INTERNET;

                OnLoginQueryFailed(callback, response, sync);
            }
        }

        /// <summary>
        /// Derived from the saved type. For example, a saved VK login gives "vk", and None or any
        /// other network gives an empty string.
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
            }

            return String.Empty;
        }

        /// <summary>
        /// Becomes true once the login chain has stored the app friends list. Logout does not touch
        /// it.
        /// </summary>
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
            // Moves the rest of the chain into LoginIenumerator, run through
            // CoroutineExtensions.Execute, so it can wait across frames.
            CoroutineExtensions.Execute(LoginIenumerator(loginResponse,callback, sync));
        }

        IEnumerator LoginIenumerator(LoginResponse loginResponse,Action<LoginResponse> callback, bool sync = false)
        {
            // Waits for Unity's unused-asset unload to complete and then one more frame before
            // going on with the chain.
            yield return Resources.UnloadUnusedAssets();
            yield return null;
            // Reachability is checked again because it may have changed while the integration
            // login was in progress.
            if (IsInternet())
            {
                // Code 10 is the only result that continues the chain; any other code is passed
                // unchanged to OnLoginQueryFailed.
                if (loginResponse.Code == 10)
                {
                    var options = new GetFriendsOptions();
                    options.InApp = true;
                    // With the integration now reporting a session, GetFriends goes straight to
                    // the integration controller; otherwise it would open the auth window through
                    // ChooseSocialNetwork.
                    GetFriends(options, inAppFriends => OnGetAppFriendsFinished(inAppFriends, callback, loginResponse, sync));
                }
                else
                {
                    OnLoginQueryFailed(callback, loginResponse, sync);
                }
            }
            else
            {
                loginResponse.Code = CODE_NO_INTERNET;
                OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }

        private void OnGetAppFriendsFinished(FriendsListResponse friendsListResponse, Action<LoginResponse> callback,
            LoginResponse loginResponse, bool sync = false)
        {
            if (IsInternet())
            {
                if (friendsListResponse.Code == 10)
                {
                    EventPublisher.Publish(new UserGotAppFriends(GetCurrentType()));
                    // The received list is stored both in memory and in the holder's cache, and
                    // written out before the event is published.
                    _appFriends = friendsListResponse.FriendsList;
                    _socialDataHolder.Container.AppFriends = _appFriends;
                    _socialDataHolder.WriteData();
                    EventPublisher.Publish(new GetAppFriendsFinishedEvent(_appFriends));
                    var options = new GetFriendsOptions();
                    options.InApp = false;
                    // The invitable-friends request runs only after app friends are stored,
                    // because OnGetInvFriendsFinished filters against _appFriends.
                    GetFriends(options,
                        invFriends => OnGetInvFriendsFinished(invFriends, callback, loginResponse, sync));
                    _isAppFriendsReceived = true;
                }
                else
                {
                    // The friends request's code replaces the login code, so the caller sees why
                    // the chain stopped.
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
        /// Filters out app friends, then loads the user's profile and starts the server refresh.
        /// The profile must be set before RefreshData, which copies its names into the sync
        /// request.
        /// </summary>
        private void OnGetInvFriendsFinished(FriendsListResponse invFriends, Action<LoginResponse> callback, LoginResponse loginResponse, bool sync = false)
        {
            if (IsInternet())
            {
                if (invFriends.Code == 10)
                {
                    EventPublisher.Publish(new UserGotAllFriends(GetCurrentType()));
                    // Removes every invitable entry whose uid matches an app friend. For example,
                    // app friends {A, B} and invitable {A, C, D} leave invitable {C, D}.
                    for (int j = 0; j < _appFriends.Count; j++)
                    {
                        for (int i = 0; i < invFriends.FriendsList.Count; i++)
                        {
                            if (_appFriends[j].Uid == invFriends.FriendsList[i].Uid)
                            {
                                invFriends.FriendsList.Remove(invFriends.FriendsList[i]);
                            }
                        }
                    }

                    _invitableFriends = invFriends.FriendsList;
                    // This overload takes no callback and returns the profile directly;
                    // OnRefreshDataFinihed later reads its names and picture URL.
                    _userProfile = _integrationController.GetUserProfile();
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

        /// <summary>
        /// Raises the C# event and then publishes SocialLoginFinished with _userProfile, which is
        /// still null if the chain failed before the invitable-friends step.
        /// </summary>
        private void FireOnLoginFinishedEvent(LoginResponse loginResponse)
        {
            if (OnLoginFinished != null)
            {
                OnLoginFinished(loginResponse);
            }
            
            EventPublisher.Publish(new SocialLoginFinished(loginResponse, _userProfile));
        }

        /// <summary>
        /// On success it saves the new login, records the last network and user id, and notifies
        /// listeners; on failure it reports code -11 through OnLoginQueryFailed.
        /// </summary>
        private void OnRefreshDataFinihed(bool dataRefreshed, LoginResponse loginResponse, Action<LoginResponse> callback, bool sync = false)
        {
            if (dataRefreshed)
            {
                // RewardToken is true only while no user id has ever been saved. Logout keeps the
                // stored UserId, so logging in again later gives false.
                if (NeverLoginedBefore())
                {
                    EventPublisher.Publish(new UserLoggedFirstTime());
                    loginResponse.RewardToken = true;
                }
                else
                {
                    loginResponse.RewardToken = false;
                }
                
                // Clear runs before the fields are refilled, so no field from an earlier account
                // survives. UserName joins first and last name with one space, for example "Ann"
                // and "Lee" give "Ann Lee".
                _socialData.Clear();
                _socialData.UserId = loginResponse.UserId;
                _socialData.UserName = _userProfile.FirstName +" "+_userProfile.LastName;
                _socialData.UserPic = _userProfile.PictureUrl;
                _socialData.Type = loginResponse.Type;
                _socialData.AccessToken = loginResponse.AccessToken;
                
                PlayerPrefsSaver.WriteSocialData(_socialData);
                
                // These saved values are what IsResetProgress compares against at the next login.
                UserDataHolder.SetLastSocialType(_socialData.Type);
                UserDataHolder.SetLastSocialUserId(_socialData.UserId);
                UserDataHolder.WriteUserData();

                // A sync login skips OnLoginFinished but still runs the callback, which for
                // StartSync is OnSyncFinished.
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
                loginResponse.Code = -11;
                OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }

        /// <summary>
        /// Reports a failed login step. If the integration holds a session, this is not a sync and
        /// no login type is saved, it logs that session out first so a half-done first login leaves
        /// nothing behind. In every other case it reports at once.
        /// </summary>
        private void OnLoginQueryFailed(Action<LoginResponse> callback, LoginResponse response, bool sync)
        {
            if (_integrationController.IsLogined() && !sync)
            {
                if (!WasLoginedBefore())
                {
                    // The OnLoginFinished event and the callback run only after Logout's
                    // integration callback, so they see the cleared state.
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
            
            // AuthFailed is published in every branch, right after the report is dispatched. In
            // the logout branch it can therefore come before the callback runs.
            EventPublisher.Publish(new AuthFailed(response.Text));
        }

        /// <summary>
        /// Sends the login to the game server and rebuilds the message lists from its answer,
        /// reporting true or false to callback. With sync turned off in the config it reports true
        /// without any server call, and the lists stay as they were.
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
            
            var authRequestData = new AuthRequestData();
            authRequestData.Id = response.UserId;
            // The server receives only the uids of app friends, not their profiles.
            var appFriendsIds = new List<string>();
            foreach (var profile in _appFriends)
            {
                appFriendsIds.Add(profile.Uid);
            }
                   
            authRequestData.Friends = appFriendsIds;
            authRequestData.type = response.Type;
            authRequestData.AccessToken = response.AccessToken;
            authRequestData.SecretKey = string.Empty;
                 
            if (_userProfile != null)
            {
                authRequestData.FirstName = _userProfile.FirstName;
                authRequestData.LastName = _userProfile.LastName;
                authRequestData.sex = _userProfile.Sex;
            }

            // Local progress is reset before the server sync when the login belongs to a different
            // account than the last one, as IsResetProgress decides.
            if (IsResetProgress(response))
            {
                UserDataHolder.ResetUserProgress();
            }
                   
            _serverController.Sync(authRequestData, syncResponse =>
            {
                // A null sync response is the only failure case here; it leads to code -11 in
                // OnRefreshDataFinihed.
                if (syncResponse != null)
                {
                    UserDataHolder.ChangeLocalData(syncResponse);
                    // The clears must come first, because AddRequest and AddResponse use
                    // Dictionary.Add, which throws if a type key is already present.
                    _requests.Clear();
                    _responses.Clear();
                    AddRequest(PostMessageType.Lives, syncResponse.sync.requests.get_life);
                    AddResponse(PostMessageType.Lives, syncResponse.sync.responses.get_life);
                    AddResponse(PostMessageType.LivesGift, syncResponse.sync.responses.life_gift);
                    _alreadyRequestedLives = new List<string>();
                    // Keeps only ids whose countdown value is still later than the server time.
                    // For example, with server_time 1000 and entries u1=1200 and u2=900, only u1
                    // is kept.
                    foreach (var request in syncResponse.sync.countdown_requested_lives)
                    {
                        if (syncResponse.server_time < request.Value)
                        {
                            _alreadyRequestedLives.Add(request.Key);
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
        /// Decides whether a login switches to a different account. If no network was saved, the
        /// answer is false. A different network gives true. The same network gives true only when a
        /// saved user id exists and differs from the new one: saved VK "1" against a VK login "2"
        /// gives true, and an empty saved id gives false.
        /// </summary>
        private bool IsResetProgress(LoginResponse response)
        {
            bool isReset = false;
            if (UserDataHolder.GetLastSocialType() != SocialNetworkType.None)
            {
                if (UserDataHolder.GetLastSocialType() == response.Type)
                {
                    if (!String.IsNullOrEmpty(UserDataHolder.GetLastSocialUserId()) && UserDataHolder.GetLastSocialUserId() != response.UserId)
                    {
                        //reset progress
                        isReset = true;
                    }
                }
                else
                {
                    //reset progress
                    isReset = true;
                }
            }

            return isReset;
        }

        /// <summary>
        /// Collects each mail item's ppid into a new list under the given type; the type must not
        /// already be a key in _requests.
        /// </summary>
        private void AddRequest(PostMessageType type, List<ServerDataModel.BaseSocialMailItem> mail)
        {
            List<String> list = new List<string>();
            foreach (var item in mail)
            {
                list.Add(item.ppid);
            }
            _requests.Add(type, list);
        }
        /// <summary>
        /// Same as AddRequest, but the list goes into _responses.
        /// </summary>
        private void AddResponse(PostMessageType type, List<ServerDataModel.BaseSocialMailItem> mail)
        {
            List<String> list = new List<string>();
            foreach (var item in mail)
            {
                list.Add(item.ppid);
            }
            _responses.Add(type, list);
        }

        /// <summary>
        /// Logs in again with the saved network in sync mode, so the server data is refreshed. The
        /// result reaches OnSyncFinished and OnServerSyncFinished rather than OnLoginFinished.
        /// </summary>
        public void StartSync()
        {
            Login(_socialData.Type, OnSyncFinished, true);
        }

        /// <summary>
        /// UserGotUserData is published whatever the result, but not for a call refused because a
        /// sync is already running.
        /// </summary>
        private void OnSyncFinished(LoginResponse result)
        {
            // Returning here leaves _isSyncStarted set, because the sync that set it is still
            // running.
            if (result.Code == CODE_ALREADY_SYNC)
            {
                return;
            }

            _isSyncStarted = false;
            
            if (OnServerSyncFinished != null)
            {
                // Listeners get true only for code 10; every other code, including no internet,
                // gives false.
                OnServerSyncFinished(result.Code == 10);
            }
            
            EventPublisher.Publish(new UserGotUserData(GetCurrentType()));
        }

        /// <summary>
        /// With no reachability it returns CODE_NO_INTERNET at once. With an integration session it
        /// posts directly. Otherwise it opens the auth window, logs in with the chosen network and
        /// then posts.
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
                    // ChooseSocialNetwork reports the saved type once the auth window finishes, so
                    // None means no login was saved.
                    ChooseSocialNetwork(type =>
                    {
                        OnPostWallSocialNetworkChoosen(type, post, callback);
                    });
                }
            }
            else
            {
                BaseResponse response = new BaseResponse();
                response.Code = CODE_NO_INTERNET;
                response.Text = "No internet";
                callback(response);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// None is reported as CODE_USER_CANCEL without trying a login. Any other type starts a
        /// normal, non-sync Login before the post.
        /// </summary>
        public void OnPostWallSocialNetworkChoosen(SocialNetworkType type, PostWallData post, Action<BaseResponse> callback)
        {
            if (type == SocialNetworkType.None)
            {
                BaseResponse response = new BaseResponse();
                response.Text = "Cancel";
                response.Code = CODE_USER_CANCEL;
                callback(response);
                return;
            }
            Login(type, loginResponse =>
            {
                PostWallLoginFinished(loginResponse, post, callback);
            });
        }

        /// <summary>
        /// Maps the login result onto the post callback. Code 10 posts and leaves the callback to
        /// the integration controller, -13 becomes CODE_USER_CANCEL with text "Cancel", and any
        /// other code and text are copied as is; for example, a login ending with -11 reports -11.
        /// </summary>
        public void PostWallLoginFinished(LoginResponse loginResponse, PostWallData post, Action<BaseResponse> callback)
        {
            BaseResponse response = new BaseResponse();
            switch (loginResponse.Code)
            {
                case 10:
                    _integrationController.WallPost(post, callback);
                    return;
                case -13:
                    response.Text = "Cancel";
                    response.Code = CODE_USER_CANCEL;
                    break;
                default:
                    response.Text = loginResponse.Text;
                    response.Code = loginResponse.Code;
                    break;
            }
            callback(response);
        }

        /// <summary>
        /// Same as PostWall, but the result is turned into OnPostFinished and PostWallFinishedEvent
        /// instead of a caller callback.
        /// </summary>
        public void PostWallNoCallback(PostWallData data)
        {
            PostWall( data, response =>
            {
                FirePostFinishedEvent(response,data);
                             
            });
        }
        
        /// <summary>
        /// Success means Code == 10. Both the C# event and the published event get the same flag
        /// and data.
        /// </summary>
        public void FirePostFinishedEvent(BaseResponse response, PostWallData data)
        {
            if (OnPostFinished != null)
            {
                OnPostFinished(response.Code == 10, data);
            }

            EventPublisher.Publish(new PostWallFinishedEvent(response.Code == 10, data));
        }

        /// <summary>
        /// Same three-way pattern as PostWall: no internet, a direct call with a session, or the
        /// auth window and Login first, with the same mapping of -13 to CODE_USER_CANCEL.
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
                    ChooseSocialNetwork(type =>
                    {
                        if (type == SocialNetworkType.None)
                        {
                            BaseResponse response = new BaseResponse();
                            response.Text = "Cancel";
                            response.Code = CODE_USER_CANCEL;
                            callback(response);
                            return;
                        }
                        Login(type, loginResponse =>
                        {
                            BaseResponse response = new BaseResponse();
                            switch (loginResponse.Code)
                            {
                                case 10:
                                    _integrationController.InviteFriends(invite, callback);
                                    return;
                                case -13:
                                    response.Text = "Cancel";
                                    response.Code = CODE_USER_CANCEL;
                                    break;
                                default:
                                    response.Text = loginResponse.Text;
                                    response.Code = loginResponse.Code;
                                    break;
                            }
                            callback(response);
                        });
                    });
                }
            }
            else
            {
                BaseResponse response = new BaseResponse();
                response.Code = CODE_NO_INTERNET;
                response.Text = "No internet";
                callback(response);
                ShowNoInternetMessage();
            }
        }
        
        /// <summary>
        /// Turns the result into OnInviteFinished and InviteFinishedEvent, with success meaning
        /// code 10.
        /// </summary>
        public void Invite(InviteData invite)
        {
            Invite(invite, result =>
            {
                if (OnInviteFinished != null)
                {
                    OnInviteFinished(result.Code == 10, invite);
                }

                EventPublisher.Publish(new InviteFinishedEvent(result.Code == 10, invite));
            });
        }

        /// <summary>
        /// Same pattern as Invite, ending in the integration's SendAppRequest. AcceptPost and
        /// SendPostMessageWithAppRequest reach this overload only after they have checked for an
        /// integration session.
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
                            BaseResponse response = new BaseResponse();
                            response.Text = "Cancel";
                            response.Code = CODE_USER_CANCEL;
                            callback(response);
                            return;
                        }
                        Login(type, loginResponse =>
                        {
                            BaseResponse response = new BaseResponse();
                            switch (loginResponse.Code)
                            {
                                case 10:
                                    _integrationController.SendAppRequest(data, callback);
                                    return;
                                case -13:
                                    response.Text = "Cancel";
                                    response.Code = CODE_USER_CANCEL;
                                    break;
                                default:
                                    response.Text = loginResponse.Text;
                                    response.Code = loginResponse.Code;
                                    break;
                            }
                            callback(response);
                        });
                    });
                }
            }
            else
            {
                BaseResponse response = new BaseResponse();
                response.Code = CODE_NO_INTERNET;
                response.Text = "No internet";
                callback(response);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Turns the result into OnAppRequestFinished and AppRequestFinishedEvent, with success
        /// meaning code 10.
        /// </summary>
        public void SendAppRequest(InviteData data)
        {
            SendAppRequest(data, result =>
            {
                if (OnAppRequestFinished != null)
                {
                    OnAppRequestFinished(result.Code == 10, data);
                }

                EventPublisher.Publish(new AppRequestFinishedEvent(result.Code == 10, data));
            });
        }

        /// <summary>
        /// Accepting a request first sends an app request to the same users and needs an
        /// integration session; accepting a response goes straight to the server. Every path that
        /// runs with internet ends in FireOnMessageAccepted, but the offline path only calls
        /// ShowNoInternetMessage and raises no event.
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
                        // Without an integration session the accept fails at once; unlike
                        // SendAppRequest's own fallback, no auth window is opened.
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
                return;
            }
        }

        /// <summary>
        /// Asks the server to accept messages from all of data.UserIds. It needs a saved login
        /// type, because the request carries the saved user id and network; a missing login, no
        /// reachability or a null server response all report false.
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
                    foreach (var for_remove in data.UserIds)
                    {
                        requestData.Friends.Add(for_remove);
                    }

                    requestData.type = _socialData.Type;

                    _serverController.AcceptPost(requestData, response =>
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
        /// Applies a successful accept to local state, then raises OnMessageAccepted and publishes
        /// MessageAcceptedEvent on success and failure alike.
        /// </summary>
        private void FireOnMessageAccepted(InviteData data, PostMessageType type, bool success, bool isRequest)
        {
            if (success)
            {
                if (!isRequest)
                {
                    switch (type) {
                        case PostMessageType.Lives:
                            // Accepting Lives adds one life per sender, so three user ids give +3,
                            // while a LivesGift always adds exactly 1. Accepted requests add no
                            // lives.
                            _livesController.IncreaseLives(data.UserIds.Length);
                            break;
                        case PostMessageType.LivesGift:
                            _livesController.IncreaseLives(1);
                            break;
                    }
                    
                    // Each accepted id is removed once from the matching list (List.Remove takes
                    // the first match). A type missing from the dictionary is skipped.
                    if (_responses.ContainsKey(type))
                    {
                        foreach (var remove in data.UserIds)
                        {
                            if (_responses[type].Contains(remove))
                            {
                                _responses[type].Remove(remove);
                            }
                        }
                    }
                }
                else
                {
                    if (_requests.ContainsKey(type))
                    {
                        foreach (var remove in data.UserIds)
                        {
                            if (_requests[type].Contains(remove))
                            {
                                _requests[type].Remove(remove);
                            }
                        }
                    }
                }
            }
            
            if (OnMessageAccepted != null)
            {
                OnMessageAccepted(data, type, isRequest, success);
            }

            EventPublisher.Publish(new MessageAcceptedEvent(data, type, isRequest, success));
        }

        /// <summary>
        /// Adds up the list sizes in both dictionaries. For example, requests {Lives:[a,b]} and
        /// responses {Lives:[c], LivesGift:[]} give 3.
        /// </summary>
        public int GetTotalMessagesCount()
        {
            int totalMessagesCount = 0;
            if (_requests != null)
            {
                foreach (var messagesList in _requests)
                {
                    totalMessagesCount += messagesList.Value.Count;
                }
            }
            
            if (_responses != null)
            {
                foreach (var messagesList in _responses)
                {
                    totalMessagesCount += messagesList.Value.Count;
                }
            }
            
            return totalMessagesCount;
        }

        /// <summary>
        /// Counts the non-empty lists rather than their items, so the same example gives 2. Both
        /// loops check for null, so calls before Initialize return 0.
        /// </summary>
        public int GetTotalNotEmptyMessagesTypes()
        {
            int notEmptyTypesCount = 0;
            if (_requests != null)
            {
                foreach (var messagesList in _requests)
                {
                    if (messagesList.Value.Count > 0)
                    {
                        notEmptyTypesCount++;
                    }
                }
            }

            if (_responses != null)
            {
                foreach (var messagesList in _responses)
                {
                    if (messagesList.Value.Count > 0)
                    {
                        notEmptyTypesCount++;
                    }
                }
            }
            return notEmptyTypesCount;
        }
               
        /// <summary>
        /// Sends an app request to data.UserIds and, if it returns code 10, posts the message to
        /// the server. Each outcome, including no session and no internet, ends in
        /// OnSendMessageWithAppRequestFinished.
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
                            // Passes a new list copied from the id array, which SendMessageImpl
                            // then places in the server request and, for Lives, adds to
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
        
        /// <summary>
        /// Posts to the server only, with no app request and no integration-session check;
        /// SendMessageImpl's checks on reachability and saved login are the only gates.
        /// </summary>
        public void SendPostMessageWithoutAppRequest(List<string> uids,PostMessageType type)
        {
            SendMessageImpl(uids, type, serverSuccess =>
            {
                FireOnSendMessageWithoutAppRequestFinished(type, serverSuccess);
            });
        }

        /// <summary>
        /// Raises only the C# event; unlike most results in this class, nothing goes to
        /// EventPublisher.
        /// </summary>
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
        /// Lives ids are added to _alreadyRequestedLives before the server answers. They stay there
        /// even if the post fails, until the next sync rebuilds the list. The request takes the
        /// sender id from _userProfile when a login chain in this session set it, else the stored user id.
        /// WasLoginedBefore only checks the stored type.
        /// </summary>
        private void SendMessageImpl(List<string> data, PostMessageType type, Action<bool> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {

                if (WasLoginedBefore())
                {
                    PostRequestData requestData = new PostRequestData();
                    requestData.Id = _userProfile != null ? _userProfile.Uid : _socialData.UserId;
                    requestData.type = _socialData.Type;
                    requestData.requestType = type;
                    // The caller's list goes into the request as it is.
                    requestData.Friends = data;

                    switch (type)
                    {
                        case PostMessageType.Lives:
                            _alreadyRequestedLives.AddRange(data);
                            break;
                        default:
                            break;
                    }

                    // A null result and a result with success false are both reported as false.
                    _serverController.PostMessage(requestData, sendMessageResult =>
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
        /// Does nothing, and raises no event, unless a login type is saved. A non-null response is
        /// turned into one FriendsLevelInfo (ppid and score) per entry, cached, and raised; a null
        /// response raises the event with null.
        /// </summary>
        public void GetFriendsBestScore(int seasonIndex, int levelIndex)
        {
            if (IsLogined())
            {
                BestScoreRequestData request = new BestScoreRequestData();
                request.Id = _socialData.UserId;
                request.type = _socialData.Type;
                request.season = seasonIndex;
                request.level = levelIndex;
                _serverController.GetBestFriends(request, response =>
                {
                    if (response != null)
                    {
                        FriendsBestScore score = new FriendsBestScore();
                        score.Level = levelIndex;
                        score.Season = seasonIndex;
                        foreach (var item in response.data)
                        {
                            FriendsLevelInfo info = new FriendsLevelInfo();
                            info.Score = item.data.score;
                            info.Uid = item.ppid;
                            score.LevelInfo.Add(info);
                        }
                        // The holder takes level before season, the reverse of this method's
                        // parameters; GetFriendsBestScoreCache uses the same order when it reads
                        // back.
                        _socialDataHolder.AddBestScore(response,levelIndex,seasonIndex);
                        FireOnGetFriendsBestScore(score);
                    }
                    else
                    {
                        FireOnGetFriendsBestScore(null);
                    }
                });
            }
        }

        /// <summary>
        /// Reads only what an earlier GetFriendsBestScore cached, with no server call; arguments
        /// are passed to the holder as level, season.
        /// </summary>
        public FriendsBestScore GetFriendsBestScoreCache(int seasonIndex, int levelIndex)
        {
            return _socialDataHolder.GetBestScore(levelIndex,seasonIndex);
        }
        
        private void FireOnGetFriendsBestScore(FriendsBestScore data)
        {
            if (OnGetFriendsBestScore != null)
            {
                OnGetFriendsBestScore(data);
            }
        }


        /// <summary>
        /// Same three-way pattern as PostWall, ending in the integration's GetUserProfile overload
        /// that takes a callback.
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
                            ProfileResponse response = new ProfileResponse();
                            response.Text = "Cancel";
                            response.Code = CODE_USER_CANCEL;
                            callback(response);
                            return;
                        }
                        Login(type, loginResponse =>
                        {
                            ProfileResponse response = new ProfileResponse();
                            switch (loginResponse.Code)
                            {
                                case 10:
                                    _integrationController.GetUserProfile(options, callback);
                                    return;
                                case -13:
                                    response.Text = "Cancel";
                                    response.Code = CODE_USER_CANCEL;
                                    break;
                                default:
                                    response.Text = loginResponse.Text;
                                    response.Code = loginResponse.Code;
                                    break;
                            }
                            callback(response);
                        });
                    });
                }
            }
            else
            {
                ProfileResponse response = new ProfileResponse();
                response.Code = CODE_NO_INTERNET;
                response.Text = "No internet";
                callback(response);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Same three-way pattern as PostWall; the login chain also uses it to fetch app friends
        /// (InApp true) and invitable friends (InApp false).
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
                            FriendsListResponse response = new FriendsListResponse();
                            response.Text = "Cancel";
                            response.Code = CODE_USER_CANCEL;
                            callback(response);
                            return;
                        }
                        Login(type, loginResponse =>
                        {
                            FriendsListResponse response = new FriendsListResponse();
                            switch (loginResponse.Code)
                            {
                                case 10:
                                    _integrationController.GetFriends(options, callback);
                                    return;
                                case -13:
                                    response.Text = "Cancel";
                                    response.Code = CODE_USER_CANCEL;
                                    break;
                                default:
                                    response.Text = loginResponse.Text;
                                    response.Code = loginResponse.Code;
                                    break;
                            }
                            callback(response);
                        });
                    });
                }
            }
            else
            {
                FriendsListResponse response = new FriendsListResponse();
                response.Code = CODE_NO_INTERNET;
                response.Text = "No internet";
                callback(response);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Opens the auth window for the PlayButton reason and ignores its success flag. The
        /// callback gets GetCurrentType afterwards, so callers see None whenever no login was
        /// saved.
        /// </summary>
        public void ChooseSocialNetwork(Action<SocialNetworkType> callback)
        {
            Action<bool> authResult = isSuccess =>
            {
                callback(GetCurrentType());
            };

            _windowsController.OpenWindow(WindowType.Auth,new AuthWindowParams(authResult, AuthWindowCallReason.PlayButton, UserDataHolder.GetLastSocialType())
            );
        }
        
        
        public void ShowNoInternetMessage()
        {
            
        }

        /// <summary>
        /// True while a login type is saved. Logout resets Type but keeps UserId, so after a logout
        /// this is false and NeverLoginedBefore is false as well.
        /// </summary>
        public bool WasLoginedBefore()
        {
            return _socialData.Type != SocialNetworkType.None;
        }

        /// <summary>
        /// True only while no user id has ever been saved, as Logout does not clear it;
        /// OnRefreshDataFinihed uses this to set RewardToken.
        /// </summary>
        public bool NeverLoginedBefore()
        {
            return string.IsNullOrEmpty(_socialData.UserId);
        }

        public SocialNetworkType GetPrevNetworkType()
        {
            return _socialData.Type;
        }

        /// <summary>
        /// With 50 or fewer friends it returns the stored list itself. Otherwise it returns a new
        /// run of 50 neighbours starting at a random offset; with 120 friends, Random.Range(0, 70)
        /// picks a start from 0 to 69.
        /// </summary>
        public List<SocialProfile> Get50InvitableFriends()
        {
            if (_invitableFriends.Count <= 50)
            {
                return _invitableFriends;
            }

            List<SocialProfile> profiles = new List<SocialProfile>();
            var max = _invitableFriends.Count - 50;
            var rand = UnityEngine.Random.Range(0, max);
            profiles = _invitableFriends.GetRange(rand, 50);

            return profiles;
        }

        /// <summary>
        /// Picks one invitable friend with equal odds, or returns null when the list is missing or
        /// empty.
        /// </summary>
        public SocialProfile GetRandomizedFriend()
        {
            if (_invitableFriends != null && _invitableFriends.Count > 0)
            {
                var rand = UnityEngine.Random.Range(0, _invitableFriends.Count);
                return _invitableFriends[rand];
            }
            return null;
        }
        
        /// <summary>
        /// Returns up to count distinct app friends in random order, with count capped at the list
        /// size. A pick already chosen (same reference) is retried by stepping ii back. With no app
        /// friends it returns null, even for count 0.
        /// </summary>
        public SocialProfile[] GetRandomizedAppFriends(int count)
        {
            if (count > _appFriends.Count)
            {
                count = _appFriends.Count;
            }
            SocialProfile[] friends = new SocialProfile[count];

            if (_appFriends != null && _appFriends.Count > 0)
            {
                int index = -1;

                for (int ii = 0; ii < count; ii++)
                {
                    index = UnityEngine.Random.Range(0, _appFriends.Count);
                    for (int jj = 0; jj < ii; jj++)
                    {
                        if (friends[jj] == _appFriends[index])
                        {
                            index = -1;
                            break;
                        }
                    }
                    if (index >= 0)
                    {
                        friends[ii] = _appFriends[index];
                    }
                    else
                    {
                        ii--;
                    }
                }

                return friends;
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
        /// Based on the saved type, not on the integration controller's session; PostWall and
        /// similar calls check the latter instead.
        /// </summary>
        public bool IsLogined()
        {
            return (GetCurrentType() != SocialNetworkType.None);
        }

        /// <summary>
        /// The null check lets this run before Initialize, when it returns None.
        /// </summary>
        public SocialNetworkType GetCurrentType()
        {
            if (_socialData != null)
            {
                return _socialData.Type;
            }

            return SocialNetworkType.None;
        }

        /// <summary>
        /// Live profile from the current session's login chain, null before it or after logout.
        /// </summary>
        public SocialProfile GetCurrentSocialProfile()
        {
            return _userProfile;
        }

        /// <summary>
        /// Built fresh on each call from the saved login data, so it is available without a session
        /// in this run; Name is the joined first and last name stored at login.
        /// </summary>
        public SocialProfile GetCurrentCashedSocialProfile()
        {
           return new SocialProfile()
           {
               Name = _socialData.UserName,
               Uid = _socialData.UserId,
               PictureUrl = _socialData.UserPic
           };
        }

        /// <summary>
        /// Publishes SocialLogoutStarted, then asks the integration to log out of the saved
        /// network. All clearing happens in its callback: the saved type, message lists, friend
        /// lists, profile, holder cache and server session. The caller's callback runs before
        /// OnLogoutFinished and SocialLogoutFinished.
        /// </summary>
        public void Logout(Action callback = null)
        {
            EventPublisher.Publish(new SocialLogoutStarted());
            
            _integrationController.Logout(result =>
            {
                // Only Type is reset, so UserId, name and picture stay saved and remain readable
                // through GetCurrentCashedSocialProfile.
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
                    _appFriends.Clear();
                }

                _userProfile = null;
                _socialDataHolder.Clean();
                _serverController.ResetSession();

                if (callback != null)
                    callback();
                if (OnLogoutFinished != null)
                {
                    OnLogoutFinished();
                }
                
                EventPublisher.Publish(new SocialLogoutFinished());
            }, _socialData.Type);
        }

        /// <summary>
        /// Unity's reachability only tells whether a network interface is available, not whether a
        /// server can be reached.
        /// </summary>
        public bool IsInternet()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>
        /// True from a sync-mode Login until OnSyncFinished handles its result.
        /// </summary>
        public bool IsSyncStarted()
        {
            return _isSyncStarted;
        }

        /// <summary>
        /// Searches only the in-memory app friends from this session's login, returning the first
        /// uid match or null.
        /// </summary>
        public SocialProfile GetFriendSocialProfile(string uid)
        {
            for (int ii = 0; ii < _appFriends.Count; ii++)
            {
                if (_appFriends[ii].Uid == uid)
                {
                    return _appFriends[ii];
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the holder's cached app friends instead, so lookups work before a fresh login
        /// has filled _appFriends.
        /// </summary>
        public SocialProfile GetAppFriendSocialProfileFromCache(string uid)
        {
            foreach (var item in _socialDataHolder.Container.AppFriends)
            {
                if (item.Uid == uid)
                {
                    return item;
                }
                
            }

            return null;
        }

        /// <summary>
        /// Falls back to a new empty list, which is not stored, whenever the holder, its container
        /// or the cached list is missing.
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
