/*
 * Maps a slot type to a small icon sprite name through a fixed table and applies that name to a
 * serialized tk2d sprite.
 */
using System.Collections.Generic;
using Utils;
using Windows.ScratchLottery.Slots;
using UnityEngine;
using Zenject;
namespace Windows.ScratchLottery.Sections.Combinations
{
    public class CombinationSlot : MonoBeh
    {
        [SerializeField] private tk2dSprite _icon;

        /// <summary>
        /// Only these four types have entries, and indexing with any other type throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<SlotType, string> _spriteNames = new Dictionary<SlotType, string>
        {
            {SlotType.Pickaxe, "PickaxeSmall 1"},
            {SlotType.Thunder, "ThunderSmall 1"},
            {SlotType.Typhoon, "TyphoonSmall 1"},
            {SlotType.Any, "AnySmall 1"},
        };

        public void SetSlotType(SlotType slotType)
        {
            _icon.SetSprite(_spriteNames[slotType]);
        }
    }
}
