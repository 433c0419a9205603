/*
 * Shows the result screen after a won level. Initialize reads the game scene's params, plays the
 * win sound, fills the title, score and star reveal from saved user data, and restores the share
 * toggle from the shared LevelWinWindowDataController. The Next path either posts to the social
 * wall, opening the auth window first when not logged in, or goes straight to Handle. Handle
 * closes the window and continues with the rate prompt, the champion window or SwitchScene, which
 * picks the map or the current metaworld scene and an entry mode. While FriendsPanel runs a social
 * login, _isUserCanCloseWindow is cleared, so every button handler returns early.
 */
using DG.Tweening;
using Facebook.Unity;
using Game;
using Game.Score;
using Game.Task;
using Language;
using Map;
using Metaworld;
using Payment;
using Scenes;
using SmartLocalization;
using Social;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Windows.Authorization;
using Windows.Friends;
using Windows.RateApp;
using Zenject;

namespace Windows.LevelWin {
	public class LevelWinWindow: BaseWindow {
		/// <summary>
		/// One star graphic and the sound played when it pops in; AnimateStars reveals entries in
		/// list order.
		/// </summary>
		[Serializable]
		public class StarData {
			
			public GameObject Star;
			public Sound.SoundType SoundType;

		}

		/// <summary>
		/// Local position of MainGroup for one level type; UpdateWindow uses the first entry whose
		/// type matches.
		/// </summary>
		[Serializable]
		public class WindowPositionData {
			
			public LevelType LevelType;
			public Vector3 Position;

		}

		public FriendsPanel FriendsPanel;
		public TextMeshController WindowTitle;
		public tk2dUIToggleButton Share;
		public GameObject ShareGroup;
		public TextMeshController Score;
		/// <summary>
		/// Ordered star slots; the first N are revealed, where N is the saved star count for the
		/// level.
		/// </summary>
		public List<LevelWinWindow.StarData> Stars = new List<LevelWinWindow.StarData>();
		/// <summary>
		/// Needs an entry for every level type this window is opened for, because UpdateWindow
		/// reads .Position from the match without a null check.
		/// </summary>
		public List<LevelWinWindow.WindowPositionData> Positions;
		public GameObject MainGroup;

		[Inject]
		private ILevelLoadingController _levelLoadingController;
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private SceneParamsHolder _sceneParamsHolder;
		[Inject]
		private IScenesController _scenesController;
		[Inject]
		private Analytics.Main.IMainAnalyticsController _mainAnalyticsController;
		[Inject]
		private ITaskController _taskController;
		[Inject]
		private LevelWinWindowDataController _dataController;
		[Inject]
		private IScoreController _scoreController;
		[Inject]
		private IInstantiator _instantiator;
		[Inject]
		private readonly AppRate.IAppRateController _appRateController;
		[Inject]
		private readonly Metaworld.IMetaworldController _metaworldController;

		private GameParams _gameParams;
		private TaskData _levelTask;
		private PostWallData _postWallData;

		/// <summary>
		/// Set by Initialize through an as-cast, so it is null if another params type was passed;
		/// TryOpenRateWindow reads its Result.
		/// </summary>
		private LevelWinWindowParams _params;

		public override void Initialize(BaseWindowParams @params) {
			base.Initialize(@params);
			Sound.SoundPlayer.Play(Sound.SoundType.LevelWin);
			this._params = (@params as LevelWinWindowParams);
			this._gameParams = this._sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
			this._levelTask = this._levelLoadingController.GetTaskForLevel(this._gameParams.Season, this._gameParams.Level, this._gameParams.LevelType);
			// The friends panel is used only for normal levels. Its login callbacks lock the
			// close, next and restart buttons until the login finishes.
			if (this._gameParams.LevelType == LevelType.Normal) {
				this.FriendsPanel.Initialize(this._gameParams.Season, this._gameParams.Level, this._gameParams.LevelType, delegate {
					OnSocialLoginStarted();
				}, delegate {
					OnSocialLoginFinished();
				});
				// Friends' best scores are requested only when the device is online and a social
				// account is logged in.
				if (Application.internetReachability != NetworkReachability.NotReachable && this._socialController.IsLogined()) {
					this._socialController.GetFriendsBestScore(this._gameParams.Season, this._gameParams.Level);
				}
			}
			else {
				this.FriendsPanel.gameObject.SetActive(false);
			}
			this.ShareGroup.SetActive(true);
			this.UpdateWindow();
			// With no social network bound, sharing starts off. Otherwise it starts on unless the
			// user switched it off earlier, which is stored inverted in the data controller.
			if (this._socialController.GetCurrentType() == SocialNetworkType.None) {
				this.Share.IsOn = false;
			}
			else {
				this.Share.IsOn = !this._dataController.IsUserTurnedOffShareToggle;
			}
			// Each later toggle change is written back as the remembered opt-out, so the next win
			// window starts with the same choice.
			this.Share.OnToggle += new Action<tk2dUIToggleButton>(this.OnToggleStateChanged);
			this.GetAnimator().Play("Default");
		}

