/*
 * After data is refreshed on unpause, asks the popup starter to show windows for the Unpause
 * place. While the metaworld tutorial is active, nothing is shown, so no popups open over it.
 */
using Map.Metaworld;
using Pause.Events;
using Windows.RegularOffers;

namespace Map.PopupWindows.EventHandlers
{
    public class ShowPopupWindowsAfterUnpause : IEventHandler<OnDataUpdatedAfterUnpause>
    {
        private readonly PopupWindowsStarter _popupWindowsStarter;
        private readonly MetaworldTutorialController _metaworldTutorialController;
        
        public ShowPopupWindowsAfterUnpause(PopupWindowsStarter popupWindowsStarter, MetaworldTutorialController metaworldTutorialController) 
        {
            _popupWindowsStarter = popupWindowsStarter;
            _metaworldTutorialController = metaworldTutorialController;
        }
        
        public void Handle(OnDataUpdatedAfterUnpause eventMessage) 
        {
            if (_metaworldTutorialController.IsActive)
                return;
            
            _popupWindowsStarter.TryToShowPopupWindows(PopupWindowShowPlace.Unpause);
        }
    }
}
