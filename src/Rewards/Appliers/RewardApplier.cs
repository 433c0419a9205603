/*
 * Casts the untyped reward to the concrete type; a reward of another type throws
 * InvalidCastException.
 */
namespace Rewards.Appliers
{
    public abstract class RewardApplier<TRewardConcrete> : IRewardApplier
        where TRewardConcrete : IReward
    {
        protected abstract void Apply(TRewardConcrete reward);

        public void Apply(IReward reward)
        {
            Apply((TRewardConcrete) reward);
        }
    }
}
