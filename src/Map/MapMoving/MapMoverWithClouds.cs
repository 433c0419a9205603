/*
 * Extends the map drag so that pulling past either limit opens clouds at that edge. Releasing with
 * the clouds over 90 percent open switches to the adjacent season. Move adds the overshoot to
 * CloudsOffset, which sets the opening percent of the top or bottom cloud mover, and a release
 * tweens it back to zero. A switch closes both cloud layers, moves the map to the matching limit
 * and waits 0.6 s. It then either shows a cloud screen or fires the season signal and waits for
 * the background download to reopen the clouds. Input is ignored while _isSeasonChanging is set.
 */
using System.Collections;
using DG.Tweening;
using Map.BackgroundLoading;
using Map.Clouds;
using Map.Metaworld;
using Sound;
using UnityEngine;

namespace Map.MapMoving
{
    public class MapMoverWithClouds : MapMover
    {
        [Zenject.Inject] private BackgroundLoader _backgroundLoader;
        [Zenject.Inject] private IMapModel _mapModel;
        [Zenject.Inject] private MetaworldTutorialController _metaworldTutorialController;
        [Zenject.Inject] private CloudsScreen _cloudsScreen;
        [Zenject.Inject] private Signals.MapMoverChangedSeason.Trigger _mapMoverChangedSeasonSignal;
        [SerializeField] private CloudsMover _topCloudsMover;
        [SerializeField] private CloudsMover _bottomCloudsMover;
        [SerializeField] private float _maxCloudsOffset;
        [SerializeField] private float _minCloudsOffset;
        [SerializeField] private CloudsArrow _cloudsArrow;

        private Vector3 _cloudsOffset;

        /// <summary>
        /// The setter clamps y to the min and max cloud offsets and passes y's absolute value, as a
        /// percent of the max, to the active mover. Example: max 200 and y of -150 give 75.
        /// </summary>
        private Vector3 CloudsOffset
        {
            get { return _cloudsOffset; }
            set
            {
                _cloudsOffset = value.SetY(Mathf.Clamp(value.y, _minCloudsOffset, _maxCloudsOffset));
                var cloudsMover = _cloudsType == CloudsType.Bottom ? _bottomCloudsMover : _topCloudsMover;
                cloudsMover.OffsetPercent = Mathf.Abs(_cloudsOffset.y) * 100f / _maxCloudsOffset;
            }
        }

        private CloudsType _cloudsType;
        private Tweener _cloudsTweener;
        private bool _isSeasonChanging;

        public override bool IsSeasonChanging { get { return _isSeasonChanging; } }

        private int _targetSeason;

        public override void InitializeClouds()
        {
            _bottomCloudsMover.Initialize();
        }

        public override void SwitchSeason(int targetSeason)
        {
            _targetSeason = targetSeason;
            // An equal or higher target uses the top clouds and counts as a forward switch; a
            // lower target uses the bottom clouds.
            _cloudsType = targetSeason >= _mapModel.CurrentSeason ? CloudsType.Top : CloudsType.Bottom;

            SwitchSeason();
        }

        public override void OpenClouds()
        {
            StartCoroutine(OpenCloudsCoroutine());
        }

        /// <summary>
        /// Kills the tween so it stops writing to this destroyed component, and drops the
        /// background subscription if a switch was waiting for it.
        /// </summary>
        private void OnDestroy()
        {
            if (_cloudsTweener != null)
                _cloudsTweener.Kill();

            if (_isSubscribed)
                SubscribeToDownloadingFinish(false);
        }

        private IEnumerator OpenCloudsCoroutine()
        {
            _bottomCloudsMover.OpenClouds();
            _topCloudsMover.OpenClouds();

            // Drags stay blocked until this wait ends.
            yield return new WaitForSeconds(0.6f);
            _isSeasonChanging = false;
        }

        protected override void OnMouseDown()
        {
            if (_windowsController.IsAnyWindowOpened() || _metaworldTutorialController.IsActive)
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
            // The tween always runs toward zero, so the clouds close back even when this release
            // triggers a switch.
            _cloudsTweener = DOTween.To(() => CloudsOffset, x => CloudsOffset = x, Vector3.zero, 0.5f)
                .SetEase(Ease.OutCubic);

            // Checked right after the tween starts, so the percent still reflects the drag.
            // Example: bottom clouds at 95 percent on season 3 target season 2.
            if (cloudsMover.OffsetPercent > 90)
            {
                _targetSeason = _cloudsType == CloudsType.Bottom
                    ? _mapModel.CurrentSeason - 1
                    : _mapModel.CurrentSeason + 1;
                SwitchSeason();
            }
        }

