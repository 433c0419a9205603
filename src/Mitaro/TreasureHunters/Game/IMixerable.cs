/*
 * Item property for moves during a mix, taking the same MoveInfo as IMovable.
 */
using Mitaro.TreasureHunters.Game.Moving;

namespace Mitaro.TreasureHunters.Game
{
    public interface IMixerable : IItemProperty
    {
        void Move(MoveInfo moveInfo);
    }
}
