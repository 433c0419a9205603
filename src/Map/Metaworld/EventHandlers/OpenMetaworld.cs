/*
 * Handles a click on the metaworld button: it sends navigation analytics, plays a sound, and loads
 * the current metaworld scene with a None entry mode and a null second argument.
 */
using Analytics.Main;
using Metaworld;
using Scenes;
using Sound;

namespace Map.Metaworld.EventHandlers
{
    public class OpenMetaworld : IEventHandler<Events.MetaworldButtonClicked>
    {
        private readonly IScenesController _scenesController;
        private readonly IMetaworldController _metaworldController;
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly MetaworldTutorialController _metaworldTutorialController;

        public OpenMetaworld(IScenesController scenesController, IMetaworldController metaworldController,
            IMainAnalyticsController mainAnalyticsController, MetaworldTutorialController metaworldTutorialController)
        {
            _scenesController = scenesController;
            _metaworldController = metaworldController;
            _mainAnalyticsController = mainAnalyticsController;
            _metaworldTutorialController = metaworldTutorialController;
        }
        
        public void Handle(Events.MetaworldButtonClicked eventMessage)
        {
            // The lock only applies to non-V2 metaworlds; a V2 metaworld opens even when it is
            // reported as locked.
            if (_metaworldController.GetCurrentMetaworldType() != MetaworldType.V2 &&
                _metaworldController.IsMetaworldLocked())
                return;
            
            // During the tutorial, an extra tutorial-screen event is sent with false; ShowTutorial
            // sends the same screen id with true.
            if (_metaworldTutorialController.IsActive)
                _mainAnalyticsController.SendTutorScreenView(1, false);

            _mainAnalyticsController.SendSpecialLocationNavigation(true);
            SoundPlayer.Play(SoundType.MetaworldButton);
            _scenesController.LoadScene(_metaworldController.GetCurrentMetaworldSceneId(),
                new global::Metaworld.MetaworldMapParams(MetaworldEntryMode.None, null));
        }
    }
}
