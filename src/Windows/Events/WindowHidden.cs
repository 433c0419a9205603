/*
 * Message carrying the controller of a hidden window; CheckTopPanels hides both panels on it.
 */
namespace Windows.Events
{
    public class WindowHidden
    {
        public WindowHidden(IWindowController window)
        {
            Window = window;
        }

        public IWindowController Window { get; private set; }
    }
}
