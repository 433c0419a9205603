/*
 * Scrolls the map vertically by mouse drag, with inertia after release. Each frame Update takes
 * the pointer's world-space movement while the button is down, or a decaying copy of the last
 * movement after release. Move then applies two thirds of it, clamped between the limits that
 * CalculateLimits sets. The cloud and season members are empty hooks for subclasses.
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

namespace Mitaro.TreasureHunters.Map.MapMoving
{
    public class MapMover : MonoBehaviour, IMapMover
    {
        [Inject]
        protected IWindowsController _windowsController;

        [SerializeField]
        protected Transform _mapTransform;

        [SerializeField]
        protected Camera _camera;

        [SerializeField]
        protected tk2dCamera _tk2dCamera;

        [SerializeField]
        protected float _lerpSpeed;

        [SerializeField]
        protected float _speedMul;

        [SerializeField]
        protected float _maxFadeOffset;

        [SerializeField]
        protected int _mapHeight;

        protected float _bottomLimit;
        protected float _topLimit;

        protected bool _isMouseDown;

        protected Vector3 _lastOffset;
        protected Vector3 _currentOffset;
        protected Vector3 _fadeOffset;

        public virtual bool IsSeasonChanging
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Needs CalculateLimits first; before that both limits are 0 and the map is pinned at y =
        /// 0.
        /// </summary>
        public void MoveToPosition(float yOffset)
        {
            yOffset = Mathf.Clamp(yOffset, _topLimit, _bottomLimit);

            _mapTransform.localPosition = new Vector3(0, yOffset, 0);
        }

        public void CalculateLimits()
        {
            // With a map height of 3000 and a screen height of 1000, y may range from -2000 up to
            // 0.
            _topLimit = -_mapHeight + _tk2dCamera.ScreenExtents.height;
            _bottomLimit = 0;
        }

        public virtual void InitializeClouds()
        {

        }

        public virtual void SwitchSeason(int targetSeason)
        {

        }

        public virtual void OpenClouds()
        {

        }

        protected virtual void OnMouseDown()
        {
            // Presses while any window is open start no drag, so the map does not scroll under a
            // window.
            if(_windowsController.IsAnyWindowOpened())
                return;

            ResetControls();

            _isMouseDown = true;
        }

        protected virtual void OnMouseUp()
        {
            _isMouseDown = false;
        }

        protected virtual void Update()
        {
            if(Input.GetMouseButtonDown(0))
            {
                OnMouseDown();
            }

            if(Input.GetMouseButtonUp(0))
            {
                OnMouseUp();
            }

            var offset = Vector3.zero;
            if(_isMouseDown)
            {
                offset = CalculateNewPosition();
            }
            else
            {
                // After release the inertia shrinks toward zero at a rate set by _lerpSpeed;
                // Unity's Vector3 equality is approximate, so this stops once the offset is tiny.
                _fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);

                if(_fadeOffset == Vector3.zero)
                {
                    return;
                }

                offset = _fadeOffset;
            }

            Move(offset);
        }

        protected Vector3 CalculateNewPosition()
        {
            _lastOffset = _currentOffset;
            // The pointer position is scaled by _speedMul before conversion; the frame's offset is
            // the change from the previous sample.
            _currentOffset = _camera.ScreenToWorldPoint(Input.mousePosition * _speedMul);

            var offset = (_currentOffset - _lastOffset);

            // Only y is limited to plus or minus _maxFadeOffset, bounding the fling after release;
            // the drag itself uses the unclamped offset.
            _fadeOffset = offset.SetY(Mathf.Clamp(offset.y, -_maxFadeOffset, _maxFadeOffset));

            return offset;
        }

        protected virtual void Move(Vector3 offset)
        {
            // The map moves by two thirds of the offset, so a 3-unit drag moves it 2 units; y is
            // then clamped to the limits and x kept at 0.
            var nextPosition = _mapTransform.localPosition + offset / 1.5f;
            if(nextPosition.y > _bottomLimit)
            {
                nextPosition = nextPosition.SetY(_bottomLimit);
            }

            if(nextPosition.y < _topLimit)
            {
                nextPosition = nextPosition.SetY(_topLimit);
            }

            _mapTransform.localPosition = nextPosition.SetX(0);
        }

        /// <summary>
        /// Both pointer samples start at the current pointer and inertia is cleared, so the first
        /// drag frame has a zero delta and no jump.
        /// </summary>
        protected void ResetControls()
        {
            _lastOffset = _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);
            _currentOffset = _lastOffset;

            _fadeOffset = Vector3.zero;
        }
    }
}
