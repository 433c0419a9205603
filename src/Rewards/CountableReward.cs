// A reward with an amount and optional parameters (no file of the project held it), written from its callers:
// `new CountableReward(RewardId.Bonuses, 1, BonusId.Single)`; the appliers read Count, and Params[0] for a bonus id.
namespace Rewards
{
    public class CountableReward : Reward
    {
        public int Count { get; private set; }
        public object[] Params { get; private set; }

        public CountableReward(RewardId rewardId, int count, params object[] @params)
            : base(rewardId)
        {
            Count = count;
            Params = @params ?? new object[0];
        }
    }
}
