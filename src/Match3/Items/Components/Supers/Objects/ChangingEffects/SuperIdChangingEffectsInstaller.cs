/*
 * Registers the change-effect factory and its pool as single instances under their own types and
 * interfaces, so the pool receives that one factory through its constructor.
 */
using Zenject;

namespace Match3.Items.Components.Supers.Objects.ChangingEffects
{
    public class SuperIdChangingEffectsInstaller : Installer<SuperIdChangingEffectsInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .BindInterfacesAndSelfTo<SuperIdChangingEffectsFactory>()
                .AsSingle();
            Container
                .BindInterfacesAndSelfTo<SuperIdChangingEffectsPool>()
                .AsSingle();
        }
    }
}
