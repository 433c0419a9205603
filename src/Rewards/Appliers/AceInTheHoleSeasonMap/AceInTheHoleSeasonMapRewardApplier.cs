/*
 * Grants an ace-in-the-hole season map reward without reading any reward fields. If the current
 * progress point is in the offer's season and every level except the paywall is complete, the
 * reward counts as a win on that season's paywall level and fires PaywallHasBeenUnlocked.
 * Otherwise it banks one map in AceInTheHoleMapsModel.
 */
using Models.Roots.Players;
using Models.Roots.Players.Offers.Classic.AceInTheHole;
using Models.Roots.Players.Progress;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Progress.Signals;
using Models.Roots.Players.Resources.AceInTheHoleMaps;

namespace Rewards.Appliers.AceInTheHoleSeasonMap
{
    public class AceInTheHoleSeasonMapRewardApplier : RewardApplier<Reward>
    {
        private readonly MainProgressModel _mainProgressModel;
        private readonly AceInTheHoleMapsModel _aceInTheHoleMapsModel;
        private readonly AceInTheHoleOfferModel _aceInTheHoleOfferModel;

        private readonly PaywallHasBeenUnlocked _paywallHasBeenUnlocked;

        public AceInTheHoleSeasonMapRewardApplier(
            MainProgressModel mainProgressModel, 
            AceInTheHoleOfferModel aceInTheHoleOfferModel,
            AceInTheHoleMapsModel aceInTheHoleMapsModel,
            PaywallHasBeenUnlocked paywallHasBeenUnlocked)
        {
            _mainProgressModel = mainProgressModel;
            _aceInTheHoleOfferModel = aceInTheHoleOfferModel;
            _aceInTheHoleMapsModel = aceInTheHoleMapsModel;
            
            _paywallHasBeenUnlocked = paywallHasBeenUnlocked;
        }

        protected override void Apply(Reward reward)
        {
            MainProgressPoint progressPoint = _mainProgressModel.GetProgressPoint();
            int seasonNumber = _aceInTheHoleOfferModel.SeasonNumber;
            
            // Both conditions must hold. For example, progress in season 3 with the offer set to
            // season 4 banks a map instead.
            if (progressPoint.SeasonNumber == seasonNumber &&
                progressPoint.AllLevelsExceptPaywallCompleted)
            {
                LevelProgress paywallLevel = _mainProgressModel.GetPaywallLevel(progressPoint.SeasonNumber);
                paywallLevel.WinsCount++;
                // Each branch marks only the model it changed as dirty.
                _mainProgressModel.SetDirty();
                _paywallHasBeenUnlocked.Fire();
            }
            else
            {
                _aceInTheHoleMapsModel.MapsCount++;
                _aceInTheHoleMapsModel.SetDirty();
            }
        }
    }
}
