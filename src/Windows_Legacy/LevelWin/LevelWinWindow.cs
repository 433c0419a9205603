/*
 * Runs the window shown after a won level: it animates the earned stars, titles the window with
 * the level number, offers a share toggle and routes the player onward. Next goes through optional
 * sharing, opening an auth window when the player is not logged in, and then Handle. Handle closes
 * the window and opens the rate window, the champion window or the next scene. Close skips all of
 * that and loads the scene in result mode, while Restart starts the same level again. The toggle
 * state lives in the singleton LevelWinWindowDataController, so it carries over between windows
 * and can be reset after a long pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Analytics_Legacy.Main;
using Core.EventBusSignals;
using DG.Tweening;
using Game_Legacy;
using Game_Legacy.Score;
using Game_Legacy.Tasks;
using GameStart.Events;
using Legacy;
using Map_Legacy;
using Metaworld;
using Models;
using Models.Roots.Players.Progress.Main;
using Pause.Commands;
using Scenes;
using Scenes_Legacy;
using Social_Legacy;
using Sounds;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using Spine.Unity;
using UnityEngine;
using Windows_Legacy.Authorization;
using Windows_Legacy.RateApp;
using Zenject;

namespace Windows_Legacy.LevelWin
{
    public class LevelWinWindow : BaseWindow
    {
        /// <summary>
        /// A post counts as successful only when the social response code equals this value.
        /// </summary>
        private const int SuccessResponseCode = 10;

        [SerializeField] public FriendsPanel FriendsPanel;
        [SerializeField] public TextMeshController WindowTitle;
        [SerializeField] public tk2dUIToggleButton Share;
        [SerializeField] public GameObject ShareGroup;
        [SerializeField] public TextMeshController Score;
        /// <summary>
        /// Holds one entry per star slot in display order; for N earned stars, the first N entries
        /// light up.
        /// </summary>
        [SerializeField] public List<StarData> Stars = new List<StarData>();
        /// <summary>
        /// Must hold an entry for every level type this window can open for, because UpdateWindow
        /// reads the matching Position without a null check.
        /// </summary>
        [SerializeField] public List<WindowPositionData> Positions;
        [SerializeField] public GameObject MainGroup;

        [Inject] private readonly ILevelLoader _levelLoader;
        [Inject] private readonly ISocialController _socialController;
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject] private readonly ITasksManager _tasksManager;
        [Inject] private readonly LevelWinWindowDataController _dataController;
        [Inject] private readonly IScoreController _scoreController;
        [Inject] private readonly IInstantiator _instantiator;
        [Inject] private readonly IMetaworldController _metaworldController;

        private GameParams _gameParams;
        private LevelWinWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            SoundsPlayer.Play(SoundId.LevelWin);

            _params = @params as LevelWinWindowParams;

            // Season, level and type come from the parameters stored for the match-3 scene; the
            // window params carry only the level result.
            _gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);

            // Friends' scores are shown only for normal levels, and best scores are requested only
            // when the device is online and the player is logged in.
            if (_gameParams.LevelType == LevelType.Normal)
            {
                FriendsPanel.Initialize(_gameParams.Season, _gameParams.Level, _gameParams.LevelType, OnSocialLoginStarted, OnSocialLoginFinished);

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

            // With no social network the toggle is forced off. Otherwise it is on unless the user
            // switched it off earlier, and that choice expires after a pause of more than 15
            // seconds.
            if (_socialController.GetCurrentType() == SocialNetworkId.None)
            {
                Share.IsOn = false;
            }
            else
            {
                Share.IsOn = _dataController.IsUserTurnedOffShareToggle == false;
            }
            
            // The subscription is made only after the initial IsOn assignment, so any toggle event
            // raised by that assignment does not reach OnToggleStateChanged.
            Share.OnToggle += OnToggleStateChanged;

            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void OnToggleStateChanged(tk2dUIToggleButton toggle)
        {
            // Stores the inverse of IsOn: a toggle set to off means the user opted out of sharing.
            _dataController.IsUserTurnedOffShareToggle = !Share.IsOn;
        }

        private void OnSocialLoginStarted()
        {
            // While a social login started from the friends panel runs, the close, next and
            // restart buttons do nothing.
            _isUserCanCloseWindow = false;
        }

        private void OnSocialLoginFinished()
        {
            _isUserCanCloseWindow = true;
        }

        private void UpdateWindow()
        {
            MainGroup.transform.localPosition = Positions.FirstOrDefault(data => data.LevelType == _gameParams.LevelType).Position;
            
            string windowTitleRaw = Languages.Localization.GetText(LocalizationStringId.WinWindowTitle);
            // Uses the same one-based numbering with 20 levels per season: season 1, level 3 gives
            // 24. Non-normal levels get an empty title argument.
            int levelNumber = (_gameParams.Season * 20) + _gameParams.Level + 1;
            string text = _gameParams.LevelType == LevelType.Normal ? levelNumber.ToString() : string.Empty;
            WindowTitle.SetText(string.Format(windowTitleRaw, text));
           
            StartCoroutine(AnimateStars());
        }

        private IEnumerator AnimateStars()
        {
            int stars = Model.Root.Player.Progress.MainProgress.GetStarsForLevel(_gameParams.Season, _gameParams.Level);
            
            // All stars are hidden first, so the animation always starts from none.
            Stars.ForEach((c => c.Star.SetActive(false)));
            
            yield return new WaitForSeconds(0.2f);
            
            for (int i = 0; i < Stars.Count; i++)
            {
                StarData starData = Stars[i];
                
                // With 2 earned stars and 3 slots, stars 0 and 1 pop in at 0.2 s and 0.7 s, each
                // with its own sound, and slot 2 stays hidden.
                bool isActive = i < stars;
                if (isActive == false)
                {
                    continue;
                }
                
                starData.Star.SetActive(true);
                starData.Star.transform.localScale = Vector3.zero;
                starData.Star.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
                
                SoundsPlayer.Play(starData.SoundId);
                
                yield return new WaitForSeconds(0.5f);   
            }
            
            
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private void OnAuthWindowClosed(bool isLogined)
        {
            // After the auth window, sharing starts only if login succeeded and the device is
            // online; otherwise the flow goes on without a post.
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
            // The window closes first, and then at most one of the rate window, the champion
            // window or a scene change follows.
            WindowsManager.CloseWindow(WindowType.LevelWin, close: true, silent: false);
            
            if (TryOpenRateWindow())
            {
                return;
            }
            
            OpenChampionOrMap();
        }

        private void OpenChampionOrMap()
        {
            if (_gameParams.LevelType == LevelType.Normal)
            {
                var championChecker = _instantiator.Instantiate<ChampionChecker>();
                // A fresh ChampionChecker is created through the container each time. A champion
                // result opens the champion window instead of changing the scene.
                if (championChecker.IsChampion(_gameParams.Season, _gameParams.Level, _gameParams.LevelType))
                {
                    WindowsManager.OpenWindow(WindowType.Champion, null);
                   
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

        private void SwitchScene(bool startNextLevel)
        {
            // Normal and PayWall levels return to the main map, and every other type returns to
            // the current metaworld scene.
            if (_gameParams.LevelType == LevelType.Normal || _gameParams.LevelType == LevelType.PayWall)
            {
                MapEntryMode mapEntryMode = MapEntryMode.None;
                if (NeedToMoveToNextLevel())
                {
                    // The entry mode stays None unless this win advanced progress. In that case
                    // the Next path asks the map to move to the next level, and the close path
                    // asks it to show the match result.
                    mapEntryMode = startNextLevel ? MapEntryMode.MoveToNextLevel : MapEntryMode.MatchResult;
                }

                MapParams mapParams = new MapParams(mapEntryMode, SceneId.Match3, new MapParams.LastPlayedLevelData(_gameParams.Level, _gameParams.Season, _gameParams.LevelType));
                ScenesManager_Legacy.LoadScene(SceneId.Map, mapParams);
            }
            else
            {
                MetaworldEntryMode metaworldEntryMode = MetaworldEntryMode.None;
                if  (NeedToMoveToNextLevel())
                {
                    metaworldEntryMode = startNextLevel ? MetaworldEntryMode.MoveToNextLevel : MetaworldEntryMode.MatchResult;
                }

                MetaworldMapParams metaworldMapParams;
                // If the won level's type differs from the current metaworld's type, the scene
                // opens with no entry mode and no last-played level.
                if (_gameParams.LevelType != _metaworldController.GetLevelTypeForCurrentMetaworld())
                {
                    metaworldMapParams = new MetaworldMapParams(MetaworldEntryMode.None, null);
                }
                else
                {
                    metaworldMapParams = new MetaworldMapParams(metaworldEntryMode, new MetaworldMapParams.LastPlayedLevelData(_gameParams.Level));
                }
                ScenesManager_Legacy.LoadScene(_metaworldController.GetCurrentMetaworldSceneId(), metaworldMapParams);
            }            
        }

        private bool TryOpenRateWindow()
        {
            // The rate window is offered only on the first win of level index 19, and only if the
            // rate button was never pressed. It receives OpenChampionOrMap as its callback.
            if (Model.Root.Player.Other.RateButtonWasPressed == false && _params.Result.IsFirstWin && _params.Result.Level == 19)
            {
                WindowsManager.OpenWindow(WindowType.RateApp, new RateAppWindowParams(() => OpenChampionOrMap()));
                return true;
            }
            
            return false;
        }
        
        private void StartShare()
        {
            Resources.UnloadUnusedAssets();

            int levelNumber = (_gameParams.Season * 20) + _gameParams.Level + 1;

            string messageRaw = Languages.Localization.GetText(LocalizationStringId.PostWinLevelMessage);
            string picture = PostWallPictures.GetLevelCompleteCommonPicture(_socialController.GetCurrentType());

            // The default title uses the Ru text. The per-network sets added below give Fb the En
            // title and message, give Ok and Vk the Ru message, and add a link and a picture for
            // each network.
            string titleRaw = Languages.Localization.GetText(LocalizationStringId.PostWinLevelTitle, Localizations.LanguageId.Ru);
            string title = string.Format(titleRaw, levelNumber);
            
            string enMessage = Languages.Localization.GetText(LocalizationStringId.PostWinLevelMessage, Localizations.LanguageId.En);
            string ruMessage = Languages.Localization.GetText(LocalizationStringId.PostWinLevelMessage, Localizations.LanguageId.Ru);
            
            string enTitleRaw = Languages.Localization.GetText(LocalizationStringId.PostWinLevelTitle, Localizations.LanguageId.En);
            string enTitle = string.Format(enTitleRaw, levelNumber);
            
            PostWallData data = new PostWallData(messageRaw, title, "https://fb.game.example/app", picture);
            
            data.LinkSet.Add(SocialNetworkId.Fb, "https://fb.game.example/app");
            data.LinkSet.Add(SocialNetworkId.Ok, "http://ok.game.example/app");
            data.LinkSet.Add(SocialNetworkId.Vk, "https://vk.game.example/app");
            
            data.TitleSet.Add(SocialNetworkId.Fb, enTitle); 
            
            data.MessageSet.Add(SocialNetworkId.Fb, enMessage);
            data.MessageSet.Add(SocialNetworkId.Ok, ruMessage);
            data.MessageSet.Add(SocialNetworkId.Vk, ruMessage);
            
            data.PictureSet.Add(SocialNetworkId.Fb, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkId.Fb));
            data.PictureSet.Add(SocialNetworkId.Ok, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkId.Ok));
            data.PictureSet.Add(SocialNetworkId.Vk, PostWallPictures.GetLevelCompleteCommonPicture(SocialNetworkId.Vk));
            
            data.AdditionalData.Add(AdditionalPostDataType.AppTitle, title);
            
            _socialController.PostWall(data, OnShareFinished);
        }

        private void OnShareFinished(Response response)
        {
            // Handle runs whether or not the post succeeded; only a successful post sends the
            // boast analytics event.
            bool success = response.Code == SuccessResponseCode;
            Handle();
            if (success)
            {
                _mainAnalyticsController.SendBoastOfVictoryWallPostEvent();
            }
        }
        
        /// <summary>
        /// Closing goes straight to the scene change with startNextLevel false, which skips the
        /// rate and champion windows.
        /// </summary>
        protected override void CloseButtonClick()
        {
            if (_isUserCanCloseWindow == false)
                return;
            
            WindowsManager.CloseWindow(WindowType.LevelWin, close: true, silent: false);
            SwitchScene(false);
        }

        private void NextButtonClick()
        {
            if (_isUserCanCloseWindow == false)
                return;
            
            // Sharing is skipped when the toggle is off or the device is offline. A logged-out
            // player is sent to the auth window, whose result continues in OnAuthWindowClosed.
            if (Share.IsOn == false)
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
                    WindowsManager.OpenWindow(WindowType.Auth, new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.WinGame, Model.Root.Player.Social.LastSocialNetworkId));
                }
            }
            else
            {
                Handle();
            }
        }

        private void RestartButtonClick()
        {
            if (_isUserCanCloseWindow == false)
                return;
            
            // Restart publishes the same start request the map uses, for the same season, level
            // and type.
            EventPublisher.Publish(new GameStartRequired(new GameParams(_gameParams.Season, _gameParams.Level, _gameParams.LevelType, LevelStartCallType.FromMap)));
        }

        private bool NeedToMoveToNextLevel()
        {
            switch (_gameParams.LevelType)
            {
                case LevelType.Normal:
                    // For normal levels this is true only when the won level is the one just
                    // before the progress point. With a point at season 1, level 6, winning season
                    // 1, level 5 returns true.
                    MainProgressPoint lastCompleteLevel = Model.Root.Player.Progress.MainProgress.GetProgressPoint();
                    return _gameParams.Season == lastCompleteLevel.SeasonNumber &&
                           _gameParams.Level == lastCompleteLevel.LevelNumber - 1;

                case LevelType.MetaworldV2:
                case LevelType.Metaworld:
                    return false;

                // Every other type, including PayWall and both metaworld types, never moves to the
                // next level.
                default:
                    return false;  
            }
        }
        
        [Serializable]
        public class StarData
        {
            public GameObject Star;
            public SoundId SoundId;
        }

        [Serializable]
        public class WindowPositionData
        {
            public LevelType LevelType;
            public Vector3 Position;
        }
    }
}
