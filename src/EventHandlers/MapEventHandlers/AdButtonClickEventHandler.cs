/*
 * Answers each AdButtonClickEvent with one OpenWindow call for the ad window, passing coins as the
 * call reason; the handler keeps no state between events.
 */
using Events.MapEvents;
using Windows;
using Windows.Ad;

namespace EventHandlers.MapEventHandlers
{
    public class AdButtonClickEventHandler : IEventHandler<AdButtonClickEvent>
    {
        private readonly IWindowsController _windowsController;

        public AdButtonClickEventHandler(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(AdButtonClickEvent eventMessage)
        {
            _windowsController.OpenWindow(WindowType.Ad, new AdWindowParams(AdsCallReason.Coins));
        }
    }
}
