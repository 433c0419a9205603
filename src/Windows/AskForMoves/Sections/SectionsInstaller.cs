/*
 * Binds one shared moves SectionsFactory per container, which AskForMovesWindow injects by its own
 * type.
 */
using Windows.AskForMoves.Sections.Factory;
using Zenject;

namespace Windows.AskForMoves.Sections
{
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
        }
    }
}
