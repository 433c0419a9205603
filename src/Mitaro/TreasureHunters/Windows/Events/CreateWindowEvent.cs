/*
 * A request to create a window of the given type. The handler passes the created window's
 * BaseWindow to the callback.
 */
using System;

namespace Mitaro.TreasureHunters.Windows.Events
{
  public class CreateWindowEvent
  {
    public CreateWindowEvent(WindowType windowType, Action<BaseWindow> callback)
    {
      WindowType = windowType;
      Callback = callback;
    }

    public Action<BaseWindow> Callback { get; private set; }
    public WindowType WindowType { get; private set; }
  }
}
