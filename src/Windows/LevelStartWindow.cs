/*
 * Window shown before a level, with the title number, best score, task targets, animated stars and
 * a FriendsPanel. While a social login runs, the panel's callbacks clear _isUserCanCloseWindow,
 * and the start button does nothing until login finishes. Starting with zero lives shows a cached
 * cross-promo banner, or the Lives window if no banner is shown. Otherwise the game scene loads
 * with this window's season, level and type. UpdateWindow runs on Initialize and again on every
 * focus, which replays the star animation.
 */
using System;
using Zenject;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace Windows
{
	public class LevelStartWindow : BaseWindow
	{
		#region Fields

		public TextMeshController WindowTitle;
		public TaskPanel TaskPanel;
		public TextMeshController Score;
		public List<StarData> Stars = new List<StarData>();
		public FriendsPanel FriendsPanel;

		[Inject] private ISocialController _socialController;
		[Inject] private ILevelLoadingController _levelLoadingController;
		[Inject] private CrossPromoController _crossPromoController;
		[Inject] private IScenesController _scenesController;

		private TaskData _levelTask;
		private LevelStartWindowParams _params;


		#endregion
		[Serializable]
		public class StarData
		{
			public GameObject Star;
			public SoundType SoundType;
		}

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			// The params must be LevelStartWindowParams, because their fields are read right away.
			_params = @params as LevelStartWindowParams;

            _levelTask = _levelLoadingController.GetTaskForLevel(_params.Season, _params.Level, _params.LevelType);
            UpdateWindow();
			// The friends panel is set up last, after the window contents are filled in.
			FriendsPanel.Initialize(_params.Season, _params.Level, OnSocialLoginStarted, OnSocialLoginFinished);
        }

		public override void OnClose()
		{
			base.OnClose();
		}

		public override void OnFocus()
		{
			base.OnFocus();
			UpdateWindow();
		}
		#region Button events

		private void OnSocialLoginStarted()
		{
			// Cleared while a login is in progress, and StartButtonClick returns early while it is
			// false.
			_isUserCanCloseWindow = false;
        }
		private void OnSocialLoginFinished()
		{
			_isUserCanCloseWindow = true;
		}

		
		private void StartButtonClick()
		{
			if (!_isUserCanCloseWindow)
				return;

            if (UserDataHolder.GetLives() == 0)
			{
				// The banner gets OpenLivesWindow as its callback; if ShowCachedBanner returns
				// false, the Lives window opens directly.
				if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoCallReason.BeforeLives))
                    OpenLivesWindow();
                return;
			}
			_scenesController.LoadScene(SceneId.Game, new GameParams(_params.Season, _params.Level, _params.LevelType, LevelStartCallType.FromMap));
		}

		private void OpenLivesWindow()
		{
			_windowsController.OpenWindow(global::WindowType.Lives,new LivesWindowParams(LivesWindowCallReason.StartGame));
		}

		#endregion

		#region Setup

		void UpdateWindow()
		{
			string title = LanguageController.GetText(LangElement.LevelStartWindowTitle);
			// With 20 levels per season, season 1 level 3 gives 23, and the title shows 24.
			int absolutLevelIndex = _params.Season * 20 + _params.Level;
			WindowTitle.SetText(String.Format(title, absolutLevelIndex + 1));
			int score = UserDataHolder.GetScoreForLevel(_params.Season, _params.Level);
			Score.SetText(String.Format(LanguageController.GetText(LangElement.LevelStartWindowScore), score));
			SetupTask();
			StartCoroutine(AnimateStars());
		}

		void SetupTask()
		{
			TaskPanel.Initialize(_levelTask.Targets);
		}

		IEnumerator AnimateStars()
		{
			// After 0.2 s, the first `stars` entries each pop from zero scale over 0.5 s with
			// their sound, 0.5 s apart; entries past the count stay hidden.
			int stars = UserDataHolder.GetStarsForLevel(_params.Season, _params.Level);
			Stars.ForEach(c => c.Star.SetActive(false));
			yield return new WaitForSeconds(0.2f);
			for (int i = 0; i < Stars.Count; i++)
			{
				var starData = Stars[i];
				bool isActive = i < stars;
				if (!isActive)
					continue;
				starData.Star.SetActive(true);
				starData.Star.transform.localScale = Vector3.zero;
				starData.Star.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
				SoundController.Play(starData.SoundType);
				yield return new WaitForSeconds(0.5f);
			}
		}

		void OnDisable()
		{
			// Stops the star animation when the window is disabled.
			StopAllCoroutines();
		}
		#endregion
	}

	public class LevelStartWindowParams : BaseWindowParams
	{
		public int Season;
		public int Level;
		public LevelType LevelType;
		public LevelStartWindowParams(int season, int level, LevelType levelType)
		{
			Season = season;
			Level = level;
			LevelType = levelType;
		}
	}
}
