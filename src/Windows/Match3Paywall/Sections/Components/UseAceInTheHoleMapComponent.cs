/*
 * Spends one ace-in-the-hole map to unlock the paywall. It grants a season map reward, lowers the
 * map count by one, marks the model as changed and fires the paywall-unlocked signal. It then
 * closes the paywall window and opens the new-season window after closing completes.
 */
using Utils;
using JetBrains.Annotations;
using Models.Roots.Players.Progress.Signals;
using Models.Roots.Players.Resources.AceInTheHoleMaps;
using Rewards;
using Zenject;

namespace Windows.Match3Paywall.Sections.Components
{
    [UsedImplicitly]
    public class UseAceInTheHoleMapComponent : MonoBeh
    {
        [Inject] private readonly Rewarder _rewarder;
        [Inject] private readonly AceInTheHoleMapsModel _aceInTheHoleMapsModel;
        [Inject] private readonly PaywallHasBeenUnlocked _paywallHasBeenUnlocked;

        public void UseMap()
        {
            _rewarder.GiveReward(new Reward(RewardId.SeasonMap));
            _aceInTheHoleMapsModel.MapsCount -= 1;
            // Marks the model as changed right after the count drops, so the new count is flagged.
            _aceInTheHoleMapsModel.SetDirty();
            _paywallHasBeenUnlocked.Fire();
            
            void ContinueMethod()
            {
                WindowsManager.OpenWindow(WindowId.NewSeason, new NewSeason.NewSeasonWindowParams());
            }
            WindowsManager.CloseWindow(WindowId.Match3Paywall).Then(ContinueMethod);
        }
    }
}
