/*
 * Registers the power-up visual factory and its pool as single instances under their own types and
 * interfaces, then installs the change-effect bindings, so Super can have both pools it uses
 * injected.
 */
using Match3.Items.Components.Supers.Objects.ChangingEffects;
using Match3.Items.Components.Supers.Objects.Factory;
using Match3.Items.Components.Supers.Objects.Pool;
using Zenject;

namespace Match3.Items.Components.Supers
{
    public class SupersInstaller : Installer<SupersInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .BindInterfacesAndSelfTo<SuperObjectsFactory>()
                .AsSingle();
            
            Container
                .BindInterfacesAndSelfTo<SuperObjectsPool>()
                .AsSingle();

            SuperIdChangingEffectsInstaller.Install(Container);
        }
    }
}
