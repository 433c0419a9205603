/*
 * Event message carrying the controller of a window that was closed.
 */
using Windows;

namespace Events.WindowsEvents
{
	public class WindowClosed
	{
		public WindowClosed(IWindowController window)
		{
			Window = window;
		}

		public IWindowController Window { get; private set; }
	}
}
