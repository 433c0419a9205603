/*
 * On each scene change, snaps the logo into place once the menu logo has been animated before,
 * otherwise plays the logo animation; MenuController.Dispose sets that flag.
 */
using EventHandlers;
using Scenes;
using Scenes.Events;
using UnityEngine;

namespace Menu.EventHandlers {
    public class MenuLoaded : IEventHandler<SceneChangedEvent> {
        readonly IScenesController _scenesController;

        #region Mono

        public MenuLoaded(IScenesController scenesController) {
            _scenesController = scenesController;
        }

        #endregion

        public void Handle(SceneChangedEvent eventMessage) {
            if (UserDataHolder.IsMenuLogoAnimated)
                _scenesController.FixLogoPosition();
            else
                _scenesController.AnimateLogo();
        }
    }
}
