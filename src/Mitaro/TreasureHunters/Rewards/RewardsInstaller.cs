/*
 * Registers RewardsController as one instance behind all its interfaces, single RewardsView and
 * RewardsPanel instances created from the serialized prefabs, and one persisted RewardsData
 * holder.
 */
using Mitaro.TreasureHunters.Rewards.Panel;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Rewards
{
    public class RewardsInstaller : MonoInstaller
    {
        [SerializeField]
        private RewardsView _view;

        [SerializeField]
        private RewardsPanel _panel;
        
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<RewardsController>();
            Container.Bind<RewardsView>().ToSinglePrefab(_view.gameObject);
            Container.Bind<RewardsPanel>().ToSinglePrefab(_panel.gameObject);
            Container.Bind<PlayerPrefsDataHolder<RewardsData>>().ToSingle();
        }
    }
}
