/*
 * New-season window that either moves the player to the next season or first shares a wall post
 * about it. The continue button posts only when the share toggle is on and the network is
 * reachable. A player who is not logged in goes through the auth window first. Otherwise, and
 * whenever auth fails, the button goes straight to CloseButtonClick. Any post-finished event also
 * leads to CloseButtonClick, whatever its result. CloseButtonClick advances the season in place on
 * the map scene, reloads the map from the match-3 scene, and just closes anywhere else.
 */
namespace Windows_Legacy.NewSeason {
    using Map_Legacy;
    using Map_Legacy.MapMoving;
    using Scenes_Legacy;
    using Scenes;
    using Models;
    using Social_Legacy;
    using Sounds;
    using UnityEngine;
    using Zenject;
    using SocialNetworks;
    using SocialNetworks.Adapters.SocialUtils;
    using Languages;
    using Localizations;
    using Game_Legacy;
    using global::RegularOffers.AceInTheHole.Events;

    public class NewSeasonWindow : BaseWindow {
        [Inject(Optional = true)] private IMapMover _mapMover;
        [Inject(Optional = true)] private IMapController _mapController;
        [Inject(Optional = true)] private IMapModel _mapModel;
        [Inject] private readonly ISocialController _socialController;

        public tk2dUIToggleButton ShareToggle;
        private PostWallData _postWallData;

        public override void Initialize(BaseWindowParams @params) {
            // Subscribed before base.Initialize and removed in OnClose, so a post finishing while
            // the window is open runs the close path.
            _socialController.OnPostFinished += OnPostFinished;
            base.Initialize(@params);
            SoundsPlayer.Play(SoundId.NewSeason);
            EventPublisher.Publish(new AceInTheHoleDataUpdated());
        }

        public override void OnClose() {
            _socialController.OnPostFinished -= OnPostFinished;
            base.OnClose();
        }

        /// <summary>
        /// Builds a post with the current-language message and title as defaults, adds English text
        /// for Fb, and posts without a direct callback; completion arrives through OnPostFinished.
        /// </summary>
        private void StartShare() {
            string messageStr = Localization.GetText(LocalizationStringId.PostSeasonMessage);
            int season = GetSeasonNumber();
            string url = PostWallPictures.GetSeasonCompletePicture(_socialController.GetCurrentType());
            string titleRu = Localization.GetText(LocalizationStringId.PostSeasonTitle);
            // The title template is formatted with the upcoming season number from
            // GetSeasonNumber.
            string titleStr = string.Format(titleRu, season);
            string messageEn = Localization.GetText(LocalizationStringId.PostSeasonMessage, LanguageId.En);
            string titleEn = Localization.GetText(LocalizationStringId.PostSeasonTitle, LanguageId.En);
            string titleFb = string.Format(titleEn, season);
            this._postWallData = new PostWallData(messageStr, titleStr, "https://game.example/facebook", url);
            // MessageSet, TitleSet and LinkSet hold per-network entries next to the defaults given
            // to the constructor.
            this._postWallData.MessageSet.Add(SocialNetworkId.Fb, messageEn);
            this._postWallData.TitleSet.Add(SocialNetworkId.Fb, titleFb);
            this._postWallData.LinkSet.Add(SocialNetworkId.Fb, "https://game.example/facebook");
            this._postWallData.LinkSet.Add(SocialNetworkId.Ok, "http://game.example/ok");
            this._postWallData.LinkSet.Add(SocialNetworkId.Vk, "https://game.example/vk");
            _socialController.PostWallNoCallback(_postWallData);
        }

        private void OnPostFinished(bool result, PostWallData data) {
            CloseButtonClick();
        }

        /// <summary>
        /// On the map scene the season comes from the optionally injected map model, which must be
        /// present there; elsewhere it comes from the match-3 scene params. The result is one
        /// higher, so season 3 gives 4.
        /// </summary>
        private int GetSeasonNumber() {
            int season = 0;
            if (ScenesManager_Legacy.CurrentSceneId == SceneId.Map) {
                season = _mapModel.CurrentSeason;
            }
            else {
                GameParams gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
                season = gameParams.Season;
            }
            return season + 1;
        }

        /// <summary>
        /// On the map scene this closes the window, clears the last played level, switches the map
        /// mover to the next season and refreshes the map. From match-3 it loads the map in
        /// SwitchToNextSeason mode with the level, season and level type just played, without
        /// closing the window here.
        /// </summary>
        protected override void CloseButtonClick() {
            switch (ScenesManager_Legacy.CurrentSceneId) {
                case SceneId.Map:
                    WindowsManager.CloseWindow(WindowType.NewSeason, true);
                    _mapController.ResetLastPlayedLevelData();
                    _mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
                    _mapController.UpdateMap(true);
                    SoundsPlayer.Play(SoundId.NewSeasonClouds);
                    break;
                case SceneId.Match3:
                    GameParams gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
                    MapParams.LastPlayedLevelData lastPlayedLevelData = new MapParams.LastPlayedLevelData(gameParams.Level, gameParams.Season, gameParams.LevelType);
                    ScenesManager_Legacy.LoadScene(SceneId.Map, new MapParams(MapEntryMode.SwitchToNextSeason, SceneId.Match3, lastPlayedLevelData));
                    break;
                default:
                    WindowsManager.CloseWindow(WindowType.NewSeason, true);
                    break;
            }
        }

        /// <summary>
        /// Sharing needs the toggle on and a reachable network. When not logged in, the auth window
        /// opens with OnAuthWindowClosed, and the next step waits for that callback.
        /// </summary>
        private void GoAheadWindowClick() {
            if (ShareToggle.IsOn && Application.internetReachability != NetworkReachability.NotReachable) {
                if (_socialController.IsLogined()) {
                    StartShare();
                }
                else {
                    WindowsManager.OpenWindow(WindowType.Auth, new Authorization.AuthWindowParams(
                        OnAuthWindowClosed, Authorization.AuthWindowCallReason.WinGame,
                        Model.Root.Player.Social.LastSocialNetworkId));
                }
            }
            else {
                CloseButtonClick();
            }
        }

        /// <summary>
        /// Reachability is checked again because it may have changed while the auth window was
        /// open.
        /// </summary>
        private void OnAuthWindowClosed(bool isLogined) {
            if (isLogined && Application.internetReachability != NetworkReachability.NotReachable) {
                StartShare();
            }
            else {
                CloseButtonClick();
            }
        }
    }
}
