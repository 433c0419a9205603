/*
 * Registers the damage components with Zenject: DamageDealer through its interfaces so the
 * container drives Initialize and Dispose, the DamageView found in the scene,
 * DamagePatternSelector and FieldDataCollector both as themselves and through their interfaces,
 * and the damage signals.
 */
using Zenject;
using Game_Legacy.Damage.DataCollector;
using Game_Legacy.Damage.Signals;
using Game_Legacy.GameField;

namespace Game_Legacy.Damage
{
    public class DamageInstaller : Installer<DamageInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<DamageDealer>().AsSingle();
            // The view comes from an existing scene object rather than being created by the
            // container.
            Container.Bind<DamageView>().ToSelf().FromInstance(Finder.Find<DamageView>()).AsSingle();
            Container.Bind<DamagePatternSelector>().ToSelf().AsSingle();
            Container.BindInterfacesTo<DamagePatternSelector>().AsSingle();

            Container.DeclareSignal<DamageNodeSignal>();
            Container.DeclareSignal<ItemDamagedSignal>();
            Container.DeclareSignal<ItemLevelDecreasedSignal>();
            
            Container.BindInterfacesTo<FieldDataCollector>().AsSingle();
            Container.Bind<FieldDataCollector>().ToSelf().AsSingle();
        }
    }
}
