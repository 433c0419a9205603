/*
 * On MapInitialized, asks the windows controller to create inactive windows. The level start and
 * regular offers windows are created every time. The daily bonus window is created only when the
 * bonus controller reports a bonus available.
 */
using Mitaro.TreasureHunters.DailyBonus;
using Mitaro.TreasureHunters.Map.Events;
using Mitaro.TreasureHunters.Windows;

namespace Mitaro.TreasureHunters.Map.EventHandlers
{
	public class CreateInactiveWindowsWhenMapInitialized : IEventHandler<MapInitialized>
	{
		private readonly IDailyBonusController _dailyBonusController;
		private readonly IWindowsController _windowsController;

		public CreateInactiveWindowsWhenMapInitialized(IDailyBonusController dailyBonusController, IWindowsController windowsController)
		{
			_dailyBonusController = dailyBonusController;
			_windowsController = windowsController;
		}

		public void Handle(MapInitialized eventMessage)
		{
			// The check runs on each event, so whether a daily bonus window exists depends on
			// availability at that moment.
			if (_dailyBonusController.IsDailyBonusAvailable())
			{
				_windowsController.CreateInactiveWindow(WindowType.DailyBonus);
			}
			_windowsController.CreateInactiveWindow(WindowType.LevelStart);
			_windowsController.CreateInactiveWindow(WindowType.RegularOffers);
		}
	}
}
