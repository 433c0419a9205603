/*
 * Event with no data; its type alone is the signal.
 */
namespace Mitaro.TreasureHunters.Game.Field.Events
{
    public class FieldHasBeenChanged
    {
        public FieldHasBeenChanged()
        {
        }
    }
}
