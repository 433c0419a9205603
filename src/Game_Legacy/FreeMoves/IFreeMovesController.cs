/*
 * Free moves: a settable per-game used flag and a read-only availability flag.
 */
namespace Game_Legacy.FreeMoves
{
    public interface IFreeMovesController    
    {
        bool IsFreeMovesUsedInThisGame { get; set; }
        bool IsFreeMovesAvailable { get; }
    }
}
