/*
 * Shows the window before a level: title, tasks, earned stars and, for non-metaworld levels, the
 * friends panel. Initialize loads the level's tasks, fills the window and gives the friends panel
 * two callbacks that block and then re-allow closing while a social login runs. UpdateWindow also
 * runs on every focus, so returning from another window refreshes position, background, title,
 * tasks and stars. Start publishes GameStartRequired unless a login is running or no lives are
 * left.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Crystals;
using DG.Tweening;
using Game_Legacy;
using Game_Legacy.Tasks;
using GameStart.Events;
using Languages;
using Legacy;
using CrossPromo;
using Lives;
using Match3.Models.Seasons.Levels.Tasks;
using Social_Legacy;
using Sounds;
using UnityEngine;
using Utils.Extensions;
using Windows_Legacy.LevelStart;
using Windows_Legacy.Lives;
using Zenject;

namespace Windows_Legacy.LevelStart
{
	public class LevelStartWindow : BaseWindow
	{
		[SerializeField]
		private GameObject[] _backgrounds;
		
        [Inject]
        private ISocialController _socialController;
        [Inject]
        private ILevelLoader _levelLoader;
        [Inject]
        private CrossPromoController _crossPromoController;
        [Inject]
        private ILivesController _livesController;
        
		public TextMeshController WindowTitle;
        public TaskPanel TaskPanel;
        public TextMeshController Score;
        public FriendsPanel FriendsPanel;
        public GameObject MainGroup;

        /// <summary>
        /// Ordered list: only the first N entries are animated in, where N is the stars earned.
        /// </summary>
        public List<StarData> Stars = new List<StarData>();

        /// <summary>
        /// MainGroup is moved to the position of the first entry matching the level type.
        /// </summary>
        public List<WindowPositionData> Positions;

        private TasksModel _tasks;
            
        private LevelStartWindowParams _params;

        [System.Serializable]
        public class StarData
        {
            public GameObject Star;
            public SoundId SoundId;
        }

        [System.Serializable]
        public class WindowPositionData
        {
	        public LevelType LevelType;
	        public Vector3 Position;
        }

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as LevelStartWindowParams;
            _tasks = _levelLoader.GetTaskForLevel(_params.Season, _params.Level, _params.LevelType);
            UpdateWindow();

            // Metaworld levels hide the friends panel and never initialize it, so it never
            // subscribes to social events.
            if (!_params.LevelType.IsAnyMetaworld())
            {
	            FriendsPanel.Initialize(_params.Season, _params.Level, _params.LevelType, OnSocialLoginStarted, OnSocialLoginFinished);
            }
            else
            {
	            FriendsPanel.gameObject.SetActive(false);
            }
            
            GetAnimator().Play("Default");
        }

        private void OnSocialLoginStarted()
        {
	        // While false, StartButtonClick does nothing.
	        _isUserCanCloseWindow = false;
        }

        private void OnSocialLoginFinished()
        {
	        _isUserCanCloseWindow = true;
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

        private void StartButtonClick()
        {
	        if (!_isUserCanCloseWindow)
	        {
		        return;
	        }
	        
	        // With zero lives, a cached banner is tried before the lives window, and the level
	        // does not start.
	        if (_livesController.GetLivesCount() == 0)
	        {
		        if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoContext.BeforeLives))
		        {
			        OpenLivesWindow();
		        }
		        return;
	        }
	        
			EventPublisher.Publish(new GameStartRequired(
                new GameParams(_params.Season, _params.Level, _params.LevelType, LevelStartCallType.FromMap)));
        }

        private void OpenLivesWindow()
        {
	        WindowsManager.OpenWindow(WindowType.Lives, new LivesWindowParams(LivesWindowCallReason.StartGame));
        }

        private void UpdateWindow()
        {
	        MainGroup.transform.localPosition = Positions.FirstOrDefault(data => data.LevelType == _params.LevelType).Position;
	        
	        bool isHard = _levelLoader.GetLevel(_params.Season, _params.Level, _params.LevelType).IsHard;
	        _backgrounds[0].SetActive(!isHard);
	        _backgrounds[1].SetActive(isHard);
	        
	        var title = Localization.GetText(isHard? LocalizationStringId.StartWindowTitleHard: LocalizationStringId.StartWindowTitle);
	        // For example, season 1 and zero-based level 0 give 20, shown as 21.
	        var level = _params.Season * 20 + _params.Level;
	        WindowTitle.SetText(string.Format(title, level + 1));
	        SetupTask();
	        StartCoroutine(AnimateStars());
        }

        private void SetupTask()
        {
            // Wraps each level task in a Game_Legacy.Task for the panel.
            var tasks = _tasks.LevelTasks.Select(t => new Game_Legacy.Task(t)).ToList();
            TaskPanel.Initialize(tasks);
        }

        private IEnumerator AnimateStars()
        {
            // All stars are hidden, then after 0.2 s each earned star scales from 0 to 1 over 0.5
            // s with its own sound, 0.5 s apart. With 2 of 3 stars, stars 0 and 1 appear at about
            // 0.2 s and 0.7 s, and star 2 stays hidden.
            int stars = Models.Model.Root.Player.Progress.MainProgress.GetStarsForLevel(_params.Season, _params.Level);
            Stars.ForEach(c =>  { c.Star.SetActive(false); });
            yield return new WaitForSeconds(0.2f);
            for (int i = 0; i < Stars.Count; i++)
            {
                var starData = Stars[i];
                bool isActive = i < stars;
                // Unearned stars are skipped without a wait.
                if (!isActive)
                {
                    continue;
                }
                
                starData.Star.SetActive(true);
                starData.Star.transform.localScale = Vector3.zero;
                starData.Star.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack); 
                
                SoundsPlayer.Play(starData.SoundId);
                yield return new WaitForSeconds(0.5f);
            }
        }

        private void OnDisable()
        {
            // Stops the star coroutine while the window is inactive. DOTween scale tweens already
            // started are not coroutines and keep running.
            StopAllCoroutines();
        }
	}
}
