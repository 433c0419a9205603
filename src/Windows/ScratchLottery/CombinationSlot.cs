/*
 * Sets a single prize-table icon from a SlotType through a fixed sprite-name table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Windows.ScratchLottery
{
    public class CombinationSlot : MonoBehaviour
    {
        /// <summary>
        /// Only these four types have sprites; any other SlotType makes the indexer in SetSlotType
        /// throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<SlotType, string> _spriteNames = new Dictionary<SlotType, string>
        {
            { SlotType.Pickaxe, "PickaxeSmall 1" },
            { SlotType.Thunder, "ThunderSmall 1" },
            { SlotType.Typhoon, "TyphoonSmall 1" },
            { SlotType.Any, "AnySmall 1" }
        };

        [SerializeField]
        private tk2dSprite _icon;

        public void SetSlotType(SlotType slotType)
        {
            _icon.SetSprite(_spriteNames[slotType]);
        }
    }
}
