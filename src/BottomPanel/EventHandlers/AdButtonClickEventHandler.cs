/*
 * Handles ad-button clicks by opening the Ad window with AdsContext.Coins. BottomPanelController
 * subscribes this handler for the panel's lifetime.
 */
using Ads;
using BottomPanel.Events;
using Windows.Ad;
using Windows;

namespace BottomPanel.EventHandlers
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
            _windowsController.OpenWindow(WindowType.Ad, new AdWindowParams(AdsContext.Coins));
        }
    }
}
