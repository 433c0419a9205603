/*
 * Holds two scene handlers. The first finishes a load when the new scene reports that it is
 * initialized: it sets the loader for that scene and publishes the scene change, which also clears
 * IsLoading. The second resets the logo animation transforms after a language change in every
 * scene but the preloader.
 */
using Mitaro.TreasureHunters.Scenes.Events;
using Mitaro.TreasureHunters.Language.Events;

namespace Mitaro.TreasureHunters.Scenes.EventHandlers
{
    public class ShowSceneWhenInitialized : IEventHandler<SceneInitialized>
    {
        private readonly IScenesController _scenesController;

        public ShowSceneWhenInitialized(IScenesController scenesController)
		{
            _scenesController = scenesController;
		}

        public void Handle(SceneInitialized eventMessage)
        {
            // The loader is set before the change event goes out, so listeners see the final
            // loader state.
            _scenesController.UpdateLoader();
            _scenesController.PublishSceneChangedEvent();
        }
    }
    
    public class FixLogoPositionWhenLangChanged : IEventHandler<LanguageChangedEvent>
    {
        private readonly IScenesController _scenesController;

        public FixLogoPositionWhenLangChanged(IScenesController scenesController)
        {
            _scenesController = scenesController;
        }

        public void Handle(LanguageChangedEvent eventMessage)
        {
            if (_scenesController.CurrentScene != SceneId.Preloader)
            {
                _scenesController.FixLogoPosition();
            }
        }
    }
}
