/*
 * Runs the map scene's startup and season display. Initialize reads the map params, picks a season
 * and calls SetSeason, which stores it in MapModel and reloads levels, mover, arrow and background
 * through UpdateMap; the mover's season-change signal takes the same path. Three sources try to
 * publish SceneInitialized once: a successful sync, a downloaded background, and a forced fallback
 * three seconds in. After publishing, the controller either switches to the next season or shows
 * popup windows. Dispose removes every subscription Initialize adds.
 */
using System;
using System.Collections;
using Map_Legacy.BackgroundLoading;
using Map_Legacy.Clouds;
using Map_Legacy.Events;
using Map_Legacy.Levels;
using Map_Legacy.MapMoving;
using Map_Legacy.MapMoving.Signals;
using Map_Legacy.PopupWindows;
using Map_Legacy.Sync.Signals;
using Models.Model;
using Models.Roots.Players.Progress.Main;
using RegularOffers.AceInTheHole.EventHandlers;
using Scenes;
using Scenes_Legacy;
using Scenes_Legacy.Events;
using Social_Legacy;
using Sounds;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Windows_Legacy.RegularOffers;
using Windows_Legacy.ScratchLottery.EventHandlers;
using Zenject;

namespace Map_Legacy {
	public class MapController : IMapController, IInitializable, IDisposable {
		private readonly MapView _view;

		private readonly IMapMover _mapMover;
		private readonly ISocialController _socialController;
		private readonly BackgroundLoader _backgroundLoader;
		private readonly ILevelsController _levelsController;
		private readonly IArrowController _arrowController;
		private readonly MapModel _mapModel;

		private SyncFinishedSignal _syncFinishedSignal;
		private MapMoverChangedSeason _mapMoverChangedSeasonSignal;
		private readonly CloudsMovingController _cloudsMovingController;
		private readonly PopupWindowsStarter _popupWindowsStarter;

		private MapParams _mapParams;
		/// <summary>
		/// Set as soon as publishing is scheduled, so the other callers return at once.
		/// </summary>
		private bool _isSceneInitializedPublished;

		public MapController(MapView view, IMapMover mapMover, ISocialController socialController,
		                     BackgroundLoader backgroundLoader,
		                     ILevelsController levelsController, IArrowController arrowController, MapModel mapModel,
		                     SyncFinishedSignal syncFinishedSignal,
		                     MapMoverChangedSeason mapMoverChangedSeasonSignal,
		                     CloudsMovingController cloudsMovingController, PopupWindowsStarter popupWindowsStarter) {
			_view = view;

			_mapMover = mapMover;
			_socialController = socialController;
			_backgroundLoader = backgroundLoader;
			_levelsController = levelsController;
			_arrowController = arrowController;
			_mapModel = mapModel;
			_syncFinishedSignal = syncFinishedSignal;
			_mapMoverChangedSeasonSignal = mapMoverChangedSeasonSignal;
			_cloudsMovingController = cloudsMovingController;
			_popupWindowsStarter = popupWindowsStarter;
		}

		public void Initialize() {
			EventSubscriptions.Add<TryToStartOffer>();
			EventSubscriptions.Add<UpdateAceInTheHoleButton>();
			EventSubscriptions.Add<UpdateScratchLotteryButton>();
			EventSubscriptions.Add<EventHandlers.CreateInactiveWindowsWhenMapInitialized>();

			// Handlers are attached before CalculateAndSetSeason issues the first background
			// request, so that download is handled here.
			_syncFinishedSignal += SyncFinished;
			_mapMoverChangedSeasonSignal += SetSeason;
			_backgroundLoader.OnSeasonBackgroundDownloaded += OnSeasonBackgroundDownloaded;

			// Must be read before CalculateAndSetSeason, which dereferences _mapParams.
			_mapParams = SceneParamsHolder.GetParams<MapParams>(SceneId.Map);
			_mapMover.CalculateLimits();
			CalculateAndSetSeason();

			_mapMover.InitializeClouds();

			// Fallback that forces SceneInitialized after three seconds even if sync is still
			// running or no background has arrived.
			CoInitializing().Execute(_view);

			EventPublisher.Publish(new MapInitialized());
		}

		public void Dispose() {
			EventSubscriptions.Remove<TryToStartOffer>();
			EventSubscriptions.Remove<UpdateAceInTheHoleButton>();
			EventSubscriptions.Remove<UpdateScratchLotteryButton>();
			EventSubscriptions.Remove<EventHandlers.CreateInactiveWindowsWhenMapInitialized>();

			_syncFinishedSignal -= SyncFinished;
			_mapMoverChangedSeasonSignal -= SetSeason;
			_backgroundLoader.OnSeasonBackgroundDownloaded -= OnSeasonBackgroundDownloaded;
		}

