/*
 * Displays one combination symbol by switching its sprite to the small icon mapped to that symbol
 * type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
	public class CombinationSlot : MonoBehaviour
	{
		[SerializeField] private tk2dSprite _icon;
		
		/// <summary>
		/// Shared by all slots; a symbol type missing from this map makes SetSlotType throw.
		/// </summary>
		static private Dictionary<SlotType, string> _spriteNames = new Dictionary<SlotType, string>
		{
			{SlotType.Pickaxe, "PickaxeSmall 1"}, 
			{SlotType.Thunder, "ThunderSmall 1"},
			{SlotType.Typhoon, "TyphoonSmall 1"},
			{SlotType.Any, "AnySmall 1"}
		};
		
		public void SetSlotType(SlotType slotType)
		{
			_icon.SetSprite(_spriteNames[slotType]);
		}
	}
}
