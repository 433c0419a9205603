/*
 * Event message carrying a shown window; CheckTopPanels reads its panel flags.
 */
using Windows;

namespace Events.WindowsEvents
{
	public class WindowShowed
	{
		public WindowShowed(IWindowController window)
		{
			Window = window;
		}

		public IWindowController Window { get; private set; }
	}
}
