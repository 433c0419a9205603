/*
 * Empty event class; its type alone marks three stars.
 */
namespace Mitaro.TreasureHunters.Game.Task.Events
{
    public class UserGetThreeStars
    {
    }
}
