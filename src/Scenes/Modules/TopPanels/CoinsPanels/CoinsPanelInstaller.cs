/*
 * Binds the coins panel as one eagerly created instance. It picks the match-3 subclass when the
 * current scene is match-3 and the plain panel otherwise, and declares the panel's shown and
 * hidden signals.
 */
using Scenes.Modules.TopPanels.CoinsPanels.Signals;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Scenes.Modules.TopPanels.CoinsPanels
{
	public class CoinsPanelInstaller : Installer<CoinsPanelInstaller>
	{
		public override void InstallBindings()
		{
			System.Type type = Models.Model.Root.Player.Scenes.CurrentSceneId == SceneId.Match3 ? typeof (Match3CoinsPanel) : typeof (CoinsPanel);
			// The prefab path uses the chosen type's name, so each type needs a same-named prefab
			// resource under CoinsPanels. The panel is parented under the object tagged
			// CoinsPanelParent.
			var binder = Container.Bind<CoinsPanel>().To(type).FromComponentInNewPrefabResource($"Scenes/Modules/TopPanels/CoinsPanels/{type.Name}").UnderTransform(TaggedObjects.GetObjectWithId("CoinsPanelParent").transform, true);
			binder.AsSingle().NonLazy();

			Container.DeclareSignal<CoinsPanelHasBeenShown>();
			Container.DeclareSignal<CoinsPanelHasBeenHided>();
		}
	}
}
