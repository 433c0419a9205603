/*
 * Shows the win screen for the V2 metaworld levels. It shows the level number, the live score
 * against the task's bronze target and the share toggle, reusing LevelWinWindowParams and the
 * shared opt-out in LevelWinWindowDataController. Repeat wins hide the reward block and compact
 * the layout. Every exit path ends in SwitchScene, which loads the current metaworld scene; there
 * is no rate prompt or champion step. Buttons are ignored while _isUserCanCloseWindow is false.
 */
using DG.Tweening;
using Facebook.Unity;
using Game;
using Game.Score;
using Game.Task;
using Language;
using Metaworld;
using Payment;
using Scenes;
using SmartLocalization;
using Social;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Windows.Authorization;
using Windows.LevelWin;
using Zenject;

namespace Windows.LevelWinMetaworldV2 {
	public class LevelWinMetaworldV2Window: BaseWindow {

		public TextMeshController WindowTitle;
		public tk2dUIToggleButton Share;
		public GameObject ShareGroup;
		public TextMeshController Score;
		public tk2dSlicedSprite BackgroundSprite;
		public GameObject Content;
		public GameObject RewardGroup;
		public GameObject ButtonsGroup;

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
		private IMetaworldController _metaworldController;

		private GameParams _gameParams;
		private PostWallData _postWallData;
		/// <summary>
		/// Must be a LevelWinWindowParams; Initialize reads Result.IsFirstWin right away.
		/// </summary>
		private Windows.LevelWin.LevelWinWindowParams _params;

		public override void Initialize(BaseWindowParams @params) {
			base.Initialize(@params);
			Sound.SoundPlayer.Play(Sound.SoundType.LevelWin);
			this._params = (@params as LevelWin.LevelWinWindowParams);
			this._gameParams = this._sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
			this.ShareGroup.SetActive(true);
			this.UpdateWindow();
			if (this._socialController.GetCurrentType() == SocialNetworkType.None) {
				this.Share.IsOn = false;
			}
			else {
				this.Share.IsOn = !this._dataController.IsUserTurnedOffShareToggle;
			}
			this.Share.OnToggle += new Action<tk2dUIToggleButton>(this.OnToggleStateChanged);
			// On a repeat win the reward group is hidden and the background is 130 units shorter,
			// so a height of 500 becomes 370. The buttons move up 130 and the content moves down
			// 65, half of that cut.
			if (!this._params.Result.IsFirstWin) {
				this.RewardGroup.SetActive(false);
				this.BackgroundSprite.dimensions = new Vector2(this.BackgroundSprite.dimensions.x, this.BackgroundSprite.dimensions.y - 130f);
				this.ButtonsGroup.transform.localPosition = this.ButtonsGroup.transform.localPosition.AddY(130f);
				this.Content.transform.localPosition = this.Content.transform.localPosition.AddY(-65f);
			}
			this.GetAnimator().Play("Default");
		}

		public override void OnClose() {
			base.OnClose();
		}

		private void OnToggleStateChanged(tk2dUIToggleButton toggle) {
			this._dataController.IsUserTurnedOffShareToggle = !this.Share.IsOn;
		}

		private void UpdateWindow() {
			string titleFormat = LanguageController.GetText(LangElement.WinWindowTitle);
			// The number shown here ignores the season: level 0 shows 1.
			int levelNumber = this._gameParams.Level + 1;
			this.WindowTitle.SetText(string.Format(titleFormat, levelNumber));
			// Shows the score controller's current score over the task's bronze threshold, for
			// example 1200/1000.
			this.Score.SetText(string.Format("{0}/{1}", this._scoreController.Score, this._scoreController.TaskData.Bronze));
		}

		/// <summary>
		/// Always returns to the current metaworld scene with the won level as last played. The
		/// entry mode follows the same rule as in LevelWinWindow.
		/// </summary>
		private void SwitchScene(bool startNextLevel) {
			MetaworldEntryMode entryMode = MetaworldEntryMode.None;
			if (this.NeedToMoveToNextLevel()) {
				entryMode = (startNextLevel ? MetaworldEntryMode.MoveToNextLevelAndStart : MetaworldEntryMode.MoveToNextLevelButDontStart);
			}
			MetaworldMapParams sceneParams = new MetaworldMapParams(entryMode, new MetaworldMapParams.LastPlayedLevelData(this._gameParams.Level));
			this._scenesController.LoadScene(this._metaworldController.GetCurrentMetaworldSceneId(), sceneParams);
		}

		private void StartShare() {
			Resources.UnloadUnusedAssets();
			// The share title still adds the season offset, so it can differ from the window
			// title's number.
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
		/// The analytics event is sent only for code 10; the scene switches and auto-starts
		/// whatever the response.
		/// </summary>
		private void OnShareFinished(BaseResponse response) {
			bool isSuccess = response.Code == 10;
			if (isSuccess) {
				this._mainAnalyticsController.SendBoastOfVictoryWallPostEvent();
			}
			this.SwitchScene(true);
		}

		/// <summary>
		/// Returns without auto-starting the next level.
		/// </summary>
		protected override void CloseButtonClick() {
			if (!this._isUserCanCloseWindow) {
				return;
			}
			this.SwitchScene(false);
		}

		/// <summary>
		/// Without a successful login while online, it skips sharing and goes straight to the scene
		/// switch.
		/// </summary>
		private void OnAuthWindowClosed(bool isLogined) {
			if (isLogined && Application.internetReachability != NetworkReachability.NotReachable) {
				this.StartShare();
			}
			else {
				this.SwitchScene(true);
			}
		}

		/// <summary>
		/// Same decision as LevelWinWindow's Next button, but every non-share path calls
		/// SwitchScene(true) directly instead of Handle.
		/// </summary>
		private void NextButtonClick() {
			if (!this._isUserCanCloseWindow) {
				return;
			}
			if (!this.Share.IsOn) {
				this.SwitchScene(true);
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
				this.SwitchScene(true);
			}
		}

		private void RestartButtonClick() {
			if (!this._isUserCanCloseWindow) {
				return;
			}
			EventPublisher.Publish<GameStart.Events.GameStartRequired>(new GameStart.Events.GameStartRequired(new GameParams(this._gameParams.Season, this._gameParams.Level, this._gameParams.LevelType, LevelStartCallType.FromMap)));
		}

		/// <summary>
		/// True when the won level is the one just before the highest opened level of this
		/// metaworld type.
		/// </summary>
		private bool NeedToMoveToNextLevel() {
			return this._gameParams.Level == UserDataHolder.GetMetaworldOpenedLevel(this._gameParams.LevelType).OpenedLevel - 1;
		}
	}
}
