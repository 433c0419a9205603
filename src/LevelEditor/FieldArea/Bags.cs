/*
 * Keeps the row of bag toggles in step with whether a down item exists on the field or among the
 * drops. An added signal turns the bags on, while a removed signal turns them off only once no
 * down item remains. A field update reloads each bag's flag from LevelManager.Level.Bags. Only the
 * first ColumnsCount bags are shown, and the row shifts horizontally to follow the column count.
 * BagsValues exposes the current flags, which FillLevel stores.
 */
using System.Collections.Generic;
using System.Linq;
using LevelEditor.Signals;
using Scenes.Match3.Items;
using UnityEngine;
using Zenject;

namespace LevelEditor.FieldArea
{
    public class Bags : MonoBehaviour
    {
        /// <summary>
        /// Base local position; only its x is used, as the origin for the horizontal shift.
        /// </summary>
        private static Vector3 DEFAULT_POSITION = new Vector3(-280f, -244f, 58f);

        [SerializeField]
        private List<Bag> _bags = new List<Bag>();

        [Inject] private DownItemAddedSignal _downItemAddedSignal;
        [Inject] private DownItemRemovedSignal _downItemRemovedSignal;
        [Inject] private DownItemDropAddedSignal _downItemDropAddedSignal;
        [Inject] private DownItemDropRemovedSignal _downItemDropRemovedSignal;
        [Inject] private FieldUpdatedSignal _fieldUpdatedSignal;
        [Inject] private readonly IField _field;
        [Inject] private readonly Drops _drops;
        /// <summary>
        /// True while the bag row should be shown because a down item exists on the field or in the
        /// drops.
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// One flag per bag, in list order, built as a new array on each read.
        /// </summary>
        public bool[] BagsValues => _bags.Select(b => b.IsActive).ToArray();

        void Awake()
        {
            _downItemAddedSignal += OnAdded;
            _downItemRemovedSignal += OnRemoved;
            _downItemDropAddedSignal += OnAdded;
            _downItemDropRemovedSignal += OnRemoved;
            _fieldUpdatedSignal += OnFieldUpdated;
        }

        /// <summary>
        /// Unsubscribes the same five handlers that Awake added.
        /// </summary>
        void OnDestroy()
        {
            _downItemAddedSignal -= OnAdded;
            _downItemRemovedSignal -= OnRemoved;
            _fieldUpdatedSignal -= OnFieldUpdated;
            _downItemDropAddedSignal -= OnAdded;
            _downItemDropRemovedSignal -= OnRemoved;
        }

        /// <summary>
        /// Only the first add after an inactive state does work; the columns are updated first so
        /// that bags within the column count are enabled, and then all bags are set active.
        /// </summary>
        private void OnAdded()
        {
            if (IsActive) return;

            IsActive = true;
            UpdateColumnsActivity();
            _bags.ForEach(b => b.SetActive(true));
        }

        /// <summary>
        /// Does nothing while any down item remains; otherwise all bags are deactivated and hidden,
        /// whatever the column count.
        /// </summary>
        private void OnRemoved()
        {
            if (IsAnyDownItemOrDropOnField())
                return;

            IsActive = false;
            _bags.ForEach(b => b.SetActive(false));
            _bags.ForEach(b => b.gameObject.SetActive(false));
        }

        private void OnFieldUpdated()
        {
            // Recomputes IsActive from the field and the drops instead of trusting the previous
            // value.
            IsActive = IsAnyDownItemOrDropOnField();
            UpdateColumnsActivity();
            // Indexes _bags by the length of Level.Bags, so the list must hold at least that many
            // bags.
            for (int i = 0; i < LevelManager.Level.Bags.Length; i++)
            {
                _bags[i].SetActive(LevelManager.Level.Bags[i]);
            }
        }

        private bool IsAnyDownItemOrDropOnField()
        {
            var downItemsOnField = _field.GetAllItemsOfType(ItemId.DownItem);
            var isDownItemDrop = _drops.ContainsItem(ItemId.DownItem);
            return downItemsOnField.Count != 0 || isDownItemDrop;
        }

        private void UpdateColumnsActivity()
        {
            for (var i = 0; i < _bags.Count; i++)
                _bags[i].gameObject.SetActive(IsActive && i < LevelManager.Level.ColumnsCount);
            // The row shifts 0.35 for each column fewer than 9, e.g. 7 columns gives -280 + 0.7 *
            // 2 / 2 = -279.3.
            transform.SetLocalX(DEFAULT_POSITION.x +
                                0.7f * (9 - LevelManager.Level.ColumnsCount) / 2f);
        }
    }
}
