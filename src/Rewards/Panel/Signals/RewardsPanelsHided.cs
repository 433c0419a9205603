using Zenject;

// Declared by RewardsPanelInstaller, read by RewardsCamera (no file of the project held it).
namespace Rewards.Panel.Signals
{
    public class RewardsPanelsHided : Signal<RewardsPanelsHided>
    { }
}