		public override void OnClose() {
			base.OnClose();
		}

		private void OnToggleStateChanged(tk2dUIToggleButton toggle) {
			this._dataController.IsUserTurnedOffShareToggle = !this.Share.IsOn;
		}

		private void OnSocialLoginStarted() {
			this._isUserCanCloseWindow = false;
		}

		private void OnSocialLoginFinished() {
			this._isUserCanCloseWindow = true;
		}

		private void UpdateWindow() {
			// Places the main group for the current level type, then builds the title. Normal
			// levels show a global number: season 0, level 4 gives 5, and season 1, level 0 gives
			// MAX_LEVEL_IN_SEASON + 1. Other level types format the title with an empty string.
			this.MainGroup.transform.localPosition = this.Positions.FirstOrDefault((LevelWinWindow.WindowPositionData data) => data.LevelType == this._gameParams.LevelType).Position;
			string titleFormat = LanguageController.GetText(LangElement.WinWindowTitle);
			int levelNumber = this._gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + this._gameParams.Level + 1;
			string levelNumberText = (this._gameParams.LevelType == LevelType.Normal) ? levelNumber.ToString() : string.Empty;
			this.WindowTitle.SetText(string.Format(titleFormat, levelNumberText));
			// The score shown is the value stored in UserDataHolder for this level, not a live
			// score.
			int scoreForLevel = UserDataHolder.GetScoreForLevel(this._gameParams.Season, this._gameParams.Level, this._gameParams.LevelType);
			this.Score.SetText(string.Format(LanguageController.GetText(LangElement.LevelStartWindowScore), scoreForLevel));
			base.StartCoroutine(this.AnimateStars());
		}

		/// <summary>
		/// Hides every star, waits 0.2 s, then for each earned star scales it from 0 to 1 over 0.5
		/// s with OutBack, plays its sound and waits 0.5 s. With 2 earned out of 3, stars appear at
		/// about 0.2 s and 0.7 s and the third stays hidden. A count of 0 shows none, and a count
		/// above Stars.Count shows them all.
		/// </summary>
		private IEnumerator AnimateStars() {
			int starsCount = UserDataHolder.GetStarsForLevel(this._gameParams.Season, this._gameParams.Level, this._gameParams.LevelType);
			this.Stars.ForEach(delegate(LevelWinWindow.StarData c) {
				c.Star.SetActive(false);
			});
			yield return new WaitForSeconds(0.2f);
			int i = 0;
			while (i < this.Stars.Count) {
				LevelWinWindow.StarData starData = this.Stars[i];
				bool isActive = i < starsCount;
				if (isActive) {
					starData.Star.SetActive(true);
					starData.Star.transform.localScale = Vector3.zero;
					starData.Star.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
					Sound.SoundPlayer.Play(starData.SoundType);
					yield return new WaitForSeconds(0.5f);
				}
				i++;
			}
			yield break;
		}

		private void OnDisable() {
			// Ends AnimateStars when the window is disabled; nothing restarts it on re-enable.
			base.StopAllCoroutines();
		}

		/// <summary>
		/// Shares only when the login succeeded and the device is still online; any other outcome
		/// continues as if sharing were off.
		/// </summary>
		private void OnAuthWindowClosed(bool isLogined) {
			if (isLogined && Application.internetReachability != NetworkReachability.NotReachable) {
				this.StartShare();
			}
			else {
				this.Handle();
			}
		}

		/// <summary>
		/// Closes this window first, then offers the rate prompt. If the prompt opens, its callback
		/// later runs OpenChampionOrMap, so the flow resumes after the prompt.
		/// </summary>
		private void Handle() {
			this._windowsController.CloseWindow(WindowType.LevelWin, true, false);
			if (!this.TryOpenRateWindow()) {
				this.OpenChampionOrMap();
			}
		}

