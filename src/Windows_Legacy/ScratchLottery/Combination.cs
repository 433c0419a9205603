/*
 * Sets each combination slot to the type at the same index. The list must hold at least as many
 * types as there are slots; extra types are ignored, so 3 slots and 4 types use the first three.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Windows_Legacy.ScratchLottery
{
    public class Combination : MonoBehaviour
    {
        [SerializeField] private List<CombinationSlot> _combinationSlots = new List<CombinationSlot>();

        public void SetCombination(List<SlotType> combination)
        {
            for (var i = 0; i < _combinationSlots.Count; i++)
            {
                _combinationSlots[i].SetSlotType(combination[i]);
            }
        }
    }
}
