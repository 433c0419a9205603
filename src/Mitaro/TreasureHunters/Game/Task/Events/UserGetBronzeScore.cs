/*
 * Empty event class; its type alone marks a bronze score.
 */
namespace Mitaro.TreasureHunters.Game.Task.Events
{
    public class UserGetBronzeScore
    {        
    }
}
