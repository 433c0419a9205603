/*
 * Published by GameController once the field startup sequence ends; it carries no data.
 */
namespace Game.Game.Events
{
    public class FieldInitializedEvent
    {
        public FieldInitializedEvent()
        {
        }
    }
}
