/*
 * Keeps local player progress in step with the server. A login, a won level and, on Gameroom, coin
 * or booster changes only mark the state dirty. A global coroutine checks once a second and, when
 * the state is dirty and the device is online, sends one sync request built from the social
 * profile and friends. The first reply after start or logout replaces local progress, and each
 * reply refreshes the life request and response lists; every attempt ends by firing
 * SyncProcessHasBeenFinished.
 */
using System.Collections;
using System.Linq;
using SelmeTo.Syncronization;
using Configs;
using Internets;
using Match3;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Progress.Signals;
using Models.Roots.Players.Resources.Bonuses;
using Models.Roots.Players.Resources.Bonuses.Signals;
using Models.Roots.Players.Resources.Coins;
using Models.Roots.Players.Social;
using Scenes.Match3.Bonuses;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using SocialNetworks.Signals;
using Utils.Extensions.Coroutines;
using UnityEngine;
using Zenject;

namespace SelmeTo.Syncronization
{
    public class Synchronizer : IInitializable
    {
        private readonly ISelmeToServer _selmeToServer;
        private readonly ISocialAdapterSelector _socialAdapterSelector;
        private readonly SocialModel _socialModel;
        private readonly MainProgressModel _mainProgressModel;
        private readonly SyncProcessHasBeenFinished _syncProcessHasBeenFinished;
        private LoginProcessHasBeenFinished _loginProcessHasBeenFinished;
        private UserWonLevel _userWonLevel;
        private LogoutProcessHasBeenFinished _logoutProcessHasBeenFinished;
        private CoinsCountHasBeenChanged _coinsCountHasBeenChanged;
        private BonusCountHasBeenChanged _bonusCountHasBeenChanged;
        private readonly CoinsModel _coinsModel;
        private readonly BonusesModel _bonusesModel;

        /// <summary>
        /// Set by the signal handlers and cleared by the loop just before a sync, so any change
        /// made during a sync causes another sync later.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// True from the start of SyncWithServer until OnSyncProcessHasBeenFinished, and the loop
        /// waits on it so that only one sync runs at a time.
        /// </summary>
        private bool _inSyncProcess;
        /// <summary>
        /// False until the first reply with data has been applied and again after logout, and
        /// decides whether a reply replaces local progress.
        /// </summary>
        private bool _isLoadingFromServerCompleted;

        public Synchronizer(SocialModel socialModel,
                            ISocialAdapterSelector socialAdapterSelector,
                            ISelmeToServer  selmeToServer,
                            MainProgressModel mainProgressModel,
                            LoginProcessHasBeenFinished loginProcessHasBeenFinished,
                            SyncProcessHasBeenFinished syncProcessHasBeenFinished,
                            UserWonLevel userWonLevel,
                            LogoutProcessHasBeenFinished logoutProcessHasBeenFinished,
                            CoinsCountHasBeenChanged coinsCountHasBeenChanged,
                            BonusCountHasBeenChanged bonusCountHasBeenChanged,
                            CoinsModel coinsModel,
                            BonusesModel bonusesModel)
        {
            _socialModel = socialModel;
            _socialAdapterSelector = socialAdapterSelector;
            _selmeToServer = selmeToServer;
            _mainProgressModel = mainProgressModel;
            _loginProcessHasBeenFinished = loginProcessHasBeenFinished;
            _syncProcessHasBeenFinished = syncProcessHasBeenFinished;
            _userWonLevel = userWonLevel;
            _logoutProcessHasBeenFinished = logoutProcessHasBeenFinished;
            _coinsCountHasBeenChanged = coinsCountHasBeenChanged;
            _bonusCountHasBeenChanged = bonusCountHasBeenChanged;
            _coinsModel = coinsModel;
            _bonusesModel = bonusesModel;
        }

        public void Initialize()
        {
            _loginProcessHasBeenFinished += OnLoginProcessHasBeenFinished;
            _userWonLevel += OnUserWonLevel;
            _logoutProcessHasBeenFinished += OnLogoutProcessHasBeenFinished;
            // Coin and booster changes cause syncs only on Gameroom, the same platform where the
            // reply's coin and booster values are applied.
            if (Config.Platform == Platform.Gameroom)
            {
                _coinsCountHasBeenChanged += OnCoinsCountHasBeenChanged;
                _bonusCountHasBeenChanged += OnBonusCountHasBeenChanged;
            }

            // The loop never ends by itself and runs as long as the global executing space runs
            // it.
            CoLoop().Execute(ExecutingSpace.Global);
        }

