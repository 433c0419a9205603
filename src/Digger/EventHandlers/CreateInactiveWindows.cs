/*
 * When the game reports it has initialized, asks the windows controller to create the discount
 * offer window in an inactive state, ready for the end of the game.
 */
using Digger.Events;
using Windows;

namespace Digger.EventHandlers
{
    public class CreateInactiveWindows : IEventHandler<DiggerGameInitialized>
    {
        private readonly IWindowsController _windowsController;

        public CreateInactiveWindows(IWindowsController windowsController)
        {
            _windowsController = windowsController;
        }

        public void Handle(DiggerGameInitialized eventMessage)
        {
            _windowsController.CreateInactiveWindow(WindowType.IndependenceDayOfferDiscount);
        }
    }
}
