/*
 * Binds one shared SectionsFactory per container, resolvable by its own type and its interfaces.
 */
using Zenject;

namespace Windows.Ad.Sections
{
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
        }
    }
}
