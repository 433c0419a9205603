/*
 * Zenject installer that binds FBAnalyticsController as a single instance both to its interfaces,
 * so that IInitializable.Initialize runs, and to its own type so that handlers can inject it.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.FBAnalytics
{
    public class FBAnalyticsInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<FBAnalyticsController>();
            Container.Bind<FBAnalyticsController>().ToSingle();
        }
    }
}
