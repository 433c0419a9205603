/*
 * Event message with no data; its type alone is the signal.
 */
namespace Mitaro.TreasureHunters.Windows.Events
{
  public class AllWindowsClosed
  {
  }
}
