/*
 * Routes the play button: without a current social network the Auth window opens first, and either
 * way OnAuthWindowClosed then decides where to go. Users who completed the first level load the
 * Map scene with the menu as source; others start a game at once through GameStartRequired.
 */
using EventHandlers;
using GameStart.Events;
using Menu.Events;
using Scenes;
using Windows;
using Windows.Authorization;
using SocialNetworkType = Social.SocialNetworkType;
using Social;

namespace Menu.EventHandlers {
    public class HandlePlayButtonClick : IEventHandler<PlayButtonClicked> {
        readonly IScenesController _scenesController;
        readonly IWindowsController _windowsController;
        readonly ISocialController _socialController;

        #region Mono

        public HandlePlayButtonClick(IScenesController scenesController, IWindowsController windowsController, ISocialController socialController) {
            _scenesController = scenesController;
            _windowsController = windowsController;
            _socialController = socialController;
        }

        #endregion

        public void Handle(PlayButtonClicked eventMessage) {
            if (_socialController.GetCurrentType() == SocialNetworkType.None) {
                _windowsController.OpenWindow(WindowType.Auth, new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.PlayButton, SocialNetworkType.None));
            } else OnAuthWindowClosed(true);
        }

        void OnAuthWindowClosed(bool isLogined) {
            // The isLogined flag is not consulted; only first-level progress picks the route, so
            // closing Auth without logging in still proceeds.
            bool isFirstLevelCompleted = UserDataHolder.IsFirstLevelCompleted();
            if (isFirstLevelCompleted)
                _scenesController.LoadScene(SceneId.Map, new Map.MapParams(Map.MapEntryMode.None, SceneId.Menu, null));
            else {
                EventPublisher.Publish(new GameStartRequired(new Game.GameParams(0, 0, LevelType.Normal, Game.LevelStartCallType.FromMap)));
            }
        }
    }
}
