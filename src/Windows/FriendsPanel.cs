/*
 * Drives a panel that either asks the player to sign in to a social network or shows the player's
 * score for one level ranked against friends' scores. Initialize stores the level and two
 * callbacks, subscribes once to the social controller's events and picks the starting state. Every
 * state change goes through SwitchToState, which shows one configured group. A login request moves
 * the panel to Loading, and the social controller's login event then moves it to Friends or back
 * to Auth. In Friends the top is built from cached scores first and rebuilt when the fresh score
 * event arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Game;
using Language;
using Social;
using Tutorial;
using UI.Effects;
using UnityEngine;
using Zenject;

namespace Windows {

	/// <summary>
	/// Панель людей
	/// </summary>
	public class FriendsPanel : MonoBehaviour {
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private IWindowsController _windowsController;
		[Inject]
		private Analytics.Main.IMainAnalyticsController _mainAnalyticsController;
		[Inject]
		private Rewards.IRewardsController _rewardsController;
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
		[SerializeField]
		private GameObject WasntLoggedBeforeGroup;
		[SerializeField]
		private GameObject WasLoggedBeforeGroup;
		[SerializeField]
		private List<WasLoggedBeforeData> WasLoggedBeforeButtonsData = new List<WasLoggedBeforeData>();
		[SerializeField]
		private List<GameObject> AuthRewardObjects = new List<GameObject>();
		/// <summary>
		/// Maps each State to the group shown for it. SwitchToState expects an entry for every
		/// state it is asked to show, because GetStateData returns null for a missing one.
		/// </summary>
		[SerializeField]
		private List<StateData> StatesData = new List<StateData>();
		/// <summary>
		/// Sets the analytics login reason and the invite reason. Only LevelStart and LevelWin are
		/// told apart.
		/// </summary>
		[SerializeField]
		private WindowType ParentWindow;
		/// <summary>
		/// Latest friends' scores, taken from the cache first and replaced when
		/// OnGetFriendsBestScore fires. It stays null when nothing is cached.
		/// </summary>
		private FriendsBestScore _friendsBestScore;
		private int _season;
		private int _level;
		private LevelType _levelType;
		private Action _onLoginStartedAction;
		private Action _onLoginFinishedAction;
		/// <summary>
		/// Keeps the event handlers from being added twice when Initialize runs more than once.
		/// </summary>
		private bool _isSubscribed;
		public void Initialize(int season, int level, LevelType levelType, Action onLoginStarted, Action onLoginFinished) {

			_season = season;
			_level = level;
			_levelType = levelType;
			_onLoginStartedAction = onLoginStarted;
			_onLoginFinishedAction = onLoginFinished;
			// Subscribing before switching state means the score request that SwitchToState may
			// send cannot answer before the handler is attached.
			Subscribe();

			// No current social network means the player is not signed in, so the panel opens on
			// the sign-in view.
			var state = _socialController.GetCurrentType() == SocialNetworkType.None ? State.Auth : State.Friends;
			SwitchToState(state);
		}

		private void Subscribe() {

			if (_isSubscribed == true) {
				return;
			}

			_isSubscribed = true;

			_socialController.OnGetFriendsBestScore += OnGetFriendsBestScore;
			_socialController.OnLoginFinished += OnSocialLoginFinished;
		}

		private void Unsubscribe() {

			if (_isSubscribed == false) {
				return;
			}

			_isSubscribed = false;

			_socialController.OnGetFriendsBestScore -= OnGetFriendsBestScore;
			_socialController.OnLoginFinished -= OnSocialLoginFinished;
		}

		private void StartShare() {
			// Builds a wall post with the Russian invite text, a picture and a separate link per
			// network in LinkSet, then posts it without waiting for a result.
			var text = LanguageController.GetText(LangElement.InviteWallPostForOK, LangType.RU);
			var imagePath = PostWallPictures.GetWallPostPictureForOK();
			var postWallData = new PostWallData(text, string.Empty, "https://apps.facebook.com/example_game", imagePath);
			postWallData.LinkSet.Add(SocialNetworkType.Facebook, "https://apps.facebook.com/example_game");
			postWallData.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/example_game");
			postWallData.LinkSet.Add(SocialNetworkType.VK, "https://vk.com/example_game");

			_socialController.PostWallNoCallback(postWallData);
		}

		private void FbButtonClick() {
			Login(SocialNetworkType.Facebook);
		}

		private void VkButtonClick() {
			Login(SocialNetworkType.VK);
		}

		private void OkButtonClick() {
			Login(SocialNetworkType.OK);
		}

		/// <summary>
		/// Facebook and VK open the invite window, tagged with the parent window. OK posts to the
		/// wall instead. Any other network type does nothing.
		/// </summary>
		private void InviteButtonClick() {
			switch (_socialController.GetCurrentType()) {
				case SocialNetworkType.Facebook:
				case SocialNetworkType.VK:
					var reason = ParentWindow == WindowType.LevelStart ? Windows.InviteFriends.InviteFriendsCallReason.LevelStartWindow : Windows.InviteFriends.InviteFriendsCallReason.LevelWinWindow;
					_windowsController.OpenWindow(WindowType.InviteFriends, new Windows.InviteFriends.InviteFriendsWindowParams(null, reason));
					break;
				case SocialNetworkType.OK:
					StartShare();
					break;
			}
		}

		private void Login(SocialNetworkType socialType) {
			// When offline, only the no-internet window opens and the panel state is left as it
			// was.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				_windowsController.OpenWindow(WindowType.NoInternet);
				return;
			}

			// Any other parent window leaves the previously stored login reason unchanged.
			switch (ParentWindow) {
				case WindowType.LevelStart:
					_mainAnalyticsController.LoginCallReason = Analytics.Main.LoginCallReason.StartGameButton;
					break;
				case WindowType.LevelWin:
					_mainAnalyticsController.LoginCallReason = Analytics.Main.LoginCallReason.WinGameButton;
					break;
			}

			// Loading is shown and the started callback runs before the request, so the owner
			// (LevelStartWindow blocks its start button) is locked before any result can arrive.
			SwitchToState(State.Loading);

			if (_onLoginStartedAction != null) {
				_onLoginStartedAction.Invoke();
			}

			_socialController.Login(socialType);
		}

		private void SwitchToState(State state) {
			// Every group is hidden first, so only the chosen state's group stays visible.
			StatesData.ForEach((c) => {
				c.Group.SetActive(false);
			});

			var sd = GetStateData(state);
			sd.Group.SetActive(true);

			switch (state) {
				case State.Auth:
					// The last-used network, not the current one, decides between the first-time
					// view and the returning view.
					var wasLogged = UserDataHolder.GetLastSocialType() != SocialNetworkType.None;

					WasLoggedBeforeGroup.SetActive(wasLogged);
					WasntLoggedBeforeGroup.SetActive(!wasLogged);

					if (UserDataHolder.GetLastSocialType() == SocialNetworkType.None) {
						var isRu = LanguageController.CurrentLanguage == LangType.RU;

						RuGroup.SetActive(isRu);
						EnGroup.SetActive(!isRu);

						// Reward markers are shown only to players who have never logged in at
						// all.
						AuthRewardObjects.ForEach((c) => {
							c.SetActive(_socialController.NeverLoginedBefore());
						});
					} else {
						// Returning players see just the button for the network they used last.
						WasLoggedBeforeButtonsData.ForEach((c) => {
							c.Button.SetActive(c.SocialType == UserDataHolder.GetLastSocialType());
						});
					}

					break;
				case State.Friends:
					// Cached scores are shown at once. The fresh request below answers through
					// OnGetFriendsBestScore, which rebuilds the top.
					_friendsBestScore = _socialController.GetFriendsBestScoreCache(_season, _level);
					if (Application.internetReachability != NetworkReachability.NotReachable && _socialController.IsLogined()) {
						_socialController.GetFriendsBestScore(_season, _level);
					}
					SetupTop();
					break;
			}
		}

		private void OnSocialLoginFinished(LoginResponse loginResponse) {
			if (_onLoginFinishedAction != null) {
				_onLoginFinishedAction.Invoke();
			}

			// The finished callback runs first in every case and unlocks the owner window. A code
			// of 10 is the only one handled as success; every other code returns to the sign-in
			// view.
			if (loginResponse.Code == 10) {
				SwitchToState(State.Friends);
				if (loginResponse.RewardToken) {
					_mainAnalyticsController.SendGetUserDataAppGiftEvent(loginResponse.Type);
				}
			} else {
				SwitchToState(State.Auth);
			}
		}

		//Data
		private StateData GetStateData(State state) {
			return StatesData.FirstOrDefault((c) => c.State == state);
		}

		private void OnDestroy() {
			Unsubscribe();
		}

		private void OnGetFriendsBestScore(FriendsBestScore data) {
			_friendsBestScore = data;
			SetupTop();
		}

		private void SetupTop() {
			List<TopPersonData> topData = new List<TopPersonData>();

			TopPersonData playerData = GetPlayerData();
			topData.Add(playerData);

			// The player is always in the list, so with no friend data the top holds a single row.
			if (_friendsBestScore != null && _friendsBestScore.LevelInfo != null) {
				foreach (FriendsLevelInfo levelInfo in _friendsBestScore.LevelInfo) {
					// Friends missing from the profile cache still get a row with their score, but
					// with no name, id or picture.
					TopPersonData friendData = GetFriendData(levelInfo.Uid, levelInfo.Score);
					topData.Add(friendData);
				}
			}

			// Sorts by score, highest first: scores 120, 300 and 50 become 300, 120, 50. List.Sort
			// is not stable, so equal scores may end in any order.
			topData.Sort((x, y) => y.Score.CompareTo(x.Score));

			FriendsScrollPane.Initialize(topData);
		}

		private TopPersonData GetPlayerData() {
			var playerData = new TopPersonData();
			playerData.PersonType = TopPersonType.Player;
			// The score comes from locally saved data, while the name, id and picture come from
			// the cached social profile. Without a profile those three stay null.
			playerData.Score = UserDataHolder.GetScoreForLevel(_season, _level, _levelType);

			var profile = _socialController.GetCurrentCashedSocialProfile();
			if (profile != null) {
				playerData.Name = profile.Name;
				playerData.Id = profile.Uid;
				playerData.PictureUrl = profile.PictureUrl;
			}
			return playerData;
		}

		private TopPersonData GetFriendData(string id, int score) {
			var personData = new TopPersonData();
			personData.PersonType = TopPersonType.Friend;
			personData.Score = score;

			var profile = _socialController.GetAppFriendSocialProfileFromCache(id);
			if (profile != null) {
				personData.Name = profile.Name;
				personData.Id = profile.Uid;
				personData.PictureUrl = profile.PictureUrl;
			}

			return personData;
		}

		//Statuses
		private enum State {
			Auth,
			Loading,
			Friends,
		}

		//Data
		[Serializable]
		private class StateData {
			public State State;
			public GameObject Group;
		}

		[Serializable]
		private class WasLoggedBeforeData {
			public SocialNetworkType SocialType;
			public GameObject Button;
		}
	}
}