        private void SwitchSeason()
        {
            // Going back from season 0 is refused with no sound or animation, and ResetControls is
            // skipped as well.
            if (_mapModel.CurrentSeason == 0 &&
                _cloudsType == CloudsType.Bottom)
                return;

            SoundPlayer.Play(SoundType.LocationSelect);
            StartCoroutine(SwitchSeasonCoroutine());
            ResetControls();
        }

        private IEnumerator SwitchSeasonCoroutine()
        {
            // Set first, so Update ignores input for the whole switch.
            _isSeasonChanging = true;
            var isNextSeason = _cloudsType == CloudsType.Top;
            _bottomCloudsMover.CloseClouds(isNextSeason);
            _topCloudsMover.CloseClouds(isNextSeason);
            // A forward switch moves the map to the top limit and a backward switch to the bottom
            // limit, over 0.3 s.
            _mapTransform.DOLocalMoveY(isNextSeason ? _topLimit : _bottomLimit, 0.3f);
            yield return new WaitForSeconds(0.6f);
            // Going forward from season 50 shows the new-version screen, and going forward from a
            // season at or past the opened season shows the need-to-complete screen. In both cases
            // no signal fires and this method leaves _isSeasonChanging set. Otherwise the
            // subscription comes before the fire, so the background requested by the resulting
            // SetSeason is caught.
            if (_mapModel.CurrentSeason == 50 && _cloudsType == CloudsType.Top)
                _cloudsScreen.ShowButtons(CloudsScreenType.NewVersionSoon);
            else if (isNextSeason && UserDataHolder.GetOpenedLevel().OpenedSeason <= _mapModel.CurrentSeason)
                _cloudsScreen.ShowButtons(CloudsScreenType.NeedToCompleteSeason);
            else
            {
                SubscribeToDownloadingFinish(true);
                _mapMoverChangedSeasonSignal.Fire(_targetSeason);
            }
        }

        private bool _isSubscribed;
        /// <summary>
        /// The guard keeps the handler attached at most once and makes repeated calls with the same
        /// value do nothing.
        /// </summary>
        private void SubscribeToDownloadingFinish(bool value)
        {
            if (_isSubscribed == value)
                return;

            _isSubscribed = value;

            if (value)
                _backgroundLoader.OnSeasonBackgroundDownloaded += OnSeasonBackgroundDownloaded;
            else
                _backgroundLoader.OnSeasonBackgroundDownloaded -= OnSeasonBackgroundDownloaded;
        }
        
        /// <summary>
        /// Any background that arrives during a switch reopens the clouds; downloads at other times
        /// are ignored and the subscription is kept.
        /// </summary>
        private void OnSeasonBackgroundDownloaded(tk2dSpriteCollectionData collection)
        {
            if (!_isSeasonChanging)
                return;

            SubscribeToDownloadingFinish(false);
            OpenClouds();
        }

        /// <summary>
        /// Matches the base Update apart from the early return during a season switch.
        /// </summary>
        protected override void Update()
        {
            if (_isSeasonChanging)
                return;

            if (Input.GetMouseButtonDown(0))
                OnMouseDown();

            if (Input.GetMouseButtonUp(0))
                OnMouseUp();

            var offset = Vector3.zero;
            if (_isMouseDown)
            {
                offset = CalculateNewPosition();
            }
            else
            {
                _fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);
                if (_fadeOffset == Vector3.zero)
                    return;
                offset = _fadeOffset;
            }

            Move(offset);
        }

        protected override void Move(Vector3 offset)
        {
            // Adding the accumulated overshoot keeps the map pinned at the limit during a reverse
            // drag until that drag cancels the clouds offset.
            var newPosition = _mapTransform.localPosition + offset / 1.5f + _cloudsOffset;


            var isCloudsWillShow = false;
            if (newPosition.y > _bottomLimit)
            {
                isCloudsWillShow = true;
                newPosition = newPosition.SetY(_bottomLimit);
                _cloudsType = CloudsType.Bottom;

                // Only an active drag grows the overshoot; the release glide pins the map but
                // leaves the clouds alone.
                if (_isMouseDown)
                    CloudsOffset += offset / 2;
            }

            if (newPosition.y < _topLimit)
            {
                isCloudsWillShow = true;
                newPosition = newPosition.SetY(_topLimit);
                _cloudsType = CloudsType.Top;

                if (_isMouseDown)
                    CloudsOffset += offset / 2;
            }

            // Writes the field directly, so the cloud mover's percent is not updated here.
            if (!isCloudsWillShow)
                _cloudsOffset = Vector3.zero;

            _mapTransform.localPosition = newPosition.SetX(0);
            // Example: with limits -1400 and 0 the threshold is -1400 + 350 = -1050, so the arrow
            // shows while y is below -1050.
            _cloudsArrow.Show(newPosition.y < _topLimit - (_topLimit - _bottomLimit) / 4);
        }
    }
}
