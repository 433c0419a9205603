/*
 * Drives the friends leaderboard panel inside level windows. It either offers social-network login
 * buttons or ranks the player's score for one season and level against friends' best scores.
 * Initialize stores the level and two login callbacks, subscribes once to the social controller's
 * friends-score and login-finished events, and picks the Auth or Friends state from whether a
 * network is linked. Login shows Loading and asks the controller to log in, and the login-finished
 * event then moves the panel to Friends or back to Auth. In Friends a cached list is shown at
 * once, and a fresh request, when sent, is rebuilt through SetupTop when its reply arrives.
 * OnDestroy removes the handlers.
 */
using System.Collections.Generic;
using System.Linq;
using Analytics_Legacy.Main;
using SelmeTo.BestScores.Data;
using Rewards_Legacy;
using Social_Legacy;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Windows_Legacy.InviteFriends;
using Models.Model;
using Legacy;
using Languages;
using Localizations;
using Models.Roots.Settings;
using Zenject;

namespace Windows_Legacy
{
	public class FriendsPanel : MonoBehaviour
	{
		[SerializeField]
		private FriendsScrollPaneHorizontal FriendsScrollPane;
		/// <summary>
		/// Maps each State to its group. SwitchToState hides every listed group and then shows the
		/// first one whose State matches, so each state passed to it needs an entry here.
		/// </summary>
		[SerializeField]
		private List<StateData> StatesData = new List<StateData>();
		[SerializeField]
		private GameObject AuthorizedGroup;
		[SerializeField]
		private GameObject NotAuthorizedGroup;
		[SerializeField]
		private GameObject RuGroup;
		[SerializeField]
		private GameObject EnGroup;
		/// <summary>
		/// Shown only in Auth with no previous network, and only while the controller reports the
		/// player never logged in.
		/// </summary>
		[SerializeField]
		private List<GameObject> AuthRewardObjects = new List<GameObject>();
		[SerializeField]
		private GameObject WasntLoggedBeforeGroup;
		[SerializeField]
		private GameObject WasLoggedBeforeGroup;
		/// <summary>
		/// In Auth after an earlier login, only the button whose network equals the last used
		/// network stays active.
		/// </summary>
		[SerializeField]
		private List<WasLoggedBeforeData> WasLoggedBeforeButtonsData = new List<WasLoggedBeforeData>();
		/// <summary>
		/// Decides the analytics login reason and the invite call reason. Only LevelStart and
		/// LevelWin are told apart.
		/// </summary>
		[SerializeField]
		private WindowType ParentWindow;
        
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private IMainAnalyticsController _mainAnalyticsController;
		[Inject]
		private IRewardsController _rewardsController;

		/// <summary>
		/// Friends' scores for the current season and level: first the cache, then whatever
		/// OnGetFriendsBestScore delivers.
		/// </summary>
		private BestScoresData _bestScoresData;
		private int _season;
		private int _level;		
		private LevelType _levelType;
		
		private System.Action _onLoginStartedAction;
		private System.Action _onLoginFinishedAction;

		/// <summary>
		/// Guards against adding handlers twice when Initialize runs again, and makes Unsubscribe a
		/// no-op if nothing was added.
		/// </summary>
		private bool _isSubscribed;

		[System.Serializable]
		private class StateData
		{
			public State State;
			public GameObject Group;
		}

		[System.Serializable]
		private class WasLoggedBeforeData
		{
			public SocialNetworkId SocialNetworkId;
			public GameObject Button;
		}

		private enum State
		{
			Auth,
			Loading,
			Friends,
		}

