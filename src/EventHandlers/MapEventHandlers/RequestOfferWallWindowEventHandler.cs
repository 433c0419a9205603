/*
 * On an offer-wall request, opens the offer-wall window with null parameters. Unlike the invite
 * handler, it makes no reachability or login check.
 */
using Events.MapEvents;
using UnityEngine;
using Windows;

namespace EventHandlers.MapEventHandlers
{
    public class RequestOfferWallWindowEventHandler : IEventHandler<RequestOfferWallWindowEvent>
    {
        private readonly IWindowsController _windowsController;
        
        public RequestOfferWallWindowEventHandler(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }
        
        public void Handle(RequestOfferWallWindowEvent eventMessage)
        {
            _windowsController.OpenWindow(WindowType.OfferWall, null);
        }
    }
}
