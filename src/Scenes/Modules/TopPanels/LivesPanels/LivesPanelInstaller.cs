/*
 * Binds the lives panel as one eagerly created instance, choosing the match-3 subclass in the
 * match-3 scene and the plain panel elsewhere. It also installs the section bindings and declares
 * the panel's shown and hidden signals.
 */
using Scenes.Modules.TopPanels.LivesPanels.Sections;
using Scenes.Modules.TopPanels.LivesPanels.Signals;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Scenes.Modules.TopPanels.LivesPanels
{
	public class LivesPanelInstaller : Installer<LivesPanelInstaller>
	{
		public override void InstallBindings()
		{
			System.Type type = Models.Model.Root.Player.Scenes.CurrentSceneId == SceneId.Match3 ? typeof (Match3LivesPanel) : typeof (LivesPanel);
			// The prefab resource is named after the chosen type, and the panel is parented under
			// the object tagged LivesPanelParent.
			var binder = Container.Bind<LivesPanel>().To(type).FromComponentInNewPrefabResource($"Scenes/Modules/TopPanels/LivesPanels/{type.Name}").UnderTransform(TaggedObjects.GetObjectWithId("LivesPanelParent").transform, true);
			binder.AsSingle().NonLazy();

			Container.Install<SectionsInstaller>();

			Container.DeclareSignal<LivesPanelHasBeenShown>();
			Container.DeclareSignal<LivesPanelHasBeenHided>();
		}
	}
}
