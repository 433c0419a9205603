/*
 * Binds the damage system into the Zenject container. DamageController is bound to all of its
 * interfaces as a single instance, so its Initialize and Dispose run through the container.
 * DamageView is bound to the instance set in the inspector. The signals and triggers for damaged
 * items and nodes are registered here, and DamagePatternsController and FieldDataCollector are
 * each bound both by concrete type and by interface.
 */
namespace Mitaro.TreasureHunters.Game.Damage {
    using Mitaro.TreasureHunters.Game.Damage.DataCollector;
    using Mitaro.TreasureHunters.Game.Damage.Signals;
    using UnityEngine;
    using Zenject;
    using Zenject.Commands;
    public class DamageInstaller : MonoInstaller {
        [SerializeField]
        private DamageView _itemsDestroyView;

        public override void InstallBindings() {
            Container.BindAllInterfacesToSingle<DamageController>();
            Container.Bind<DamageView>().ToSingleInstance(_itemsDestroyView);

            Container.Bind<DamagePatternsController>().ToSingle();
            Container.BindAllInterfacesToSingle<DamagePatternsController>();

            Container.BindSignal<DamageNodeSignal>();
            Container.BindTrigger<DamageNodeSignal.Trigger>();

            Container.BindSignal<ItemDamagedSignal>();
            Container.BindTrigger<ItemDamagedSignal.Trigger>();

            Container.BindAllInterfacesToSingle<FieldDataCollector>();
            Container.Bind<FieldDataCollector>().ToSingle();
        }
    }
}
