/*
 * Runs the full social login sequence, and the logout that resets the player's social model. A
 * login walks a callback chain: the adapter login, then storing profile and token, then loading
 * app friends, then loading all friends, and only then reporting to the caller through
 * OnLoginProcessFinished. Any failure after the adapter login has succeeded goes through Logout
 * first, so the model is wiped before the error is reported. The InLoginProcess flag on the model
 * spans the whole chain. On Android and iOS, a regained connection starts an automatic login when
 * the model remembers a session the adapter lacks.
 */
using System;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Signals;
using Rewards;
using Analytics.Main.Events.Social;
using Analytics;
using Configs;
using DialogModule;
using DialogModule.Configs.Params;
using Internets;
using Internets.Signals;
using Models.Roots.Players.Social;
using UnityEngine;
using Utils.Extensions;
using Zenject;
using Debug = UnityEngine.Debug;

namespace SocialNetworks
{
    public class SocialLoginer : ISocialLoginer, IInitializable, IDisposable
    {
        private readonly ISocialAdapterSelector _socialAdapterSelector;
        private readonly SocialModel _socialModel;
        private readonly Rewarder _rewarder;
        private readonly IAnalyticsSender _analyticsSender;

        private readonly LogoutProcessHasBeenFinished _logoutProcessHasBeenFinished;
        private readonly LogoutProcessHasBeenStarted _logoutProcessHasBeenStarted;
        private readonly LoginProcessHasBeenFinished _loginProcessHasBeenFinished;
        private readonly LoginProcessHasBeenStarted _loginProcessHasBeenStarted;
        private readonly AppFriendsHasBeenReceived _appFriendsHasBeenReceived;
        
        /// <summary>
        /// Subscribed in Initialize and removed in Dispose.
        /// </summary>
        private InternetHasBeenConnected _internetHasBeenConnected;

        /// <summary>
        /// These describe the login in flight and are set only after the busy check. _origin is
        /// reused by analytics events later in the chain.
        /// </summary>
        private SocialLoginOrigin _origin;
        private Action<LoginResponse> _callback;

        public SocialLoginer(ISocialAdapterSelector socialAdapterSelector, SocialModel socialModel,
            LogoutProcessHasBeenStarted logoutProcessHasBeenStarted,
            LogoutProcessHasBeenFinished logoutProcessHasBeenFinished,
            LoginProcessHasBeenFinished loginProcessHasBeenFinished,
            LoginProcessHasBeenStarted loginProcessHasBeenStarted,
            InternetHasBeenConnected internetHasBeenConnected, Rewarder rewarder,
            IAnalyticsSender analyticsSender, AppFriendsHasBeenReceived appFriendsHasBeenReceived)
        {
            _socialAdapterSelector = socialAdapterSelector;
            _socialModel = socialModel;
            _logoutProcessHasBeenStarted = logoutProcessHasBeenStarted;
            _logoutProcessHasBeenFinished = logoutProcessHasBeenFinished;
            _loginProcessHasBeenFinished = loginProcessHasBeenFinished;
            _loginProcessHasBeenStarted = loginProcessHasBeenStarted;
            _internetHasBeenConnected = internetHasBeenConnected;
            _rewarder = rewarder;
            _analyticsSender = analyticsSender;
            _appFriendsHasBeenReceived = appFriendsHasBeenReceived;
        }

        public void Initialize()
        {
            _internetHasBeenConnected += OnInternetHasBeenConnected;
        }

        public void Dispose()
        {
            _internetHasBeenConnected -= OnInternetHasBeenConnected;
        }

