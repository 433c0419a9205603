/*
 * Shows the pre-level window: a title with the overall level number, the saved score, the level's
 * task targets and the earned stars, which animate in one by one. Initialize reads
 * LevelStartWindowParams, fetches the task and fills the window, and OnFocus fills it again. For
 * non-metaworld levels the friends panel is started with callbacks that block the start button
 * while a social login runs. Pressing start either publishes a game start request or, when no
 * lives are left, leads to the lives window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Boosters;
using Game;
using Sound;
using Tutorial;
using UI.Effects;
using UnityEngine;
using Analytics.Main;
using Zenject;
using System.Linq;
using CrossPromo;
using GameScores;
using GameStart.Events;
using Language;
using Lives;
using Metaworld;
using Payment;
using ScreenshotSharing;
using Scenes;
using Social;
using Windows.Lives;

namespace Windows.LevelStart {
	public class LevelStartWindow : BaseWindow {
		public TextMeshController WindowTitle;
		public TaskPanel TaskPanel;
		public TextMeshController Score;
		public List<StarData> Stars = new List<StarData>();
		public FriendsPanel FriendsPanel;
		public GameObject MainGroup;
		public List<WindowPositionData> Positions;
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private ILevelLoadingController _levelLoadingController;
		[Inject]
		private CrossPromoController _crossPromoController;
		[Inject]
		private IScenesController _scenesController;
		[Inject]
		private ILivesController _livesController;
		private TaskData _levelTask;
		private LevelStartWindowParams _params;

		public override void Initialize(BaseWindowParams @params) {
			base.Initialize(@params);

			// The params must be a LevelStartWindowParams. Any other type leaves _params null, and
			// the next line throws.
			_params = @params as LevelStartWindowParams;
			_levelTask = _levelLoadingController.GetTaskForLevel(_params.Season, _params.Level, _params.LevelType);

			UpdateWindow();

			// Metaworld levels hide the friends panel entirely.
			if (!_params.LevelType.IsAnyMetaworld()) {
				FriendsPanel.Initialize(_params.Season, _params.Level, _params.LevelType, OnSocialLoginStarted, OnSocialLoginFinished);
			} else {
				FriendsPanel.gameObject.SetActive(false);
			}

			GetAnimator().Play("Default");
		}

		public override void OnClose() {
			base.OnClose();
		}

		public override void OnFocus() {
			base.OnFocus();

			UpdateWindow();
		}

		private void OnSocialLoginStarted() {
			_isUserCanCloseWindow = false;
		}

		private void OnSocialLoginFinished() {
			_isUserCanCloseWindow = true;
		}

		private void StartButtonClick() {
			// While a social login runs, OnSocialLoginStarted has cleared the flag, so the start
			// button does nothing.
			if (_isUserCanCloseWindow == false) {
				return;
			}

			if (_livesController.GetLivesCount() == 0) {
				// With no lives, a cached cross-promo banner is tried first, with the lives window
				// as its follow-up. If no banner is shown, the lives window opens directly.
				if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoContext.BeforeLives)) {
					OpenLivesWindow();
				}
			} else {
				EventPublisher.Publish(new GameStartRequired(new GameParams(_params.Season, _params.Level, _params.LevelType, LevelStartCallType.FromMap)));
			}
		}

		private void OpenLivesWindow() {
			_windowsController.OpenWindow(WindowType.Lives, new LivesWindowParams(LivesWindowCallReason.StartGame));
		}

		private void UpdateWindow() {
			//Меняем положение окна в зависимости от типа уровня
			MainGroup.transform.localPosition = Positions.FirstOrDefault(data => data.LevelType == _params.LevelType).Position;

			string titleLangElement = LanguageController.GetText(LangElement.LevelStartWindowTitle);
			// Levels are numbered across seasons: with a per-season maximum of 100, season 2 level
			// 4 gives 204 and is shown as 205.
			var displayedLevel = _params.Season * Constants.MAX_LEVEL_IN_SEASON + _params.Level;

			WindowTitle.SetText(string.Format(titleLangElement, displayedLevel + 1));

			var score = UserDataHolder.GetScoreForLevel(_params.Season, _params.Level, _params.LevelType);
			Score.SetText(string.Format(LanguageController.GetText(LangElement.LevelStartWindowScore), score));

			SetupTask();

			// Each refresh restarts the star animation from all stars hidden.
			StartCoroutine(AnimateStars());
		}

		private void SetupTask() {
			TaskPanel.Initialize(_levelTask.Targets);
		}

		private IEnumerator AnimateStars() {
			var stars = UserDataHolder.GetStarsForLevel(_params.Season, _params.Level, _params.LevelType);

			Stars.ForEach((c) => {
				c.Star.SetActive(false);
			});

			yield return new WaitForSeconds(0.2f);

			for (int i = 0; i < Stars.Count; i++) {
				var starData = Stars[i];
				// Only the first `stars` slots animate. With 2 stars and 3 slots, slots 0 and 1
				// pop in at about 0.2 s and 0.7 s, and slot 2 stays hidden.
				var isActive = i < stars;
				if (isActive == false) {
					continue;
				}
				starData.Star.SetActive(true);
				starData.Star.transform.localScale = Vector3.zero;
				starData.Star.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
				SoundPlayer.Play(starData.SoundType);

				yield return new WaitForSeconds(0.5f);
			}
		}

		private void OnDisable() {
			// Stops a running star animation when the window is disabled.
			StopAllCoroutines();
		}

		//Data
		[Serializable]
		public class StarData {
			public GameObject Star;
			public SoundType SoundType;
		}

		//Data
		[Serializable]
		public class WindowPositionData {
			public LevelType LevelType;
			public Vector3 Position;
		}
	}

	/// <summary>
	/// Identifies the level shown in the window. The metaworld V2 window reads the same type.
	/// </summary>
	public class LevelStartWindowParams : BaseWindowParams {
		public int Season;
		public int Level;
		public LevelType LevelType;

		public LevelStartWindowParams(int season, int level, LevelType levelType) {
			Season = season;
			Level = level;
			LevelType = levelType;
		}
	}
}
