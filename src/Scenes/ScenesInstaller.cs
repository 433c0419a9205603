/*
 * Binds ScenesController to all its interfaces as one instance, ScenesView to the scene object
 * returned by Finder.Find, and a single SceneParamsHolder.
 */
using UnityEngine;
using Zenject;

namespace Scenes
{
    public class ScenesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<ScenesController>();
            Container.Bind<ScenesView>().ToSingleInstance(Finder.Find<ScenesView>());
            Container.Bind<SceneParamsHolder>().ToSingle();
        }
    }
}