        /// <summary>
        /// A call made while another login is running returns without calling its callback. The
        /// started signal fires before the connectivity check, so an offline attempt still produces
        /// both a started and a finished signal.
        /// </summary>
        public void Login(SocialNetworkId socialNetworkId, SocialLoginOrigin origin, Action<LoginResponse> callback)
        {
            if (_socialModel.InLoginProcess)
            {
                return;
            }

            _socialModel.InLoginProcess = true;
            _origin = origin;
            _callback = callback;
            _loginProcessHasBeenStarted.Fire(socialNetworkId);
            if (Internet.IsConnected())
            {
                var options = new LoginOptions {Social = socialNetworkId};
                _analyticsSender.SendEventAsync(() => new AuthOpenFormEvent(socialNetworkId, origin));
                _socialAdapterSelector.Login(options, OnLoginFinished);
            }
            else
            {
                OnLoginFinished(new LoginResponse(-99, "no internet"));
            }
        }

        /// <summary>
        /// Logs out the network recorded in the model. The optional callback runs after the model
        /// is reset but before the logout finished signal fires.
        /// </summary>
        public void Logout(Action callback = null)
        {
            _logoutProcessHasBeenStarted.Fire();
            _socialAdapterSelector.Logout(response => { OnLogoutFinished(callback); }, _socialModel.SocialNetworkId);
        }

        private void LoadAppFriends(LoginResponse loginResponse)
        {
            if (Internet.IsConnected())
            {
                _socialAdapterSelector.GetAppFriends(friendsResponse => { OnAppFriendsLoaded(friendsResponse, loginResponse); });
            }
            else
            {
                // Offline after a successful adapter login, so the session is logged out first and
                // the attempt then finishes with -99.
                Logout(() => OnLoginProcessFinished(new LoginResponse(-99, "no internet")));
            }
        }

        private void LoadFriends(LoginResponse loginResponse)
        {
            if (Internet.IsConnected())
            {
                if (_socialAdapterSelector.IsLogined())
                {
                    _socialAdapterSelector.GetFriends(friendsResponse => { OnFriendsLoaded(friendsResponse, loginResponse); });
                }
                else
                {
                    // The adapter stopped being logged in between the two friend loads, so the
                    // attempt logs out and finishes with code 0.
                    Logout(() => OnLoginProcessFinished(new LoginResponse(0, "unknown error")));
                }
            }
            else
            {
                Logout(() => OnLoginProcessFinished(new LoginResponse(-99, "no internet")));
            }
        }

        /// <summary>
        /// Resets the profile, network id and token, and clears the four friend and post lists,
        /// then marks the model dirty. When a failed login calls this, the callback is
        /// OnLoginProcessFinished, so the login finished signal fires before the logout finished
        /// one.
        /// </summary>
        private void OnLogoutFinished(Action callback)
        {
            _socialModel.Profile = new SocialProfile();
            _socialModel.SocialNetworkId = SocialNetworkId.None;
            _socialModel.AccessToken = string.Empty;

            _socialModel.AppFriends.Clear();
            _socialModel.NotAppFriends.Clear();
            _socialModel.PostRequests.Clear();
            _socialModel.PostResponses.Clear();

            _socialModel.SetDirty();

            callback?.Invoke();

            _logoutProcessHasBeenFinished.Fire();
        }

        private void OnLoginFinished(LoginResponse loginResponse)
        {
            if (loginResponse.IsSuccess)
            {
                // LastSocialNetworkId is read before it is overwritten a few lines below, so the
                // 1000-coin reward depends on the value left by earlier logins. With 0 stored, a
                // mobile login grants it. Moving that assignment above this check would change the
                // outcome.
                if (Config.Platform.IsMobile() && _socialModel.LastSocialNetworkId == 0)
                {
                    _rewarder.GiveReward(new CountableReward(RewardId.Coins, 1000));
                }
                
                // The profile comes from the adapter that has just logged in. The login response
                // supplies the network id and the access token.
                var profile = _socialAdapterSelector.GetUserProfile();
                _socialModel.Profile = profile;
                _socialModel.SocialNetworkId = loginResponse.SocialNetworkId;
                _socialModel.LastSocialNetworkId = loginResponse.SocialNetworkId;
                _socialModel.AccessToken = loginResponse.AccessToken;
                _socialModel.Profile.City = profile.City;
                _socialModel.SetDirty();
                
                // The caller is not answered yet. The chain continues with app friends and
                // finishes only after both friend lists have loaded.
                LoadAppFriends(loginResponse);
            }
            else
            {
                OnLoginProcessFinished(loginResponse);
            }
        }

