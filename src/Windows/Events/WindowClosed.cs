/*
 * Message naming the window controller that closed.
 */
namespace Windows.Events
{
	public class WindowClosed
	{
		public WindowClosed (IWindowController window)
		{
			Window = window;
		}

		public IWindowController Window { get; private set; }
	}
}
