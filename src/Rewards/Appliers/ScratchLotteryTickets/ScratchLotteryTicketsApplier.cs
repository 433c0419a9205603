/*
 * Adds a countable reward's count to ScratchLotteryTicketsModel.TicketsCount, and changes nothing
 * else.
 */
using Models.Roots.Players.Resources.ScratchLotteryTickets;

namespace Rewards.Appliers.ScratchLotteryTickets
{
    public class ScratchLotteryTicketsApplier : RewardApplier<CountableReward>
    {
        private readonly ScratchLotteryTicketsModel _scratchLotteryTicketsModel;

        public ScratchLotteryTicketsApplier(ScratchLotteryTicketsModel scratchLotteryTicketsModel)
        {
            _scratchLotteryTicketsModel = scratchLotteryTicketsModel;
        }
        
        protected override void Apply(CountableReward reward)
        {
            _scratchLotteryTicketsModel.TicketsCount += reward.Count;
        }
    }
}
