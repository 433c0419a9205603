/*
 * Empty event class in the sand events namespace that carries no data.
 */
namespace Game.Mechanics.Events.Sand
{
    public class SandGeneratedEvent
    {
    }
}
