/*
 * Marker event with no data; handlers tell it apart by type alone.
 */
namespace Game_Legacy.Mechanics.Events.Liana
{
    public class LianaGeneratedEvent : IEvent
    {
    }
}
