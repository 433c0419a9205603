/*
 * Recorded replay action kinds: an item click or a bonus.
 */
namespace Game_Legacy.Replay
{
    public enum ActionType
    {
        ItemClick,
        Bonus
    }
}
