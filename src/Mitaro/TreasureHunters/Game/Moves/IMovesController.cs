/*
 * Move counter for a level: remaining and used moves, initialise, decrease, increase, and a
 * FakeDecreaseMoves variant.
 */
namespace Mitaro.TreasureHunters.Game.Moves
{
    public interface IMovesController
    {
        int RemainingMoves { get; }

        int UsedMoves { get; }

        void DecreaseMoves();

        void InitializeMoves(int count);

        void FakeDecreaseMoves();

        void IncreaseMoves(int moves);
    }
}
