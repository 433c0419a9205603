/*
 * Registers the main and NorneRio analytics controllers, their event fillers and factories,
 * cross-promo analytics, the analytics config, the persisted transaction contexts and two signals
 * with their triggers in the Zenject container.
 */
using Zenject;
using Zenject.Commands;
using UnityEngine;
using Analytics.NorneRio;
using Analytics.NorneRio.Signals;

namespace Analytics.Main
{
    public class AnalyticsInstaller : MonoInstaller
    {
        [SerializeField] private MainAnalyticsView _view;
        [SerializeField] private AnalyticsConfig _config;

        public override void InstallBindings()
        {
            // Gives MainAnalyticsController a priority of -100 in the execution order.
            ExecutionOrderInstaller.BindPriority<MainAnalyticsController>(Container, -100);
            // One instance serves every interface the controller implements.
            Container.BindAllInterfacesToSingle<MainAnalyticsController>();
            Container.Bind<MainAnalyticsView>().ToSinglePrefab(_view.gameObject);
            Container.Bind<CrossPromoAnalyticsController>().ToSingle();
            // The config asset assigned in the inspector becomes the shared instance.
            Container.Bind<AnalyticsConfig>().ToSingleInstance(_config);
            // The filler is bound by its interfaces and also by its concrete type on the next
            // line, so both kinds of lookup resolve it.
            Container.BindAllInterfacesToSingle<MainAnalyticsEventFiller>();
            Container.Bind<MainAnalyticsEventFiller>().ToSingle();
            Container.Bind<MainAnalyticsEventFactory>().ToSingle();
            Container.BindAllInterfacesToSingle<NorneRioAnalyticsController>();
            Container.Bind<NorneRioAnalyticsEventFiller>().ToSingle();
            Container.BindAllInterfacesToSingle<NorneRioAnalyticsEventFiller>();
            Container.Bind<NorneRioAnalyticsEventFactory>().ToSingle();
            Container.Bind<TransactionContextsController>().ToSingle();
            // This data holder is handed only to TransactionContextsController.
            Container.Bind<PlayerPrefsDataHolder<TransactionContextsData>>().ToSingle().WhenInjectedInto<TransactionContextsController>();
            // Each signal is bound together with its trigger, which fires it.
            Container.BindSignal<UsedMovesFillingForWinGameRequiredSignal>();
            Container.BindTrigger<UsedMovesFillingForWinGameRequiredSignal.Trigger>();
            Container.BindSignal<DataFillingFromGameContainerRequiredSignal>();
            Container.BindTrigger<DataFillingFromGameContainerRequiredSignal.Trigger>();
        }
    }
}
