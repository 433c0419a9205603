/*
 * Names each context in which a level is lost, with explicit values 0 through 8.
 */
namespace Windows_Legacy.LevelDefeat
{
    public enum LevelLoseContext
    {
        EndMoves = 0,
        Exit = 1,
        Bird = 2,
        Petard = 3,
        Cats = 4,
        Sands = 5,
        Dragon = 6,
        OverShuffle = 7,
        Liana = 8
    }
}
