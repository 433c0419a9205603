/*
 * Runs social-network login, friend lists, server sync and friend messages (lives requests,
 * responses and gifts), and gates wall posts, invites, app requests and profile or friend queries
 * behind a login when no adapter session is active. A login passes through a chain of callbacks:
 * adapter login, a coroutine, in-app friends, invitable friends, a server sync, and then writing
 * the saved SocialData and the player model. Any failure along the chain goes to
 * OnLoginQueryFailed. SocialData, the Requests and Responses dictionaries, both friend lists, the
 * loaded profile and the sync flag are shared by most methods. Initialize must run before any of
 * them, because it creates SocialData and both dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelmeTo;
using SelmeTo.BestScores.Data;
using Common;
using Languages;
using Legacy.Common.Coroutines;
using Legacy.Common.PostInitialize;
using Legacy.Common.PostInitialize.Modules;
using Lives;
using Models;
using Newtonsoft.Json;
using PostMessages;
using Server_Legacy;
using Social_Legacy.EventHandlers;
using Social_Legacy.Events;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Windows_Legacy;
using Windows_Legacy.Authorization;
using Zenject;

namespace Social_Legacy
{
    public class SocialController : IInitializable, ISocialController
    {
        /// <summary>
        /// Local result codes written into responses; in this class only code 10 from the adapter
        /// or login chain counts as success. CODE_ALREADY_SYNC lets the sync completion handler
        /// tell a refused second sync apart from a finished one.
        /// </summary>
        private const int CODE_NO_INTERNET = -99;
        private const int CODE_USER_CANCEL = -101;
        private const int CODE_ALREADY_SYNC = -103;

        /// <summary>
        /// Receives extra lives when accepted lives or lives-gift responses succeed in
        /// FireOnMessageAccepted.
        /// </summary>
        private readonly Lives.ILivesController _livesController;
        /// <summary>
        /// Uids already asked for lives. RefreshData rebuilds it from the server's countdowns, and
        /// SendMessageImpl appends recipients whenever a Lives message is sent.
        /// </summary>
        private List<string> _alreadyRequestedLives = new List<string>();
        /// <summary>
        /// Friends who already use the app, as returned by the adapter during login. GetAppFriends
        /// and GetCurrentAppFrirends return this same list object, so Logout's Clear empties lists
        /// that callers still hold.
        /// </summary>
        private List<SocialProfile> _appFriends = new List<SocialProfile>();

        /// <summary>
        /// Friends from the full friends query minus those matched against _appFriends during
        /// login.
        /// </summary>
        private List<SocialProfile> _invitableFriends = new List<SocialProfile>();

        /// <summary>
        /// Cache of app friends and best scores; Initialize loads it with ReadData, the login chain
        /// writes app friends into it, and Logout cleans it.
        /// </summary>
        private readonly SocialDataHolder _socialDataHolder = new SocialDataHolder();
        private readonly ServerConfig _serverConfig;

        private readonly ServerController _serverController;
        private readonly ISocialAdapterSelector _socialAdapterSelector;

        private AllProjectModulesInitialized _allProjectModulesInitialized;

        private bool _isAppFriendsReceived;

        private bool _isInvFriendsReceived;
        /// <summary>
        /// Set by Login only when sync is requested, and cleared by both sync completion handlers;
        /// it refuses a second sync login while one runs.
        /// </summary>
        private bool _isSyncStarted;

        /// <summary>
        /// Profile taken from the adapter after the invitable friends step; null before that and
        /// after Logout.
        /// </summary>
        private SocialProfile _userProfile;
        private bool socialProfileChanged;

        public SocialController(
            ServerController serverController,
            ISocialAdapterSelector socialAdapterSelector,
            ServerConfig serverConfig,
            ILivesController livesController,
            AllProjectModulesInitialized allProjectModulesInitialized)
        {
            _serverController = serverController;
            _socialAdapterSelector = socialAdapterSelector;
            _serverConfig = serverConfig;
            _livesController = livesController;
            _allProjectModulesInitialized = allProjectModulesInitialized;
        }

        /// <summary>
        /// Call once before any other member: it creates SocialData and the two message
        /// dictionaries that most methods dereference.
        /// </summary>
        public void Initialize()
        {
            // The handler only publishes SocialControllerInitialized, so other modules hear of
            // this controller after every project module has reported ready.
            _allProjectModulesInitialized = (Signal<AllProjectModulesInitialized>) _allProjectModulesInitialized +
                                            new Action(OnAllProjectModulesInitialized);

            EventSubscriptions.Add<SendAnalytics>();

            // Loads the saved login, including NetworkId and UserId, which IsLogined,
            // WasLoginedBefore and NeverLoginedBefore read.
            SocialData = PlayerPrefsSaver.ReadSocialData();
            _socialDataHolder.ReadData();

            // Both start empty and are refilled from server data by every successful RefreshData.
            Requests = new Dictionary<PostMessageContentId, List<string>>();
            Responses = new Dictionary<PostMessageContentId, List<string>>();
            WebViewObject.ExitButtonLabel = Localization.GetText(LocalizationStringId.ButtonLabelClose);
        }

        public SocialData SocialData { get; private set; }
        public event Action OnLogoutFinished;
        public event Action<bool, PostWallData> OnPostFinished;
        public event Action<bool, InviteData> OnInviteFinished;

        public event Action<bool, InviteData> OnAppRequestFinished;

        public event Action<bool> OnServerSyncFinished;

        public event Action<LoginResponse> OnLoginFinished;

        public event Action OnLoginStarted;

        public event Action<InviteData, PostMessageContentId, bool> OnSendMessageWithAppRequestFinished;
        public event Action<InviteData, PostMessageContentId, bool, bool> OnMessageAccepted;
        public event Action<BestScoresData> OnGetFriendsBestScore;

        /// <summary>
        /// Keyed by message kind, each list holding the ids of pending incoming requests;
        /// FireOnMessageAccepted removes entries after a successful accept.
        /// </summary>
        public Dictionary<PostMessageContentId, List<string>> Requests { get; private set; }
        public Dictionary<PostMessageContentId, List<string>> Responses { get; private set; }

        /// <summary>
        /// Returns the live list, so callers see later rebuilds only if they read the property
        /// again.
        /// </summary>
        public List<string> AlreadyRequestedLives => _alreadyRequestedLives;

        /// <summary>
        /// Three outcomes: without internet, the NoInternet window opens and only
        /// noInternetCallback runs, so checkingFinished is never called. Without a saved network,
        /// the Auth window opens and receives checkingFinished to call later. Otherwise
        /// checkingFinished(true) runs at once.
        /// </summary>
        public void CheckAuthAndLoginIfOffline(Action<bool> checkingFinished, AuthWindowCallReason authWindowCallReason,
            Action noInternetCallback = null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                noInternetCallback?.Invoke();
                return;
            }

            // IsLogined checks the saved SocialData network, not whether the adapter session is
            // active.
            if (!IsLogined())
            {
                WindowsManager.OpenWindow(WindowType.Auth,
                    new AuthWindowParams(checkingFinished, authWindowCallReason,
                        Model.Root.Player.Social.LastSocialNetworkId));
            }
            else
            {
                checkingFinished?.Invoke(true);
            }
        }

        /// <summary>
        /// Starts the login chain. Its end (success or failure) reaches callback through
        /// OnRefreshDataFinihed or OnLoginQueryFailed. With sync set, the final OnLoginFinished
        /// event and SocialLoginAndSyncFinished are not raised; only callback hears the result.
        /// </summary>
        public void Login(SocialNetworkId networkId, Action<LoginResponse> callback, bool sync = false)
        {
            if (OnLoginStarted != null)
            {
                OnLoginStarted();
            }

            WebViewObject.ExitButtonLabel = Localization.GetText(LocalizationStringId.ButtonLabelClose);

            if (IsInternet())
            {
                if (sync)
                {
                    // A second sync while one runs is answered at once with CODE_ALREADY_SYNC and
                    // leaves _isSyncStarted set for the running one.
                    if (_isSyncStarted)
                    {
                        var alreadySyncResponse = new LoginResponse {Text = "syncronization already started", Code = CODE_ALREADY_SYNC};
                        Log.Info("syncronization already started", LogContext.Default);
                        OnLoginQueryFailed(callback, alreadySyncResponse, true);
                        return;
                    }

                    _isSyncStarted = true;
                }

                // Published only when no network is saved, so it marks first-time opening of the
                // auth flow.
                if (!WasLoginedBefore()) EventPublisher.Publish(new UserOpenedAuthForm(networkId));

                var options = new LoginOptions { Social = networkId };

                // The adapter reply is handed to a global coroutine instead of being processed
                // inline.
                _socialAdapterSelector.Login(options, response => { OnNetworkLoginFinished(response, callback, sync); });
            }
            else
            {
                var response = new LoginResponse {Text = "No internet", Code = CODE_NO_INTERNET};
                // With sync set, this goes to the callback with sync=true, so no login-finished
                // event is raised.
                OnLoginQueryFailed(callback, response, sync);
            }
        }

        private void OnNetworkLoginFinished(LoginResponse loginResponse, Action<LoginResponse> callback,
            bool sync = false)
        {
            CoroutineExtensions.Execute(LoginIenumerator(loginResponse, callback, sync), ExecutingSpace.Global);
        }

        /// <summary>
        /// Waits for unused assets to unload and one more frame before it continues the chain. It
        /// checks internet again, since the connection may have dropped during the adapter login.
        /// </summary>
        private IEnumerator LoginIenumerator(LoginResponse loginResponse, Action<LoginResponse> callback,
            bool sync = false)
        {
            yield return Resources.UnloadUnusedAssets();

            yield return null;
            
            if (IsInternet())
            {
                if (loginResponse.Code == 10)
                {
                    // For a normal login, this is raised right after the network login, before
                    // friends and the server sync have finished.
                    if (!sync) EventPublisher.Publish(new SocialLoginFinished(loginResponse));

                    var friendsOptions = new GetFriendsOptions {InApp = true};

                    // The adapter reports itself logged in by now, so GetFriends goes straight to
                    // the adapter's app-friends query.
                    GetFriends(friendsOptions,
                        inAppFriends => { OnGetAppFriendsFinished(inAppFriends, callback, loginResponse, sync); });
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

        /// <summary>
        /// Second step: stores the app friends in memory and in the holder cache, then asks for the
        /// full friend list. A non-success code from the adapter replaces loginResponse.Code before
        /// the failure path runs.
        /// </summary>
        private void OnGetAppFriendsFinished(FriendsResponse friendsResponse, Action<LoginResponse> callback,
            LoginResponse loginResponse, bool sync = false)
        {
            if (IsInternet())
            {
                if (friendsResponse.Code == 10)
                {
                    EventPublisher.Publish(new UserGotAppFriends(GetCurrentType()));
                    _appFriends = friendsResponse.Friends;
                    _socialDataHolder.Container.AppFriends = _appFriends;
                    _socialDataHolder.WriteData();
                    EventPublisher.Publish(new GetAppFriendsFinishedEvent(_appFriends));

                    var friendsOptions = new GetFriendsOptions {InApp = false};
                    GetFriends(friendsOptions, invFriends =>
                    {
                        OnGetInvFriendsFinished(invFriends, callback, loginResponse, sync);
                    });
                    // Set after the invitable request is issued, not after it answers; it only
                    // says the app friends are in place.
                    _isAppFriendsReceived = true;
                }
                else
                {
                    loginResponse.Code = friendsResponse.Code;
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
        /// Third step: takes away from the invitable list the uids already among app friends. It
        /// then reads the user profile from the adapter and starts the server sync that finishes
        /// the login.
        /// </summary>
        private void OnGetInvFriendsFinished(FriendsResponse invFriends, Action<LoginResponse> callback,
            LoginResponse loginResponse, bool sync = false)
        {
            if (IsInternet())
            {
                if (invFriends.Code == 10)
                {
                    EventPublisher.Publish(new UserGotAllFriends(GetCurrentType()));

                    foreach (var appFriend in _appFriends)
                    for (var i = 0; i < invFriends.Friends.Count; i++)
                        if (appFriend.Uid == invFriends.Friends[i].Uid)
                            invFriends.Friends.Remove(invFriends.Friends[i]);

                    _invitableFriends = invFriends.Friends;
                    // Read here so that RefreshData can send the first name, last name and sex,
                    // and OnRefreshDataFinihed can build the display name.
                    _userProfile = _socialAdapterSelector.GetUserProfile();

                    RefreshData(loginResponse, dataRefreshed =>
                    {
                        OnRefreshDataFinihed(dataRefreshed, loginResponse, callback, sync);
                    });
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
        /// Raised only for non-sync logins, on success and on failure alike. On failure paths
        /// _userProfile may still be null or left over from an earlier step.
        /// </summary>
        private void FireOnLoginFinishedEvent(LoginResponse loginResponse)
        {
            if (OnLoginFinished != null) OnLoginFinished(loginResponse);

            EventPublisher.Publish(new SocialLoginAndSyncFinished(loginResponse, _userProfile));
        }

        public bool IsAppFriendsReceived()
        {
            return _isAppFriendsReceived;
        }

        public bool IsInvFriendsReceived()
        {
            return _isInvFriendsReceived;
        }

        /// <summary>
        /// Last step. On a successful sync it resets SocialData from the login response and
        /// profile, saves it, mirrors network and uid into the player model and reports success. A
        /// failed sync is reported as code -11 through the failure path.
        /// </summary>
        private void OnRefreshDataFinihed(bool dataRefreshed, LoginResponse loginResponse,
            Action<LoginResponse> callback, bool sync = false)
        {
            if (dataRefreshed)
            {
                // NeverLoginedBefore checks the saved UserId. Logout keeps that id, so the
                // RewardToken flag is true only when no user id was ever saved on this device.
                if (NeverLoginedBefore())
                {
                    EventPublisher.Publish(new UserLoggedFirstTime());
                    loginResponse.RewardToken = true;
                }
                else
                {
                    loginResponse.RewardToken = false;
                }

                SocialData.Clear();
                SocialData.UserId = loginResponse.UserId;
                // Example: FirstName "Ann" and LastName "Lee" give "Ann Lee".
                SocialData.UserName = _userProfile.FirstName + " " + _userProfile.LastName;
                SocialData.UserPic = _userProfile.PictureUrl;
                SocialData.NetworkId = loginResponse.SocialNetworkId;
                SocialData.AccessToken = loginResponse.AccessToken;

                // Saved before the model update, so a restart after this point restores the new
                // network and user id.
                PlayerPrefsSaver.WriteSocialData(SocialData);

                Model.Root.Player.Social.LastSocialNetworkId = SocialData.NetworkId;
                Model.Root.Player.Social.Profile.Uid = SocialData.UserId;
                Model.SetDirty();

                if (!sync) FireOnLoginFinishedEvent(loginResponse);
                if (callback != null) callback(loginResponse);
            }
            else
            {
                loginResponse.Code = -11;
                OnLoginQueryFailed(callback, loginResponse, sync);
            }
        }

        /// <summary>
        /// Handles every failed login step. If the adapter holds a session while no network is
        /// saved (a first login that failed partway), it logs out before reporting. AuthFailed is
        /// published in every case, including the refused second sync.
        /// </summary>
        private void OnLoginQueryFailed(Action<LoginResponse> callback, LoginResponse response, bool sync)
        {
            if (_socialAdapterSelector.IsLogined() && !sync)
            {
                if (!WasLoginedBefore())
                    Logout(() =>
                    {
                        if (!sync) FireOnLoginFinishedEvent(response);
                        if (callback != null) callback(response);
                    });
                else
                {
                    if (!sync) FireOnLoginFinishedEvent(response);
                    if (callback != null) callback(response);
                }
            }
            else
            {
                if (!sync) FireOnLoginFinishedEvent(response);
                if (callback != null) callback(response);
            }

            EventPublisher.Publish(new AuthFailed(response.Text));
        }

        /// <summary>
        /// Sends the user id, network, token, app-friend uids and, once loaded, the profile fields
        /// to the server. A non-null reply resyncs main progress and rebuilds the message
        /// dictionaries and the requested-lives list. A null reply only calls back with false.
        /// </summary>
        private void RefreshData(LoginResponse response, Action<bool> callback)
        {
            var authRequest = new AuthRequestData {Id = response.UserId};

            var friendsIds = new List<string>();
            foreach (var profile in _appFriends) friendsIds.Add(profile.Uid);

            authRequest.Friends = friendsIds;
            authRequest.NetworkId = response.SocialNetworkId;
            authRequest.AccessToken = response.AccessToken;

            if (_userProfile != null)
            {
                authRequest.FirstName = _userProfile.FirstName;
                authRequest.LastName = _userProfile.LastName;
                authRequest.Sex = _userProfile.Sex;
            }

            _serverController.Sync(authRequest, syncResponse =>
            {
                if (syncResponse != null)
                {
                    Model.Root.Player.Progress.MainProgress.Sync(syncResponse);
                    // The dictionaries must be emptied first, because AddRequest and AddResponse
                    // use Dictionary.Add, which throws when the key already exists.
                    Requests.Clear();
                    Responses.Clear();

                    AddRequest(PostMessageContentId.Lives, syncResponse.Sync.Requests.GetLife);
                    AddResponse(PostMessageContentId.Lives, syncResponse.Sync.Responses.GetLife);
                    AddResponse(PostMessageContentId.LivesGift, syncResponse.Sync.Responses.LifeGift);

                    _alreadyRequestedLives = new List<string>();
                    // Keeps only uids whose countdown value exceeds the server time. With
                    // ServerTime 1000, a uid at 1200 stays marked as requested and one at 900 is
                    // dropped.
                    foreach (var pair in syncResponse.Sync.CountdownRequestedLives)
                        if (syncResponse.ServerTime < pair.Value)
                            _alreadyRequestedLives.Add(pair.Key);

                    callback(true);
                }
                else
                {
                    callback(false);
                }
            });
        }

        /// <summary>
        /// Maps each mail item to its Ppid and stores the list under contentId. Requests must not
        /// already hold that key.
        /// </summary>
        private void AddRequest(PostMessageContentId contentId, List<BaseSocialMailItem> mail)
        {
            var ids = new List<string>();

            foreach (var message in mail)
            {
                ids.Add(message.Ppid);
            }

            Requests.Add(contentId, ids);
        }

        /// <summary>
        /// Same as AddRequest but fills Responses; the key must not already be present.
        /// </summary>
        private void AddResponse(PostMessageContentId contentId, List<BaseSocialMailItem> mail)
        {
            var ids = new List<string>();

            foreach (var message in mail)
            {
                ids.Add(message.Ppid);
            }

            Responses.Add(contentId, ids);
        }

        /// <summary>
        /// Runs a full login against the saved network with sync set. The result reaches
        /// OnSyncWithLoginFinished, not the login-finished event.
        /// </summary>
        public void StartSyncWithLogin()
        {
            Login(SocialData.NetworkId, OnSyncWithLoginFinished, true);
        }

        /// <summary>
        /// Syncs with the server from the stored uid and current network alone, with no adapter
        /// login and no access token set in the request.
        /// </summary>
        public void StartSyncWithoutLogin()
        {
            var syncData = new LoginResponse
            {
                UserId = PlayerInfo.SocialUid,
                SocialNetworkId = GetCurrentType()
            };

            RefreshData(syncData, OnSyncWithoutLoginFinished);
        }

        /// <summary>
        /// Clears the sync flag even though StartSyncWithoutLogin never sets it, then reports the
        /// outcome and publishes UserGotUserData.
        /// </summary>
        private void OnSyncWithoutLoginFinished(bool isSuccess)
        {
            _isSyncStarted = false;
            if (OnServerSyncFinished != null) OnServerSyncFinished(isSuccess);

            EventPublisher.Publish(new UserGotUserData(GetCurrentType()));
        }

        /// <summary>
        /// Called on success and on every failure of a sync login, which ends the sync started in
        /// Login. A refused second sync leaves the running one untouched.
        /// </summary>
        private void OnSyncWithLoginFinished(LoginResponse result)
        {
            if (result.Code == CODE_ALREADY_SYNC) return;
            _isSyncStarted = false;
            if (OnServerSyncFinished != null) OnServerSyncFinished(result.Code == 10);

            EventPublisher.Publish(new UserGotUserData(GetCurrentType()));
        }

        /// <summary>
        /// Common pattern, repeated in Invite, SendAppRequest, GetUserProfile and GetFriends.
        /// Without internet the callback gets CODE_NO_INTERNET. With an active adapter session the
        /// action runs directly. Otherwise the user is asked to pick a network, and the action runs
        /// only after that login returns code 10.
        /// </summary>
        public void PostWall(PostWallData post, Action<Response> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    _socialAdapterSelector.WallPost(post, callback);
                }
                else
                {
                    ChooseSocialNetwork(type => { OnPostWallSocialNetworkChoosen(type, post, callback); });
                }
            }
            else
            {
                var response = new Response
                {
                    Code = CODE_NO_INTERNET,
                    Text = "No internet"
                };

                callback(response);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// SocialNetworkId.None from ChooseSocialNetwork means no network was set after the auth
        /// window, and it is reported as a user cancel.
        /// </summary>
        public void OnPostWallSocialNetworkChoosen(SocialNetworkId networkId, PostWallData post,
            Action<Response> callback)
        {
            if (networkId == SocialNetworkId.None)
            {
                var response = new Response
                {
                    Text = "Cancel",
                    Code = CODE_USER_CANCEL
                };

                callback(response);
                return;
            }

            Login(networkId, loginResponse => { PostWallLoginFinished(loginResponse, post, callback); }, false);
        }

        /// <summary>
        /// Code 10 performs the post. Code -13 is rewritten as the cancel response. Any other login
        /// code and text pass straight to the caller.
        /// </summary>
        public void PostWallLoginFinished(LoginResponse loginResponse, PostWallData post, Action<Response> callback)
        {
            var response = new Response();

            switch (loginResponse.Code)
            {
                case 10:
                    _socialAdapterSelector.WallPost(post, callback);
                    break;
                case -13:
                    response.Text = "Cancel";
                    response.Code = CODE_USER_CANCEL;
                    callback(response);
                    break;
                default:
                    response.Text = loginResponse.Text;
                    response.Code = loginResponse.Code;
                    callback(response);
                    break;
            }
        }

        /// <summary>
        /// Fire-and-forget variant: the outcome goes to OnPostFinished and PostWallFinishedEvent,
        /// with success meaning code 10.
        /// </summary>
        public void PostWallNoCallback(PostWallData data)
        {
            PostWall(data, response => { FirePostFinishedEvent(response, data); });
        }

        public void FirePostFinishedEvent(Response response, PostWallData data)
        {
            if (OnPostFinished != null) OnPostFinished(response.Code == 10, data);
            EventPublisher.Publish(new PostWallFinishedEvent(response.Code == 10, data));
        }

        /// <summary>
        /// Reports through OnInviteFinished and InviteFinishedEvent instead of a callback; success
        /// means code 10.
        /// </summary>
        public void Invite(InviteData invite)
        {
            Invite(invite, result =>
            {
                if (OnInviteFinished != null) OnInviteFinished(result.Code == 10, invite);

                EventPublisher.Publish(new InviteFinishedEvent(result.Code == 10, invite));
            });
        }

        /// <summary>
        /// Same no-internet, direct, choose-network-then-login flow as PostWall, ending in the
        /// adapter's InviteFriends.
        /// </summary>
        public void Invite(InviteData invite, Action<Response> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    _socialAdapterSelector.InviteFriends(invite, callback);
                }
                else
                {
                    ChooseSocialNetwork(type =>
                    {
                        if (type == SocialNetworkId.None)
                        {
                            var response = new Response
                            {
                                Text = "Cancel",
                                Code = CODE_USER_CANCEL
                            };

                            callback(response);
                        }
                        else
                        {
                            Login(type, loginResponse =>
                            {
                                var response = new Response();

                                switch (loginResponse.Code)
                                {
                                    case 10:
                                        _socialAdapterSelector.InviteFriends(invite, callback);
                                        break;
                                    case -13:
                                        response.Text = "Cancel";
                                        response.Code = CODE_USER_CANCEL;
                                        callback(response);
                                        break;
                                    default:
                                        response.Text = loginResponse.Text;
                                        response.Code = loginResponse.Code;
                                        callback(response);
                                        break;
                                }
                            }, false);
                        }
                    });
                }
            }
            else
            {
                var response = new Response
                {
                    Code = CODE_NO_INTERNET,
                    Text = "No internet"
                };

                callback(response);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Reports through OnAppRequestFinished and AppRequestFinishedEvent; success means code 10.
        /// </summary>
        public void SendAppRequest(InviteData data)
        {
            SendAppRequest(data, result =>
            {
                if (OnAppRequestFinished != null) OnAppRequestFinished(result.Code == 10, data);

                EventPublisher.Publish(new AppRequestFinishedEvent(result.Code == 10, data));
            });
        }

        /// <summary>
        /// Same flow as PostWall, ending in the adapter's SendAppRequest; AcceptPost and
        /// SendPostMessageWithAppRequest also call this overload directly.
        /// </summary>
        private void SendAppRequest(InviteData data, Action<Response> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    _socialAdapterSelector.SendAppRequest(data, callback);
                }
                else
                {
                    ChooseSocialNetwork(type =>
                    {
                        if (type == SocialNetworkId.None)
                        {
                            var response = new Response
                            {
                                Text = "Cancel",
                                Code = CODE_USER_CANCEL
                            };

                            callback(response);
                        }
                        else
                        {
                            Login(type, loginResponse =>
                            {
                                var response = new Response();

                                switch (loginResponse.Code)
                                {
                                    case 10:
                                        _socialAdapterSelector.SendAppRequest(data, callback);
                                        break;
                                    case -13:
                                        response.Text = "Cancel";
                                        response.Code = CODE_USER_CANCEL;
                                        callback(response);
                                        break;
                                    default:
                                        response.Text = loginResponse.Text;
                                        response.Code = loginResponse.Code;
                                        callback(response);
                                        break;
                                }
                            }, false);
                        }
                    });
                }
            }
            else
            {
                var response = new Response
                {
                    Code = CODE_NO_INTERNET,
                    Text = "No internet"
                };

                callback(response);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Accepting a request first sends an app request through the adapter and only then tells
        /// the server. Accepting a response goes straight to the server. Without internet no accept
        /// event is raised at all.
        /// </summary>
        public void AcceptPost(InviteData data, PostMessageContentId contentId, bool isRequest)
        {
            if (IsInternet())
            {
                if (isRequest)
                {
                    if (_socialAdapterSelector.IsLogined())
                    {
                        SendAppRequest(data, appRequestResult =>
                        {
                            if (appRequestResult.Code == 10)
                            {
                                AcceptRequestImpl(data, contentId, isRequest, success =>
                                {
                                    FireOnMessageAccepted(data, contentId, success, isRequest);
                                });
                            }
                            else
                            {
                                FireOnMessageAccepted(data, contentId, false, isRequest);
                            }
                        });
                    }
                    else
                    {
                        // Without an adapter session the accept fails at once and no login is
                        // offered here.
                        FireOnMessageAccepted(data, contentId, false, isRequest);
                    }
                }
                else
                {
                    AcceptRequestImpl(data, contentId, isRequest, success =>
                    {
                        FireOnMessageAccepted(data, contentId, success, isRequest);
                    });
                }
            }
            else
            {
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Adds the list lengths of both dictionaries. Example: Requests {Lives:[a,b]} and
        /// Responses {Lives:[c], LivesGift:[]} give 3.
        /// </summary>
        public int GetTotalMessagesCount()
        {
            var sum = 0;
            if (Requests != null)
            {
                foreach (var requestType in Requests)
                {
                    sum += requestType.Value.Count;
                }
            }

            if (Responses != null)
            {
                foreach (var responseType in Responses)
                {
                    sum += responseType.Value.Count;
                }
            }

            return sum;
        }

        /// <summary>
        /// Counts keys whose list is non-empty across both dictionaries. The example above gives 2,
        /// because the empty LivesGift list is skipped.
        /// </summary>
        public int GetTotalNotEmptyMessagesTypes()
        {
            var sum = 0;
            if (Requests != null)
            {
                foreach (var requestType in Requests)
                {
                    if (requestType.Value.Count > 0)
                        sum++;
                }
            }

            if (Responses != null)
            {
                foreach (var responseType in Responses)
                {
                    if (responseType.Value.Count > 0)
                        sum++;
                }
            }

            return sum;
        }

        /// <summary>
        /// Sends the adapter app request first and posts to the server only when it returns code
        /// 10. Every failure still raises OnSendMessageWithAppRequestFinished with false.
        /// </summary>
        public void SendPostMessageWithAppRequest(InviteData data, PostMessageContentId contentId)
        {
            if (IsInternet())
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    SendAppRequest(data, appRequestResult =>
                    {
                        if (appRequestResult.Code == 10)
                        {
                            // UserIds is copied into a new list, because SendMessageImpl sends it
                            // as the request's Friends and, for Lives, appends it to
                            // _alreadyRequestedLives.
                            SendMessageImpl(new List<string>(data.UserIds), contentId,
                                serverSuccess => { FireOnSendMessageWithAppRequestFinished(data, contentId, serverSuccess); });
                        }
                        else
                        {
                            FireOnSendMessageWithAppRequestFinished(data, contentId, false);
                        }
                    });
                }
                else
                {
                    FireOnSendMessageWithAppRequestFinished(data, contentId, false);
                }
            }
            else
            {
                FireOnSendMessageWithAppRequestFinished(data, contentId, false);
                ShowNoInternetMessage();
            }
        }

        public event Action<PostMessageContentId, bool> OnSendMessageWithoutAppRequestFinished;

        /// <summary>
        /// Server-only send with no adapter app request; the result is raised through
        /// OnSendMessageWithoutAppRequestFinished.
        /// </summary>
        public void SendPostMessageWithoutAppRequest(List<string> uids, PostMessageContentId contentId)
        {
            SendMessageImpl(uids, contentId, serverSuccess => { FireOnSendMessageWithoutAppRequestFinished(contentId, serverSuccess); });
        }

        /// <summary>
        /// Does nothing while no network is saved, so listeners get no event in that case. A null
        /// server reply raises the event with null. A reply is first cached, then raised from the
        /// cache.
        /// </summary>
        public void GetFriendsBestScore(int seasonIndex, int levelIndex)
        {
            if (IsLogined())
            {
                var data = new BestScoreRequestData
                {
                    Id = SocialData.UserId,
                    NetworkId = SocialData.NetworkId,
                    Season = seasonIndex,
                    Level = levelIndex
                };
                _serverController.GetBestFriends(data, response =>
                {
                    if (response == null)
                    {
                        FireOnGetFriendsBestScore(null);
                    }
                    else
                    {
                        // The holder takes level before season; the public methods take season
                        // before level.
                        _socialDataHolder.AddBestScore(response, levelIndex, seasonIndex);
                        FireOnGetFriendsBestScore(GetFriendsBestScoreCache(seasonIndex, levelIndex));
                    }
                });
            }
        }

        public BestScoresData GetFriendsBestScoreCache(int seasonIndex, int levelIndex)
        {
            return _socialDataHolder.GetBestScore(levelIndex, seasonIndex);
        }

        /// <summary>
        /// On success, an accepted response adds lives and an accepted request is cleared from
        /// Requests. Either way OnMessageAccepted then receives isRequest before success, the
        /// reverse of this method's parameters.
        /// </summary>
        private void FireOnMessageAccepted(InviteData data, PostMessageContentId contentId, bool success, bool isRequest)
        {
            if (success)
            {
                if (!isRequest)
                {
                    switch (contentId)
                    {
                        case PostMessageContentId.Lives:
                            // Lives adds one life per sender in data.UserIds, and a lives gift
                            // adds exactly one. Example: three senders of Lives give three lives.
                            _livesController.IncreaseLives(data.UserIds.Length);
                            break;
                        case PostMessageContentId.LivesGift:
                            _livesController.IncreaseLives(1);
                            break;
                    }

                    // Removes each uid in data.UserIds from the pending list for that kind, if
                    // present.
                    if (Responses.ContainsKey(contentId))
                        foreach (var uid in data.UserIds)
                            if (Responses[contentId].Contains(uid))
                                Responses[contentId].Remove(uid);
                }
                else
                {
                    if (Requests.ContainsKey(contentId))
                        foreach (var uid in data.UserIds)
                            if (Requests[contentId].Contains(uid))
                                Requests[contentId].Remove(uid);
                }
            }

            if (OnMessageAccepted != null) OnMessageAccepted(data, contentId, isRequest, success);

            EventPublisher.Publish(new MessageAcceptedEvent(data, contentId, isRequest, success));
        }

        private void FireOnSendMessageWithAppRequestFinished(InviteData data, PostMessageContentId contentId, bool success)
        {
            if (OnSendMessageWithAppRequestFinished != null)
                OnSendMessageWithAppRequestFinished(data, contentId, success);
        }

        private void FireOnSendMessageWithoutAppRequestFinished(PostMessageContentId contentId, bool success)
        {
            if (OnSendMessageWithoutAppRequestFinished != null)
                OnSendMessageWithoutAppRequestFinished(contentId, success);
        }

        private void FireOnGetFriendsBestScore(BestScoresData data)
        {
            if (OnGetFriendsBestScore != null)
                OnGetFriendsBestScore(data);
        }

        /// <summary>
        /// Builds the accept request from the saved user and network and the sender uids. The
        /// callback gets the server's Success flag, or false when there is no internet, no saved
        /// network or no reply.
        /// </summary>
        private void AcceptRequestImpl(InviteData data, PostMessageContentId contentId, bool isRequest, Action<bool> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (WasLoginedBefore())
                {
                    var acceptRequestData = new AcceptRequestData
                    {
                        Category = contentId,
                        Id = SocialData.UserId,
                        IsRequest = isRequest,
                        Friends = new List<string>()
                    };

                    foreach (var uid in data.UserIds) acceptRequestData.Friends.Add(uid);

                    acceptRequestData.NetworkId = SocialData.NetworkId;

                    _serverController.AcceptPost(acceptRequestData, response =>
                    {
                        if (response != null)
                        {
                            callback(response.Success);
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
        /// Sends the message to the listed uids through the server and calls back with true only
        /// when the reply is non-null and reports Success.
        /// </summary>
        private void SendMessageImpl(List<string> data, PostMessageContentId contentId, Action<bool> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (WasLoginedBefore())
                {
                    // The sender id comes from the profile loaded during this session's login, or
                    // from the saved SocialData when no profile is loaded yet.
                    var sendMessageRequestData =
                        new PostRequestData
                        {
                            Id = _userProfile != null ? _userProfile.Uid : SocialData.UserId,
                            NetworkId = SocialData.NetworkId,
                            RequestContentId = contentId,
                            Friends = data
                        };

                    // Lives recipients are marked as already requested before the server answers,
                    // so a failed send still leaves them marked until the next RefreshData.
                    switch (contentId)
                    {
                        case PostMessageContentId.Lives:
                            _alreadyRequestedLives.AddRange(data);
                            break;
                        default:
                            break;
                    }

                    _serverController.PostMessage(sendMessageRequestData, sendMessageResult =>
                    {
                        if (sendMessageResult != null)
                        {
                            if (sendMessageResult.Success)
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
        /// Same flow as PostWall, ending in the adapter's profile query.
        /// </summary>
        public void GetUserProfile(GetProfileOptions options, Action<ProfileResponse> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    _socialAdapterSelector.GetUserProfile(options, callback);
                }
                else
                {
                    ChooseSocialNetwork(type =>
                    {
                        if (type == SocialNetworkId.None)
                        {
                            var response = new ProfileResponse
                            {
                                Text = "Cancel",
                                Code = CODE_USER_CANCEL
                            };

                            callback(response);
                        }
                        else
                        {
                            Login(type, loginResponse =>
                            {
                                var response = new ProfileResponse();

                                switch (loginResponse.Code)
                                {
                                    case 10:
                                        _socialAdapterSelector.GetUserProfile(options, callback);
                                        break;
                                    case -13:
                                        response.Text = "Cancel";
                                        response.Code = CODE_USER_CANCEL;
                                        callback(response);
                                        break;
                                    default:
                                        response.Text = loginResponse.Text;
                                        response.Code = loginResponse.Code;
                                        callback(response);
                                        break;
                                }
                            }, false);
                        }
                    });
                }
            }
            else
            {
                var response = new ProfileResponse
                {
                    Code = CODE_NO_INTERNET,
                    Text = "No internet"
                };

                callback(response);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Same flow as PostWall. InApp picks the app-friends query; otherwise the full friend list
        /// is fetched.
        /// </summary>
        public void GetFriends(GetFriendsOptions options, Action<FriendsResponse> callback)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    if (options.InApp) _socialAdapterSelector.GetAppFriends(callback);
                    else _socialAdapterSelector.GetFriends(callback);
                }
                else
                {
                    ChooseSocialNetwork(type =>
                    {
                        if (type == SocialNetworkId.None)
                        {
                            var response = new FriendsResponse
                            {
                                Text = "Cancel",
                                Code = CODE_USER_CANCEL
                            };

                            callback(response);
                        }
                        else
                        {
                            Login(type, loginResponse =>
                            {
                                var response = new FriendsResponse();

                                switch (loginResponse.Code)
                                {
                                    case 10:
                                        if (options.InApp) _socialAdapterSelector.GetAppFriends(callback);
                                        else _socialAdapterSelector.GetFriends(callback);
                                        break;
                                    case -13:
                                        response.Text = "Cancel";
                                        response.Code = CODE_USER_CANCEL;
                                        callback(response);
                                        break;
                                    default:
                                        response.Text = loginResponse.Text;
                                        response.Code = loginResponse.Code;
                                        callback(response);
                                        break;
                                }
                            }, false);
                        }
                    });
                }
            }
            else
            {
                var response = new FriendsResponse
                {
                    Code = CODE_NO_INTERNET,
                    Text = "No internet"
                };

                callback(response);
                ShowNoInternetMessage();
            }
        }

        /// <summary>
        /// Opens the Auth window whatever the outcome. The callback gets the network saved in
        /// SocialData when the window reports back, which is None if no login completed there.
        /// </summary>
        public void ChooseSocialNetwork(Action<SocialNetworkId> callback)
        {
            Action<bool> authCallback = isSuccess => { callback(GetCurrentType()); };

            WindowsManager.OpenWindow(WindowType.Auth,
                new AuthWindowParams(authCallback, AuthWindowCallReason.PlayButton,
                    Model.Root.Player.Social.LastSocialNetworkId));
        }

        public void ShowNoInternetMessage()
        {
            
        }

        /// <summary>
        /// True whenever SocialData holds a network other than None. Logout resets only that field,
        /// so this turns false after logout.
        /// </summary>
        public bool WasLoginedBefore()
        {
            return SocialData.NetworkId != SocialNetworkId.None;
        }

        /// <summary>
        /// Reads the saved UserId, which Logout keeps; only a device that never finished a login
        /// gives true.
        /// </summary>
        public bool NeverLoginedBefore()
        {
            return string.IsNullOrEmpty(SocialData.UserId);
        }

        public SocialNetworkId GetPrevNetworkType()
        {
            return SocialData.NetworkId;
        }

        /// <summary>
        /// Returns the whole list when it has 50 or fewer entries. Otherwise it returns a
        /// contiguous window of 50 from a random start. Example: with 120 friends the start is
        /// drawn from 0 to 69, and GetRange copies the 50 entries from there.
        /// </summary>
        public List<SocialProfile> Get50InvitableFriends()
        {
            if (_invitableFriends.Count <= 50)
                return _invitableFriends;

            var friendsListsForInvite = new List<SocialProfile>();
            var lastStartRange = _invitableFriends.Count - 50;
            var randomStart = UnityEngine.Random.Range(0, lastStartRange);
            friendsListsForInvite = _invitableFriends.GetRange(randomStart, 50);
            return friendsListsForInvite;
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
        /// Returns null when the invitable list is empty, otherwise one entry chosen uniformly.
        /// </summary>
        public SocialProfile GetRandomizedFriend()
        {
            if (_invitableFriends == null || _invitableFriends.Count <= 0)
                return null;
            var friendId = UnityEngine.Random.Range(0, _invitableFriends.Count);
            return _invitableFriends[friendId];
        }

        /// <summary>
        /// Caps count at the number of app friends and then draws random indices, rejecting any
        /// profile already chosen, until count distinct profiles are collected. Example: asking for
        /// 5 with 3 app friends returns those 3 in random order.
        /// </summary>
        public SocialProfile[] GetRandomizedAppFriends(int count)
        {
            if (count > _appFriends.Count)
                count = _appFriends.Count;

            var profiles = new SocialProfile[count];

            if (_appFriends == null || _appFriends.Count <= 0)
                return null;

            var id = -1;
            var i = 0;
            while (i < count)
            {
                id = UnityEngine.Random.Range(0, _appFriends.Count);

                for (var j = 0; j < i; j++)
                    if (profiles[j] == _appFriends[id])
                    {
                        id = -1;
                        break;
                    }

                if (id >= 0)
                {
                    profiles[i] = _appFriends[id];
                    i++;
                }
            }

            return profiles;
        }

        public int GetAppFriendsCount()
        {
            return _appFriends.Count;
        }

        /// <summary>
        /// Based on the saved network only; the adapter session may differ, and the message flows
        /// check the adapter instead.
        /// </summary>
        public bool IsLogined()
        {
            return GetCurrentType() != SocialNetworkId.None;
        }

        /// <summary>
        /// Falls back to None while SocialData is null, for instance before Initialize.
        /// </summary>
        public SocialNetworkId GetCurrentType()
        {
            if (SocialData != null) return SocialData.NetworkId;
            return SocialNetworkId.None;
        }

        public SocialProfile GetCurrentSocialProfile()
        {
            return _userProfile;
        }

        /// <summary>
        /// Builds a new profile from the saved name, id and picture on each call, so it works
        /// without a live login.
        /// </summary>
        public SocialProfile GetCurrentCashedSocialProfile()
        {
            var profile = new SocialProfile
                {
                    Name = SocialData.UserName,
                    Uid = SocialData.UserId,
                    PictureUrl = SocialData.UserPic
                };

            return profile;
        }

        /// <summary>
        /// Asks the adapter to log out of the saved network. When it answers, this clears the saved
        /// network but keeps the user id and name, then empties messages, friend lists, profile,
        /// holder cache and server session. It notifies the callback, then OnLogoutFinished, then
        /// SocialLogoutFinished.
        /// </summary>
        public void Logout(Action callback = null)
        {
            _socialAdapterSelector.Logout(result =>
            {
                SocialData.NetworkId = SocialNetworkId.None;
                PlayerPrefsSaver.WriteSocialData(SocialData);
                Requests.Clear();
                Responses.Clear();
                _invitableFriends?.Clear();
                _appFriends?.Clear();
                _userProfile = null;
                _socialDataHolder.Clean();
                _serverController.ResetSession();

                if (callback != null) callback();

                if (OnLogoutFinished != null) OnLogoutFinished();

                EventPublisher.Publish(new SocialLogoutFinished());
            }, SocialData.NetworkId);
        }

        public bool IsInternet()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public SocialDataContainer GetContainer()
        {
            return _socialDataHolder.Container;
        }

        public bool IsSyncStarted()
        {
            return _isSyncStarted;
        }

        /// <summary>
        /// Searches the in-memory app friends loaded during this session; null when the uid is not
        /// there.
        /// </summary>
        public SocialProfile GetFriendSocialProfile(string uid)
        {
            for (int i = 0; i < _appFriends.Count; i++)
            {
                if (_appFriends[i].Uid == uid)
                {
                    return _appFriends[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the holder's cached app friends, which Initialize loads with ReadData, so it
        /// can answer before a login in this session.
        /// </summary>
        public SocialProfile GetAppFriendSocialProfileFromCache(string uid)
        {
            var container = _socialDataHolder.Container;

            if (container != null && container.AppFriends != null)
            {
                foreach (var appFrirend in container.AppFriends)
                {
                    if (appFrirend.Uid == uid)
                    {
                        return appFrirend;
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns the cached list itself when present, otherwise a new empty list, so callers
        /// never get null.
        /// </summary>
        public List<SocialProfile> GetCachedAppFrirends()
        {
            if (_socialDataHolder != null && _socialDataHolder.Container != null && _socialDataHolder.Container.AppFriends != null)
            {
                return _socialDataHolder.Container.AppFriends;
            }
            return new List<SocialProfile>();
        }

        public List<SocialProfile> GetCurrentAppFrirends()
        {
            return _appFriends;
        }
        
        public void OnAllProjectModulesInitialized()
        {
            EventPublisher.Publish(new SocialControllerInitialized());
        }

        /// <summary>
        /// Maps the current network to a short prefix; None and any network not listed give an
        /// empty string.
        /// </summary>
        public string GetCurrentSocialPrefix()
        {
            switch (GetCurrentType())
            {
                case SocialNetworkId.Fb:
                    return "fb";
                case SocialNetworkId.Ok:
                    return "ok";
                case SocialNetworkId.Vk:
                    return "vk";
            }

            return String.Empty;
        }
    }
}
