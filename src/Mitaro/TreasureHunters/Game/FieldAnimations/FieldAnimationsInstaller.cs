/*
 * Registers FieldAnimationsController under all its interfaces as one instance and picks which
 * view it animates: the MetaworldV2 layout for MetaworldV2 levels and the standard layout for
 * every other level type. The choice reads the game scene params from the container during
 * InstallBindings, so SceneParamsRepository must already be resolvable at that point.
 */
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.SceneParams;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.FieldAnimations
{
	public class FieldAnimationsInstaller : MonoInstaller
	{
	    [SerializeField] private FieldAnimationsView _view;
	    [SerializeField] private MetaworldV2FieldAnimationsView _metaworldV2View;

	    public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<FieldAnimationsController>();

            var gameParams = Container                                                                                              
                .Resolve<SceneParamsRepository>()
                .GetParams<GameParams>(SceneId.Game);
            if (gameParams.LevelType != LevelType.MetaworldV2)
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
