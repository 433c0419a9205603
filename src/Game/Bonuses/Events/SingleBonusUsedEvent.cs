/*
 * Data-free event message whose type alone is the signal to subscribers.
 */
namespace Game.Bonuses.Events
{
    public class SingleBonusUsedEvent
    {
    }
}
