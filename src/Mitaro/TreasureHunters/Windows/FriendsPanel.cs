/*
 * Shows either a friends leaderboard for one level or social-login prompts, inside a level-start
 * or level-win window. Initialize stores the level identity and the host's callbacks, subscribes
 * once to the social controller's events, and picks the Auth or Friends state from whether a
 * network is active. SwitchToState hides every state group and shows the chosen one. A login shows
 * Loading and notifies the host, and the login-finished event moves the panel to Friends or back
 * to Auth. In Friends, cached scores are shown at once, and a fresh score response rebuilds the
 * list. Event handlers are removed in OnDestroy.
 */
namespace Mitaro.TreasureHunters.Windows
{
    using System.Collections.Generic;
    using UnityEngine;
    using Language;
    using System;
    using Social;
    using Zenject;
    using Analytics.Main;
    using Rewards;
    using System.Linq;
    using InviteFriends;

    public class FriendsPanel : MonoBehaviour
    {
        [Inject]
        private ISocialController _socialController;

        [Inject]
        private IWindowsController _windowsController;

        [Inject]
        private IMainAnalyticsController _mainAnalyticsController;

        [Inject]
        private IRewardsController _rewardsController;

        /// <summary>
        /// Receives the sorted list that SetupTop builds each time it runs.
        /// </summary>
        [SerializeField]
        private FriendsScrollPaneHorizontal FriendsScrollPane;

        [SerializeField]
        private GameObject AuthorizedGroup;

        [SerializeField]
        private GameObject NotAuthorizedGroup;

        [SerializeField]
        private GameObject RuGroup;

        [SerializeField]
        private GameObject EnGroup;

        /// <summary>
        /// Maps a network to its button; in the Auth state only the button whose network matches
        /// the last used one is shown.
        /// </summary>
        [SerializeField]
        private List<WasLoggedBeforeData> WasLoggedBeforeButtonsData = new List<WasLoggedBeforeData>();

        [SerializeField]
        private GameObject WasntLoggedBeforeGroup;

        [SerializeField]
        private GameObject WasLoggedBeforeGroup;

        /// <summary>
        /// Used only when no last network is stored; each object is then shown only if the social
        /// controller reports no earlier login.
        /// </summary>
        [SerializeField]
        private List<GameObject> AuthRewardObjects = new List<GameObject>();

        /// <summary>
        /// SwitchToState hides every entry's group and shows the one whose State matches, so each
        /// State value needs an entry here.
        /// </summary>
        [SerializeField]
        private List<StateData> StatesData = new List<StateData>();

        /// <summary>
        /// Chooses the analytics login reason (set only for LevelStart and LevelWin) and the
        /// invite-window call reason.
        /// </summary>
        [SerializeField]
        private WindowType ParentWindow;

        /// <summary>
        /// Starts from the cache in the Friends state and is replaced when a fresh response
        /// arrives; it may be null, and SetupTop then lists only the player.
        /// </summary>
        private FriendsBestScore _friendsBestScore;
        private int _season;
        private int _level;
        private LevelType _levelType;

        /// <summary>
        /// Both host callbacks are invoked with ?., so passing null is allowed.
        /// </summary>
        private Action _onLoginStartedAction;
        private Action _onLoginFinishedAction;
        
        /// <summary>
        /// Makes Subscribe and Unsubscribe idempotent, so calling Initialize again does not attach
        /// the handlers twice.
        /// </summary>
        private bool _isSubscribed;

        /// <summary>
        /// Must run before any button is used: the Friends state reads _season and _level, so they
        /// are set before SwitchToState.
        /// </summary>
        public void Initialize(int season, int level, LevelType levelType, Action onLoginStarted, Action onLoginFinished)
        {
            _season = season;
            _level = level;
            _levelType = levelType;

            _onLoginStartedAction = onLoginStarted;
            _onLoginFinishedAction = onLoginFinished;

            // Subscribing before SwitchToState lets the panel receive the best-score response that
            // the Friends state may request.
            Subscribe();

            var isAuthorized = _socialController.GetCurrentType() != SocialNetworkType.None;
            var state = isAuthorized ? State.Friends : State.Auth;

            SwitchToState(state);
        }

