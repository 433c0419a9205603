/*
 * Scrolls the map vertically by mouse drag with inertia, and turns overscroll past either end into
 * a season switch through the clouds. While the button is held, the drag delta moves the map;
 * after release, a decaying fade offset keeps it moving. Dragging past a limit pins the map and
 * pulls the top or bottom cloud layer instead. Releasing with that layer over 90 percent starts
 * SwitchSeasonCoroutine, which closes the clouds and publishes a season-change, coming-soon or
 * closed-season event. While _isSeasonChanging is set, input is ignored until OpenCloudsCoroutine
 * clears it.
 */
using System.Collections;
using DG.Tweening;
using Events;
using Events.MapEvents;
using UnityEngine;
using Zenject;
using Map.Clouds;
using Windows;
using Sound;

namespace Map
{
    public class MapMover : MonoBehaviour, IMapMover
    {
        [Inject] private BackgroundLoadingController _backgroundLoadingController;
        [Inject] private IWindowsController _windowsController;
        [Inject] private IMapController _mapController;

        [SerializeField] private Transform _mapTransform;
        [SerializeField] private Camera _camera;
        [SerializeField] private tk2dCamera _tk2dCamera;
        /// <summary>
        /// Rate at which the inertia offset decays toward zero after release, multiplied by the
        /// frame time.
        /// </summary>
        [SerializeField] private float _lerpSpeed;
        /// <summary>
        /// Scales the mouse screen position before it is turned into a world point, and so scales
        /// the drag delta.
        /// </summary>
        [SerializeField] private float _speedMul;
        [SerializeField] private CloudsController _topCloudsController;
        [SerializeField] private CloudsController _bottomCloudsController;
        /// <summary>
        /// Clamp range for the cloud pull; the percent sent to a cloud layer is |y| × 100 /
        /// _maxCloudsOffset.
        /// </summary>
        [SerializeField] private float _maxCloudsOffset;
        [SerializeField] private float _minCloudsOffset;
        /// <summary>
        /// Limit on the Y of the per-frame inertia step taken from the last drag delta.
        /// </summary>
        [SerializeField] private float _maxFadeOffset;
        [SerializeField] private CloudsArrow _cloudsArrow;
        
        /// <summary>
        /// Range of the map's local Y: _topLimit is the lower, negative bound, and _bottomLimit is
        /// 0.
        /// </summary>
        private float _bottomLimit;
        private float _topLimit;
        private bool _isMouseDown = false;
        
        /// <summary>
        /// Previous and current world points of the pointer; their difference is this frame's drag
        /// delta.
        /// </summary>
        private Vector3 _lastOffset;
        private Vector3 _currentOffset;
        /// <summary>
        /// The last drag delta with its Y clamped, reused as inertia after release.
        /// </summary>
        private Vector3 _fadeOffset;
        /// <summary>
        /// Overscroll pull that is added to the map position and turned into a cloud-layer
        /// percentage.
        /// </summary>
        private Vector3 _cloudsOffset;
        
        /// <summary>
        /// Cloud layer used by the current overscroll or switch: Top means the next season, and
        /// Bottom means the previous one.
        /// </summary>
        private CloudsType _cloudsType;
        /// <summary>
        /// Tween that eases the cloud pull back to zero after release; a new press or destruction
        /// kills it.
        /// </summary>
        private Tweener _cloudsTweener;


        private Vector3 CloudsOffset
        {
            set
            {
                // Clamps Y, then gives the active layer a percentage. Example: with
                // _maxCloudsOffset 2, a Y of −1 gives 50 percent.
                _cloudsOffset = value.SetY(Mathf.Clamp(value.y, _minCloudsOffset, _maxCloudsOffset));

                var controller = _cloudsType == CloudsType.Bottom ? _bottomCloudsController : _topCloudsController;
                controller.OffsetPercent = Mathf.Abs(_cloudsOffset.y) * 100 / _maxCloudsOffset;
            }
            
            get
            {
                return _cloudsOffset;
            }
        }

