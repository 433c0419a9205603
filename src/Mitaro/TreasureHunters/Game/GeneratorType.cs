/*
 * Kinds of item generator for IFieldModel lookups, with implicit values Owl = 0 through
 * OwlNewSplit = 7.
 */
namespace Game
{
    public enum GeneratorType
    {
        Owl,
        Bug,
        Cat,
        Bomb,
        Parrot,
        OwlNew,
		Treasure,
		OwlNewSplit,
	}
}
