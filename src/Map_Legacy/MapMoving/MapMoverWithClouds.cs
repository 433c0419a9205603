/*
 * Adds season switching by pulling clouds past the map's ends. Dragging beyond either limit feeds
 * half the drag into a clouds offset, and releasing with those clouds over 90% picks the previous
 * or next season. SwitchSeasonCoroutine closes the clouds, then shows a cloud-screen message or
 * fires MapMoverChangedSeason, which MapController handles by setting the season and requesting
 * its background; that download opens the clouds. Input is ignored while _isSeasonChanging is
 * true, from the coroutine start until 0.6 seconds after the clouds open.
 */
using System.Collections;
using DG.Tweening;
using Sounds;
using Utils.Extensions;
using Windows_Legacy;
using Map_Legacy.BackgroundLoading;
using Map_Legacy.Clouds;
using Map_Legacy.MapMoving.Signals;
using Map_Legacy.Metaworld;
using Models.Model;
using UnityEngine;
using Zenject;

namespace Map_Legacy.MapMoving {
	public class MapMoverWithClouds : MapMover {
		[Inject]
		private BackgroundLoader _backgroundLoader;
		[Inject]
		private IMapModel _mapModel;
		[Inject]
		private MetaworldTutorialController _metaworldTutorialController;
		[Inject]
		private CloudsScreen _cloudsScreen;
		[Inject]
		private MapMoverChangedSeason _mapMoverChangedSeasonSignal;

		[SerializeField]
		private CloudsMover _topCloudsMover;
		[SerializeField]
		private CloudsMover _bottomCloudsMover;
		[SerializeField]
		private float _maxCloudsOffset;
		[SerializeField]
		private float _minCloudsOffset;
		[SerializeField]
		private CloudsArrow _cloudsArrow;

		private Vector3 _cloudsOffset;
		/// <summary>
		/// Y is clamped to the min and max, and only the mover of the current cloud type gets a
		/// percent; e.g. max 200 and y -150 give 75.
		/// </summary>
		private Vector3 CloudsOffset {
			get => _cloudsOffset;
			set {
				_cloudsOffset = value.SetY(Mathf.Clamp(value.y, _minCloudsOffset, _maxCloudsOffset));
				CloudsMover cloudsMover = _cloudsType == CloudsType.Bottom ? _bottomCloudsMover : _topCloudsMover;
				cloudsMover.OffsetPercent = Mathf.Abs(_cloudsOffset.y) * 100 / _maxCloudsOffset;
			}
		}

		private CloudsType _cloudsType;
		private Tweener _cloudsTweener;

		private bool _isSeasonChanging;
		public override bool IsSeasonChanging => _isSeasonChanging;

		private int _targetSeason;
		private bool _isSubscribed;

		public override void InitializeClouds() {
			_bottomCloudsMover.Initialize();
		}

		public override void SwitchSeason(int targetSeason) {
			_targetSeason = targetSeason;

			// Moving forward or to the same season uses the top clouds, moving back uses the
			// bottom.
			_cloudsType = targetSeason >= _mapModel.CurrentSeason ? CloudsType.Top : CloudsType.Bottom;
			SwitchSeason();
		}

		public override void OpenClouds() {
			StartCoroutine(OpenCloudsCoroutine());
		}

		/// <summary>
		/// Kills the clouds tween and drops the background subscription so neither outlives this
		/// object.
		/// </summary>
		private void OnDestroy() {
			if (_cloudsTweener != null) {
				_cloudsTweener.Kill();
			}

			if (_isSubscribed) {
				SubscribeToDownloadingFinish(false);
			}
		}

		private IEnumerator OpenCloudsCoroutine() {
			_bottomCloudsMover.OpenClouds();
			_topCloudsMover.OpenClouds();

			yield return new WaitForSeconds(0.6f);

			_isSeasonChanging = false;
		}

		protected override void OnMouseDown() {
			// The metaworld tutorial also blocks presses, and a running clouds tween is stopped so
			// the drag takes over.
			if (WindowsManager.IsAnyWindowOpened() || _metaworldTutorialController.IsActive) {
				return;
			}

			if (_cloudsTweener != null) {
				_cloudsTweener.Kill();
			}

			ResetControls();

			_isMouseDown = true;
		}

		protected override void OnMouseUp() {
			_isMouseDown = false;

			CloudsMover cloudsMover = _cloudsType == CloudsType.Bottom ? _bottomCloudsMover : _topCloudsMover;
			// The clouds ease back to rest over half a second whether or not a switch follows.
			_cloudsTweener = DOTween.To(() => CloudsOffset, x => { CloudsOffset = x; }, Vector3.zero, 0.5f).SetEase(Ease.OutCubic);

			// Bottom clouds target the previous season, top clouds the next.
			if (cloudsMover.OffsetPercent > 90) {
				_targetSeason = _cloudsType == CloudsType.Bottom ? _mapModel.CurrentSeason - 1 : _mapModel.CurrentSeason + 1;
				SwitchSeason();
			}
		}