        private void Subscribe()
        {
            if (_isSubscribed)
            {
                return;
            }

            _isSubscribed = true;

            _socialController.OnGetFriendsBestScore += OnGetFriendsBestScore;
            _socialController.OnLoginFinished += OnSocialLoginFinished;
        }

        private void Unsubscribe()
        {
            if (!_isSubscribed)
            {
                return;
            }

            _isSubscribed = false;

            _socialController.OnGetFriendsBestScore -= OnGetFriendsBestScore;
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
        }

        /// <summary>
        /// Builds a wall post with text always taken in Russian, a picture and one link per
        /// network, then posts it without waiting for a result; only InviteButtonClick calls it,
        /// for the OK network.
        /// </summary>
        private void StartShare()
        {
            var text = LanguageController.GetText(LangElement.InviteWallPostForOK, LangType.RU);

            var attachment = PostWallPictures.GetWallPostPictureForOK();
            var data = new PostWallData(text, string.Empty, "https://apps.facebook.com/sample-app", attachment);

            data.LinkSet.Add(SocialNetworkType.Facebook, "https://apps.facebook.com/sample-app");
            data.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/sample-app");
            data.LinkSet.Add(SocialNetworkType.VK, "https://vk.com/sample-app");

            _socialController.PostWallNoCallback(data);
        }

        private void FbButtonClick()
        {
            Login(SocialNetworkType.Facebook);
        }

        private void VkButtonClick()
        {
            Login(SocialNetworkType.VK);
        }

        private void OkButtonClick()
        {
            Login(SocialNetworkType.OK);
        }

        private void InviteButtonClick()
        {
            // Facebook and VK open the invite window, with ButtonInStart when the parent is
            // LevelStart and ButtonInWin for any other parent; OK posts to the wall; any other
            // type does nothing.
            switch (_socialController.GetCurrentType())
            {
                case SocialNetworkType.Facebook:
                case SocialNetworkType.VK:
                    var callReason = ParentWindow == WindowType.LevelStart
                        ? InviteFriendsCallReason.ButtonInStart
                        : InviteFriendsCallReason.ButtonInWin;
                    _windowsController.OpenWindow(WindowType.InviteFriends, new InviteFriendsWindowParams(null, callReason));
                    break;
                case SocialNetworkType.OK:
                    StartShare();
                    break;
            }
        }

        /// <summary>
        /// Offline, only the NoInternet window opens and the state stays as it was. Otherwise the
        /// analytics reason is set, Loading is shown and the host is told before the login starts;
        /// the result comes back through OnSocialLoginFinished.
        /// </summary>
        private void Login(SocialNetworkType socialType)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }

            // Other parent windows leave LoginCallReason at whatever value it already holds.
            switch (ParentWindow)
            {
                case WindowType.LevelStart:
                    _mainAnalyticsController.LoginCallReason = LoginCallReason.StartGameButton;
                    break;
                case WindowType.LevelWin:
                    _mainAnalyticsController.LoginCallReason = LoginCallReason.WinGameButton;
                    break;
            }

            SwitchToState(State.Loading);

            _onLoginStartedAction?.Invoke();

