/*
 * Shows a scratch lottery combination by giving each slot the symbol at the same list index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
	public class Combination : MonoBehaviour
	{
		[SerializeField] private List<CombinationSlot> _combinationSlots = new List<CombinationSlot>();

		public void SetCombination(List<SlotType> combination)
		{
			// The list needs at least as many entries as there are slots; extra entries are
			// ignored.
			for(int i = 0; i < _combinationSlots.Count; i++)
			{
				_combinationSlots[i].SetSlotType(combination[i]);
			}
		}
	}
}
