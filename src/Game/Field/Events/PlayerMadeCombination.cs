/*
 * Data-free event message published after a player's swap produces a combination.
 */
namespace Game.Field.Events
{
    public class PlayerMadeCombination
    {
        public PlayerMadeCombination()
        {
        }
    }
}
