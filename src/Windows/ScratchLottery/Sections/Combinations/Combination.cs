/*
 * Shows one prize combination by passing each slot type in a list to the serialized combination
 * slot at the same position.
 */
using System.Collections.Generic;
using Utils;
using Windows.ScratchLottery.Slots;
using UnityEngine;
using Zenject;
namespace Windows.ScratchLottery.Sections.Combinations
{
    public class Combination : MonoBeh
    {
        [SerializeField] private List<CombinationSlot> _combinationSlots = new List<CombinationSlot>();

        public void SetCombination(List<SlotType> combination)
        {
            // The loop runs over the serialized slots, so the list must hold at least that many
            // types; any extra types are ignored.
            for (int i = 0; i < _combinationSlots.Count; i++)
            {
                var slot = _combinationSlots[i];
                var type = combination[i];
                slot.SetSlotType(type);
            }
        }
    }
}
