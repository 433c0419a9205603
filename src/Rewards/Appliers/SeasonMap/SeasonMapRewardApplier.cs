/*
 * Adds one win to the paywall level of the season the player's progress point is in, regardless of
 * that season's other levels, then marks the progress model dirty. Unlike the ace-in-the-hole
 * applier, it fires no unlock signal.
 */
using Models.Roots.Players;
using Models.Roots.Players.Progress;
using Models.Roots.Players.Progress.Main;

namespace Rewards.Appliers.SeasonMap
{
    public class SeasonMapRewardApplier : RewardApplier<Reward>
    {
        private readonly MainProgressModel _mainProgressModel;

        public SeasonMapRewardApplier(MainProgressModel mainProgressModel)
        {
            _mainProgressModel = mainProgressModel;
        }

        protected override void Apply(Reward reward)
        {
            MainProgressPoint progressPoint = _mainProgressModel.GetProgressPoint();
            LevelProgress paywallLevel = _mainProgressModel.GetPaywallLevel(progressPoint.SeasonNumber);
            paywallLevel.WinsCount++;
            _mainProgressModel.SetDirty();
        }
    }
}
