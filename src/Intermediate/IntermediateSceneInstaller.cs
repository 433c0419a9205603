/*
 * Binds IntermediateScene under its interfaces, created eagerly, in the intermediate scene's
 * container.
 */
using Zenject;

namespace Intermediate
{
    public class IntermediateSceneInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<IntermediateScene>().AsSingle().NonLazy();
        }
    }
}
