/*
 * Binds one shared paywall sections factory under its own type and its interfaces.
 */
using JetBrains.Annotations;
using Zenject;

namespace Windows.Match3Paywall.Sections
{
    [UsedImplicitly]
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
        }
    }
}
