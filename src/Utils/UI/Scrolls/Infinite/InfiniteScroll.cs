// The game's own endless list (no file of the project held it), written from its callers: Setup(list of entries),
// GetSlot(index) for the slot that shows an entry, FocusSlot(index, duration, callback) to scroll to an entry.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Utils.UI.Scrolls.Infinite
{
    /// <summary>
    /// Shows a long list with a few slots: the slots in view are made once (through the container, from the slot
    /// prefab) and get the entries that are in view, so scrolling hands a slot another entry.
    /// </summary>
    public abstract class InfiniteScroll : MonoBeh
    {
        [SerializeField] private InfiniteScrollSlot _slotPrefab;
        [SerializeField] private float _slotSize = 1f;
        [SerializeField] private int _visibleSlotsCount = 5;

        [Inject] private DiContainer _container;

        private readonly List<InfiniteScrollSlot> _slots = new List<InfiniteScrollSlot>();
        private List<object> _data = new List<object>();
        private float _position;
        private Tweener _tweener;

        /// <summary>
        /// The direction in which the next entry follows, one slot size apart.
        /// </summary>
        protected abstract Vector3 Direction { get; }

        public void Setup(List<object> data)
        {
            _data = data;
            _position = Mathf.Clamp(_position, 0f, MaxPosition);
            Refresh();
        }

        /// <summary>
        /// The slot that shows the entry, or null when the entry is out of view.
        /// </summary>
        public InfiniteScrollSlot GetSlot(int index)
        {
            var slotIndex = index - Mathf.FloorToInt(_position);
            return slotIndex >= 0 && slotIndex < _slots.Count && index < _data.Count ? _slots[slotIndex] : null;
        }

        /// <summary>
        /// Scrolls so that the entry stands as near the middle of the view as the list allows.
        /// </summary>
        public void FocusSlot(int index, float duration, Action onComplete = null)
        {
            _tweener.Kill();
            var target = Mathf.Clamp(index - (_visibleSlotsCount - 1) / 2, 0f, MaxPosition);
            _tweener = DOTween.To(() => _position, value =>
            {
                _position = value;
                Refresh();
            }, target, duration).OnComplete(() =>
            {
                if (onComplete != null)
                    onComplete();
            });
        }

        private float MaxPosition
        {
            get { return Mathf.Max(0, _data.Count - _visibleSlotsCount); }
        }

        private void Refresh()
        {
            while (_slots.Count < _visibleSlotsCount + 1)
            {
                var slot = _container.InstantiatePrefabForComponent<InfiniteScrollSlot>(_slotPrefab.gameObject);
                slot.transform.SetParent(transform, false);
                _slots.Add(slot);
            }

            var first = Mathf.FloorToInt(_position);
            for (var i = 0; i < _slots.Count; i++)
            {
                var index = first + i;
                var slot = _slots[i];
                var isShown = index < _data.Count;
                slot.gameObject.SetActive(isShown);
                if (!isShown)
                    continue;
                slot.transform.localPosition = Direction * ((index - _position) * _slotSize);
                slot.Setup(_data[index]);
            }
        }
    }
}
