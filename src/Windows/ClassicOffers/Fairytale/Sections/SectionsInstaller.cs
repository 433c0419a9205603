/*
 * Binds one shared SectionsFactory, under itself and its interfaces, in the installing container.
 */
using Zenject;

namespace Windows.ClassicOffers.Fairytale.Sections
{
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
        }
    }
}
