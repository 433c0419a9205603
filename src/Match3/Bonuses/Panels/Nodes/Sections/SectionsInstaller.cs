/*
 * Binds one SectionsFactory as itself and under every interface it implements.
 */
using Zenject;

namespace Match3.Bonuses.Panels.Nodes.Sections
{
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
        }
    }
}
