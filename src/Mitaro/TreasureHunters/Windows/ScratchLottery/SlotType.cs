/*
 * Slot kinds, numbered 0 to 3, with Any last.
 */
namespace Mitaro.TreasureHunters.Windows.ScratchLottery {
    public enum SlotType { Pickaxe, Thunder, Typhoon, Any }
}
