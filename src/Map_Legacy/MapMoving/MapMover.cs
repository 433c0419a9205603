/*
 * Scrolls the map vertically by mouse drag, with inertia. Update turns press and release into a
 * drag state; while dragging, CalculateNewPosition yields the world-space delta since the last
 * frame, and after release a stored fade offset decays toward zero each frame. Move applies either
 * one, clamped between the limits from CalculateLimits, which must run first because both limits
 * start at zero. The cloud and season methods are empty hooks for subclasses.
 */
using Utils.Extensions;
using Windows_Legacy;
using UnityEngine;

namespace Map_Legacy.MapMoving {
	public class MapMover : MonoBehaviour, IMapMover {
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

		public virtual bool IsSeasonChanging => false;

		public void MoveToPosition(float yOffset) {
			float y = Mathf.Clamp(yOffset, _topLimit, _bottomLimit);
			_mapTransform.localPosition = new Vector3(0, y, 0);
		}

		public void CalculateLimits() {
			// E.g. map height 3000 and screen height 1000 give a top limit of -2000, so y stays
			// between -2000 and 0.
			_topLimit = -_mapHeight + _tk2dCamera.ScreenExtents.height;
			_bottomLimit = 0;
		}

		public virtual void InitializeClouds() {}

		public virtual void SwitchSeason(int targetSeason) {}

		public virtual void OpenClouds() {}

		protected virtual void OnMouseDown() {
			if (WindowsManager.IsAnyWindowOpened()) {
				return;
			}

			ResetControls();

			_isMouseDown = true;
		}

		protected virtual void OnMouseUp() {
			_isMouseDown = false;
		}

		protected virtual void Update() {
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
				// Unity compares vectors approximately, so the decay eventually ends the inertia
				// and skips Move.
				if (_fadeOffset == Vector3.zero) {
					return;
				}
				offset = _fadeOffset;
			}

			Move(offset);
		}

		protected Vector3 CalculateNewPosition() {
			_lastOffset = _currentOffset;
			_currentOffset = _camera.ScreenToWorldPoint(Input.mousePosition * _speedMul);
			Vector3 offset = _currentOffset - _lastOffset;

			// Only y is clamped, bounding how fast the map keeps sliding after release.
			_fadeOffset = offset.SetY(Mathf.Clamp(offset.y, -_maxFadeOffset, _maxFadeOffset));

			return offset;
		}

		protected virtual void Move(Vector3 offset) {
			Vector3 localPosition = _mapTransform.localPosition + offset / 1.5f;

			if (localPosition.y > _bottomLimit) {
				localPosition = localPosition.SetY(_bottomLimit);
			}
			if (localPosition.y < _topLimit) {
				localPosition = localPosition.SetY(_topLimit);
			}

			_mapTransform.localPosition = localPosition.SetX(0);
		}

		protected void ResetControls() {
			// Last and current start at the same point, so the first drag frame's delta is zero
			// and the map doesn't jump on press.
			_lastOffset = _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);
			_currentOffset = _lastOffset;

			_fadeOffset = Vector3.zero;
		}
	}
}
