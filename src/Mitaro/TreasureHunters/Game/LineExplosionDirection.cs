/*
 * Axis of a line explosion: Vertical = 0 or Horizontal = 1.
 */
namespace Mitaro.TreasureHunters.Game
{
    public enum LineExplosionDirection
    {
        Vertical,
        Horizontal,
    }
}
