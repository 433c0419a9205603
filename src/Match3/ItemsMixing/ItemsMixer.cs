using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Match3.ControlsLocking;
using Match3.Fields;
using Match3.Items.Main;
using Sounds;
using UnityEngine;
using Utils.Extensions.Lists;

namespace Match3.ItemsMixing
{
    /// <summary>
    /// Shuffles the mixable main items over the cells they stand in (the mixer bonus), with a staggered fade-out and
    /// fade-in; the controls stay locked until onComplete runs.
    /// </summary>
    public class ItemsMixer
    {
        private const float ITEM_DELAY = 0.006f;

        private readonly Field _field;

        public ItemsMixer(Field field)
        {
            _field = field;
        }

        public void Mix(Action onComplete)
        {
            ControlsLocker.AddLockSource(ControlsLockSource.ItemsMixing);
            SoundsPlayer.Play(SoundId.MixerBonus);
            CoMix(onComplete).Execute();
        }

        private IEnumerator CoMix(Action onComplete)
        {
            // Cells under blockers, empty cells and items that can't be mixed keep what they hold.
            var cells = new List<Fields.Cells.Cell>();
            for (var column = 0; column < _field.ColumnsCount; column++)
            {
                for (var row = 0; row < _field.RowsCount; row++)
                {
                    var cell = _field.GetCell(column, row);
                    if (cell.Item != null && !cell.IsUnderBlockers() && cell.Item.IsMixerable)
                    {
                        cells.Add(cell);
                    }
                }
            }

            var items = cells.Select(cell => cell.Item).ToList();
            items.Match3RandomShuffle();

            AppearItems(items, false);
            yield return new WaitForSeconds(0.7f);

            for (var i = 0; i < cells.Count; i++)
            {
                cells[i].AddItemAsMain(items[i]);
                items[i].SetToDefaultPosition();
            }

            AppearItems(items, true);
            yield return new WaitForSeconds(0.6f);

            ControlsLocker.RemoveLockSource(ControlsLockSource.ItemsMixing);
            onComplete?.Invoke();
        }

        /// <summary>
        /// Each item starts its fade a little after the previous one, in a random order.
        /// </summary>
        private static void AppearItems(List<IMainItem> items, bool appear)
        {
            var order = items.ToList();
            order.Match3RandomShuffle();
            for (var i = 0; i < order.Count; i++)
            {
                if (appear)
                    order[i].Appear(i * ITEM_DELAY);
                else
                    order[i].Dissapear(i * ITEM_DELAY);
            }
        }
    }
}
