/*
 * Event carrying the shown window; CheckTopPanels reads that window's top-panel switcher.
 */
namespace Mitaro.TreasureHunters.Windows.Events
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
