/*
 * Runs the level-win popup shown after a match-3 level in the metaworld flow. Initialize plays the
 * win sound, reads the game parameters for the Match3 scene, fills the title and score, restores
 * the share toggle and compacts the layout when the win is not the first. The Close, Next and
 * Restart handlers then decide where the player goes. Close returns to the metaworld map in
 * Ordinary mode. Next may post a wall share first, going through the auth window when the user is
 * not logged in, and then returns in Forward mode. Restart publishes a game-start event for the
 * same level. _gameParams must be set by Initialize before any handler runs, because every exit
 * path reads it.
 */
using System.Collections;
using Analytics_Legacy.Main;
using Game_Legacy;
using Game_Legacy.Score;
using Legacy;
using Localizations;
using Metaworld;
using Scenes;
using Scenes_Legacy;
using Social_Legacy;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using Sounds;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Windows_Legacy.Authorization;
using Windows_Legacy.LevelWin;
using Zenject;

namespace Windows_Legacy.LevelWinMetaworldV2
{
    public class LevelWinMetaworldV2Window : BaseWindow
    {
        /// <summary>
        /// Supplies the current social network type, the login state and the wall-post call used by
        /// StartShare.
        /// </summary>
        [Inject] private ISocialController _socialController = null;
        [Inject] private IMainAnalyticsController _mainAnalyticsController = null;
        [Inject] private Game_Legacy.Tasks.ITasksManager _tasksManager = null;
        /// <summary>
        /// Keeps the user's share-toggle preference between windows; Initialize reads it and
        /// OnToggleStateChanged writes it.
        /// </summary>
        [Inject] private LevelWinWindowDataController _dataController = null;
        [Inject] private IScoreController _scoreController = null;
        [Inject] private IMetaworldController _metaworldController = null;
        [Inject] private ILevelLoader _levelLoader = null;
    
        public TextMeshController WindowTitle;
        public tk2dUIToggleButton Share;
        public GameObject ShareGroup;
        public TextMeshController Score;
        public tk2dSlicedSprite BackgroundSprite;
        public GameObject Content;
        public GameObject RewardGroup;
        public GameObject ButtonsGroup;
        public Spine.Unity.SkeletonAnimation Animator;
        
        /// <summary>
        /// Parameters of the finished Match3 level: season, level index and level type. They feed
        /// the title, the score target, the share text, restarting and the map return point.
        /// </summary>
        private GameParams _gameParams;
        private LevelWinWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            SoundsPlayer.Play(SoundId.LevelWin);

            // The cast uses as, and _params.Result is then read with no null check, so the window
            // must be opened with LevelWinWindowParams.
            _params = @params as LevelWinWindowParams;
            _gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);

            ShareGroup.SetActive(true);

            UpdateWindow();

            // With no social network the toggle is forced off, so Next goes straight to the map.
            // Otherwise the toggle restores the user's last choice, which is stored inverted as
            // turned off.
            if (_socialController.GetCurrentType() == SocialNetworkId.Invalid)
            {
                Share.IsOn = false;
            }
            else
            {
                Share.IsOn = !_dataController.IsUserTurnedOffShareToggle;
            }

            Share.OnToggle += OnToggleStateChanged;

            // On a repeat win the reward row is hidden and the layout closes the gap. The
            // background loses 130 units of height, the buttons move up 130, and the content moves
            // down half of that, 65. For example, a 500-high background becomes 370.
            if (!_params.Result.IsFirstWin)
            {
                RewardGroup.SetActive(false);
                BackgroundSprite.dimensions = new Vector2(BackgroundSprite.dimensions.x, BackgroundSprite.dimensions.y - 130);
                ButtonsGroup.transform.localPosition = ButtonsGroup.transform.localPosition.AddY(130);
                Content.transform.localPosition = Content.transform.localPosition.AddY(-65);
            }

