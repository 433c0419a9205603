/*
 * Binds the intro controller to all its interfaces as one instance. It then picks which animation
 * view to inject from the scene's level type: the MetaworldV2 view for that type, the standard
 * view otherwise.
 */
using UnityEngine;
using Zenject;
using Scenes;

namespace Game.FieldAnimations
{
    public class FieldAnimationsInstaller : MonoInstaller
    {
        [SerializeField] private FieldAnimationsView _view;
        [SerializeField] private MetaworldV2FieldAnimationsView _metaworldV2View;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<FieldAnimationsController>();

            var data = Container.Resolve<SceneParamsHolder>().GetParams<GameParams>(SceneId.Game);
            if (data.LevelType != LevelType.MetaworldV2)
            {
                Container.Bind<BaseFieldAnimationsView>().ToSingleInstance(_view);
            }
            else
            {
                Container.Bind<BaseFieldAnimationsView>().ToSingleInstance(_metaworldV2View);
            }
        }
    }
}
