/*
 * When the metaworld expires, reloads the current metaworld scene with entry mode None. The map is
 * rebuilt for whatever metaworld the controller now reports, and the arrow is placed directly
 * without a move animation.
 */
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Metaworld.Events;
using Mitaro.TreasureHunters.Scenes;

namespace Mitaro.TreasureHunters.Metaworld.EventHandlers
{
    public class UpdateMetaworldScene : IEventHandler<MetaworldExpired>
    {
        private readonly IScenesController _scenesController;
        private readonly IMetaworldController _metaworldController;

        public UpdateMetaworldScene(IScenesController scenesController, IMetaworldController metaworldController)
        {
            _scenesController = scenesController;
            _metaworldController = metaworldController;
        }

        public void Handle(MetaworldExpired eventMessage)
        {
            _scenesController.LoadScene(_metaworldController.GetCurrentMetaworldSceneId(), 
	            new MetaworldMapParams(MetaworldEntryMode.None));
        }
    }
}