            _socialController.Login(socialType, null, false);
        }

        private void SwitchToState(State state)
        {
            StatesData.ForEach(c => c.Group.SetActive(false));

            var data = GetStateData(state);
            data.Group.SetActive(true);

            switch (state)
            {
                case State.Auth:
                    // The stored last network picks the subgroup: with none, the language picks
                    // the Ru or En group and reward objects depend on earlier logins; otherwise
                    // only the matching network button is shown.
                    var isAuthorizedBeforeSocial = UserDataHolder.GetLastSocialType() != SocialNetworkType.None;

                    WasLoggedBeforeGroup.SetActive(isAuthorizedBeforeSocial);
                    WasntLoggedBeforeGroup.SetActive(!isAuthorizedBeforeSocial);

                    if (UserDataHolder.GetLastSocialType() == SocialNetworkType.None)
                    {
                        var isRu = LanguageController.CurrentLanguage == LangType.RU;
                        RuGroup.SetActive(isRu);
                        EnGroup.SetActive(!isRu);

                        AuthRewardObjects.ForEach(c => c.SetActive(_socialController.NeverLoginedBefore()));
                    }
                    else
                    {
                        WasLoggedBeforeButtonsData.ForEach(c =>
                            c.Button.SetActive(c.SocialType == UserDataHolder.GetLastSocialType()));
                    }
                    break;
                case State.Friends:
                    // Cached scores are drawn at once; fresh ones are requested only when online
                    // and logged in, and their arrival calls SetupTop again through
                    // OnGetFriendsBestScore.
                    _friendsBestScore = _socialController.GetFriendsBestScoreCache(_season, _level);

                    var canRequestFriends = Application.internetReachability != NetworkReachability.NotReachable && _socialController.IsLogined();
                    if (canRequestFriends)
                    {
                        _socialController.GetFriendsBestScore(_season, _level);
                    }

                    SetupTop();
                    break;
            }
        }

        /// <summary>
        /// The host callback runs first for every outcome, so the host re-allows closing even after
        /// a failed login.
        /// </summary>
        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            _onLoginFinishedAction?.Invoke();

            // Only code 10 leads to Friends; any other code returns the panel to Auth.
            if (loginResponse.Code == 10)
            {
                SwitchToState(State.Friends);

                // The gift analytics event is sent only for code 10 with RewardToken set.
                if (loginResponse.RewardToken)
                {
                    _mainAnalyticsController.SendGetUserDataAppGiftEvent(loginResponse.Type);
                }
            }
            else
            {
                SwitchToState(State.Auth);
            }
        }

        private StateData GetStateData(State state)
        {
            return StatesData.FirstOrDefault(c => c.State == state);
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void OnGetFriendsBestScore(FriendsBestScore data)
        {
            _friendsBestScore = data;

            SetupTop();
        }

        /// <summary>
        /// The player is always listed, then one entry per friend score, sorted by score
        /// descending. Example: player 120, friends 300 and 50 gives 300, 120, 50. List.Sort is not
        /// stable, so equal scores may appear in either order.
        /// </summary>
        private void SetupTop()
        {
            var persons = new List<TopPersonData>();

            var playerData = GetPlayerData();
            persons.Add(playerData);

            if (_friendsBestScore != null && _friendsBestScore.LevelInfo != null)
            {
                foreach (var levelInfo in _friendsBestScore.LevelInfo)
                {
                    var friendData = GetFriendData(levelInfo.Uid, levelInfo.Score);
                    persons.Add(friendData);
                }
            }

            persons.Sort((x, y) => y.Score.CompareTo(x.Score));

            FriendsScrollPane.Initialize(persons);
        }

        /// <summary>
        /// The score comes from local save data; name, id and picture are filled only if a cached
        /// profile exists. Otherwise they stay null, and TopPerson then shows the placeholder
        /// avatar and an empty name.
        /// </summary>
        private TopPersonData GetPlayerData()
        {
            var playerData = new TopPersonData();
            playerData.PersonType = TopPersonType.Player;
            playerData.Score = UserDataHolder.GetScoreForLevel(_season, _level, _levelType);

            var profile = _socialController.GetCurrentCashedSocialProfile();
            if (profile != null)
            {
                playerData.Name = profile.Name;
                playerData.Id = profile.Uid;
                playerData.PictureUrl = profile.PictureUrl;
            }

            return playerData;
        }

        /// <summary>
        /// The id argument is used only for the cache lookup; Id, Name and PictureUrl come from the
        /// cached profile and stay null without one.
        /// </summary>
        private TopPersonData GetFriendData(string id, int score)
        {
            var friendData = new TopPersonData();
            friendData.PersonType = TopPersonType.Friend;
            friendData.Score = score;

            var socialProfile = _socialController.GetAppFriendSocialProfileFromCache(id);
            if (socialProfile != null)
            {
                friendData.Name = socialProfile.Name;
                friendData.Id = socialProfile.Uid;
                friendData.PictureUrl = socialProfile.PictureUrl;
            }

            return friendData;
        }

        [Serializable]
        private class WasLoggedBeforeData
        {
            public SocialNetworkType SocialType;
            public GameObject Button;
        }

        [Serializable]
        private class StateData
        {
            public State State;
            public GameObject Group;
        }

        private enum State
        {
            Auth,
            Loading,
            Friends
        }
    }
}
