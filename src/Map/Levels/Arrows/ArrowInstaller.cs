/*
 * Binds one Arrow, created eagerly from a prefab resource under the object tagged ArrowParent, so
 * it exists once the container is built.
 */
using Utils;
using Zenject;

namespace Map.Levels.Arrows
{
    public class ArrowInstaller : Installer<ArrowInstaller>
    {
        #region Methods

        public override void InstallBindings()
        {
            Container.Bind<Arrow>().ToSelf().FromComponentInNewPrefabResource("Scenes/Map/Levels/Arrows/Arrow")
                .UnderTransform(TaggedObjects.GetObjectWithId("ArrowParent").transform, true).AsSingle().NonLazy();
        }

        #endregion
    }
}
