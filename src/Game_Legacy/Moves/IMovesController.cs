/*
 * Move counter: initialized with a count, then decreased, fake-decreased or increased, exposing
 * remaining and used moves.
 */
namespace Game_Legacy.Moves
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
