/*
 * Level score with its task data; points are added per item and per move.
 */
namespace Mitaro.TreasureHunters.Game.Score
{
    public interface IScoreController
    {
        int Score { get; }
        TaskData TaskData { get; }
        void AddPointsForItem(BaseItem item);
        void AddPointsForMove();
    }
}
