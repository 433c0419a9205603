/*
 * Shuffles the positions of every mixable item on the field. MixField sets IsMixing, plays a sound
 * when animated, and runs the shuffle coroutine on the view's MonoBehaviour. The coroutine first
 * gives each item a new Coords from a random permutation of the items' own coordinates. When
 * animated, it plays a staggered disappear and waits, writes each item into its new cell and
 * position, then plays a staggered appear and waits. It clears IsMixing and invokes the callback
 * last, so callers can poll IsMixing or wait for the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Scenes.Match3.Fields;
using Utils.Extensions.Coroutines;
using Sounds;
using UnityEngine;

namespace Game_Legacy.Mixing
{
    public class MixFieldController : IMixFieldController
    {
        private readonly MixFieldView _view;
        private readonly IField _field;
        private readonly PositionHelper _positionHelper;
        /// <summary>
        /// True from the start of MixField until the coroutine finishes, just before the callback
        /// runs.
        /// </summary>
        private bool _isMixing;

        public MixFieldController(MixFieldView view, IField field, PositionHelper positionHelper)
        {
            _view = view;
            _field = field;
            _positionHelper = positionHelper;
        }

        public bool IsMixing
        {
            get => _isMixing;
            private set => _isMixing = value;
        }

        public void MixField(Action callback, bool withAnimation = true)
        {
            IsMixing = true;
            if (withAnimation)
            {
                SoundsPlayer.Play(SoundId.MixerBonus);
            }

            CoMixField(callback, withAnimation).Execute(_view);
        }

        private IEnumerator CoMixField(Action callback, bool withAnimation = true)
        {
            // The shuffled list is a permutation of the items' own coordinates, so each item lands
            // in a cell a mixable item already held and no two items share a cell; for example
            // (0,0),(0,1),(1,0) may become (1,0),(0,0),(0,1).
            var items = GetAllMixableItems();
            var coords = items.Select(c => c.Coords);
            var shuffledCoords = coords.ToList();
            shuffledCoords.Match3RandomShuffle();

            // Only Coords changes here, and the cells still reference the old items, so the
            // disappear pass below animates each item where it currently stands.
            for (var i = 0; i < items.Count; i++)
            {
                items[i].Coords = shuffledCoords[i];
            }

            if (withAnimation)
            {
                AppearItems(AppearType.Dissappear, shuffledCoords);
                yield return new WaitForSeconds(0.7f);
            }

            // The set of target coordinates equals the set of old ones, so every cell that held a
            // mixable item is overwritten and none keeps a stale reference.
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                _field.GetCell(item.Coords).Item = item;
                item.transform.localPosition = _positionHelper.GetLocalPosition(item.Coords, item.ItemId);
            }

            if (withAnimation)
            {
                AppearItems(AppearType.Appear, shuffledCoords);
                yield return new WaitForSeconds(0.6f);
            }

            IsMixing = false;
            callback?.Invoke();
        }

        /// <summary>
        /// Scans column by column, skipping empty cells, cells under blockers, and items without
        /// the Mixerable property.
        /// </summary>
        private List<BaseItem> GetAllMixableItems()
        {
            var allItems = new List<BaseItem>();
            for (var i = 0; i < Scenes.Match3.Fields.Field.FIELD_WIDTH; i++)
            {
                for (var j = 0; j < Scenes.Match3.Fields.Field.FIELD_HEIGHT; j++)
                {
                    var cell = _field.Cells[i, j];
                    if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Mixerable))
                    {
                        continue;
                    }

                    allItems.Add(cell.Item);
                }
            }

            return allItems;
        }

        /// <summary>
        /// Collects non-hole cells row by row, keeps only those in coords, and shuffles them. Each
        /// cell's item then starts its animation after index * 0.006 s; for example, the 50th cell
        /// (index 49) starts after 0.294 s.
        /// </summary>
        private void AppearItems(AppearType appearType, List<Coords> coords)
        {
            var field = _field.Cells;
            var delay = 0.006f;
            var index = 0;
            var cellsForAppear = new List<Coords>();
            for (var j = 0; j < Scenes.Match3.Fields.Field.FIELD_HEIGHT; j++)
            {
                for (var i = 0; i < Scenes.Match3.Fields.Field.FIELD_WIDTH; i++)
                {
                    if (field[i, j].IsAnyHole()) continue;

                    cellsForAppear.Add(new Coords(i, j));
                }
            }

            cellsForAppear.RemoveAll(c => coords.Contains(c) == false);

            cellsForAppear.Match3RandomShuffle();
            foreach (var coord in cellsForAppear)
            {
                var cell = _field.Cells[coord.Column, coord.Row];
                if (cell.Item != null)
                {
                    switch (appearType)
                    {
                        case AppearType.Appear:
                            cell.Item.Appear(index * delay);
                            break;
                        case AppearType.Dissappear:
                            cell.Item.Dissapear(index * delay);
                            break;
                    }
                }

                // The index advances even for empty cells, so the delays still follow
                // shuffled-list positions.
                index++;
            }
        }

        private enum AppearType
        {
            Appear,
            Dissappear
        }
    }
}
