/*
 * Medallion shapes Circle, Triangle and Square, plus Any = 3.
 */
namespace Mitaro.TreasureHunters.Game
{
    public enum MedallionType
    {
        Circle,
        Triangle,
        Square,
        Any,
    }
}
