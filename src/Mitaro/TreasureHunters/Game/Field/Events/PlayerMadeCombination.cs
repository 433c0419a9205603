/*
 * Empty event FieldController publishes when a player's swap forms at least one combination.
 */
namespace Mitaro.TreasureHunters.Game.Field.Events
{
    public class PlayerMadeCombination
    {
        public PlayerMadeCombination()
        {
        }
    }
}
