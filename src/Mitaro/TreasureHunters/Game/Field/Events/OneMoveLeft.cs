/*
 * Empty event FieldController publishes when the field settles with exactly one move remaining.
 */
namespace Mitaro.TreasureHunters.Game.Field.Events
{
    public class OneMoveLeft
    {
        public OneMoveLeft()
        {
        }
    }
}
