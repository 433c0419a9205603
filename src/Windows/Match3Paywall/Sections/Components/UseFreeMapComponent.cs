/*
 * Free paywall unlock: grants a season map reward and fires the paywall-unlocked signal without
 * spending any resource, then closes the paywall window and opens the new-season window after
 * closing completes.
 */
using Utils;
using JetBrains.Annotations;
using Models.Roots.Players.Progress.Signals;
using Rewards;
using Zenject;

namespace Windows.Match3Paywall.Sections.Components
{
    [UsedImplicitly]
    public class UseFreeMapComponent : MonoBeh
    {
        [Inject] private readonly Rewarder _rewarder;
        [Inject] private readonly PaywallHasBeenUnlocked _paywallHasBeenUnlocked;

        public void UseMap()
        {
            _rewarder.GiveReward(new Reward(RewardId.SeasonMap));
            _paywallHasBeenUnlocked.Fire();
            
            void ContinueMethod()
            {
                WindowsManager.OpenWindow(WindowId.NewSeason, new NewSeason.NewSeasonWindowParams());
            }
            
            WindowsManager.CloseWindow(WindowId.Match3Paywall).Then(ContinueMethod);
        }
    }
}
