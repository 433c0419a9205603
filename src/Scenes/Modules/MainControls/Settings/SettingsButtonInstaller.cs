/*
 * Registers the settings button as one eagerly created instance from a prefab resource, parented
 * under the object tagged SettingsButtonParent, and registers a single factory for its per-scene
 * click handlers.
 */
using Utils;
using Utils.Extensions;
using Zenject;

namespace Scenes.Modules.MainControls.Settings
{
	public class SettingsButtonInstaller : Installer<SettingsButtonInstaller>
	{
		public override void InstallBindings()
		{
			var binder = Container.Bind<SettingsButton>().ToSelf().FromComponentInNewPrefabResource("Scenes/Modules/MainControls/SettingsButton").UnderTransform(TaggedObjects.GetObjectWithId("SettingsButtonParent").transform, true);
			binder.AsSingle().NonLazy();

			Container.Bind<SettingsButtonClicksHandlersFactory>().ToSelf().AsSingle();
		}
	}
}
