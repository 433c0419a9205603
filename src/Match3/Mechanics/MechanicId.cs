/*
 * Identifies match-3 field mechanics. Members are numbered implicitly from zero, so inserting or
 * reordering members changes their integer values.
 */
namespace Match3.Mechanics
{
    public enum MechanicId
    {
        Treasure,
        Totem,
        StoneEater,
        Wall,
        Sand,
        Liana,
        Dragon,
        DownItem,
        Bomb,
        Cat,
        GoldCat,
        CatsGeneration,
        Owl,
        Bug,
        Parrot,
        OwlsGenerationV1,
        OwlsGenerationV3,
        BugsGeneration,
        ParrotGeneration,
        Spirit,
        Spinner
    }
}
