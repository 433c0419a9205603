/*
 * Empty event; its handler sends start-of-game analytics.
 */
namespace Mitaro.TreasureHunters.Game.Task.Events
{
    public class TaskControllerInitialized
    {
    }
}
