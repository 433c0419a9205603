/*
 * Shows the win screen for a finished level: a title with the level number, the saved score, stars
 * that pop in one by one and, for normal levels, a friends panel. Initialize reads the game scene
 * params, sets the share toggle from the shared data controller and starts the star animation.
 * Next either goes straight to Handle or shares first, opening the auth window when the user is
 * not logged in; every sharing path ends in Handle. Handle closes the window and opens the rate
 * window, the champion window or a map scene. Close and Restart skip sharing, and
 * _isUserCanCloseWindow blocks all three buttons during a friends-panel social login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.AppRate;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Game.Score;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.GameStart.Events;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Level;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.Authorization;
using Mitaro.TreasureHunters.Windows.BaseWindowTypes;
using Mitaro.TreasureHunters.Windows.RateApp;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.LevelWin
{
	public class LevelWinWindow : BaseWindow
	{
		[Inject] private ILevelLoadingController _levelLoadingController;
		[Inject] private ISocialController _socialController;
		[Inject] private SceneParamsRepository _sceneParamsRepository;
		[Inject] private IScenesController _scenesController;
		
		[Inject] private IMainAnalyticsController _mainAnalyticsController;
		
		[Inject] private ITaskController _taskController;
		[Inject] private LevelWinWindowDataController _dataController;
		[Inject] private IScoreController _scoreController;
		[Inject] private IInstantiator _instantiator;
		[Inject] private readonly IAppRateController _appRateController;
		[Inject] private readonly IMetaworldController _metaworldController;
		
		public FriendsPanel FriendsPanel;

		public TextMeshController WindowTitle;
		
		public tk2dUIToggleButton Share;
		public GameObject ShareGroup;
		
		public TextMeshController Score;
		
		public List<StarData> Stars = new List<StarData>();

		public List<WindowPositionData> Positions;
		public GameObject MainGroup;
		
		private GameParams _gameParams;
		private TaskData _levelTask;
		private PostWallData _postWallData;
		private LevelWinWindowParams _params;
		
		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			SoundController.Play(SoundType.LevelWin);

			_params = @params as LevelWinWindowParams;
			_gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
			_levelTask = _levelLoadingController.GetTaskForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
			// Only normal levels show the friends panel and request friends' best scores; every
			// other level type hides the panel.
			if (_gameParams.LevelType == LevelType.Normal)
			{
				FriendsPanel.Initialize(_gameParams.Season, _gameParams.Level, _gameParams.LevelType, OnSocialLoginStarted, OnSocialLoginFinished);

				// Friends' scores are requested only when the network is reachable and the user is
				// logged in.
				if (Application.internetReachability != NetworkReachability.NotReachable && _socialController.IsLogined())
				{
					_socialController.GetFriendsBestScore(_gameParams.Season, _gameParams.Level);
				}
			}
			else
			{
				FriendsPanel.gameObject.SetActive(false);
			}

			ShareGroup.SetActive(true);

			UpdateWindow();

			// With no social network selected, sharing starts off; otherwise the toggle restores
			// the user's earlier opt-out from the shared data controller.
			if (_socialController.GetCurrentType() == SocialNetworkType.None)
			{
				Share.IsOn = false;
			}
			else
			{
				Share.IsOn = !_dataController.IsUserTurnedOffShareToggle;
			}
			
			// Each later toggle change is saved back, so the next win window starts in the same
			// state.
			Share.OnToggle += OnToggleStateChanged;
			
			GetAnimator().Play("Default");
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void OnToggleStateChanged(tk2dUIToggleButton toggle)
		{
			// Stores the inverse because the controller tracks whether the user turned sharing
			// off.
			_dataController.IsUserTurnedOffShareToggle = !Share.IsOn;
		}
		
		private void OnSocialLoginStarted()
		{
			// Blocks Close, Next and Restart while the friends panel runs a social login;
			// OnSocialLoginFinished lifts the block.
			_isUserCanCloseWindow = false;
		}

		private void OnSocialLoginFinished()
		{
			_isUserCanCloseWindow = true;
		}
		
		private void UpdateWindow()
		{
			// Takes MainGroup's position from the first Positions entry that matches the current
			// level type.
			MainGroup.transform.localPosition = Positions.FirstOrDefault(data => data.LevelType == _gameParams.LevelType).Position;
			
			var title = LanguageController.GetText(LangElement.WinWindowTitle);
			// Global level number, e.g. season 1, level 4 gives 1 * 20 + 4 + 1 = 25; non-normal
			// levels put an empty string in the title instead.
			var levelNumber = _gameParams.Season * 20 + _gameParams.Level + 1;
			var localizedLevelNumber = _gameParams.LevelType == LevelType.Normal
				? levelNumber.ToString()
				: string.Empty;

			WindowTitle.SetText(string.Format(title, localizedLevelNumber));

			var score = UserDataHolder.GetScoreForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
			Score.SetText(string.Format(LanguageController.GetText(LangElement.LevelStartWindowScore), score));
			
			StartCoroutine(AnimateStars());
		}

		/// <summary>
		/// Hides all stars, waits 0.2 seconds, then shows the first N stars, where N is the saved
		/// star count. For example, with 2 of 3 stars, stars 0 and 1 scale up from zero half a
		/// second apart, each with its own sound, and star 2 stays hidden.
		/// </summary>
		private IEnumerator AnimateStars()
		{
			var stars = UserDataHolder.GetStarsForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);

			Stars.ForEach(c =>
			{
				c.Star.SetActive(false);
			});
			
			yield return new WaitForSeconds(0.2f);

			for (var i = 0; i < Stars.Count; i++)
			{
				var starData = Stars[i];
				var isActive = i < stars;

				if (isActive)
				{
					starData.Star.SetActive(true);
					starData.Star.transform.localScale = Vector3.zero;
					starData.Star.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
					
					SoundController.Play(starData.SoundType);

					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		
		private void OnDisable()
		{
			// Stops the star animation if the window is disabled partway through it.
			StopAllCoroutines();
		}
		
		/// <summary>
		/// Callback from the auth window: it shares only if login succeeded and the network is
		/// still reachable, and otherwise continues as if sharing were off.
		/// </summary>
		private void OnAuthWindowClosed(bool isLogined)
		{
			if (isLogined && Application.internetReachability != NetworkReachability.NotReachable)
			{
				StartShare();
			}
			else
			{
				Handle();
			}
		}
		
		private void Handle()
		{
			// Closes this window before the next window or scene opens.
			_windowsController.CloseWindow(WindowType.LevelWin, true, false);

			// When the rate window opens, it is handed OpenChampionOrMap, so the champion-or-map
			// step can still follow it.
			var isWindowOpened = TryOpenRateWindow();
			if (!isWindowOpened)
			{
				OpenChampionOrMap();
			}
		}
		
		private void OpenChampionOrMap()
		{
			// Only normal levels can lead to the champion window; a new ChampionChecker is created
			// through the instantiator for each check.
			if (_gameParams.LevelType == LevelType.Normal)
			{
				var championChecker = _instantiator.Instantiate<ChampionChecker>();
				if (championChecker.IsChampion(_gameParams.Season, _gameParams.Level, _gameParams.LevelType))
				{
					_windowsController.OpenWindow(WindowType.Champion);
				}
				else
				{
					SwitchScene(true);
				}
			}
			else
			{
				SwitchScene(true);
			}
		}
		
		/// <summary>
		/// startNextLevel is true on the Next and share paths and false from Close; it matters only
		/// when NeedToMoveToNextLevel is true.
		/// </summary>
		private void SwitchScene(bool startNextLevel)
		{
			// Normal and pay-wall levels return to the map scene and pass the last played level
			// and season.
			if (_gameParams.LevelType == LevelType.Normal || _gameParams.LevelType == LevelType.PayWall)
			{
				var mode = MapEntryMode.None;
				if (NeedToMoveToNextLevel())
				{
					mode = startNextLevel ? MapEntryMode.StartNextLevel : MapEntryMode.InitializeNextLevelUnlock;
				}
				_scenesController.LoadScene(SceneId.Map, new MapParams(mode, SceneId.Game, new MapParams.LastPlayedLevelData(_gameParams.Level, _gameParams.Season, _gameParams.LevelType)));
			}
			else
			{
				var metaworldEntryMode = MetaworldEntryMode.None;
				if (NeedToMoveToNextLevel())
				{
					metaworldEntryMode = startNextLevel ? MetaworldEntryMode.StartNextLevel : MetaworldEntryMode.InitializeNextLevelUnlock;
				}

				MetaworldMapParams metaworldMapParams = null;

				// A level whose type differs from the current metaworld's type returns with no
				// entry mode and no last-level data.
				if (_gameParams.LevelType != _metaworldController.GetLevelTypeForCurrentMetaworld())
				{
					metaworldMapParams = new MetaworldMapParams(MetaworldEntryMode.None, null);
				}
				else
				{
					metaworldMapParams = new MetaworldMapParams(metaworldEntryMode, new MetaworldMapParams.LastPlayedLevelData(_gameParams.Level));
				}

				_scenesController.LoadScene(_metaworldController.GetCurrentMetaworldSceneId() , metaworldMapParams);
			}
		}

		private bool TryOpenRateWindow()
		{
			// The rate window is offered only on a first win of level 19 and only if the user has
			// never pressed the rate button.
			if (!_appRateController.IsUserPressedAppRateButton()
			    && _params.Result.IsFirstWin
			    && _params.Result.levelWinData.Level == 19)
			{
				_windowsController.OpenWindow(WindowType.RateApp, new RateAppWindowParams(OpenChampionOrMap));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds the wall post from defaults for the current language and network, plus
		/// per-network links, messages and pictures and a title for one network. It then posts the
		/// data, and OnShareFinished runs when the post completes.
		/// </summary>
		private void StartShare()
		{
			Resources.UnloadUnusedAssets();

			// Uses the same global numbering as the window title, e.g. season 0, level 9 gives 10.
			var levelNumber = _gameParams.Season * 20 + _gameParams.Level + 1;
			var defaultMessage = LanguageController.GetText(LangElement.PostWinLevelMessage);
			var defaultPicture = PostWallPictures.GetLevelCompleteCommonPicture(_socialController.GetCurrentType());
			
			var titleRu = LanguageController.GetText(LangElement.PostWinLevelTitle, LangType.RU);
			var formattedTitleRu = string.Format(titleRu, levelNumber);
			
			var messageEn = LanguageController.GetText(LangElement.PostWinLevelMessage, LangType.EN);
			var messageRu = LanguageController.GetText(LangElement.PostWinLevelMessage, LangType.RU);

			var titleEn = LanguageController.GetText(LangElement.PostWinLevelTitle, LangType.EN);
			var formattedTitleEn = string.Format(titleEn, levelNumber);
			
			var data = new PostWallData(defaultMessage, formattedTitleRu, "https://facebook-app.example/game", defaultPicture);
			data.LinkSet.Add(SocialNetworkType.Facebook, "https://facebook-app.example/game");
			data.LinkSet.Add(SocialNetworkType.OK, "http://ok-game.example/game");
			data.LinkSet.Add(SocialNetworkType.VK, "https://vk-group.example/game");
			
			data.TitleSet.Add(SocialNetworkType.Facebook, formattedTitleEn);
			
			data.MessageSet.Add(SocialNetworkType.Facebook, messageEn);
			data.MessageSet.Add(SocialNetworkType.OK, messageRu);
			data.MessageSet.Add(SocialNetworkType.VK, messageRu);
			
			data.PictureSet.Add(SocialNetworkType.Facebook, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.Facebook));
			data.PictureSet.Add(SocialNetworkType.OK, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.OK));
			data.PictureSet.Add(SocialNetworkType.VK, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.VK));
			
			data.AdditionalData.Add(AdditionalPostDataType.AppTitle, formattedTitleRu);
			
			_socialController.PostWall(data, OnShareFinished);
			
			_postWallData = data;
		}
		
		private void OnShareFinished(BaseResponse response)
		{
			// Handle runs whatever the response is; only code 10 also sends the analytics event.
			var isPostSuccess = response.Code == 10;
			Handle();

			if (isPostSuccess)
			{
				_mainAnalyticsController.SendBoastOfVictoryWallPostEvent();
			}
		}

		/// <summary>
		/// Close skips sharing and the rate and champion windows, and returns to the map without
		/// starting the next level.
		/// </summary>
		protected override void CloseButtonClick()
		{
			if (!_isUserCanCloseWindow)
				return;
			
			_windowsController.CloseWindow(WindowType.LevelWin, true, false);
			SwitchScene(false);
		}

		private void NextButtonClick()
		{
			if (!_isUserCanCloseWindow)
				return;
			
			// With sharing off or the network unreachable, Next goes straight to Handle. With
			// network access, a logged-in user shares at once; otherwise the auth window opens
			// with OnAuthWindowClosed as its callback.
			if (!Share.IsOn)
			{
				Handle();
				return;
			}

			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				if (_socialController.IsLogined())
				{
					StartShare();
				}
				else
				{
					var windowParams = new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.WinGame, 
						UserDataHolder.GetLastSocialType());
					_windowsController.OpenWindow(WindowType.Auth, windowParams);
				}
			}
			else
			{
				Handle();
			}
		}

		private void RestartButtonClick()
		{
			if (!_isUserCanCloseWindow)
				return;
			
			// Publishes a game-start request for the same season, level and type, marked as
			// started from the map.
			EventPublisher.Publish(new GameStartRequired(new GameParams(_gameParams.Season, 
				_gameParams.Level, _gameParams.LevelType, LevelStartCallType.FromMap)));
		}

		/// <summary>
		/// True only when the finished level is one below the opened-level counter. For example,
		/// with opened level 5 in the same season, finishing level 4 moves on. Metaworld types
		/// compare only the level, and every other type returns false.
		/// </summary>
		private bool NeedToMoveToNextLevel()
		{
			switch (_gameParams.LevelType)
			{
				case LevelType.Normal:
					return _gameParams.Level == UserDataHolder.GetOpenedLevel().OpenedLevel - 1 
					       && _gameParams.Season == UserDataHolder.GetOpenedLevel().OpenedSeason;
				case LevelType.Metaworld:
				case LevelType.MetaworldV2:
					return _gameParams.Level == UserDataHolder.GetMetaworldOpenedLevel(_gameParams.LevelType).OpenedLevel - 1;
				default:
					return false;
			}
		}
		
		/// <summary>
		/// Inspector pair of a star object and the sound played when that star appears.
		/// </summary>
		[Serializable]
		public class StarData
		{
			public GameObject Star;
			public SoundType SoundType;
		}

		/// <summary>
		/// Inspector entry giving MainGroup's local position for one level type.
		/// </summary>
		[Serializable]
		public class WindowPositionData
		{
			public LevelType LevelType;
			public Vector3 Position;
		}
	}
}
