/*
 * Collects down items that have reached the bottom of their column. A down item counts when its
 * column is enabled in the level's Bags flags and every cell below it is a hole. All such items
 * are collected together, then the field change is reported and a short pause follows.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Damage;
using Game.Field;
using Game.Generation;
using UnityEngine;

namespace Game.Mechanics
{
    public class DownItemMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly IDamageController _damageController;
        private readonly DownItemMechanicView _view;
        private readonly FieldGenerator _fieldGenerator;

        public DownItemMechanic(
            IFieldModel fieldModel,
            IDamageController damageController,
            DownItemMechanicView view, 
            FieldGenerator fieldGenerator)
        {
            _fieldModel = fieldModel;
            _damageController = damageController;
            _view = view;
            _fieldGenerator = fieldGenerator;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.DownItem; }
        }

        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            // Set before the pause, so completion is already flagged while the pause runs.
            IsCompleted = true;
            
            List<DownItem> downItems = GetCompletedDownItems();
            if (downItems.Count > 0)
            {
                downItems.ForEach(c => c.Collect());
                onFieldChanged();
                yield return new WaitForSeconds(0.2f);
            }
        }

        private List<DownItem> GetCompletedDownItems()
        {
            List<DownItem> downItems = new List<DownItem>();
            // The scan is fixed at 9 by 9 rather than taken from the size of the cells array.
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    Cell cell = _fieldModel.Cells[i, j];

                    if (cell.Item == null || cell.Item.ItemType != ItemType.DownItem || cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    // Bags is indexed by column, so items in a column whose flag is false are
                    // never collected.
                    if (!_fieldGenerator.LevelData.Bags[i])
                    {
                        continue;
                    }

                    bool isCompleted = true;
                    // An item on the bottom row skips this loop and counts at once. An item at row
                    // 6, with a hole at row 7 but an ordinary cell at row 8, does not count.
                    for (int j1 = j + 1; j1 < 9; j1++)
                    {
                        Cell lowerCell = _fieldModel.Cells[i, j1];
                        if (lowerCell.IsAnyHole())
                        {
                            continue;
                        }

                        isCompleted = false;
                        
                        break;
                    }

                    if (isCompleted)
                    {
                        downItems.Add(cell.Item as DownItem);
                    }
                }
            }

            return downItems;
        }
    }
}
