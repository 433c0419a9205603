/*
 * Collects down items that have reached the bottom of a column with a bag. An item qualifies when
 * it is not under blockers, the level data marks its column i as having a bag, and every cell
 * below it in that column is a hole. All qualifying items are collected together, followed by a
 * short pause. The loops assume a 9 by 9 field instead of reading the array size.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Mitaro.TreasureHunters.Game.Field;
    using Mitaro.TreasureHunters.Game.Damage;
    using Mitaro.TreasureHunters.Game.Generation;

    public class DownItemMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly IDamageController _damageController;
        private readonly DownItemMechanicView _view;

        private readonly FieldGenerator _fieldGenerator;

        public DownItemMechanic(IFieldModel fieldModel, IDamageController damageController,
            DownItemMechanicView view, FieldGenerator fieldGenerator)
        {
            _fieldModel = fieldModel;
            _damageController = damageController;
            _view = view;
            _fieldGenerator = fieldGenerator;
        }

        public override MechanicType MechanicType => MechanicType.DownItem;

        public override IEnumerator Execute()
        {
            // Set before the pause, so it is already true while the coroutine waits.
            IsCompleted = true;
            List<DownItem> downItems = GetCompletedDownItems();
            if (downItems.Count > 0)
            {
                downItems.ForEach(c => c.Collect());
                yield return new WaitForSeconds(0.2f);
            }
        }

        private List<DownItem> GetCompletedDownItems()
        {
            List<DownItem> downItems = new List<DownItem>();

            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    Cell cell = _fieldModel.Cells[i, j];
                    if (cell.Item == null ||
                        cell.Item.ItemType != ItemType.DownItem ||
                        cell.IsUnderBlockers())
                        continue;

                    // Bags is indexed by the column i.
                    if (_fieldGenerator.LevelData.Bags[i] == false)
                        continue;

                    bool isFine = true;
                    // Any non-hole cell below ends the check. An item in the last row, j = 8, has
                    // no cells below and qualifies at once. Example: an item at (2,6), with holes
                    // at (2,7) and (2,8) and Bags[2] true, is collected.
                    for (int k = j + 1; k < 9; k++)
                    {
                        Cell lowerBaseCell = _fieldModel.Cells[i, k];
                        if (lowerBaseCell.IsAnyHole())
                            continue;

                        isFine = false;
                        break;
                    }

                    if (isFine)
                        downItems.Add(cell.Item as DownItem);
                }
            }

            return downItems;
        }
    }
}
