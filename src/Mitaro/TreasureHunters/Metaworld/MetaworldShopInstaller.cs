/*
 * Binds the shop controller as a single instance under its interfaces and under its own type, plus
 * one shared MetaworldShopModel.
 */
using Zenject;

namespace Metaworld
{
    public class MetaworldShopInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<MetaworldShopController>();
            Container.Bind<MetaworldShopController>().ToSingle();
            Container.Bind<MetaworldShopModel>().ToSingle();
        }
    }
}
