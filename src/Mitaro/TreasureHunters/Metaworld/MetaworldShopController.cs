/*
 * Sells metaworld shop products for crystals. Buy reads the product's reward bundle and crystal
 * price from MetaworldShopModel. If the balance is short, it opens a not-enough-crystals message
 * window and stops. Otherwise it hands the rewards to the rewards controller, charges the price
 * and reports a soft purchase to analytics.
 */
using Analytics.Main;
using Crystals;
using Rewards;
using Windows;
using Windows.MetaworldV2Message;

namespace Metaworld
{
    public class MetaworldShopController
    {
        private readonly MetaworldShopModel _model;
        private readonly ICrystalsController _crystalsController;
        private readonly IRewardsController _rewardsController;
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly IWindowsController _windowsController;

        public MetaworldShopController(MetaworldShopModel model, ICrystalsController crystalsController, IRewardsController rewardsController,
            IMainAnalyticsController mainAnalyticsController, IWindowsController windowsController)
        {
            _model = model;
            _crystalsController = crystalsController;
            _rewardsController = rewardsController;
            _mainAnalyticsController = mainAnalyticsController;
            _windowsController = windowsController;
        }

        public void Buy(MetaworldShopType shopType)
        {
            // Both lookups use the dictionary indexer, so a shop type missing from either Rewards
            // or Prices throws KeyNotFoundException before any check runs.
            var rewards = _model.Rewards[shopType];
            int price = _model.Prices[shopType];

            if (!_crystalsController.IsEnoughCrystals(price))
            {
                var windowParams = new MetaworldV2MessageWindowParams(MetaworldV2MessageWindowType.NotEnoughCrystals);
                _windowsController.OpenWindow(WindowType.MetaworldV2Message, windowParams);
                return;
            }

            // On this path the crystals are deducted after the rewards are passed on; e.g.
            // Product3 charges 12 crystals for 4000 coins and 48 unlimited lives.
            _rewardsController.ConsumeRewards(rewards);
            _rewardsController.AddRewardsToQueue(rewards);
            _crystalsController.DecreaseCrystalsCount(price);

            _mainAnalyticsController.SendGetItemSoftPurchaseEvent(shopType, price, rewards);
        }
    }
}
