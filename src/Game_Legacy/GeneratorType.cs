/*
 * Seven generator kinds; IField.GetAllGenerators and GetGeneratorBase filter by this value.
 */
namespace Game_Legacy
{
    public enum GeneratorType
    {
        Owl,
        Bug,
        Cat,
        Bomb,
        Parrot,
        OwlNew,
        OwlNewSplit,
    }
}