        private bool _isSeasonChanging;
        public bool IsSeasonChanging => _isSeasonChanging;

        public void CalculateLimits()
        {
            // Example: a screen extent height of 1280 gives a top limit of 0 − (1920 − 1280) =
            // −640.
            _topLimit = 0f - (1920f - _tk2dCamera.ScreenExtents.height);
            _bottomLimit = 0;
        }

        public void InitializeClouds()
        {
            _bottomCloudsController.Initialize();
        }

        public void MoveToPosition(float yOffset)
        {
            // Clamped into the limits so the map position stays within its range.
            float y = Mathf.Clamp(yOffset, _topLimit, _bottomLimit);
            _mapTransform.localPosition = new Vector3(0, y, 0);
        }

        public void SwitchSeason(bool isNext)
        {
            // Next uses the top clouds and previous uses the bottom, the same layer an overscroll
            // at that end would use.
            _cloudsType = isNext ? CloudsType.Top : CloudsType.Bottom;
            SwitchSeason();
        }

        public void OpenClouds()
        {
            StartCoroutine(OpenCloudsCoroutine());
        }

        private void OnDestroy()
        {
            if (_cloudsTweener != null)
            {
                _cloudsTweener.Kill(false);
            }
        }

        IEnumerator OpenCloudsCoroutine()
        {
            _bottomCloudsController.OpenClouds();
            _topCloudsController.OpenClouds();
            // Waits for the 0.6-second open tweens before input is accepted again.
            yield return new WaitForSeconds(0.6f);

            _isSeasonChanging = false;
        }
        
        private void OnMouseDown()
        {
            // Presses while a window is open are ignored, so no drag starts behind the window.
            if(_windowsController.IsAnyWindowOpened())
                return;

            // Stops the cloud ease-back so the new drag starts from the current pull.
            if (_cloudsTweener != null)
            {
                _cloudsTweener.Kill(false);
            }
            
            // The reset keeps the first drag delta at zero instead of jumping by the distance
            // since the last drag.
            ResetControls();

            _isMouseDown = true;
        }

        private void OnMouseUp()
        {
            _isMouseDown = false;
            var controller = _cloudsType == CloudsType.Bottom ? _bottomCloudsController : _topCloudsController;
            // Eases the cloud pull to zero over 0.5 seconds through the CloudsOffset setter, so
            // the layer's percent follows it.
            _cloudsTweener = DOTween.To(() => this.CloudsOffset, x => this.CloudsOffset = x, Vector3.zero, 0.5f).SetEase(Ease.OutCubic);
            // The percent is read as it was at release, before the ease-back tween has advanced;
            // above 90 starts a switch.
            if (controller.OffsetPercent > 90)
            {
                SwitchSeason();
            }
        }

        private void SwitchSeason()
        {
            // There is no previous season before season 0, so a bottom switch there does nothing.
            if (_mapController.CurrentSeason == 0 && _cloudsType == CloudsType.Bottom)
                return;

            StartCoroutine(SwitchSeasonCoroutine());
            // StartCoroutine runs the coroutine up to its first yield, so _isSeasonChanging is
            // already set when ResetControls clears the drag state.
            ResetControls();
        }

        private IEnumerator SwitchSeasonCoroutine()
        {
            _isSeasonChanging = true;

            SoundController.Play(SoundType.Clouds);

            var isNextSeason = _cloudsType == CloudsType.Top;
            _bottomCloudsController.CloseClouds(isNextSeason);
            _topCloudsController.CloseClouds(isNextSeason);
            
            // Snaps the map to the end it is leaving through while the clouds close.
            _mapTransform.DOLocalMoveY(isNextSeason ? _topLimit : _bottomLimit, 0.3f);
            
            // Waits for the 0.6-second close tween, so the change happens behind closed clouds.
            yield return new WaitForSeconds(0.6f);

            // Going forward from season 21 requests the coming-soon buttons instead of a switch;
            // the clouds stay closed until an end-season button reopens them.
            if (_mapController.CurrentSeason == 21 && _cloudsType == CloudsType.Top)
            {
                EventPublisher.Publish(new RequestComingSoonButtonEvent());
            }
            else if (isNextSeason && UserDataHolder.GetOpenedLevel().OpenedSeason <= _mapController.CurrentSeason)
            {
                EventPublisher.Publish(new RequestClosedSeasonMessageEvent());
            }
            else
            {
                // In this branch the clouds reopen only when the background loader reports a
                // season background, through OnSeasonBackgroundDownloaded.
                _backgroundLoadingController.OnSeasonBackgroundDownloaded += OnSeasonBackgroundDownloaded;

                SoundController.Play(SoundType.SwitchSeason);
                EventPublisher.Publish(new RequestSeasonChangeEvent(_cloudsType == CloudsType.Top));
            }
        }

