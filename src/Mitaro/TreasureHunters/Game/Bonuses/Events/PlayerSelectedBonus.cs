/*
 * Event with no fields, so a handler learns only that it happened.
 */
namespace Mitaro.TreasureHunters.Game.Bonuses.Events
{
    public class PlayerSelectedBonus
    {
        public PlayerSelectedBonus()
        {
        }
    }
}
