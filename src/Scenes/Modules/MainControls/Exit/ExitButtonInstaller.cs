/*
 * Registers the exit button as one eagerly created instance, spawned from a prefab resource under
 * the object tagged ExitButtonParent, and registers the factory that chooses its per-scene click
 * behaviour.
 */
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.Factories;
using Windows;
using Zenject;

namespace Scenes.Modules.MainControls.Exit
{
	public class ExitButtonInstaller : Installer<ExitButtonInstaller>
	{
		public override void InstallBindings()
		{
			// The tagged parent is looked up when bindings are installed, so that object must
			// already exist at that point.
			var binder = Container.Bind<ExitButton>().ToSelf().FromComponentInNewPrefabResource("Scenes/Modules/MainControls/ExitButton").UnderTransform(TaggedObjects.GetObjectWithId("ExitButtonParent").transform, true);
			binder.AsSingle().NonLazy();

			Container.Bind<ExitButtonClicksHandlersFactory>().ToSelf().AsSingle();
		}
	}
}
