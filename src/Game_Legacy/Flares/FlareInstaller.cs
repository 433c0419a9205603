/*
 * Binds FlareController to its interfaces as one instance, and FlareView to the instance found in
 * the scene.
 */
using Zenject;
using UnityEngine;

namespace Game_Legacy.Flares
{
	public class FlareInstaller : Installer<FlareInstaller>
	{
		public override void InstallBindings()
		{
			Container.BindInterfacesTo<FlareController>().AsSingle();
			Container.Bind<FlareView>().ToSelf().FromInstance(Finder.Find<FlareView>()).AsSingle();
		}
	}
}
