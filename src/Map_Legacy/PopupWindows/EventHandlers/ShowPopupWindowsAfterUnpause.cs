/*
 * Once data is refreshed after unpause, asks the popup starter to show windows at the unpause
 * place, unless the metaworld tutorial is active.
 */
using Map_Legacy.Metaworld;
using Pause.Events;
using Windows_Legacy.RegularOffers;

namespace Map_Legacy.PopupWindows.EventHandlers {
	public class ShowPopupWindowsAfterUnpause : IEventHandler<DataUpdatedAfterUnpause> {
		private readonly PopupWindowsStarter _popupWindowsStarter;
		private readonly MetaworldTutorialController _metaworldTutorialController; //TUTORIAL

		public ShowPopupWindowsAfterUnpause(PopupWindowsStarter popupWindowsStarter, MetaworldTutorialController metaworldTutorialController) {
			_popupWindowsStarter = popupWindowsStarter;
			_metaworldTutorialController = metaworldTutorialController;
		}

		public void Handle(DataUpdatedAfterUnpause eventMessage) {
			// The tutorial controller never clears IsActive, so after the tutorial shows, unpause
			// popups stay off while it lives.
			if (_metaworldTutorialController.IsActive) { //TUTORIAL
				return;
			}

			_popupWindowsStarter.TryToShowPopupWindows(PopupWindowShowPlace.Unpause);
		}
	}
}
