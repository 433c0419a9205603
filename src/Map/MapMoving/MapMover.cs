/*
 * Drags the map vertically with the pointer, clamped between a negative top limit and zero, and
 * glides with decaying speed after release. Each frame, Update turns button edges into OnMouseDown
 * and OnMouseUp. It then either takes the pointer's world-space delta while the button is held or
 * lerps the last delta toward zero, and passes the result to Move. Presses are ignored while any
 * window is open. The season and cloud methods are empty hooks that the clouds variant overrides.
 */
using Windows;
using Zenject;
using UnityEngine;

namespace Map.MapMoving
{
    public class MapMover : MonoBehaviour, IMapMover
    {
        [Inject] protected IWindowsController _windowsController;

        [SerializeField] protected Transform _mapTransform;
        [SerializeField] protected Camera _camera;
        [SerializeField] protected tk2dCamera _tk2dCamera;
        [SerializeField] protected float _lerpSpeed;
        [SerializeField] protected float _speedMul;
        [SerializeField] protected float _maxFadeOffset;
        [SerializeField] protected int _mapHeight;

        protected float _bottomLimit;
        protected float _topLimit;
        protected bool _isMouseDown;
        protected Vector3 _lastOffset;
        protected Vector3 _currentOffset;
        protected Vector3 _fadeOffset;

        public virtual bool IsSeasonChanging { get { return false; } }

        public void MoveToPosition(float yOffset)
        {
            var clamp = Mathf.Clamp(yOffset, _topLimit, _bottomLimit);
            _mapTransform.localPosition = new Vector3(0, clamp, 0);
        }

        public void CalculateLimits()
        {
            // Example: a 2000-unit map and a 600-unit screen extent give a top limit of -1400, so
            // y runs from -1400 to 0.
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
            if (_windowsController.IsAnyWindowOpened())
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
                // Unity's Vector3 equality is approximate, so the glide stops once the offset
                // becomes negligibly small.
                if (_fadeOffset == Vector3.zero)
                    return;
                offset = _fadeOffset;
            }

            Move(offset);
        }

        protected Vector3 CalculateNewPosition()
        {
            _lastOffset = _currentOffset;
            // The pointer position is scaled by _speedMul before conversion, so the per-frame
            // delta grows with that factor.
            _currentOffset = _camera.ScreenToWorldPoint(Input.mousePosition * _speedMul);
            var offset = _currentOffset - _lastOffset;
            // Only the y of the glide offset is clamped to plus or minus _maxFadeOffset; the
            // returned drag delta itself stays unclamped.
            _fadeOffset = offset.SetY(Mathf.Clamp(offset.y, -_maxFadeOffset, _maxFadeOffset));
            return offset;
        }

        protected virtual void Move(Vector3 offset)
        {
            // Offsets are damped by 1.5, and x is forced to 0 below, so the map only moves
            // vertically.
            var newPosition = _mapTransform.localPosition + offset / 1.5f;

            if (newPosition.y > _bottomLimit)
                newPosition = newPosition.SetY(_bottomLimit);

            if (newPosition.y < _topLimit)
                newPosition = newPosition.SetY(_topLimit);

            _mapTransform.localPosition = newPosition.SetX(0);
        }

        /// <summary>
        /// Setting both samples to the current pointer makes the first drag frame produce a zero
        /// delta, so the map does not jump from a stale position.
        /// </summary>
        protected void ResetControls()
        {
            _lastOffset =
                _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);
            _currentOffset = _lastOffset;
            _fadeOffset = Vector3.zero;
        }
    }
}
