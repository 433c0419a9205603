/*
 * Extends the map mover so that dragging past either end pulls in clouds, and letting go with them
 * pulled past 90 percent switches season. A switch closes both cloud layers and slides the map to
 * the matching limit. After 0.6 seconds it either shows a clouds screen or fires the
 * season-changed signal and waits for the next background download to open the clouds. Update
 * ignores all input while a switch runs.
 */
using Mitaro.TreasureHunters.Map.BackgroundLoading;
using Mitaro.TreasureHunters.Map.Metaworld;
using Mitaro.TreasureHunters.Map.Metaworld.EventHandlers;
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Map.MapMoving.Signals;
using Mitaro.TreasureHunters.Map.PopupWindows;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Map.Clouds;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Windows;
using DG.Tweening;
using UnityEngine;
using Zenject;
using System.Collections;

namespace Mitaro.TreasureHunters.Map.MapMoving
{
    public class MapMoverWithClouds : MapMover
    {
        [Inject]
        private BackgroundLoader _backgroundLoader;

        [Inject]
        private IMapModel _mapModel;

        [Inject]
        private MetaworldTutorialController _metaworldTutorialController;

        [Inject]
        private CloudsScreen _cloudsScreen;

        [Inject]
        private MapMoverChangedSeason.Trigger _mapMoverChangedSeasonSignal;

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

        private Vector3 CloudsOffset
        {
            get
            {
                return _cloudsOffset;
            }
            // Clamps y to the min and max offsets and pushes a percentage to the current side's
            // clouds mover: a maximum of 200 and y of -150 give 75.
            set
            {
                _cloudsOffset = value.SetY(Mathf.Clamp(value.y, _minCloudsOffset, _maxCloudsOffset));

                var cloudsMover = _cloudsType == CloudsType.Bottom ? _bottomCloudsMover : _topCloudsMover;
                cloudsMover.OffsetPercent = Mathf.Abs(_cloudsOffset.y) * 100 / _maxCloudsOffset;
            }
        }

        /// <summary>
        /// Top means the next season and Bottom the previous one, set by which end the drag ran
        /// past or by a requested switch.
        /// </summary>
        private CloudsType _cloudsType;
        private Tweener _cloudsTweener;

        private bool _isSeasonChanging;
        public override bool IsSeasonChanging
        {
            get
            {
                return _isSeasonChanging;
            }
        }

        private int _targetSeason;
        private bool _isSubscribed;

        public override void InitializeClouds()
        {
            _bottomCloudsMover.Initialize();
        }

        public override void SwitchSeason(int targetSeason)
        {
            _targetSeason = targetSeason;
            // A target equal to or above the current season counts as moving up, using the top
            // clouds.
            _cloudsType = targetSeason >= _mapModel.CurrentSeason ? CloudsType.Top : CloudsType.Bottom;
            
            SwitchSeason();
        }

        public override void OpenClouds()
        {
            StartCoroutine(OpenCloudsCoroutine());
        }

        /// <summary>
        /// Stops the tween and detaches from the loader so neither calls into this destroyed
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            if(_cloudsTweener != null)
                _cloudsTweener.Kill();

            if(_isSubscribed)
                SubscribeToDownloadingFinish(false);
        }

        private IEnumerator OpenCloudsCoroutine()
        {
            _bottomCloudsMover.OpenClouds();
            _topCloudsMover.OpenClouds();

            yield return new WaitForSeconds(0.6f);

            _isSeasonChanging = false;
        }

        protected override void OnMouseDown()
        {
            // Also blocked during the metaworld tutorial; a running clouds tween is killed so the
            // drag takes over the offset.
            if(_windowsController.IsAnyWindowOpened() || _metaworldTutorialController.IsActive)
                return;

            if (_cloudsTweener != null)
                _cloudsTweener.Kill();

            ResetControls();

            _isMouseDown = true;
        }

        protected override void OnMouseUp()
        {
            _isMouseDown = false;

            var cloudsMover = _cloudsType == CloudsType.Bottom ? _bottomCloudsMover : _topCloudsMover;

            // Eases the clouds back to zero over 0.5 seconds, while the check below reads the
            // percent set by the drag.
            _cloudsTweener = DOTween.To(() => CloudsOffset,
                               x => CloudsOffset = x
                               , Vector3.zero, 0.5f)
                .SetEase(Ease.OutCirc);

            if(cloudsMover.OffsetPercent > 90)
            {
                // From season 0 at the bottom this gives -1, which SwitchSeason refuses.
                _targetSeason = _cloudsType == CloudsType.Bottom ? _mapModel.CurrentSeason - 1 : _mapModel.CurrentSeason + 1;

                SwitchSeason();
            }
        }

