/*
 * Marks the map tutorial as completed whenever the metaworld button is clicked. The flag is set to
 * true on every click and is never reset here.
 */
using Map.Metaworld.Events;
using ValberelLib;

namespace Metaworld.EventHandlers
{
    public class WriteMapTutorialCompleted : IEventHandler<MetaworldButtonClicked>
    {
        private readonly IMetaworldController _metaworldController;

        public WriteMapTutorialCompleted(IMetaworldController metaworldController)
        {
            _metaworldController = metaworldController;
        }

        public void Handle(MetaworldButtonClicked eventMessage)
        {
            _metaworldController.MapTutorialCompleted = true;
        }
    }
}
