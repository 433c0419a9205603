/*
 * Carries the number of coins just spent, in a public field.
 */
namespace Coins.Events
{
  public class UserSpentCoinsEvent
  {
    public int Count;

    public UserSpentCoinsEvent(int count)
    {
      Count = count;
    }
  }
}
