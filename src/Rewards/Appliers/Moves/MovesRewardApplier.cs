/*
 * Adds a countable reward's count to MovesModel.RemainingMoves; a negative count lowers it.
 */
using Models.Roots.Players.Scenes.Match3.Moves;

namespace Rewards.Appliers.Moves
{
    public class MovesRewardApplier : RewardApplier<CountableReward>
    {
        private readonly MovesModel _movesModel;

        public MovesRewardApplier(MovesModel movesModel)
        {
            _movesModel = movesModel;
        }
        
        protected override void Apply(CountableReward reward)
        {
            _movesModel.RemainingMoves += reward.Count;
        }
    }
}
