/*
 * Binds ArrowController once for all its interfaces, and the scene's Arrow, found by Finder, as a
 * single instance.
 */
using UnityEngine;
using Zenject;

namespace Map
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
