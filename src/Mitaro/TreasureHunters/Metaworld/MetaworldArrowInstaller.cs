/*
 * Binds the metaworld arrow controller under all its interfaces, and binds the Arrow component
 * found in the scene.
 */
using Mitaro.TreasureHunters.Map;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Metaworld {

	public class MetaworldArrowInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesToSingle<MetaworldArrowController>();
			Container.Bind<Arrow>().ToSingleInstance(Finder.Find<Arrow>());
		}
	}
}