		public void Initialize(int season, int level, LevelType levelType, System.Action onLoginStarted, System.Action onLoginFinished)
		{
			_season = season;
			_level = level;
			_levelType = levelType;
			_onLoginStartedAction = onLoginStarted;
			_onLoginFinishedAction = onLoginFinished;
			
			// Subscribe comes before SwitchToState so a score request sent from the Friends state
			// can already be received by OnGetFriendsBestScore.
			Subscribe();
			var authorized = _socialController.GetCurrentType() != SocialNetworkId.None;
			var state = authorized ? State.Friends : State.Auth;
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
		/// Builds a wall post with the Russian message and one link per network and posts it
		/// without a callback. Only InviteButtonClick calls it, for SocialNetworkId.Ok.
		/// </summary>
		private void StartShare()
		{
			var message = Localization.GetText(LocalizationStringId.InviteWallPostForOK, LanguageId.Ru);
			var pictureLink = PostWallPictures.GetWallPostPictureForOk();
			var data = new PostWallData(message, string.Empty, "https://apps.facebook.com/examplegame", pictureLink);
			data.LinkSet.Add(SocialNetworkId.Fb, "https://apps.facebook.com/examplegame");
			data.LinkSet.Add(SocialNetworkId.Ok, "http://ok.ru/game/examplegame");
			data.LinkSet.Add(SocialNetworkId.Vk, "https://vk.com/example_game");
			_socialController.PostWallNoCallback(data);
		}

		private void FbButtonClick()
		{
			Login(SocialNetworkId.Fb);
		}

		private void VkButtonClick()
		{
			Login(SocialNetworkId.Vk);
		}

		private void OkButtonClick()
		{
			Login(SocialNetworkId.Ok);
		}

		/// <summary>
		/// Fb and Vk open the invite window, with the reason "from start" when the parent is
		/// LevelStart and "from win" otherwise. Ok posts to the wall. Any other current type, None
		/// included, does nothing.
		/// </summary>
		private void InviteButtonClick()
		{
			var socialNetworkId = _socialController.GetCurrentType();
			switch (socialNetworkId)
			{
				case SocialNetworkId.Fb:
				case SocialNetworkId.Vk:
					var reason = ParentWindow == WindowType.LevelStart ? InviteFriendsCallReason.InviteCallFromStart : InviteFriendsCallReason.InviteCallFromWin; 
					WindowsManager.OpenWindow(WindowType.InviteFriends,
						new InviteFriendsWindowParams(null, reason));
					break;
				case SocialNetworkId.Ok:
					StartShare();
					break;
			}
		}

		/// <summary>
		/// When offline, only the NoInternet window opens and the panel state is left as it was.
		/// Otherwise the panel switches to Loading, then the started callback runs, then login is
		/// requested.
		/// </summary>
		private void Login(SocialNetworkId socialNetworkId)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				WindowsManager.OpenWindow(WindowType.NoInternet);
				return;
			}

			// Other parent windows leave the previous LoginCallReason in place.
			if (ParentWindow == WindowType.LevelStart)
			{
				_mainAnalyticsController.LoginCallReason = LoginCallReason.StartGameButton;
			}
			else if (ParentWindow == WindowType.LevelWin)
			{
				_mainAnalyticsController.LoginCallReason = LoginCallReason.WinGameButton;
			}
			SwitchToState(State.Loading);
			_onLoginStartedAction?.Invoke();
			_socialController.Login(socialNetworkId);
		}

