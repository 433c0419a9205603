/*
 * Binds LevelsController once for all its interfaces, and binds the scene's LevelsView instance
 * that its constructor takes.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map.Levels
{
	public class LevelsInstaller : MonoInstaller
	{
		[SerializeField] private LevelsView _view;

		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<LevelsController>();
			Container.Bind<LevelsView>().ToSingleInstance(_view);
		}
	}
}
