/*
 * Empty marker event; handling it makes FillLevel copy the whole editor state into the level
 * model.
 */
namespace LevelEditor.Events
{
    public class UserChangedField : IEvent
    {
    }
}
