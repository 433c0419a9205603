/*
 * Registers the damage subsystem with the Zenject container: the damage and pattern controllers as
 * singletons, the scene's DamageView, the three signals with their triggers, and the field data
 * collector. DamagePatternsController and FieldDataCollector are bound both as concrete types and
 * by interface, so either can be injected.
 */
using Game.Damage.Signals;
using UnityEngine;
using Zenject;
using Zenject.Commands;

namespace Game.Damage
{
    public class DamageInstaller : MonoInstaller
    {
        [SerializeField]
        private DamageView _itemsDestroyView;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<DamageController>();
            Container.Bind<DamageView>().ToSingleInstance(_itemsDestroyView);
            Container.Bind<DamagePatternsController>().ToSingle();
            Container.BindAllInterfacesToSingle<DamagePatternsController>();

            Container.BindSignal<DamageNodeSignal>();
            Container.BindTrigger<DamageNodeSignal.Trigger>();

            Container.BindSignal<ItemDamagedSignal>();
            Container.BindTrigger<ItemDamagedSignal.Trigger>();

            Container.BindSignal<ItemLevelDecreasedSignal>();
            Container.BindTrigger<ItemLevelDecreasedSignal.Trigger>();

            Container.BindAllInterfacesToSingle<DataCollector.FieldDataCollector>();
            Container.Bind<DataCollector.FieldDataCollector>().ToSingle();
        }
    }
}
