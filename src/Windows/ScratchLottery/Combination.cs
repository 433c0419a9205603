/*
 * Displays one row of the prize table by giving each slot icon its SlotType; the passed list must
 * hold at least as many entries as there are slots, matched by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Windows.ScratchLottery
{
    public class Combination : MonoBehaviour
    {
        [SerializeField]
        private List<CombinationSlot> _combinationSlots = new List<CombinationSlot>();

        public void SetCombination(List<SlotType> combination)
        {
            for (int i = 0; i < _combinationSlots.Count; i++)
            {
                _combinationSlots[i].SetSlotType(combination[i]);
            }
        }
    }
}
