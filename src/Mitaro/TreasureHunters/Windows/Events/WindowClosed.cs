/*
 * Event message carrying the window controller it refers to.
 */
namespace Mitaro.TreasureHunters.Windows.Events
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
