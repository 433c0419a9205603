/*
 * Window announcing a new season. On open it subscribes to post completion, plays a sound,
 * publishes AceInTheHoleDataUpdated and clears the persisted show flag. The Go Ahead button shares
 * a wall post when the share toggle is on and the device is online, logging in through the Auth
 * window first if needed; otherwise it goes straight to the close logic. A finished post also runs
 * the close logic, which depends on the current scene: from Game it loads the map switching to the
 * next season, on Map it closes and advances the map in place, and elsewhere it only closes.
 */
using Analytics.Main;
using Game;
using Lives;
using Map;
using Map.MapMoving;
using RegularOffers.AceInTheHole.Events;
using Scenes;
using Social;
using Sound;
using UnityEngine;
using Windows.Authorization;
using Zenject;
using Language;

namespace Windows.NewSeason
{
    public class NewSeasonWindow : BaseWindow
    {
        public tk2dUIToggleButton ShareToggle;

        [Inject] private IScenesController _scenesController;
        /// <summary>
        /// These optional bindings are used only when the current scene is Map.
        /// </summary>
        [InjectOptional] private IMapMover _mapMover;
        [InjectOptional] private IMapController _mapController;
        [InjectOptional] private IMapModel _mapModel;
        [Inject] private ISocialController _socialController;
        [Inject] private SceneParamsHolder _sceneParamsHolder;
        [Inject] private NewSeasonWindowDataController _dataController;

        private PostWallData _postWallData;

        public override void Initialize(BaseWindowParams @params)
        {
            // The subscription is made before base.Initialize and removed in OnClose.
            _socialController.OnPostFinished += OnPostFinished;
            base.Initialize(@params);

            SoundPlayer.Play(SoundType.NewSeason);
            
            EventPublisher.Publish(new AceInTheHoleDataUpdated());
            // The flag is written only when it is set, so WriteData runs only when the value
            // changes.
            if (_dataController.NeedToShowNewSeasonWindow)
            {
                _dataController.NeedToShowNewSeasonWindow = false;
            }
        }

        public override void OnClose()
        {
            _socialController.OnPostFinished -= OnPostFinished;
            base.OnClose();
        }

        private void StartShare()
        {
            var message = LanguageController.GetText(LangElement.PostSeasonMessage);
            var season = GetSeasonNumber();
            var picture = PostWallPictures.GetSeasonCompletePicture(_socialController.GetCurrentType(), season);
            var title = LanguageController.GetText(LangElement.PostSeasonTitle);
            // The title is a format string that receives the season number.
            var caption = string.Format(title, season);

            // Facebook gets English texts whatever the current language. Other networks use the
            // localized defaults passed to the constructor.
            var messageForEnLanguege = LanguageController.GetText(LangElement.PostSeasonMessage, LangType.EN);
            var titleForEnLanguege = LanguageController.GetText(LangElement.PostSeasonTitle, LangType.EN);
            var captionForEnLanguage = string.Format(titleForEnLanguege, season);

            _postWallData = new PostWallData(message, caption, "https://facebook.example/game", picture);
            _postWallData.MessageSet.Add(SocialNetworkType.Facebook, messageForEnLanguege);
            _postWallData.TitleSet.Add(SocialNetworkType.Facebook, captionForEnLanguage);
            _postWallData.LinkSet.Add(SocialNetworkType.Facebook, "https://facebook.example/game");
            _postWallData.LinkSet.Add(SocialNetworkType.OK, "http://ok.example/game");
            _postWallData.LinkSet.Add(SocialNetworkType.VK, "https://vk.example/game");

            _socialController.PostWallNoCallback(_postWallData);
        }

        private void OnPostFinished(bool result, PostWallData data)
        {
            // Success and failure both lead to the scene-dependent close.
            CloseButtonClick();
        }

        private int GetSeasonNumber()
        {
            // On Map with CurrentSeason 3 this returns 4; in Game with params Season 3 it also
            // returns 4.
            int season = 0;
            if (_scenesController.CurrentScene == SceneId.Map)
            {
                season = _mapModel.CurrentSeason;
            }
            else
            {
                // Any scene other than Map reads the Game scene's params.
                var gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
                season = gameParams.Season;
            }
            return season + 1;
        }

        protected override void CloseButtonClick()
        {
            switch (_scenesController.CurrentScene)
            {
                case SceneId.Game:
                    // The last played level is handed to the map so it knows where the player came
                    // from.
                    var level = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
                    _scenesController.LoadScene(SceneId.Map,
                                                new MapParams(
                                                    MapEntryMode.SwitchToNextSeason, SceneId.Game,
                                                    new MapParams.LastPlayedLevelData(level.Level,
                                                                                      level.Season,
                                                                                      level.LevelType)
                                                    )
                        );
                    break;
                case SceneId.Map:
                    // The window closes first, then the stored last level is cleared, then the map
                    // moves to the next season and is redrawn.
                    _windowsController.CloseWindow(WindowType.NewSeason, true, false);
                    _mapController.ResetLastPlayedLevelData();
                    _mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
                    _mapController.UpdateMap(true);
                    SoundPlayer.Play(SoundType.NewSeasonClouds);
                    break;
                default:
                    _windowsController.CloseWindow(WindowType.NewSeason, true, false);
                    break;
            }
        }

        // Button callback
        private void GoAheadWindowClick()
        {
            // When the toggle is off or the device is offline, the close logic runs without
            // sharing.
            if (ShareToggle.IsOn && Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (_socialController.IsLogined())
                {
                    StartShare();
                }
                else
                {
                    // OnAuthWindowClosed receives the login result and decides between sharing and
                    // closing.
                    _windowsController.OpenWindow(WindowType.Auth, new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.WinGame, UserDataHolder.GetLastSocialType()));
                }
            }
            else
            {
                CloseButtonClick();
            }
        }

        private void OnAuthWindowClosed(bool isLogined)
        {
            // Connectivity is checked again after login, because it may have changed while the
            // Auth window was open.
            if (isLogined && Application.internetReachability != NetworkReachability.NotReachable)
            {
                StartShare();
            }
            else
            {
                CloseButtonClick();
            }
        }
    }
}
