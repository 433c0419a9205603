/*
 * Carries the coin balance after a change; it can be set only in the constructor.
 */
namespace Coins.Events
{
  public class CoinsChangedEvent
  {
    public CoinsChangedEvent(int count)
    {
      Count = count;
    }

    public int Count { get; private set; }
  }
}
