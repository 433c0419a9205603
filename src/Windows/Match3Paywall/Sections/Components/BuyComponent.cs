/*
 * Coin purchase of the paywall unlock. With 700 or more coins it deducts 700, grants a season map
 * reward, fires the paywall-unlocked signal and sends a purchase analytics event with the current
 * season number. It then closes the paywall window and opens the new-season window once closing
 * finishes. With fewer coins it opens the coins shop with a paywall purchase context for 700
 * coins.
 */
using System;
using Utils;
using Analytics;
using AnalyticsMainPaywallEvents = Analytics.Main.Events.Progress;
using JetBrains.Annotations;
using MyTweenSequence;
using Windows.CoinsShop;
using Windows.NewSeason;
using Models.Roots.Players.Payments;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Progress.Signals;
using Models.Roots.Players.Resources.Coins;
using Rewards;
using Zenject;

namespace Windows.Match3Paywall.Sections.Components
{
    [UsedImplicitly]
    public class BuyComponent : MonoBeh
    {
        [Inject] private readonly CoinsModel _coinsModel;
        [Inject] private readonly Rewarder _rewarder;
        [Inject] private readonly IAnalyticsSender _analyticsSender;
        [Inject] private readonly MainProgressModel _mainProgressModel;
        [Inject] private readonly PaywallHasBeenUnlocked _paywallHasBeenUnlocked;

        public void Buy()
        {
            // Example: 700 coins passes and leaves 0, while 699 goes to the shop and leaves the
            // coins unchanged.
            if (_coinsModel.CoinsCount >= 700)
            {
                _coinsModel.CoinsCount -= 700;
                _rewarder.GiveReward(new Reward(RewardId.SeasonMap));
                _paywallHasBeenUnlocked.Fire();

                // The season number is read from the progress model inside the function handed to
                // the sender, not captured beforehand.
                IAnalyticsEvent AnalyticsFunc() => new AnalyticsMainPaywallEvents.OpenEdisodePurchaseEvent(_mainProgressModel.GetProgressPoint().SeasonNumber);
                _analyticsSender.SendEventAsync(AnalyticsFunc);
                
                void ContinueMethod()
                {
                    WindowsManager.OpenWindow(WindowId.NewSeason, new NewSeasonWindowParams());
                }
                WindowsManager.CloseWindow(WindowId.Match3Paywall).Then(ContinueMethod);
            }
            else
            {
                WindowsManager.OpenWindow(WindowId.CoinsShop, new CoinsShopWindowParams(new TransactionContext(CoinsPurchaseReason.ForPaywall, 700)));
            }
        }
    }
}
