/*
 * Kinds of recorded replay action: an item click (0) or a bonus (1).
 */
namespace Mitaro.TreasureHunters.Game.Replay
{
    public enum ActionType
    {
        ItemClick,

        Bonus,
    }
}
