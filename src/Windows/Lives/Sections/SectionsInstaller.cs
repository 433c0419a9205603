/*
 * Binds the Lives SectionsFactory once per container, under its own type and all of its
 * interfaces.
 */
using Windows.Lives.Sections;
using Zenject;

namespace Windows.Lives.Sections
{
    public class SectionsInstaller : Installer<SectionsInstaller> 
    {
        public override void InstallBindings()
        {
            Container
                .BindInterfacesAndSelfTo<SectionsFactory>()
                .AsSingle();
        }
    }
}
