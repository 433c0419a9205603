/*
 * Binds ArrowController as one instance for all of its interfaces, and binds the Arrow found in
 * the scene.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map
{
    public class ArrowInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<ArrowController>();
            Container.Bind<Arrow>().ToSingleInstance(Finder.Find<Arrow>());
        }
    }
}
