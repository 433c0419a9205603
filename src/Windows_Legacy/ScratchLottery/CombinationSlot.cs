/*
 * Draws one symbol of a payout-table row by setting the icon to the small sprite mapped to the
 * given slot type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Windows_Legacy.ScratchLottery
{
    public class CombinationSlot : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite _icon;

        public void SetSlotType(SlotType slotType)
        {
            _icon.SetSprite(_spriteNames[slotType]);
        }

        /// <summary>
        /// Includes Any, so wildcard positions can be shown; a type with no entry throws
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<SlotType, string> _spriteNames = new Dictionary<SlotType, string>
        {
            { SlotType.Pickaxe, "PickaxeSmall 1" },
            { SlotType.Thunder, "ThunderSmall 1" },
            { SlotType.Typhoon, "TyphoonSmall 1" },
            { SlotType.Any, "AnySmall 1" }
        };
    }
}
