/*
 * Free-moves state: a settable used-in-this-game flag and a read-only availability flag.
 */
namespace Mitaro.TreasureHunters.Game.FreeMoves
{
    public interface IFreeMovesController
    {
        bool IsFreeMovesUsedInThisGame { get; set; }
        bool IsFreeMovesAvailable { get; }
    }
}
