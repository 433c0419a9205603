/*
 * Binds the description prefab for the current world as a non-lazy singleton under the
 * BonusDescriptionParent tagged object. It binds both the concrete class and its interfaces, which
 * is how IBonusDescription gets resolved. It also declares the two description signals.
 */
using Match3.Bonuses.Panels.Descriptions.Signals;
using Match3.Worlds;
using Match3.Worlds.LevelInfo;
using Scenes.Match3.Bonuses;
using Scenes;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Match3.Bonuses.Panels.Descriptions
{
    public class BonusDescriptionInstaller : Installer<BonusDescriptionInstaller>
    {
        public override void InstallBindings()
        {
            Match3Params match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            // There is no default branch, so for any other world no description is bound, yet the
            // signals below are still declared.
            switch (match3Params.LevelInfo.LevelWorld)
            {
                case LevelWorld.Classic:
                    Container.BindInterfacesAndSelfTo<ClassicBonusDescription>()
                        .FromComponentInNewPrefabResource("Scenes/Match3/Bonuses/Descriptions/ClassicBonusDescription")
                        .UnderTransform(TaggedObjects.GetObjectWithId("BonusDescriptionParent").transform)
                        .AsSingle()
                        .NonLazy();
                    break;
                case LevelWorld.Portal:
                    Container.BindInterfacesAndSelfTo<PortalBonusDescription>()
                        .FromComponentInNewPrefabResource("Scenes/Match3/Bonuses/Descriptions/PortalBonusDescription")
                        .UnderTransform(TaggedObjects.GetObjectWithId("BonusDescriptionParent").transform)
                        .AsSingle()
                        .NonLazy();
                    break;
            }

            // Declared regardless of world. The cancel and use-button signals that
            // BonusDescription, PortalBonusDescription and BonusesManager inject come from here.
            Container.DeclareSignal<BonusDescriptionHasBeenClicked>();
            Container.DeclareSignal<BonusDescriptionUseButtonHasBeenClicked>();
        }
    }
}