		private void SwitchToState(State state)
		{
			// Hiding every group first leaves exactly the requested state's group visible.
			StatesData.ForEach(c =>{ c.Group.SetActive(false); });
			var data = GetStateData(state);
			data.Group.SetActive(true);
			switch (state)
			{
				case State.Auth:
					var wasLoggedBefore = Model.Root.Player.Social.LastSocialNetworkId != SocialNetworkId.None;
					WasLoggedBeforeGroup.SetActive(wasLoggedBefore);
					WasntLoggedBeforeGroup.SetActive(!wasLoggedBefore);
					// A player who never logged in gets the Ru or En group by current language. A
					// returning player sees only the button for the last network.
					if (Model.Root.Player.Social.LastSocialNetworkId == SocialNetworkId.None)
					{
						var flag = Localization.CurrentLanguage == LanguageId.Ru;
						RuGroup.SetActive(flag);
						EnGroup.SetActive(!flag);
						AuthRewardObjects.ForEach(c =>
						{
							c.SetActive(_socialController.NeverLoginedBefore());
						});
					}
					else
					{
						WasLoggedBeforeButtonsData.ForEach(c =>
						{
							c.Button.SetActive(c.SocialNetworkId == Model.Root.Player.Social.LastSocialNetworkId);
						});
					}
					break;
				case State.Friends:
					// The cache is drawn at once by SetupTop. The fresh request goes out only when
					// online and logged in.
					_bestScoresData = _socialController.GetFriendsBestScoreCache(_season, _level);
					var isConnected = Application.internetReachability != NetworkReachability.NotReachable;
					if (isConnected && _socialController.IsLogined())
					{
						_socialController.GetFriendsBestScore(_season, _level);
					}
					SetupTop();
					break;
			}
		}

		private void OnSocialLoginFinished(LoginResponse loginResponse)
		{
			// Runs first, whatever the result, so the owning window can undo what the started
			// callback did.
			_onLoginFinishedAction?.Invoke();
			// Code 10 leads to Friends, plus an analytics event when RewardToken is set. Any other
			// code returns to Auth.
			if (loginResponse.Code == 10)
			{
				SwitchToState(State.Friends);
				if (loginResponse.RewardToken)
				{
					_mainAnalyticsController.SendGetUserDataAppGiftEvent(loginResponse.SocialNetworkId);
				}
			}
			else
			{
				SwitchToState(State.Auth);
			}
		}

		private StateData GetStateData(State state)
		{
			// Returns null when no entry has this state.
			return StatesData.FirstOrDefault(c => c.State == state);
		}
		
		private void OnDestroy()
		{
			Unsubscribe();
		}

		private void OnGetFriendsBestScore(BestScoresData data)
		{
			_bestScoresData = data;
			SetupTop();
		}

		/// <summary>
		/// The player is always added, then friends when the data and its BestScores are non-null,
		/// then all are sorted by descending score. For example, the player at 1200 and friends at
		/// 1500 and 900 give 1500, 1200, 900. List.Sort is unstable, so the order of equal scores
		/// can vary.
		/// </summary>
		private void SetupTop()
		{
			var list = new List<TopPersonData>();
            
			//Player data
			var p = GetPlayerData();
			list.Add(p);
            
			//Friends data
			if (_bestScoresData != null && _bestScoresData.BestScores != null)
			{
				foreach (var bestScore in _bestScoresData.BestScores)
				{
					TopPersonData f = GetFriendData(bestScore.Uid, bestScore.Score);
					list.Add(f);
				}
			}

			//Sort
			list.Sort((x, y) => y.Score.CompareTo(x.Score));

			FriendsScrollPane.Initialize(list);
		}

		private TopPersonData GetPlayerData()
		{
			var data = new TopPersonData();
			data.PersonType = TopPersonType.Player;
			// The player's score comes from local classic-level progress, not from the friends
			// data.
			data.Score = Model.Root.Player.Progress.MainProgress.GetClassicLevel(_season, _level).Score;
			var current = _socialController.GetCurrentCashedSocialProfile();
			// Without a cached profile, the name, id and picture stay at their defaults.
			if (current != null)
			{
				data.Name = current.Name;
				data.Id = current.Uid;
				data.PictureUrl = current.PictureUrl;
			}
			return data;
		}

		private TopPersonData GetFriendData(string id, int score)
		{
			var data = new TopPersonData();
			data.PersonType = TopPersonType.Friend;
			data.Score = score;
			// A friend missing from the app-friend cache keeps only its type and score.
			var profile = _socialController.GetAppFriendSocialProfileFromCache(id);
			if (profile != null)
			{
				data.Name = profile.Name;
				data.Id = profile.Uid;
				data.PictureUrl = profile.PictureUrl;
			}
			return data;
		}
	}
}
