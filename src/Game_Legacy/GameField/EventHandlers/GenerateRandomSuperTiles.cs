/*
 * Responds to a request by scanning every cell of the 9×9 field and randomly turning plain items
 * into super tiles. A cell is skipped if it is under blockers, has no item, has an item that
 * cannot become super, or already holds a super item.
 */
using System;
using Match3.Random;
using Scenes.Match3.Items.Components.Supers;
using Game_Legacy.GameField.Events;
using Scenes.Match3.Items;
using UnityEngine;
using Zenject;

namespace Game_Legacy.GameField.EventHandlers
{
    public class GenerateRandomSuperTiles : IEventHandler<GenerateRandomSuperTilesRequested>
    {
        /// <summary>
        /// Hardcoded size; it must match the dimensions of the field's Cells array or the indexing
        /// below will fail.
        /// </summary>
        private const int FieldSize = 9;

        private readonly IField _field;

        public GenerateRandomSuperTiles(IField field)
        {
            _field = field;
        }
        public void Handle(GenerateRandomSuperTilesRequested eventMessage)
        {
            for (int x = 0; x < FieldSize; x++)
            {
                for (int y = 0; y < FieldSize; y++)
                {
                    if (_field.Cells[x,y].IsUnderBlockers())
                        continue;

                    var item = _field.Cells[x, y].Item;

                    if (item == null)
                        continue;
                    var superable = item.GetSuperableProperty();
                    if (superable == null)
                        continue;

                    if (superable.SuperId != SuperId.None)
                        continue;

                    // Results 0 to 3 each map to one super type. Any other result leaves the item
                    // unchanged, so only part of the eligible items are upgraded.
                    switch (Match3Random.Range(0, 8))
                    {
                        case 0:
                            superable.SetSuperType(SuperId.Cross,SuperTypeSetReason.ChangeInCombination);
                            break;
                        case 1:
                            superable.SetSuperType(SuperId.LongHorizontal,SuperTypeSetReason.ChangeInCombination);
                            break;
                        case 2:
                            superable.SetSuperType(SuperId.LongVertical,SuperTypeSetReason.ChangeInCombination);
                            break;
                        case 3:
                            superable.SetSuperType(SuperId.SuperLong,SuperTypeSetReason.ChangeInCombination);
                            break;
                    }
                }
            }
        }
    }
}
