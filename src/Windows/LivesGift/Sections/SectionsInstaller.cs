/*
 * Binds the lives-gift SectionsFactory once per container, under its own type and all of its
 * interfaces.
 */
using Windows.LivesGift.Sections.Factory;
using Zenject;

namespace Windows.LivesGift.Sections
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
