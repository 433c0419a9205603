/*
 * Opens the quest window for a QuestButtonClickEvent, but opens the no-internet window instead
 * when the device has no network reachability. The early return makes sure only one of the two
 * windows opens per click.
 */
using Events.MapEvents;
using UnityEngine;
using Windows;

namespace EventHandlers.MapEventHandlers
{
	public class QuestButtonClickEventHandler : IEventHandler<QuestButtonClickEvent>
	{
		private readonly IWindowsController _windowsController;

		public QuestButtonClickEventHandler(IWindowsController windowsController)
		{
			_windowsController = windowsController;
		}

		public void Handle(QuestButtonClickEvent eventMessage)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet);
				return;
			}

            _windowsController.OpenWindow(WindowType.Quest);
        }
	}
}
