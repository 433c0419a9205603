/*
 * Binds RewardsController to all its interfaces as one instance. Creates single RewardsView and
 * RewardsPanel instances from the serialized prefabs, and a single saved-data holder for the
 * queue.
 */
using UnityEngine;

namespace Rewards
{
    using Rewards.Panel;
    using Zenject;

    public class RewardsInstaller : MonoInstaller
    {
        [SerializeField] private RewardsView _view;
        [SerializeField] private RewardsPanel _panel;

        public override void InstallBindings()
        {
			Container.BindAllInterfacesToSingle<RewardsController>();
			Container.Bind<RewardsView>().ToSinglePrefab(_view.gameObject);
			Container.Bind<RewardsPanel>().ToSinglePrefab(_panel.gameObject);
			Container.Bind<PlayerPrefsDataHolder<RewardsData>>().ToSingle();
        }
    }
}
