/*
 * Registers the score feature with the Zenject container. ScoreController is bound once under all
 * its interfaces, along with the scene's ScoreView and the two score signals with their triggers.
 * The IProgressBar binding depends on the game scene params, so SceneParamsRepository must already
 * resolve when these bindings are installed.
 */
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Generation;
using Mitaro.TreasureHunters.Game.Score.Signals;
using Mitaro.TreasureHunters.Game.Score.Subscriber;
using Mitaro.TreasureHunters.Game.Skeletons;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.Scenes;
using UnityEngine;
using Zenject;
using Zenject.Commands;

namespace Mitaro.TreasureHunters.Game.Score
{
	public class ScoreInstaller : MonoInstaller
	{
		[SerializeField]
		private ScoreView _scoreView;
		[SerializeField]
		private ProgressBar _progressBar;
		[SerializeField]
		private MetaworldV2ProgressBar _metaworldV2ProgressBar;

		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<ScoreController>();

			Container.Bind<ScoreView>().ToSingleInstance(_scoreView);
			var gameParams = Container.Resolve<SceneParamsRepository>().GetParams<GameParams>(SceneId.Game);
			// MetaworldV2 levels get the single-target bar, and every other level type gets the
			// three-star ProgressBar.
			if (gameParams.LevelType != LevelType.MetaworldV2)
			{
				Container.Bind<IProgressBar>().ToSingleInstance(_progressBar);
			}
			else
			{
				Container.Bind<IProgressBar>().ToSingleInstance(_metaworldV2ProgressBar);
			}

			Container.BindSignal<ScoreChangedSignal>();
			Container.BindTrigger<ScoreChangedSignal.Trigger>();

			Container.BindSignal<PointsAddedForItemSignal>();
			Container.BindTrigger<PointsAddedForItemSignal.Trigger>();
		}
	}
}
