/*
 * Registers the main and second analytics controllers with their fillers and factories. It also
 * registers the analytics config asset, the transaction context manager with its storage, and two
 * signals.
 */
using Analytics_Legacy.NorneRio;
using Analytics_Legacy.NorneRio.Signals;
using Zenject;

namespace Analytics_Legacy.Main
{
    public class AnalyticsInstaller : Installer<AnalyticsInstaller>
    {
        public override void InstallBindings()
        {
            // Lower execution order runs earlier, so the main controller initializes before
            // bindings left at the default order of 0.
            Container.BindExecutionOrder<MainAnalyticsController>(-100);
            Container.BindInterfacesTo<MainAnalyticsController>().AsSingle();
            Container.Bind<CrossPromoAnalyticsController>().ToSelf().AsSingle();

            // Loads the config asset from this Resources path; startup fails to resolve it if the
            // asset is missing.
            Container.Bind<AnalyticsConfig>().ToSelf().FromScriptableObjectResource("Common/Analytics/AnalyticsConfig")
                .AsSingle();
            Container.BindInterfacesTo<MainAnalyticsEventFiller>().AsSingle();
            // Bound both under its interfaces and as its own type, so it can be injected either
            // way.
            Container.Bind<MainAnalyticsEventFiller>().ToSelf().AsSingle();
            Container.Bind<MainAnalyticsEventFactory>().ToSelf().AsSingle();

            //nornerio
            Container.BindInterfacesTo<NorneRioAnalyticsController>().AsSingle();
            Container.Bind<NorneRioAnalyticsEventFiller>().ToSelf().AsSingle();
            Container.BindInterfacesTo<NorneRioAnalyticsEventFiller>().AsSingle();
            Container.Bind<NorneRioAnalyticsEventFactory>().ToSelf().AsSingle();
            

            Container.Bind<TransactionContextsManager>().ToSelf().AsSingle();
            // Limited to the manager, so no other type receives this storage holder.
            Container.Bind<LegacyPlayerPrefs.PlayerPrefsDataHolder<TransactionContextsData>>().ToSelf().AsSingle()
                .WhenInjectedInto<TransactionContextsManager>();
            // Signals must be declared before anything can fire or subscribe to them.
            Container.DeclareSignal<UsedMovesFillingForWinGameRequiredSignal>();
            Container.DeclareSignal<DataFillingFromGameContainerRequiredSignal>();
        }
    }
}
