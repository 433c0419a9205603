/*
 * Scratch lottery slot symbols, with Any last at 3.
 */
namespace Windows.ScratchLottery.Slots
{
	public enum SlotType
	{
			Pickaxe,
			Thunder,
			Typhoon,
			Any
	}
}
