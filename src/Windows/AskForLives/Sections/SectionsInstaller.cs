/*
 * Binds one shared SectionsFactory per container under its own type and its interfaces.
 */
using Zenject;

namespace Windows.AskForLives.Sections
{
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
        }
    }
}
