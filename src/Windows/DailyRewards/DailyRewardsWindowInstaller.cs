/*
 * Registers the daily rewards window under WindowId.DailyRewards with the base installer.
 */
using Zenject;

namespace Windows.DailyRewards
{
    public class DailyRewardsWindowInstaller : WindowInstaller<DailyRewardsWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.DailyRewards;
    }
}
