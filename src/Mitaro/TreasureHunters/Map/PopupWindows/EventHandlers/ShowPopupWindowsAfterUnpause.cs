/*
 * After data updates following an unpause, shows popups for the Unpause place unless the metaworld
 * tutorial is active.
 */
using Mitaro.TreasureHunters.Map.Metaworld;
using Mitaro.TreasureHunters.Pause.Events;
using Mitaro.TreasureHunters.Windows.RegularOffers;

namespace Mitaro.TreasureHunters.Map.PopupWindows.EventHandlers
{
    public class ShowPopupWindowsAfterUnpause : IEventHandler<OnDataUpdatedAfterUnpause>
    {
        private readonly PopupWindowsStarter _popupWindowsStarter;
        private readonly MetaworldTutorialController _metaworldTutorialController;

        public ShowPopupWindowsAfterUnpause(PopupWindowsStarter popupWindowsStarter,
            MetaworldTutorialController metaworldTutorialController)
        {
            _popupWindowsStarter = popupWindowsStarter;
            _metaworldTutorialController = metaworldTutorialController;
        }

        public void Handle(OnDataUpdatedAfterUnpause eventMessage)
        {
            // The same starter is also called by MapController once the map scene is initialized,
            // choosing the place from the previous scene.
            if(_metaworldTutorialController.IsActive)
                return;

            _popupWindowsStarter.TryToShowPopupWindows(PopupWindowShowPlace.Unpause);
        }
    }
}