            GetAnimator().Play("Default");
            StartImageAnimation().Execute(this);
        }

        /// <summary>
        /// Plays the one-shot Win skeleton animation on track 0, waits two seconds, then replaces
        /// it with the looping Idle animation on the same track.
        /// </summary>
        private IEnumerator StartImageAnimation()
        {
            Animator.state.SetAnimation(0, "Win", loop: false);
            yield return new WaitForSeconds(2.0f);
            Animator.state.SetAnimation(0, "Idle", loop: true);
        }

        private void OnToggleStateChanged(tk2dUIToggleButton toggle)
        {
            // Stores the inverse of the toggle, so the saved flag is true only when the user
            // switched sharing off.
            _dataController.IsUserTurnedOffShareToggle = !Share.IsOn;
        }

        private void UpdateWindow()
        {
            string windowTitle = Languages.Localization.GetText(LocalizationStringId.WinWindowTitle);
            // The level is shown one higher than its index, so level 0 gets the title with 1
            // filled in.
            int lvlNum = _gameParams.Level + 1;
            WindowTitle.SetText(string.Format(windowTitle, lvlNum));

            var levelData = _levelLoader.GetLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
            
            // Shows the current score against the loaded level's first-star threshold, for example
            // 1200/1000.
            Score.SetText($"{_scoreController.Score}/{levelData.Stars.FirstStarScore}");
        }

        private void SwitchScene(bool startNextLevel)
        {
            // NeedToMoveToNextLevel returns true, so the mode becomes Forward when called with
            // true (from Next, the share callback or the auth callback) and Ordinary when called
            // with false (from Close). None is only the starting value.
            MetaworldEntryMode metaworldEntryMode = MetaworldEntryMode.None;

            if (NeedToMoveToNextLevel())
            {
                metaworldEntryMode = startNextLevel ? MetaworldEntryMode.Forward : MetaworldEntryMode.Ordinary;
            }

            // The map parameters carry the index of the level just played, alongside the entry
            // mode.
            var d = new MetaworldMapParams(metaworldEntryMode, new MetaworldMapParams.LastPlayedLevelData(_gameParams.Level));

            ScenesManager_Legacy.LoadScene(_metaworldController.GetCurrentMetaworldSceneId(), d);
        }

        private void StartShare()
        {
            Resources.UnloadUnusedAssets();

            // Builds one level number across seasons as Season * 20 + Level + 1, so season 2,
            // level 4 gives 45. This number is formatted into both the Russian and the English
            // post titles.
            int levelId = _gameParams.Season * 20 + _gameParams.Level + 1;
            string postM = Languages.Localization.GetText(LocalizationStringId.PostWinLevelMessage);
            string postPic = PostWallPictures.GetLevelCompleteCommonPicture(_socialController.GetCurrentType());
            
            string titleRu = Languages.Localization.GetText(LocalizationStringId.PostWinLevelTitle, LanguageId.Ru);
            string titleRuFormated = string.Format(titleRu, levelId);
            string messageEn = Languages.Localization.GetText(LocalizationStringId.PostWinLevelMessage, LanguageId.En);
            string messageRu = Languages.Localization.GetText(LocalizationStringId.PostWinLevelMessage, LanguageId.Ru);

            string titleEn = Languages.Localization.GetText(LocalizationStringId.PostWinLevelTitle, LanguageId.En);
            string titleEnFormated = string.Format(titleEn, levelId);

            // The base post uses the current-language message, the Russian title and the current
            // network's picture. The sets below add link, title, message and picture entries keyed
            // by network: Fb gets English text, while Ok and Vk get Russian text.
            PostWallData data = new PostWallData(postM, titleRuFormated, "https://apps.example/game",  postPic);

            data.LinkSet.Add(SocialNetworkId.Fb, "https://apps.example/game");
            data.LinkSet.Add(SocialNetworkId.Ok, "http://ok.example/game");
            data.LinkSet.Add(SocialNetworkId.Vk, "https://vk.example/game");
            data.TitleSet.Add(SocialNetworkId.Fb, titleEnFormated);
            data.MessageSet.Add(SocialNetworkId.Fb, messageEn);
            data.MessageSet.Add(SocialNetworkId.Ok, messageRu);
            data.MessageSet.Add(SocialNetworkId.Vk, messageRu);
            data.PictureSet.Add(SocialNetworkId.Fb, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkId.Fb));
            data.PictureSet.Add(SocialNetworkId.Ok, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkId.Ok));
            data.PictureSet.Add(SocialNetworkId.Vk, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkId.Vk));
            data.AdditionalData.Add(AdditionalPostDataType.AppTitle, titleRuFormated);

            // The scene switch happens in OnShareFinished, not here, so the window stays open
            // until the social controller reports back.
            _socialController.PostWall(data, OnShareFinished);
        }

        private void OnShareFinished(Response response)
        {
            // Only response code 10 counts as an actual post and triggers the analytics event. Any
            // other code still leads to the map in Forward mode.
            bool isUserReallyPosted = response.Code == 10;

            if (isUserReallyPosted)
            {
                _mainAnalyticsController.SendBoastOfVictoryWallPostEvent();
            }

            SwitchScene(true);
        }

        protected override void CloseButtonClick()
        {
            // Blocks the exit while _isUserCanCloseWindow is false, as Next and Restart also do.
            if (!_isUserCanCloseWindow)
                return;

            SwitchScene(false);
        }

        /// <summary>
        /// Called by the auth window opened from NextButtonClick. It shares only if the login
        /// succeeded and the device is still online; otherwise it returns to the map in Forward
        /// mode without posting.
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

        /// <summary>
        /// Chooses between four paths. Sharing off or no connection goes straight to the map. A
        /// logged-in user posts through StartShare. A logged-out user first gets the auth window,
        /// passed the last used network. Each path ends in SwitchScene(true), either directly or
        /// from the callback it waits on.
        /// </summary>
        private void NextButtonClick()
        {
            if (!_isUserCanCloseWindow)
                return;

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
                    AuthWindowParams param = new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.WinGame, Models.Model.Root.Player.Social.LastSocialNetworkId);
                    
                    WindowsManager.OpenWindow(WindowType.Auth, param);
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
            {
                return;
            }

            // Restarts the same season, level and level type, marked as started from the map. It
            // does this by publishing GameStartRequired rather than switching scenes here.
            var param = new Game_Legacy.GameParams(_gameParams.Season, _gameParams.Level, _gameParams.LevelType, LevelStartCallType.FromMap);

            EventPublisher.Publish(new GameStart.Events.GameStartRequired(param));
        }

        private bool NeedToMoveToNextLevel()
        {
            return true;
        }
    }
}
