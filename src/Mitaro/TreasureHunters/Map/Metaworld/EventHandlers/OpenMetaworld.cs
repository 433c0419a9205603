/*
 * Handles a metaworld button click by sending analytics, playing the button sound and loading the
 * current metaworld scene with the None entry mode.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Map.Metaworld.Events;
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Sound;

namespace Mitaro.TreasureHunters.Map.Metaworld.EventHandlers
{
    public class OpenMetaworld : IEventHandler<MetaworldButtonClicked>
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

        public void Handle(MetaworldButtonClicked eventMessage)
        {
            // A locked metaworld stops the click, except for type V2, which opens even when
            // locked.
            if(_metaworldController.GetCurrentMetaworldType() != MetaworldType.V2
            && _metaworldController.IsMetaworldLocked())
                return;

            // While the tutorial is active, the click reports the tutorial screen with false, the
            // counterpart of the true sent by ShowTutorial.
            if(_metaworldTutorialController.IsActive)
                _mainAnalyticsController.SendTutorScreenView(1, false);

            _mainAnalyticsController.SendSpecialLocationNavigation(true);

            SoundController.Play(SoundType.MetaworldButton);
            _scenesController.LoadScene(_metaworldController.GetCurrentMetaworldSceneId(),
                new MetaworldMapParams(MetaworldEntryMode.None, null));
        }
    }
}
