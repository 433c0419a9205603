/*
 * Empty event class whose type alone signals task completion.
 */
namespace Mitaro.TreasureHunters.Game.Task.Events
{
    public class TaskCompleted
    {
    }
}
