/*
 * Movement component: Move with a MoveInfo, plus a separate Initialize step.
 */
using Mitaro.TreasureHunters.Game.Moving;

namespace Mitaro.TreasureHunters.Game
{
    public interface IMoveComponent  
    {
        void Move(MoveInfo moveInfo);
        void Initialize();
    }
}
