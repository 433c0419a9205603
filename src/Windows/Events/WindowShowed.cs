/*
 * Message carrying the controller of a shown window, whose switcher CheckTopPanels reads.
 */
namespace Windows.Events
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
