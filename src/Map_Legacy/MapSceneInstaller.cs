/*
 * Builds the map scene's container: after the base bindings it runs the installers for lives,
 * coins, arrow, metaworld tutorial, background loading, sync, clouds, map moving, popup windows
 * and levels, then binds MapController, the map model, and scene components taken from
 * Finder.Find.
 */
using Map_Legacy.BackgroundLoading;
using Map_Legacy.Clouds;
using Map_Legacy.Levels;
using Map_Legacy.Metaworld;
using Map_Legacy.MapMoving;
using Map_Legacy.PopupWindows;
using Map_Legacy.Sync;
using TopPanels.Coins;
using TopPanels.Lives;
using UnityEngine;
using Map_Legacy.Sync.Signals;
using Map_Legacy.MapMoving.Signals;
using Zenject;

namespace Map_Legacy {
	public class MapSceneInstaller : BaseSceneInstaller {
		public override void InstallBindings() {
			base.InstallBindings();

			LivesPanelInstaller.Install(Container);
			CoinsPanelInstaller.Install(Container);
			ArrowInstaller.Install(Container);
			MetaworldTutorialInstaller.Install(Container);
			BackgroundLoadingInstaller.Install(Container);
			SyncInstaller.Install(Container);
			CloudsInstaller.Install(Container);
			MapMovingInstaller.Install(Container);
			PopupWindowsInstaller.Install(Container);
			LevelsInstaller.Install(Container);

			// Binding by interfaces lets Zenject call Initialize and Dispose on MapController.
			Container.BindInterfacesTo<MapController>().AsSingle();
			
			Container.Bind<MapView>().ToSelf().FromInstance(Finder.Find<MapView>()).AsSingle();

			// The concrete MapModel binding applies only when injected into MapController; others,
			// such as MapMoverWithClouds, ask for IMapModel.
			Container.Bind<MapModel>().ToSelf().AsSingle().WhenInjectedInto<MapController>();
			Container.Bind<IMapModel>().To<MapModel>().AsSingle();

			Container.Bind<Camera>().ToSelf().FromInstance(Finder.Find<Camera>()).AsSingle();
			Container.Bind<BottomPanel.BottomPanelController>().ToSelf().FromInstance(Finder.Find<BottomPanel.BottomPanelController>()).AsSingle();
			Container.Bind<AceInTheHoleButton>().ToSelf().FromInstance(Finder.Find<AceInTheHoleButton>()).AsSingle();
			Container.Bind<ScratchLotteryButton>().ToSelf().FromInstance(Finder.Find<ScratchLotteryButton>()).AsSingle();
		}
	}
}
