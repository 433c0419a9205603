/*
 * Pre-level window for levels outside the metaworld, showing title, saved score, stars, task
 * targets and the friends leaderboard. Initialize reads LevelStartWindowParams, loads the level's
 * task and fills the view through UpdateWindow, which also runs on every OnFocus. FriendsPanel
 * receives callbacks that clear and set _isUserCanCloseWindow during a social login, and that flag
 * also blocks the Start button. Start publishes GameStartRequired, or at zero lives leads to the
 * Lives window, possibly after a cross-promo banner.
 */
namespace Mitaro.TreasureHunters.Windows.LevelStart
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using DG.Tweening;
    using System;
    using Game;
    using Social;
    using Zenject;
    using GameStart.Events;
    using Scenes;
    using CrossPromo;
    using System.Linq;
    using Lives;
    using Sound;

    public class LevelStartWindow : BaseWindow
    {
        [Inject]
        private ISocialController _socialController;

        [Inject]
        private ILevelLoadingController _levelLoadingController;

        [Inject]
        private CrossPromoController _crossPromoController;

        [Inject]
        private IScenesController _scenesController;

        [Inject]
        private TreasureHunters.Lives.ILivesController _livesController;

        public TextMeshController WindowTitle;
        public TaskPanel TaskPanel;
        public TextMeshController Score;
        public FriendsPanel FriendsPanel;
        public GameObject MainGroup;
        public List<StarData> Stars = new List<StarData>();
        /// <summary>
        /// UpdateWindow places MainGroup at the Position of the entry whose LevelType matches the
        /// level being started.
        /// </summary>
        public List<WindowPositionData> Positions;

        [Serializable]
        public class StarData
        {
            public GameObject Star;

            public SoundType SoundType;
        }

        [Serializable]
        public class WindowPositionData
        {
            public LevelType LevelType;

            public Vector3 Position;
        }

        private TaskData _levelTask;

        private LevelStartWindowParams _params;

        public override void Initialize(BaseWindowParams @params) 
        {
            base.Initialize(@params);

            // The as-cast gives null for any other params type, and the next line dereferences
            // _params.
            _params = @params as LevelStartWindowParams;

            _levelTask = _levelLoadingController.GetTaskForLevel(_params.Season, _params.Level, _params.LevelType);

            UpdateWindow();

            // For metaworld level types the panel is hidden and never initialized, so its login
            // callbacks never fire.
            if (!_params.LevelType.IsAnyMetaworld())
            {
                FriendsPanel.Initialize(_params.Season, _params.Level, _params.LevelType, OnSocialLoginStarted, OnSocialLoginFinished);
            }
            else
            {
                FriendsPanel.gameObject.SetActive(false);
            }

            var animator = GetAnimator();

            animator.Play("Default");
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

        /// <summary>
        /// Blocks both closing and the Start button until FriendsPanel reports that the login has
        /// finished.
        /// </summary>
        private void OnSocialLoginStarted()
        {
            _isUserCanCloseWindow = false;
        }

        private void OnSocialLoginFinished()
        {
            _isUserCanCloseWindow = true;
        }

        /// <summary>
        /// Ignored while a social login is running. With zero lives, ShowCachedBanner receives
        /// OpenLivesWindow as its callback; if it returns false, the Lives window is opened
        /// directly, and the game is not started in either case.
        /// </summary>
        private void StartButtonClick()
        {
            if (!_isUserCanCloseWindow)
            {
                return;
            }

            if (_livesController.GetLivesCount() == 0)
            {
                if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoContext.BeforeLives))
                {
                    OpenLivesWindow();
                }

                return;
            }

            EventPublisher.Publish(new GameStartRequired(new GameParams(_params.Season, _params.Level, _params.LevelType, LevelStartCallType.FromMap)));
        }

        private void OpenLivesWindow()
        {
            _windowsController.OpenWindow(WindowType.Lives, new Lives.LivesWindowParams(LivesWindowCallReason.StartGame));
        }

        private void UpdateWindow()
        {
            // Example title: Season 2, Level 5 gives 2 * 20 + 5 = 45, displayed as 46 because the
            // format receives levelGlobal + 1.
            MainGroup.transform.localPosition = Positions.FirstOrDefault(data => data.LevelType == _params.LevelType).Position;

            var title = Language.LanguageController.GetText(LangElement.LevelStartWindowTitle);
            var levelGlobal = _params.Season * 20 + _params.Level;
            WindowTitle.SetText(string.Format(title, levelGlobal + 1));

            var score = UserDataHolder.GetScoreForLevel(_params.Season, _params.Level, _params.LevelType);
            Score.SetText(string.Format(Language.LanguageController.GetText(LangElement.LevelStartWindowScore), score));

            SetupTask();

            // Because UpdateWindow also runs on focus, the star animation restarts each time the
            // window regains focus.
            StartCoroutine(AnimateStars());
        }

        private void SetupTask()
        {
            TaskPanel.Initialize(_levelTask.Targets);
        }

        /// <summary>
        /// Hides every star, waits 0.2 s, then pops in the first `stars` entries one at a time with
        /// their sounds, 0.5 s apart. Example: 2 stars with 3 entries animates two within about 1.2
        /// s and leaves the third hidden; a count above Stars.Count shows all of them.
        /// </summary>
        private IEnumerator AnimateStars()
        {
            int stars = UserDataHolder.GetStarsForLevel(_params.Season, _params.Level, _params.LevelType);

            Stars.ForEach(c => c.Star.SetActive(false));

            yield return new WaitForSeconds(0.2f);

            for (var index = 0; index < Stars.Count; index++)
            {
                var starData = Stars[index];
                var isActive = index < stars;
                if (!isActive)
                {
                    continue;
                }

                starData.Star.SetActive(true);
                starData.Star.transform.localScale = Vector3.zero;
                starData.Star.transform.DOScale(1, 0.5f).SetEase(DG.Tweening.Ease.OutBack);
                SoundController.Play(starData.SoundType);

                yield return new WaitForSeconds(0.5f);
            }
        }

        private void OnDisable()
        {
            // Stops the star coroutine when the window is disabled, so the remaining stars do not
            // appear later.
            StopAllCoroutines();
        }
    }
}
