/*
 * Registers the Play Games services in Zenject as single instances. The login controller, the
 * achievements handler and controller, and both leaderboard classes are bound under all their
 * interfaces. GPGView comes from the prefab of the serialized _view. The data holder and the
 * analytics controller are bound by their concrete type.
 */
using GPG.Achievements;
using UnityEngine;
using Zenject;

namespace GPG
{
    public class GPGInstaller : MonoInstaller
    {
        [SerializeField]
        private GPGView _view;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<GPGController>();
            Container.BindAllInterfacesToSingle<GPGAchievementsHandler>();
            Container.BindAllInterfacesToSingle<GPGAchievementsController>();
            Container.BindAllInterfacesToSingle<Leaderboards.LeaderboardsController>();
            Container.BindAllInterfacesToSingle<Leaderboards.LeaderboardsHandler>();
            Container.Bind<GPGView>().ToSinglePrefab(_view.gameObject);
            Container.Bind<GPGAchievementsDataHolder>().ToSingle();
            Container.Bind<GPGAnalyticsController>().ToSingle();
        }
    }
}
