/*
 * Score total with points added per item and per move; ScoreMode switches between default and
 * moves-to-score.
 */
namespace Game_Legacy.Score
{
    public interface IScoreController
    {
        int Score { get; }
        ScoreMode ScoreMode { get; set; }
        void AddPointsForItem(BaseItem item);
        void AddPointsForMove();
    }

    public enum ScoreMode
    {
        Default,
        MovesToScore
    }
}
