/*
 * Binds MovesController to its interfaces and creates MovesCounter from a prefab resource under
 * the serialized parent. The level type in the Match3 scene parameters selects which prefab is
 * used.
 */
using Legacy;
using UnityEngine;
using Zenject;
using Scenes;
using Scenes_Legacy;

namespace Game_Legacy.Moves
{
    public class MovesInstaller : MonoInstaller
    {
        [SerializeField] 
        private Transform _movesCounterParent;

        public override void InstallBindings()
        {
            Container.BindInterfacesTo<MovesController>().AsSingle();
            var prefabPath = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3).LevelType == LevelType.MetaworldV2
                ? "Game/Moves/MetaworldV2MovesCounter"
                : "Game/Moves/MovesCounter";
            Container.Bind<MovesCounter>().ToSelf()
                .FromComponentInNewPrefabResource(prefabPath)
                .UnderTransform(_movesCounterParent)
                .AsSingle();
        }
    }
}