        private void OnAppFriendsLoaded(FriendsResponse appFriendsResponse, LoginResponse loginResponse)
        {
            // Each step checks connectivity again. Losing it here logs out and finishes with -99,
            // even though the app friend request has already returned.
            if (Internet.IsConnected())
            {
                if (appFriendsResponse.IsSuccess)
                {
                    _socialModel.AppFriends = appFriendsResponse.Friends;
                    _socialModel.SetDirty();
                    _appFriendsHasBeenReceived.Fire();
                    _analyticsSender.SendEventAsync(() => new GetFriendsInAppEvent(_socialModel.SocialNetworkId, _origin));
                    Log.Info("app friends were loaded", LogContext.SocialNetworks);

                    LoadFriends(loginResponse);
                }
                else
                {
                    // A failed app friend load logs out and reports the friend response's own code
                    // and text as the login result.
                    Logout(() => OnLoginProcessFinished(new LoginResponse(appFriendsResponse.Code, appFriendsResponse.Text)));
                }
            }
            else
            {
                Logout(() => OnLoginProcessFinished(new LoginResponse(-99, "no internet")));
            }
        }

        private void OnFriendsLoaded(FriendsResponse friendsResponse, LoginResponse loginResponse)
        {
            if (Internet.IsConnected())
            {
                if (friendsResponse.IsSuccess)
                {
                    // Removes from the full list every friend whose Uid also belongs to an app
                    // friend, editing the response list in place. For example, friends A, B and C
                    // with app friend B leave A and C as NotAppFriends.
                    foreach (var appFriend in _socialModel.AppFriends)
                    {
                        friendsResponse.Friends.RemoveAll((SocialProfile friend) => friend.Uid == appFriend.Uid);
                    }

                    _socialModel.NotAppFriends = friendsResponse.Friends;
                       _socialModel.SetDirty();
                    _analyticsSender.SendEventAsync(() => new GetAllFriendsEvent(_socialModel.SocialNetworkId, _origin));
                    Log.Info("friends were loaded", LogContext.SocialNetworks);

                    OnLoginProcessFinished(loginResponse);
                }
                else
                {
                    Logout(() => OnLoginProcessFinished(new LoginResponse(friendsResponse.Code, friendsResponse.Text)));
                }
            }
            else
            {
                Logout(() => OnLoginProcessFinished(new LoginResponse(-99, "no internet")));
            }
        }

        /// <summary>
        /// The busy flag is cleared before the callback, so the callback can start a new login. The
        /// caller hears first, then the signal listeners, and then analytics receives a success or
        /// failure event with the stored origin.
        /// </summary>
        private void OnLoginProcessFinished(LoginResponse loginResponse)
        {
            _socialModel.InLoginProcess = false;
            _callback.Invoke(loginResponse);
            _loginProcessHasBeenFinished.Fire(loginResponse);
            if (!loginResponse.IsSuccess)
            {
                _analyticsSender.SendEventAsync(() => new AuthFailEvent(loginResponse.Text, _origin));
            }
            else
            {
                _analyticsSender.SendEventAsync(() => new AuthSuccessEvent(_socialModel.SocialNetworkId, _origin));
            }
        }

        /// <summary>
        /// Runs on Android and iOS only. If the model still records a logged-in user but the
        /// adapter is not logged in, a silent login starts for the model's current network, with
        /// origin Auto and an empty callback.
        /// </summary>
        private void OnInternetHasBeenConnected()
        {
            if (Config.Platform == Platform.Android || Config.Platform == Platform.Ios)
            {
                if (_socialModel.IsLogined() && !_socialAdapterSelector.IsLogined())
                {
                    Login(_socialModel.SocialNetworkId, SocialLoginOrigin.Auto, response => { });
                }
            }
        }
    }
}
