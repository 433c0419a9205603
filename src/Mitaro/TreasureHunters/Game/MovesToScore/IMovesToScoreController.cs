/*
 * Adds points for moves and takes a completion callback.
 */
using System;

namespace Mitaro.TreasureHunters.Game.MovesToScore
{
    public interface IMovesToScoreController
    {
        void AddPointsForMoves(Action callback);
    }
}
