/*
 * Maps a RewardId to the applier that puts that kind of reward into the player's models. Each call
 * builds a new applier through the DiContainer, so the applier's constructor dependencies are
 * injected from the container. Null params and any RewardId without a case throw, so a new reward
 * kind needs its own case here.
 */
using Rewards.Appliers.AceInTheHoleSeasonMap;
using Rewards.Appliers.Bonuses;
using Rewards.Appliers.Coins;
using Rewards.Appliers.DailyMoves;
using Rewards.Appliers.Lives;
using Rewards.Appliers.Moves;
using Rewards.Appliers.ScratchLotteryTickets;
using Rewards.Appliers.SeasonMap;
using Rewards.Appliers.UnlimitedLives;
using Utils.Extensions;
using Utils.Factories;
using Zenject;

namespace Rewards.Appliers
{
    public class RewardsAppliersFactory : Factory<IRewardApplier, RewardsAppliersFactoryParams>
    {
        public RewardsAppliersFactory(DiContainer container) : base(container)
        { }

        /// <summary>
        /// Nothing is cached: two calls for the same id return two separate instances.
        /// </summary>
        public override IRewardApplier Create(RewardsAppliersFactoryParams factoryParams = null)
        {
            if (factoryParams == null)
            {
                throw new System.Exception("null factory params in rewards applier factory");
            }

            switch (factoryParams.RewardId)
            {
                case RewardId.Coins:
                    return _container.Instantiate<CoinsRewardApplier>();
                
                case RewardId.Lives:
                    return _container.Instantiate<LivesRewardApplier>();
                
                case RewardId.SeasonMap:
                    return _container.Instantiate<SeasonMapRewardApplier>();
                
                case RewardId.Moves:
                    return _container.Instantiate<MovesRewardApplier>();
                
                case RewardId.Bonuses:
                    return _container.Instantiate<BonusRewardApplier>();
                
                case RewardId.ScratchLotteryTickets:
                    return _container.Instantiate<ScratchLotteryTicketsApplier>();
                
                case RewardId.DailyMoves:
                    return _container.Instantiate<DailyMovesRewardApplier>();
                
                // SeasonMap and AceInTheHoleSeasonMap use different appliers. The latter checks
                // the offer season and level completion before adding a paywall win.
                case RewardId.AceInTheHoleSeasonMap:
                    return _container.Instantiate<AceInTheHoleSeasonMapRewardApplier>();

                case RewardId.UnlimitedLives:
                    return _container.Instantiate<UnlimitedLivesRewardApplier>();
                    
                default:
                    throw new System.Exception("cant find implementation for {0}".FormatString(factoryParams.RewardId));
            }
        }
    }

    /// <summary>
    /// Carries the reward kind that RewardsAppliersFactory.Create switches on.
    /// </summary>
    public class RewardsAppliersFactoryParams : IFactoryParams
    {
        public readonly RewardId RewardId;

        public RewardsAppliersFactoryParams(RewardId rewardId)
        {
            RewardId = rewardId;
        }
    }
}
