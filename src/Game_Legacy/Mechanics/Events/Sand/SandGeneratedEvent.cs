/*
 * Marker event with no data; handlers tell it apart by type alone.
 */
namespace Game_Legacy.Mechanics.Events.Sand
{
    public class SandGeneratedEvent : IEvent
    {
    }
}
