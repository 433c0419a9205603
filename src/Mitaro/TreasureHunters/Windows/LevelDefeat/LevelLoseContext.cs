/*
 * Defeat contexts, numbered 0 to 6 from EndMoves to Dragon.
 */
namespace Mitaro.TreasureHunters.Windows.LevelDefeat {
    public enum LevelLoseContext {
        EndMoves, Exit, Bird, Petard, Cats, Sands, Dragon
    }
}
