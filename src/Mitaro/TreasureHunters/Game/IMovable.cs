/*
 * Item property for moving an item with a MoveInfo.
 */
using Mitaro.TreasureHunters.Game.Moving;

namespace Mitaro.TreasureHunters.Game
{
    public interface IMovable : IItemProperty
    {
        void Move(MoveInfo moveInfo);
    }
}
