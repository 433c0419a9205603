/*
 * Binds one SelectorFrame instantiated from its Resources prefab; NonLazy creates it at install
 * time, so it already exists when a Selector gets it injected.
 */
using Zenject;

namespace Match3.Items.Components.Selectors
{
    public class SelectorsInstaller : Installer<SelectorsInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .Bind<SelectorFrame>()
                .ToSelf()
                .FromComponentInNewPrefabResource(
                    "Scenes/Match3/Items/Components/Selectors/SelectorFrame")
                .AsSingle()
                .NonLazy();
        }
    }
}
