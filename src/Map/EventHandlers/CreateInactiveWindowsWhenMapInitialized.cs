/*
 * Pre-creates inactive windows once the map reports that it is initialized. The daily bonus window
 * is created only when the controller reports a bonus available. The level start and regular
 * offers windows are created on every call.
 */
using Map.Events;
using Windows;

namespace Map.EventHandlers
{
    public class CreateInactiveWindowsWhenMapInitialized : IEventHandler<MapInitialized>
    {
        private readonly DailyBonus.IDailyBonusController _dailyBonusController;
        private readonly IWindowsController _windowsController;
        
        public CreateInactiveWindowsWhenMapInitialized(DailyBonus.IDailyBonusController dailyBonusController,
            IWindowsController windowsController)
        {
            _dailyBonusController = dailyBonusController;
            _windowsController = windowsController;
        }

        public void Handle(MapInitialized eventMessage)
        {
            if (_dailyBonusController.IsDailyBonusAvailable())
            {
                _windowsController.CreateInactiveWindow(WindowType.DailyBonus);
            }

            _windowsController.CreateInactiveWindow(WindowType.LevelStart);
            _windowsController.CreateInactiveWindow(WindowType.RegularOffers);
        }
    }
}
