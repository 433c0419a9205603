/*
 * Event type with no members, so it carries no data beyond its type.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.Events.Sand
{
    public class SandGeneratedEvent
    {
    }
}
