/*
 * Shows social-network login or a friends leaderboard for one level, depending on the login state.
 * Initialize subscribes to the social controller's login-finished and friends-score events, and
 * OnDestroy removes both. A login request records the analytics reason, switches to Loading, calls
 * the caller's start callback and publishes a SocialLoginRequested event. The login-finished event
 * then calls the caller's finish callback and moves the panel to Friends or back to Auth. In
 * Friends, the cached scores are shown at once, and each fresh score event rebuilds the sorted
 * list in the scroll pane.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;
using System.Linq;


	//Здесь обработка всех эвентов связаннымх с соц. сетями - нажатия, приглашения, отключения
	public class FriendsPanel : MonoBehaviour
	{

		/// <summary>
		/// Each value is paired with a GameObject through StatesData, and SwitchToState activates
		/// only the paired group.
		/// </summary>
		private enum State
		{
			Auth,
			Loading,
			Friends,
		}

		[Inject] private ISocialController _socialController;
		[Inject] private IWindowsController _windowsController;
		[Inject] private IAnalyticsController _analyticsController;

		[SerializeField] private FriendsScrollPaneHorizontal FriendsScrollPane;

		[SerializeField] private GameObject AuthorizedGroup;
		[SerializeField] private GameObject NotAuthorizedGroup;

		/// <summary>
		/// Turned on only when the user has no last social type and the controller reports no
		/// earlier login.
		/// </summary>
		[SerializeField] private List<GameObject> AuthRewardObjects = new List<GameObject>();
		[SerializeField] private GameObject RuGroup;
		[SerializeField] private GameObject EnGroup;

		[SerializeField] private GameObject WasntLoggedBeforeGroup;
		[SerializeField] private GameObject WasLoggedBeforeGroup;
		/// <summary>
		/// Pairs a network type with its button; in Auth, only the button matching the last used
		/// network stays active.
		/// </summary>
		[SerializeField] private List<WasLoggedBeforeData> WasLoggedBeforeButtonsData = new List<WasLoggedBeforeData>();


		/// <summary>
		/// All groups are hidden on each switch, but GetStateData activates only the first entry
		/// found for a state.
		/// </summary>
		[SerializeField] private List<StateData> StatesData = new List<StateData>();
		/// <summary>
		/// Chooses both the analytics login reason and the invite reason: LevelStart gives the
		/// start-game reasons, and other windows give the win-game ones.
		/// </summary>
		[SerializeField] private WindowType ParentWindow;

		#region Properties

		/// <summary>
		/// Filled from the cache on entering Friends and replaced by each score event; when it is
		/// null, only the player is listed.
		/// </summary>
		private FriendsBestScore _friendsBestScore;
		private int _season;
		private int _level;
		/// <summary>
		/// Both callbacks may be null and are checked before every call.
		/// </summary>
		private Action _onLoginStartedAction;
		private Action _onLoginFinishedAction;

		#endregion

		/// <summary>
		/// Инициализация панели 
		/// </summary>
		/// <param name="season"></param>
		/// <param name="level"></param>
		public void Initialize(int season, int level, Action onLoginStarted, Action onLoginFinished)
		{
			_season = season;
			_level = level;
			_onLoginStartedAction = onLoginStarted;
			_onLoginFinishedAction = onLoginFinished;
			// These subscriptions last until OnDestroy removes them.
			_socialController.OnGetFriendsBestScore += OnGetFriendsBestScore;
			_socialController.OnLoginFinished += OnSocialLoginFinished;
			//Показывем первоначально окно с выбором авторизации
			var state = _socialController.GetCurrentType() == SocialNetworkType.None ? State.Auth : State.Friends;
			SwitchToState(state);
		}

		#region Paid post wall for OK

		private void StartShare()
		{
			// Russian text is requested whatever the current language is. The post carries one
			// link per network and is sent without a callback, so the panel does not change
			// afterwards.
			var text = LanguageController.GetText(LangElement.InviteWallPostForOK, LangType.RU);
			var picture = PostWallPictures.GetWallPostPictureForOK();
			var postWallData = new PostWallData(text, link: "https://facebook.example/game", picture: picture);
			postWallData.LinkSet.Add(SocialNetworkType.Facebook, "https://facebook.example/game");
			postWallData.LinkSet.Add(SocialNetworkType.OK, "http://ok.example/game");
			postWallData.LinkSet.Add(SocialNetworkType.VK, "https://vk.example/game");
			_socialController.PostWallNoCallback(postWallData);
		}

		#endregion

		#region Buttons

		/// <summary>
		/// Авторизация через ФБ
		/// </summary>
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
			// Facebook and VK open the InviteFriends window, OK posts to the wall, and any other
			// type, including None, does nothing.
			var socialType = _socialController.GetCurrentType();
			switch (socialType)
			{
				case SocialNetworkType.Facebook:
				case SocialNetworkType.VK:
					var reason = ParentWindow == WindowType.LevelStart
						? Windows.InviteFriendsCallReason.BeforeLevelStart
						: Windows.InviteFriendsCallReason.WinGame;
					_windowsController.OpenWindow(WindowType.InviteFriends, new Windows.InviteFriendsWindowParams(null, reason));
					break;
				case SocialNetworkType.OK:
					StartShare();
					break;
			}
		}

		/// <summary>
		/// Запрос на авторизацию
		/// </summary>
		/// <param name="socialType"></param>
		private void Login(SocialNetworkType socialType)
		{
			// When offline, only the NoInternet window opens; the state, the analytics reason and
			// the callbacks stay untouched.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet,null);
				return;
			}
			// For any other parent window, LoginCallReason keeps whatever value the analytics
			// controller already held.
			switch (ParentWindow)
			{
				case WindowType.LevelStart:
					_analyticsController.LoginCallReason = LoginCallReason.StartGameButton;
					break;
				case WindowType.LevelWin:
					_analyticsController.LoginCallReason = LoginCallReason.WinGameButton;
					break;
			}
			// Loading is shown before the request goes out, and the result comes back through
			// OnSocialLoginFinished.
			SwitchToState(State.Loading);
			if (_onLoginStartedAction != null)
				_onLoginStartedAction();

			EventPublisher.Publish(new Events.SocialLoginRequested(socialType));
		}

		#endregion

		#region State

		/// <summary>
		/// Дейтсвия для каждого состояния
		/// </summary>
		/// <param name="state"></param>
		private void SwitchToState(State state)
		{
			// Hides every group first, so only the requested state's group is left visible.
			StatesData.ForEach(c => c.Group.SetActive(false));


			var group = GetStateData(state);
			group.Group.SetActive(true);
			switch (state)
			{
				case State.Auth:
					// Reads the last used network from saved user data, not from the controller's
					// current type.
					var loggedBefore = UserDataHolder.GetLastSocialType() != SocialNetworkType.None;
					WasLoggedBeforeGroup.SetActive(loggedBefore);
					WasntLoggedBeforeGroup.SetActive(!loggedBefore);

					if (UserDataHolder.GetLastSocialType() == SocialNetworkType.None)
					{
						var isRussian = LanguageController.CurrentLanguage == LangType.RU;
						RuGroup.SetActive(isRussian);
						EnGroup.SetActive(!isRussian);
						AuthRewardObjects.ForEach(c => c.SetActive(_socialController.NeverLoginedBefore()));
					}
					else
					{
						//Выключаем кнопки всех соцсетей кроме последней выбранной
						WasLoggedBeforeButtonsData.ForEach(c => c.Button.SetActive(c.SocialType == UserDataHolder.GetLastSocialType()));
					}

					break;

				//Во время загрузки ничего не делаем
				case State.Loading:
					break;

				//Показываем состояние, когда все загружено
				case State.Friends:
					// Cached scores are shown at once. A live request is made only when online and
					// logged in, and its reply reaches OnGetFriendsBestScore, which calls SetupTop
					// again.
					_friendsBestScore = _socialController.GetFriendsBestScoreCache(_season, _level);
					if (Application.internetReachability != NetworkReachability.NotReachable)
					{
						if (_socialController.IsLogined())
							_socialController.GetFriendsBestScore(_season, _level);
					}
					SetupTop();

					break;
			}
		}

		private void OnSocialLoginFinished(LoginResponse loginResponse)
		{
			// Runs before the code check, so the caller's finish step happens on failure as well
			// as on success.
			if (_onLoginFinishedAction != null)
				_onLoginFinishedAction();
			// Every code other than 10 returns to Auth, so the user can try again.
			if (loginResponse.Code == 10) //В этом случае переходим в друзья
			{
				SwitchToState(State.Friends);
				// The reward window opens after the switch to Friends, and the analytics event
				// carries the network type from the response.
				if (loginResponse.RewardToken)
				{
					_analyticsController.SendGetUserDataAppGiftEvent(loginResponse.Type);
					_windowsController.OpenWindow(WindowType.Reward, new RewardWindowParams(RewardType.Coins, 1000));
				}
			}
			else
			{
				SwitchToState(State.Auth);
			}
		}

		[Serializable]
		class StateData
		{
			public State State;
			public GameObject Group;
		}

		private StateData GetStateData(State state)
		{
			// Returns the first entry for the state, or null when none matches.
			return StatesData.FirstOrDefault(c => c.State == state);
		}

		[Serializable]
		class WasLoggedBeforeData
		{
			public SocialNetworkType SocialType;
			public GameObject Button;
		}

		#endregion

		private void OnDestroy()
		{
			_socialController.OnGetFriendsBestScore -= OnGetFriendsBestScore;
			_socialController.OnLoginFinished -= OnSocialLoginFinished;
		}

		private void OnGetFriendsBestScore(FriendsBestScore data)
		{
			// Replaces the stored data outright and rebuilds the whole list.
			_friendsBestScore = data;
			SetupTop();
		}

		private void SetupTop()
		{
			// The player is always added, then one entry per friend. The list is sorted by
			// descending score, so player 120 with friends 300 and 80 gives 300, 120, 80.
			// List.Sort is not stable, so equal scores may come in either order.
			var list = new List<TopPersonData>();
			var personData = GetPlayerData();
			list.Add(personData);
			// Null data or a null LevelInfo leaves only the player in the list.
			if (_friendsBestScore != null && _friendsBestScore.LevelInfo != null)
			{
				foreach (var friendLevelInfo in _friendsBestScore.LevelInfo)
				{
					var friendData = GetFriendData(friendLevelInfo.Uid, friendLevelInfo.Score);
					list.Add(friendData);
				}
			}
			list.Sort((x, y) => y.Score.CompareTo(x.Score));

			FriendsScrollPane.Initialize(list);
		}

		private TopPersonData GetPlayerData()
		{
			var result = new TopPersonData();
			result.PersonType = TopPersonType.Player;
			// The player's score comes from local saved data, not from the friends data.
			result.Score = UserDataHolder.GetScoreForLevel(_season, _level);

			// Without a cached profile, Name, Id and PictureUrl stay null, and the slot then shows
			// the default avatar.
			var profile = _socialController.GetCurrentCashedSocialProfile();
			if (profile != null)
			{
				result.Name = profile.Name;
				result.Id = profile.Uid;
				result.PictureUrl = profile.PictureUrl;
			}
			return result;
		}

		private TopPersonData GetFriendData(string id, int score)
		{
			var result = new TopPersonData();
			result.PersonType = TopPersonType.Friend;
			result.Score = score;

			// Friends are looked up by uid in the cache; a missing profile leaves only the score
			// and the type set.
			var profile = _socialController.GetAppFriendSocialProfileFromCache(id);
			if (profile != null)
			{
				result.Name= profile.Name;
				result.Id = profile.Uid;
				result.PictureUrl = profile.PictureUrl;
			}
			return result;
		}
	}
