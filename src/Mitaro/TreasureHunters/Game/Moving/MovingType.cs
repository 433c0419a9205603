/*
 * Kind of move run: Move = 0, the StartMove default, or Mixer = 1.
 */
namespace Mitaro.TreasureHunters.Game.Moving
{
    public enum MovingType
    {
        Move,
        Mixer
    }
}
