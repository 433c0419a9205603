/*
 * Event carrying a window; CheckTopPanels hides both top panels when it receives one.
 */
namespace Mitaro.TreasureHunters.Windows.Events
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
