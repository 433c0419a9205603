/*
 * Collects down items that have nothing but holes below them in a column the level marks as having
 * a bag. Execute marks itself complete first, then gathers such items, collects each, invokes
 * onFieldChanged and pauses briefly; when none qualify it ends without waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.Damage;
using Game_Legacy.FieldGeneration;
using Game_Legacy.GameField;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;

namespace Game_Legacy.Mechanics
{
    public class DownItemMechanic : BaseMechanic
    {
        private readonly IField _field;
        private readonly IDamageDealer _damageDealer;
        private readonly DownItemMechanicView _view;
        private readonly FieldGenerator _fieldGenerator;

        #region IMechanic implementation

        public override MechanicType MechanicType { get { return MechanicType.DownItem; } }
        
        public DownItemMechanic(IField field,
            IDamageDealer damageDealer,
            DownItemMechanicView view,
            FieldGenerator fieldGenerator)
        {
            _field = field;
            _damageDealer = damageDealer;
            _view = view;
            _fieldGenerator = fieldGenerator;
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            // Set before the first yield, so the mechanic counts as complete whether or not
            // anything is collected.
            IsCompleted = true;

            var downItems = GetCompletedDownItems();

            if (downItems.Count > 0)
            {
                downItems.ForEach(c =>
                {
                    c.Collect();
                });

                onFieldChanged.Invoke();

                yield return new WaitForSeconds(0.2f);
            }
        }

        #endregion

        private List<DownItem> GetCompletedDownItems()
        {
            var completedDownItems = new List<DownItem>();

            // The scan covers a fixed 9 by 9 range of Cells indexed as column then row.
            for (int column = 0; column < 9; column++)
            {
                for (int row = 0; row < 9; row++)
                {
                    var cell = _field.Cells[column, row];

                    if (cell.Item == null ||
                        cell.Item.ItemId != ItemId.DownItem ||
                        cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    // Columns whose Bags entry in the level is false never collect, even with
                    // holes below.
                    if (!_fieldGenerator.Level.Bags[column])
                    {
                        continue;
                    }

                    bool isCompleted = true;

                    // Every cell from the next row down to row 8 must be a hole, so an item
                    // already on row 8 has no cells to check and qualifies. Example: an item at
                    // row 6 with holes at rows 7 and 8 is collected, but a tile at row 7 keeps it
                    // in place.
                    for (int i = row + 1; i < 9; i++)
                    {
                        var bottomCell = _field.Cells[column, i];

                        if (!bottomCell.IsAnyHole())
                        {
                            isCompleted = false;
                            break;
                        }
                    }

                    if (isCompleted)
                    {
                        completedDownItems.Add(cell.Item as DownItem);
                    }
                }
            }

            return completedDownItems;
        }
    }
}
