/*
 * Binds one rewards panel created from its prefab resource, then installs the section bindings and
 * declares the panel's show and hide signals.
 */
using Rewards.Panel.Sections;
using Rewards.Panel.Signals;
using Utils;
using Zenject;

namespace Rewards.Panel
{
    public class RewardsPanelInstaller : Installer<RewardsPanelInstaller>
    {
        public override void InstallBindings()
        {
            // The tagged parent is looked up while these bindings are installed, so an object with
            // id RewardsPanelParent must already exist.
            Container.Bind<RewardsPanel>()
                .ToSelf()
                .FromComponentInNewPrefabResource("Modules/Rewards/Panel/RewardsPanel")
                .UnderTransform(TaggedObjects.GetObjectWithId("RewardsPanelParent").transform)
                .AsSingle();

            SectionsInstaller.Install(Container);
            
            Container.DeclareSignal<RewardsPanelStartedShow>();
            Container.DeclareSignal<RewardsPanelsHided>();
        }
    }
}