		/// <summary>
		/// MapModel ignores values outside 0 to 61, so SetSeason(62) keeps the old season and still
		/// runs UpdateMap for it.
		/// </summary>
		public void SetSeason(int season) {
			_mapModel.CurrentSeason = season;

			UpdateMap();
		}

		/// <summary>
		/// SyncFinished passes false to refresh levels and background without repositioning the
		/// mover or arrow.
		/// </summary>
		public void UpdateMap(bool isSetupMapMover = true) {
			_levelsController.InitializeLevels(new LevelsParams(_mapModel.CurrentSeason));

			if (isSetupMapMover) {
				_cloudsMovingController.UpdateMapMover();
				_arrowController.UpdateArrow();
			}

			UpdateBackground();
		}

		/// <summary>
		/// Acts on the params read in Initialize; before Initialize _mapParams is null.
		/// </summary>
		public void ResetLastPlayedLevelData() {
			_mapParams.LastPlayedLevel = null;
		}

		/// <summary>
		/// Returning from a level reopens that level's season; otherwise the map opens at 0, or at
		/// 61, the highest value MapModel accepts, once all available seasons are completed.
		/// </summary>
		private void CalculateAndSetSeason() {
			int currentSeason;
			if (_mapParams.LastPlayedLevel != null) {
				currentSeason = _mapParams.LastPlayedLevel.Season;
			} else {
				MainProgressPoint progressPoint = Root.Player.Progress.MainProgress.GetProgressPoint();

				if (!progressPoint.AllAvailableSeasonsCompleted) {
					currentSeason = 0;
				} else {
					currentSeason = 61;
				}
			}

			SetSeason(currentSeason);
		}

		private void SyncFinished(bool isSuccess) {
			if (isSuccess) {
				UpdateMap(false);
				TryToPublishSceneInitializedEvent();
			}
		}

		private IEnumerator CoInitializing() {
			yield return new WaitForSeconds(3);
			TryToPublishSceneInitializedEvent(true);
		}

		/// <summary>
		/// Non-forced calls wait while a social sync is running and leave publishing to its
		/// success; only the CoInitializing call passes isForcePublish and skips that check.
		/// </summary>
		private void TryToPublishSceneInitializedEvent(bool isForcePublish = false) {
			if (_isSceneInitializedPublished) {
				return;
			}

			if (_socialController.IsSyncStarted() && !isForcePublish) {
				return;
			}

			_isSceneInitializedPublished = true;
			_view.StartCoroutine(CoSceneInitializedPublishing(isForcePublish));
		}

		/// <summary>
		/// Non-forced publishing waits one more second; the forced one is already three seconds
		/// late.
		/// </summary>
		private IEnumerator CoSceneInitializedPublishing(bool isForcePublish) {
			if (!isForcePublish) {
				yield return new WaitForSeconds(1);
			}

			EventPublisher.Publish(new SceneInitialized(SceneId.Map));

			// Next-season entry drops the last-played level and moves the mover one season
			// forward; any other entry shows popups, at the after-match-three place when coming
			// from Match3.
			if (_mapParams.Mode == MapEntryMode.SwitchToNextSeason) {
				_mapParams.LastPlayedLevel = null;
				_mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);

				SoundsPlayer.Play(SoundId.NewSeasonClouds);
			} else {
				PopupWindowShowPlace showPlace = _mapParams.PreviousSceneId == SceneId.Match3 ? PopupWindowShowPlace.AfterMatch3 : PopupWindowShowPlace.Default;
				_popupWindowsStarter.TryToShowPopupWindows(showPlace);
			}
		}

		private void UpdateBackground() {
			_backgroundLoader.RequestSeasonBackground(_mapModel.CurrentSeason);
		}

		/// <summary>
		/// Uses sprite 0 of the downloaded collection. Setting the shader on sharedMaterial changes
		/// every renderer sharing that material.
		/// </summary>
		private void OnSeasonBackgroundDownloaded(tk2dSpriteCollectionData data) {
			_view.Background.SetSprite(data, 0);
			_view.Background.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("tk2d/BlendVertexColor");

			Resources.UnloadUnusedAssets();

			TryToPublishSceneInitializedEvent();
		}
	}
}
