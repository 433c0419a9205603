/*
 * Instantiates the bottom panel prefab from Resources under the object tagged BottomPanelParent
 * and binds its component as a single instance, created at install time because of NonLazy.
 */
using Utils;
using Zenject;

namespace Scenes.Modules.BottomPanels
{
    public class BottomPanelInstaller : Installer<BottomPanelInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<BottomPanel>()
                .ToSelf()
                .FromComponentInNewPrefabResource("Scenes/Modules/BottomPanels/BottomPanel")
                .UnderTransform(TaggedObjects.GetObjectWithId("BottomPanelParent").transform)
                .AsSingle().NonLazy();
        }
    }
}
