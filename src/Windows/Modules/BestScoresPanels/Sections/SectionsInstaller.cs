/*
 * Registers SectionsFactory as one shared instance, bound as itself and as its interfaces, so
 * panels can inject it.
 */
using Utils.Factories;
using Windows.Modules.BestScoresPanels.Sections.Factory;
using Zenject;

namespace Windows.Modules.BestScoresPanels.Sections
{
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
        }
    }
}