        private void OnSeasonBackgroundDownloaded(tk2dSpriteCollectionData collection)
        {
            if (!_isSeasonChanging)
                return;
            // Unsubscribes on the first report during a switch, so each switch reopens the clouds
            // once.
            _backgroundLoadingController.OnSeasonBackgroundDownloaded -= OnSeasonBackgroundDownloaded;
            
            OpenClouds();
        }

        private void Update()
        {
            // All drag input and inertia stop during a switch.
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
                Move(offset);
                return;
            }
            else
            {
                // Inertia decays by lerp each frame. Example: with a speed of 5 at 60 frames a
                // second, about 8 percent of the offset goes each frame.
                _fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);
                // Unity's Vector3 equality is approximate, so a tiny leftover ends the inertia
                // instead of lingering.
                if (_fadeOffset == Vector3.zero)
                    return;
                
                offset = _fadeOffset;
            }

            // Only the inertia offset reaches this call; a drag frame has already moved the map.
            Move(offset);
        }
        
        private Vector3 CalculateNewPosition()
        {
            _lastOffset = _currentOffset;
            // The mouse position is scaled before conversion, so _speedMul scales the world delta.
            _currentOffset = _camera.ScreenToWorldPoint(Input.mousePosition * _speedMul);
            Vector3 offset = _currentOffset - _lastOffset;

            // Only Y is clamped for inertia; Move drops X anyway.
            _fadeOffset = offset.SetY(Mathf.Clamp(offset.y, -_maxFadeOffset, _maxFadeOffset));
            return offset;
        }

        private void Move(Vector3 offset)
        {
            // The map follows two-thirds of the pointer delta, plus any cloud pull.
            Vector3 pos = _mapTransform.localPosition + offset / 1.5f + _cloudsOffset;
            bool isClouds = false;

            // Past the bottom limit, the map is pinned and half the delta goes into the bottom
            // clouds while the button is held.
            if (pos.y > _bottomLimit)
            {
                isClouds = true;
                pos = pos.SetY(_bottomLimit);
                _cloudsType = CloudsType.Bottom;
                if (_isMouseDown)
                    this.CloudsOffset += (offset / 2);
            }
            // Past the top limit, the map is pinned and half the delta goes into the top clouds
            // while the button is held.
            if (pos.y < _topLimit)
            {
                isClouds = true;
                pos = pos.SetY(_topLimit);
                _cloudsType = CloudsType.Top;
                if (_isMouseDown)
                    this.CloudsOffset += (offset / 2);
            }

            // Back inside the limits, the pull is cleared through the field rather than the
            // setter, so no percent is sent to a cloud layer.
            if (!isClouds)
                _cloudsOffset = Vector3.zero;
            
            _mapTransform.localPosition = pos.SetX(0);
            
            // Example: limits −640 and 0 give a threshold of −480, so the arrow shows only in the
            // last quarter toward the top limit.
            _cloudsArrow.Show(pos.y < _topLimit - (_topLimit - _bottomLimit)/4);
        }

        private void ResetControls()
        {
            // Last and current are both set to the pointer's scaled world point, so the next drag
            // delta starts at zero and inertia is cleared.
            _lastOffset = _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);
            _currentOffset = _lastOffset;
            _fadeOffset = Vector3.zero;
        }
    }
}
