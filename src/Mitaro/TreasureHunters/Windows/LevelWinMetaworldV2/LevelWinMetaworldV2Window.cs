/*
 * Shows the win screen for metaworld levels: a title, the current score against the task's Bronze
 * value, and a reward section shown only on a first win. The share toggle state is read from and
 * saved to the shared LevelWinWindowDataController. Next either shares, opening the auth window
 * when the user is not logged in, or goes straight on. Every route ends in SwitchScene, which
 * loads the current metaworld scene with the last played level. Close and Restart skip sharing,
 * and all three buttons respect _isUserCanCloseWindow.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.AppRate;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Game.Score;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.GameStart.Events;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Level;
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.Authorization;
using Mitaro.TreasureHunters.Windows.BaseWindowTypes;
using Mitaro.TreasureHunters.Windows.LevelWin;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.LevelWinMetaworldV2 {
    public class LevelWinMetaworldV2Window : BaseWindow
    {
        [Inject] private ISocialController _socialController;
        [Inject] private SceneParamsRepository _sceneParamsRepository;
        [Inject] private IScenesController _scenesController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        [Inject] private ITaskController _taskController;
        [Inject] private LevelWinWindowDataController _dataController;
        [Inject] private IScoreController _scoreController;
        [Inject] private IMetaworldController _metaworldController;

        public TextMeshController WindowTitle;

        public tk2dUIToggleButton Share;
        public GameObject ShareGroup;

        public TextMeshController Score;

        public tk2dSlicedSprite BackgroundSprite;
        
        public GameObject Content;
        public GameObject RewardGroup;
        public GameObject ButtonsGroup;
        
        private GameParams _gameParams;
        private PostWallData _postWallData;

        private LevelWinWindowParams _params;
		
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
			
            SoundController.Play(SoundType.LevelWin);

            _params = @params as LevelWinWindowParams;
            _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            
            ShareGroup.SetActive(true);

            UpdateWindow();

            // With no social network selected, sharing starts off; otherwise the toggle restores
            // the user's saved opt-out.
            if (_socialController.GetCurrentType() == SocialNetworkType.None)
            {
                Share.IsOn = false;
            }
            else
            {
                Share.IsOn = !_dataController.IsUserTurnedOffShareToggle;
            }
			
            // Saves every later toggle change so the next win window starts in the same state.
            Share.OnToggle += OnToggleStateChanged;

            // Without a first win, the reward group is hidden and the layout shrinks: the
            // background loses 130 units of height, the buttons move up 130 and the content moves
            // down 65.
            if (!_params.Result.IsFirstWin)
            {
                RewardGroup.SetActive(false);
                BackgroundSprite.dimensions = new Vector2(BackgroundSprite.dimensions.x, BackgroundSprite.dimensions.y - 130);
                ButtonsGroup.transform.localPosition = ButtonsGroup.transform.localPosition.AddY(130);
                Content.transform.localPosition = Content.transform.localPosition.AddY(-65);
            }

            GetAnimator().Play("Default");
        }

        public override void OnClose ()
        {
            base.OnClose();
        }

        private void OnToggleStateChanged(tk2dUIToggleButton toggle)
        {
            _dataController.IsUserTurnedOffShareToggle = !Share.IsOn;
        }
		
        private void UpdateWindow()
        {
            var title = LanguageController.GetText(LangElement.WinWindowTitle);
            // The title shows only level + 1 with no season term, e.g. level 4 shows 5.
            var levelNumber = _gameParams.Level + 1;

            WindowTitle.SetText(string.Format(title, levelNumber));

            // Reads the score live from the score controller as current score over the task's
            // Bronze value, e.g. 1200/1000.
            Score.SetText(string.Format("{0}/{1}", _scoreController.Score, _scoreController.TaskData.Bronze));
        }

        /// <summary>
        /// Always loads the current metaworld scene. The entry mode asks for the next level only
        /// when the played level was the furthest opened one, and startNextLevel chooses between
        /// starting that level and only showing its unlock.
        /// </summary>
        private void SwitchScene(bool startNextLevel)
        {
            var mode = MetaworldEntryMode.None;
            if (NeedToMoveToNextLevel())
            {
                mode = startNextLevel ? MetaworldEntryMode.StartNextLevel : MetaworldEntryMode.InitializeNextLevelUnlock;
            }

            var metaworldMapParams = new MetaworldMapParams(mode, new MetaworldMapParams.LastPlayedLevelData(_gameParams.Level));

            _scenesController.LoadScene(_metaworldController.GetCurrentMetaworldSceneId() , metaworldMapParams);
        }
		
        private void StartShare()
        {
            Resources.UnloadUnusedAssets();

            // The post title numbers levels as season * 20 + level + 1, while the window title
            // uses level + 1.
            var levelNumber = _gameParams.Season * 20 + _gameParams.Level + 1;
            var defaultMessage = LanguageController.GetText(LangElement.PostWinLevelMessage);
            var defaultPicture = PostWallPictures.GetLevelCompleteCommonPicture(_socialController.GetCurrentType());
			
            var titleRu = LanguageController.GetText(LangElement.PostWinLevelTitle, LangType.RU);
            var formattedTitleRu = string.Format(titleRu, levelNumber);
			
            var messageEn = LanguageController.GetText(LangElement.PostWinLevelMessage, LangType.EN);
            var messageRu = LanguageController.GetText(LangElement.PostWinLevelMessage, LangType.RU);

            var titleEn = LanguageController.GetText(LangElement.PostWinLevelTitle, LangType.EN);
            var formattedTitleEn = string.Format(titleEn, levelNumber);
			
            // Starts from defaults for the current language and network, then adds per-network
            // links, messages and pictures.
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
			
            // OnShareFinished runs when posting completes.
            _socialController.PostWall(data, OnShareFinished);
			
            _postWallData = data;
        }
		
        private void OnShareFinished(BaseResponse response)
        {
            // The analytics event is sent only for response code 10, and the scene switch follows
            // whatever the result.
            var isPostSuccess = response.Code == 10;

            if (isPostSuccess)
            {
                _mainAnalyticsController.SendBoastOfVictoryWallPostEvent();
            }
            
            SwitchScene(true);
        }
        
        /// <summary>
        /// Goes to the metaworld scene without starting the next level and makes no close call on
        /// the windows controller first.
        /// </summary>
        protected override void CloseButtonClick()
        {
            if (!_isUserCanCloseWindow)
                return;
			
            SwitchScene(false);
        }
        
        /// <summary>
        /// Callback from the auth window: it shares only if login succeeded and the network is
        /// reachable, and otherwise moves on to the next level.
        /// </summary>
        private void OnAuthWindowClosed(bool isLogined)
        {
            if (isLogined && Application.internetReachability != NetworkReachability.NotReachable)
            {
                StartShare();
            }
            else
            {
                SwitchScene(true);
            }
        }

        private void NextButtonClick()
        {
            if (!_isUserCanCloseWindow)
                return;
			
            // With sharing off or the network unreachable, Next moves straight on. A logged-in
            // user shares at once; otherwise the auth window opens with OnAuthWindowClosed as its
            // callback.
            if (!Share.IsOn)
            {
                SwitchScene(true);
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
                SwitchScene(true);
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

        private bool NeedToMoveToNextLevel()
        {
            // True when the finished level is one below this metaworld type's opened-level
            // counter, e.g. opened level 8 means finishing level 7 moves on.
            return _gameParams.Level == UserDataHolder.GetMetaworldOpenedLevel(_gameParams.LevelType).OpenedLevel - 1;
        }
    }
}
