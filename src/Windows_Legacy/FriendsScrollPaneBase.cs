/*
 * Base for drag-scrolled panes of friend slots. It instantiates the slot prefabs once, then turns
 * pointer drags into offsets that each frame are handed to the virtual Move. While the pointer is
 * down, the offset is the world-space change of the scaled mouse position since the last frame.
 * After release, a clamped copy of the last drag offset decays toward zero and keeps moving the
 * pane as inertia. Subclasses place the slots in Move, and presses are ignored when there are
 * fewer data items than slots on screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Windows_Legacy.Utils.Extensions;
using Zenject;

namespace Windows_Legacy
{
  public abstract class FriendsScrollPaneBase<T> : MonoBehaviour where T : MonoBehaviour
  {
    [Inject] protected readonly IInstantiator _instantiator;

    [SerializeField] protected Transform _contentTransform;
    [SerializeField] protected float _maxFadeOffset;
    [SerializeField] protected float _lerpSpeed;
    [SerializeField] protected float _speedMul;
    [SerializeField] protected int _distanceBetweenSlots;
    [SerializeField] protected Vector3 _defaultContentPosition;
    [SerializeField] protected float _slotsOnScreen;
    [SerializeField] protected GameObject _slotPrefab;
    [SerializeField] protected int _slotsCount;

    protected Vector3 _lastOffset;
    protected Vector3 _currentOffset;
    protected Vector3 _fadeOffset;
    protected bool _isMouseDown;
    protected List<T> _slots = new List<T>();
    protected float _summaryOffset;
    protected Camera _camera;
    protected List<SocialProfileData> _data;
    protected Action<string> _onSlotClicked;

    protected bool _isInitialized;

    public virtual void Initialize(List<SocialProfileData> data, Action<string> onSlotClicked)
    {
      _onSlotClicked = onSlotClicked;
      _data = data;
      _summaryOffset = 0;
      _lastOffset = Vector3.zero;
      _currentOffset = Vector3.zero;
      _fadeOffset = Vector3.zero;
      _camera = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
      // Re-initializing resets the data and scroll state but keeps the existing slots; slot
      // creation runs only on the first call.
      if (!_isInitialized)
      {
        _isInitialized = true;
        CreateSlots();
      }
    }
    
    protected void CreateSlots()
    {
      // Counting from the current pool size tops the pool up to _slotsCount without duplicating
      // slots.
      for (int i = _slots.Count; i < _slotsCount; i++)
      {
        var slot = _instantiator.InstantiatePrefab(_slotPrefab);
        slot.transform.parent = _contentTransform;
        slot.transform.localScale = Vector3.one;
        _slots.Add(slot.GetComponent<T>());
      }
    }

    protected void OnPaneDown()
    {
      if (_data.Count < _slotsOnScreen)
        return;
      
      // Syncs both offsets to the current pointer position, so the first drag frame yields zero
      // instead of a jump.
      ResetControls();
      _isMouseDown = true;
    }

    protected void OnPaneRelease()
    {
      _isMouseDown = false;
    }

    protected void Update()
    {
      Vector3 offset = Vector3.zero;

      if (_isMouseDown)
      {
        offset = CalculateNewPosition();
      }
      else
      {
        // Each frame removes a deltaTime*_lerpSpeed share of the remaining inertia; for example,
        // 0.016*10 removes 16%. Unity's approximate Vector3 equality then lets the check below
        // stop the movement.
        _fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);

        if (_fadeOffset == Vector3.zero)
          return;

        offset = _fadeOffset;
      }
      
      Move(offset);
    }

    protected Vector3 CalculateNewPosition()
    {
      _lastOffset = _currentOffset;
      // The screen position is multiplied by _speedMul before the world conversion, which scales
      // drag speed.
      _currentOffset = _camera.ScreenToWorldPoint(Input.mousePosition * _speedMul);
      Vector3 offset = _currentOffset - _lastOffset;
      
      // Only y is clamped for inertia; for example, with _maxFadeOffset 0.5 a drag of y 2 leaves a
      // fade y of 0.5, while the returned offset keeps 2.
      _fadeOffset = offset.SetY(Mathf.Clamp(offset.y, -_maxFadeOffset, _maxFadeOffset));
      
      return offset;
    }
    
    protected virtual void Move(Vector3 offset)
    {
    }

    protected virtual void CalculateReplaces(Vector3 offset)
    {
    }
    
    protected void ResetControls()
    {
      _lastOffset = _camera.ScreenToWorldPoint(Input.mousePosition * _speedMul);
      _currentOffset = _lastOffset;
      _fadeOffset = Vector3.zero;
    }
  }
}