		/// <summary>
		/// The champion check applies only to normal levels. The ChampionChecker is created through
		/// the instantiator so its own injections are filled.
		/// </summary>
		private void OpenChampionOrMap() {
			if (this._gameParams.LevelType == LevelType.Normal) {
				ChampionChecker championChecker = this._instantiator.Instantiate<ChampionChecker>();
				if (championChecker.IsChampion(this._gameParams.Season, this._gameParams.Level, this._gameParams.LevelType)) {
					this._windowsController.OpenWindow(WindowType.Champion, null);
				}
				else {
					this.SwitchScene(true);
				}
			}
			else {
				this.SwitchScene(true);
			}
		}

		/// <summary>
		/// Normal and PayWall levels return to the map; every other type goes to the current
		/// metaworld scene. startNextLevel matters only when NeedToMoveToNextLevel is true: true
		/// auto-starts the next level, false only moves to it.
		/// </summary>
		private void SwitchScene(bool startNextLevel) {
			if (this._gameParams.LevelType == LevelType.Normal || this._gameParams.LevelType == LevelType.PayWall) {
				MapEntryMode entryMode = MapEntryMode.None;
				if (this.NeedToMoveToNextLevel()) {
					entryMode = (startNextLevel ? MapEntryMode.MoveToNextLevelAndStart : MapEntryMode.MoveToNextLevelButDontStart);
				}
				this._scenesController.LoadScene(SceneId.Map, new MapParams(entryMode, SceneId.Game, new MapParams.LastPlayedLevelData(this._gameParams.Level, this._gameParams.Season, this._gameParams.LevelType)));
			}
			else {
				MetaworldEntryMode entryMode2 = MetaworldEntryMode.None;
				if (this.NeedToMoveToNextLevel()) {
					entryMode2 = (startNextLevel ? MetaworldEntryMode.MoveToNextLevelAndStart : MetaworldEntryMode.MoveToNextLevelButDontStart);
				}
				MetaworldMapParams sceneParams;
				// A level whose type differs from the current metaworld's type opens that scene
				// with no entry mode and no last played level.
				if (this._gameParams.LevelType != this._metaworldController.GetLevelTypeForCurrentMetaworld()) {
					sceneParams = new MetaworldMapParams(MetaworldEntryMode.None, null);
				}
				else {
					sceneParams = new MetaworldMapParams(entryMode2, new MetaworldMapParams.LastPlayedLevelData(this._gameParams.Level));
				}
				this._scenesController.LoadScene(this._metaworldController.GetCurrentMetaworldSceneId(), sceneParams);
			}
		}

		private bool TryOpenRateWindow() {
			// The prompt opens only when the user has not pressed the rate button before, this is
			// the first win of the level, and levelWinData.Level equals 19.
			if (!this._appRateController.IsUserPressedAppRateButton() && this._params.Result.IsFirstWin && this._params.Result.levelWinData.Level == 19) {
				this._windowsController.OpenWindow(WindowType.RateApp, new RateAppWindowParams(delegate {
					OpenChampionOrMap();
				}));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds one wall post. The defaults are a message in the current language and a Russian
		/// title. Per-network entries override them: Facebook gets the English title and message,
		/// OK and VK get the Russian message, and each network gets its own picture. The title uses
		/// the same global level number as the window title. PostWall reports back to
		/// OnShareFinished.
		/// </summary>
		private void StartShare() {
			Resources.UnloadUnusedAssets();
			int levelNumber = this._gameParams.Season * Constants.MAX_LEVEL_IN_SEASON + this._gameParams.Level + 1;
			string message = LanguageController.GetText(LangElement.PostWinLevelMessage);
			string levelCompleteCommonPicture = PostWallPictures.GetLevelCompleteCommonPicture(this._socialController.GetCurrentType());
			string ruTitleFormat = LanguageController.GetText(LangElement.PostWinLevelTitle, LangType.RU);
			string ruTitle = string.Format(ruTitleFormat, levelNumber);
			string enMessage = LanguageController.GetText(LangElement.PostWinLevelMessage, LangType.EN);
			string ruMessage = LanguageController.GetText(LangElement.PostWinLevelMessage, LangType.RU);
			string enTitleFormat = LanguageController.GetText(LangElement.PostWinLevelTitle, LangType.EN);
			string title = string.Format(enTitleFormat, levelNumber);
			PostWallData postWallData = new PostWallData(message, ruTitle, "https://apps.facebook.com/example-game", levelCompleteCommonPicture);
			postWallData.LinkSet.Add(SocialNetworkType.Facebook, "https://apps.facebook.com/example-game");
			postWallData.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/example-game");
			postWallData.LinkSet.Add(SocialNetworkType.VK, "https://vk.com/example_game");
			postWallData.TitleSet.Add(SocialNetworkType.Facebook, title);
			postWallData.MessageSet.Add(SocialNetworkType.Facebook, enMessage);
			postWallData.MessageSet.Add(SocialNetworkType.OK, ruMessage);
			postWallData.MessageSet.Add(SocialNetworkType.VK, ruMessage);
			postWallData.PictureSet.Add(SocialNetworkType.Facebook, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.Facebook));
			postWallData.PictureSet.Add(SocialNetworkType.OK, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.OK));
			postWallData.PictureSet.Add(SocialNetworkType.VK, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkType.VK));
			postWallData.AdditionalData.Add(AdditionalPostDataType.AppTitle, ruTitle);
			this._socialController.PostWall(postWallData, new Action<BaseResponse>(this.OnShareFinished));
			this._postWallData = postWallData;
		}