		private void SwitchSeason() {
			// There is no season before 0, so pulling the bottom clouds there does nothing.
			if (_mapModel.CurrentSeason == 0 && _cloudsType == CloudsType.Bottom) {
				return;
			}

			SoundsPlayer.Play(SoundId.LocationSelect);

			StartCoroutine(SwitchSeasonCoroutine());

			ResetControls();
		}

		private IEnumerator SwitchSeasonCoroutine() {
			_isSeasonChanging = true;

			bool isNextSeason = _cloudsType == CloudsType.Top;
			_bottomCloudsMover.CloseClouds(isNextSeason);
			_topCloudsMover.CloseClouds(isNextSeason);

			_mapTransform.DOLocalMoveY(isNextSeason ? _topLimit : _bottomLimit, 0.3f);

			yield return new WaitForSeconds(0.6f);

			// Moving forward from 61 shows the new-version screen, and moving forward from the
			// progress point's season shows the complete-season screen; in both cases
			// _isSeasonChanging stays true until OpenClouds is called.
			if (_mapModel.CurrentSeason == 61 && _cloudsType == CloudsType.Top) {
				_cloudsScreen.ShowButtons(CloudsScreenType.NewVersionSoon);
			} else {
				Models.Roots.Players.Progress.Main.MainProgressPoint startLevel = Root.Player.Progress.MainProgress.GetProgressPoint();

				if (isNextSeason && _mapModel.CurrentSeason == startLevel.SeasonNumber) {
					_cloudsScreen.ShowButtons(CloudsScreenType.NeedToCompleteSeason);
				} else {
					// Subscribing before firing catches the background requested in response to
					// the signal.
					SubscribeToDownloadingFinish(true);
					_mapMoverChangedSeasonSignal.Fire(_targetSeason);
				}
			}
		}

		private void SubscribeToDownloadingFinish(bool value) {
			// The flag keeps the handler from being added twice or removed when absent.
			if (_isSubscribed == value) {
				return;
			}

			_isSubscribed = value;
			if(value) {
				_backgroundLoader.OnSeasonBackgroundDownloaded += OnSeasonBackgroundDownloaded;
			} else {
				_backgroundLoader.OnSeasonBackgroundDownloaded -= OnSeasonBackgroundDownloaded;
			}
		}

		private void OnSeasonBackgroundDownloaded(tk2dSpriteCollectionData collection) {
			// Downloads that arrive outside a season switch are ignored.
			if (!_isSeasonChanging) {
				return;
			}

			SubscribeToDownloadingFinish(false);

			OpenClouds();
		}

		protected override void Update() {
			// While seasons switch, clicks and inertia are frozen.
			if (_isSeasonChanging) {
				return;
			}

			if (Input.GetMouseButtonDown(0)) {
				OnMouseDown();
			}

			if (Input.GetMouseButtonUp(0)) {
				OnMouseUp();
			}

			Vector3 offset = Vector3.zero;
			if (_isMouseDown) {
				offset = CalculateNewPosition();
			} else {
				_fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);
				if (_fadeOffset == Vector3.zero) {
					return;
				}
				offset = _fadeOffset;
			}

			Move(offset);
		}

		protected override void Move(Vector3 offset) {
			Vector3 localPosition = _mapTransform.localPosition + offset / 1.5f + _cloudsOffset;

			bool isCloudsMoving = false;
			// Above the bottom limit the map pins there and the bottom clouds take half the drag;
			// the top limit mirrors this.
			if (localPosition.y > _bottomLimit) {
				isCloudsMoving = true;
				localPosition = localPosition.SetY(_bottomLimit);
				_cloudsType = CloudsType.Bottom;

				if (_isMouseDown) {
					CloudsOffset += offset / 2;
				}
			}
			if (localPosition.y < _topLimit) {
				isCloudsMoving = true;
				localPosition = localPosition.SetY(_topLimit);
				_cloudsType = CloudsType.Top;

				if (_isMouseDown) {
					CloudsOffset += offset / 2;
				}
			}

			// Inside the limits the field is zeroed directly, bypassing the clamp and the mover
			// update.
			if (!isCloudsMoving) {
				_cloudsOffset = Vector3.zero;
			}

			_mapTransform.localPosition = localPosition.SetX(0);

			// Shown in the quarter of the range nearest the top limit; e.g. limits -2000 and 0
			// show it for y below -1500.
			_cloudsArrow.Show(localPosition.y < _topLimit - (_topLimit - _bottomLimit) / 4);
		}
	}
}
