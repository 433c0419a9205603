/*
 * Instantiates the comix button prefab from Resources under the object tagged ComixButtonParent
 * and binds it as a single instance at install time.
 */
using Utils;
using Zenject;

namespace Scenes.Modules.MainControls.Comix
{
    public class ComixButtonInstaller : Installer<ComixButtonInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<ComixButton>()
                .ToSelf()
                .FromComponentInNewPrefabResource("Scenes/Modules/MainControls/ComixButton")
                .UnderTransform(TaggedObjects.GetObjectWithId("ComixButtonParent").transform)
                .AsSingle().NonLazy();
        }
    }
}