        private void SwitchSeason()
        {
            // Season 0 has no previous season, so a downward switch there does nothing: no sound
            // and no cloud movement.
            if(_mapModel.CurrentSeason == 0 && _cloudsType == CloudsType.Bottom)
            {
                return;
            }

            SoundController.Play(SoundType.LocationSelect);

            StartCoroutine(SwitchSeasonCoroutine());

            ResetControls();
        }

        private IEnumerator SwitchSeasonCoroutine()
        {
            _isSeasonChanging = true;

            var isNextSeason = _cloudsType == CloudsType.Top;

            _bottomCloudsMover.CloseClouds(isNextSeason);
            _topCloudsMover.CloseClouds(isNextSeason);

            // The map slides in 0.3 seconds to the top limit for the next season or to the bottom
            // limit for the previous one.
            _mapTransform.DOLocalMoveY(isNextSeason ? _topLimit : _bottomLimit, 0.3f);

            yield return new WaitForSeconds(0.6f);

            // Here _isSeasonChanging stays true, so input stays blocked until OpenClouds is
            // called.
            if(_mapModel.CurrentSeason == Parameters.MAX_SEASON_NUMBER - 1 && _cloudsType == CloudsType.Top)
            {
                _cloudsScreen.ShowButtons(CloudsScreenType.NewVersionSoon);

                yield break;
            }

                // Moving up is refused when the next season is not opened: with opened season 2
                // and current season 2 the NeedToCompleteSeason screen appears.
                if (isNextSeason && UserDataHolder.GetOpenedLevel().OpenedSeason <= _mapModel.CurrentSeason)
            {
                _cloudsScreen.ShowButtons(CloudsScreenType.NeedToCompleteSeason);

                yield break;
            }
            
                // Subscribing before firing means a download that finishes while the signal is
                // handled still opens the clouds.
                SubscribeToDownloadingFinish(true);
                _mapMoverChangedSeasonSignal.Fire(_targetSeason);
        }

        private void SubscribeToDownloadingFinish(bool value)
        {
            if(_isSubscribed == value)
                return;

            _isSubscribed = value;

            if (value)
                _backgroundLoader.OnSeasonBackgroundDownloaded += OnSeasonBackgroundDownloaded;
            else
                _backgroundLoader.OnSeasonBackgroundDownloaded -= OnSeasonBackgroundDownloaded;
        }

        private void OnSeasonBackgroundDownloaded(tk2dSpriteCollectionData collection)
        {
            // Downloads outside a switch are ignored; the first one during a switch unsubscribes
            // and opens the clouds.
            if(_isSeasonChanging == false)
                return;

            SubscribeToDownloadingFinish(false);

            OpenClouds();
        }

        protected override void Update()
        {
            if (_isSeasonChanging)
                return;

            if (Input.GetMouseButtonDown(0))
            {
                OnMouseDown();
            }

            if (Input.GetMouseButtonUp(0))
            {
                OnMouseUp();
            }

            var offset = Vector3.zero;
            if (_isMouseDown)
            {
                offset = CalculateNewPosition();
            }
            else
            {
                _fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);

                if (_fadeOffset == Vector3.zero)
                {
                    return;
                }

                offset = _fadeOffset;
            }

            Move(offset);
        }

        protected override void Move(Vector3 offset)
        {
            var nextPosition = _mapTransform.localPosition + offset / 1.5f + _cloudsOffset;

            var isClouds = false;
            if (nextPosition.y > _bottomLimit)
            {
                isClouds = true;
                nextPosition = nextPosition.SetY(_bottomLimit);
                _cloudsType = CloudsType.Bottom;

                // Past an end the map is held at the limit and, while the button is down, half of
                // each drag delta goes into the clouds pull.
                if (_isMouseDown)
                    CloudsOffset += offset / 2f;
            }

            if (nextPosition.y < _topLimit)
            {
                isClouds = true;
                nextPosition = nextPosition.SetY(_topLimit);
                _cloudsType = CloudsType.Top;

                if (_isMouseDown)
                    CloudsOffset += offset / 2f;
            }

            // Clearing the field skips the setter, so the clouds mover keeps its last percent.
            if (isClouds == false)
                _cloudsOffset = Vector3.zero;

            _mapTransform.localPosition = nextPosition.SetX(0);

            // Shows the arrow in the quarter of the range nearest the top limit: with limits -2000
            // and 0 the threshold is -1500.
            _cloudsArrow.Show(nextPosition.y < _topLimit - ((_topLimit - _bottomLimit) / 4));
        }
    }
}