        private IEnumerator CoLoop()
        {
            while (true)
            {
                // While a sync is running it waits in one-second steps and then checks the dirty
                // flag at once; otherwise it waits one second first.
                if (_inSyncProcess)
                {
                    while (_inSyncProcess)
                    {
                        yield return new WaitForSeconds(1f);
                    }
                }
                else
                {
                    yield return new WaitForSeconds(1f);
                }

                if (_isDirty && Internet.IsConnected())
                {
                    _isDirty = false;
                    // Whether this reply counts as the first load is read when the reply arrives,
                    // so a logout during the request makes it load server progress again.
                    SyncWithServer(response => OnLoadingFromServerFinished(response, !_isLoadingFromServerCompleted));
                }
            }
        }

        private void SyncWithServer(System.Action<SyncResponse> callback)
        {
            _inSyncProcess = true;
            // Without a logged-in profile no request is sent, and the attempt ends at once with a
            // zero response, which also clears _inSyncProcess.
            if (_socialModel.IsLogined())
            {
                var request = new AuthRequestData()
                {
                    Id = _socialModel.Profile.Uid
                };

                var friends = _socialModel.AppFriends.Select(friend => friend.Uid).ToList();

                request.Friends = friends;
                request.NetworkId = _socialModel.SocialNetworkId;
                request.AccessToken = _socialModel.AccessToken;

                // First name, last name and sex come from the current adapter's profile when there
                // is one; otherwise those fields stay unset.
                var profile = _socialAdapterSelector.GetUserProfile();
                if (profile != null)
                {
                    request.FirstName = profile.FirstName;
                    request.LastName = profile.LastName;
                    request.Sex = profile.Sex;
                }
                _selmeToServer.Sync(request, callback);
            }
            else
            {
                OnSyncProcessHasBeenFinished(new Response(0));
            }
        }

        private void OnLoadingFromServerFinished(SyncResponse syncResponse, bool isLoadingFromServer)
        {
            // A null reply ends the attempt with Response(0), and a reply with data ends it with
            // Response(10).
            if (syncResponse != null)
            {
                // On the first load after start or logout, server progress replaces local
                // progress; later replies only refresh the mail lists.
                if (isLoadingFromServer)
                {
                    _isLoadingFromServerCompleted = true;
                    _mainProgressModel.Sync(syncResponse);
                    if (Config.Platform == Platform.Gameroom)
                    {
                        // On Gameroom the server sets the coins and the three boosters, with
                        // Singles, Lines and Mixers mapped to their bonus ids.
                        _coinsModel.CoinsCount = syncResponse.Sync.Coins;
                        _bonusesModel.SetBonusCount(BonusId.Single, syncResponse.Sync.Singles);
                        _bonusesModel.SetBonusCount(BonusId.Line, syncResponse.Sync.Lines);
                        _bonusesModel.SetBonusCount(BonusId.Mixer, syncResponse.Sync.Mixers);
                    }
                    Log.Info("data has been syncronized with server", LogContext.SelmeToServer);
                }
                // The lists are cleared and refilled with player ids from the reply, so after each
                // reply with data they match the server. Requests hold only get_life, and
                // responses hold get_life and life_gift.
                _socialModel.PostRequests.Clear();
                _socialModel.PostRequests.Add(PostMessages.PostMessageContentId.Lives, syncResponse.Sync.Requests.GetLife.Select(r => r.Ppid).ToList());
                _socialModel.PostResponses.Clear();
                _socialModel.PostResponses.Add(PostMessages.PostMessageContentId.Lives, syncResponse.Sync.Responses.GetLife.Select(r => r.Ppid).ToList());
                _socialModel.PostResponses.Add(PostMessages.PostMessageContentId.LivesGift,syncResponse.Sync.Responses.LifeGift.Select(r => r.Ppid).ToList());
                OnSyncProcessHasBeenFinished(new Response(10));
            }
            else
            {
                OnSyncProcessHasBeenFinished(new Response(0));
            }
        }

        private void OnSyncProcessHasBeenFinished(Response response)
        {
            _inSyncProcess = false;
            _syncProcessHasBeenFinished.Fire(response);
        }

        private void OnLoginProcessHasBeenFinished(LoginResponse loginResponse)
        {
            // A failed login does not cause a sync.
            if (loginResponse.IsSuccess)
            {
                _isDirty = true;
            }
        }

        private void OnUserWonLevel(Match3LevelResult result)
        {
            _isDirty = true;
        }

        void OnCoinsCountHasBeenChanged(int from, int to)
        {
            _isDirty = true;
        }

        void OnBonusCountHasBeenChanged(BonusId bonusId, int count)
        {
            _isDirty = true;
        }

        private void OnLogoutProcessHasBeenFinished()
        {
            // Makes the next reply with data load server progress again, the same as after a fresh
            // start.
            _isLoadingFromServerCompleted = false;
        }
    }
}
