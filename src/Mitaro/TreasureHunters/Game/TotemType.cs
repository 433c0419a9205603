/*
 * Totem orientation by corner: UpLeft, UpRight, DownLeft, DownRight.
 */
namespace Mitaro.TreasureHunters.Game
{
    public enum TotemType
    {
        UpLeft,
        UpRight,
        DownLeft,
        DownRight
    }
}