		/// <summary>
		/// The flow continues through Handle whatever the response. The analytics event is sent
		/// only when the response code equals 10.
		/// </summary>
		private void OnShareFinished(BaseResponse response) {
			bool isSuccess = response.Code == 10;
			this.Handle();
			if (isSuccess) {
				this._mainAnalyticsController.SendBoastOfVictoryWallPostEvent();
			}
		}

		/// <summary>
		/// Skips the rate and champion steps and returns without auto-starting the next level.
		/// </summary>
		protected override void CloseButtonClick() {
			if (!this._isUserCanCloseWindow) {
				return;
			}
			this._windowsController.CloseWindow(WindowType.LevelWin, true, false);
			this.SwitchScene(false);
		}

		/// <summary>
		/// Share off means Handle. Share on but offline means Handle. Share on and logged in means
		/// post. Share on and not logged in opens the auth window, whose result goes to
		/// OnAuthWindowClosed.
		/// </summary>
		private void NextButtonClick() {
			if (!this._isUserCanCloseWindow) {
				return;
			}
			if (!this.Share.IsOn) {
				this.Handle();
			}
			else if (Application.internetReachability != NetworkReachability.NotReachable) {
				if (this._socialController.IsLogined()) {
					this.StartShare();
				}
				else {
					this._windowsController.OpenWindow(WindowType.Auth, new AuthWindowParams(new Action<bool>(this.OnAuthWindowClosed), AuthWindowCallReason.WinGame, UserDataHolder.GetLastSocialType()));
				}
			}
			else {
				this.Handle();
			}
		}

		/// <summary>
		/// Requests a new start of the same level with FromMap as the call type; this handler does
		/// not close the window itself.
		/// </summary>
		private void RestartButtonClick() {
			if (!this._isUserCanCloseWindow) {
				return;
			}
			EventPublisher.Publish<GameStart.Events.GameStartRequired>(new GameStart.Events.GameStartRequired(new GameParams(this._gameParams.Season, this._gameParams.Level, this._gameParams.LevelType, LevelStartCallType.FromMap)));
		}

		/// <summary>
		/// True when the won level is the one right before the highest opened level, meaning this
		/// win just opened a new one. For example, with opened level 6 in season 1, winning level 5
		/// of season 1 gives true and replaying level 3 gives false. Metaworld types compare only
		/// the level in that metaworld's progress; every other type gives false.
		/// </summary>
		private bool NeedToMoveToNextLevel() {
			switch (this._gameParams.LevelType) {
				case LevelType.Normal:
					return this._gameParams.Level == UserDataHolder.GetOpenedLevel().OpenedLevel - 1 && this._gameParams.Season == UserDataHolder.GetOpenedLevel().OpenedSeason;
				case LevelType.Metaworld:
				case LevelType.MetaworldV2:
					return this._gameParams.Level == UserDataHolder.GetMetaworldOpenedLevel(this._gameParams.LevelType).OpenedLevel - 1;
				default:
					return false;
			}
		}
	}
}
