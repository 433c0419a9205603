/*
 * Numeric identifiers for the game's mechanics; each mechanic class reports its own value through
 * its MechanicType property. Every member has an explicit number, so adding or reordering members
 * leaves the existing values unchanged.
 */
namespace Game.Mechanics
{
	public enum MechanicType
	{
		/// <summary>
		/// Zero is the default value of the enum, so an unset MechanicType reads as None.
		/// </summary>
		None						= 0,
		ParrotGeneration			= 1,
		Parrot						= 2,
		OwlNewGeneration			= 3,
		Owl							= 4,
		Sand						= 5,
		SpiritReplace				= 6,
		ShuffleCats					= 7,
		ColoredGameControl			= 8,
        CrocodileTeleportation      = 9,
        Spinner                     = 10,
        OwlNewSplitGeneration       = 11,
        Cat                         = 12,
        GoldCat                     = 13,
        OwlGeneration               = 14,
        DownItem                    = 15,
        Bug                         = 16,
        BugGeneration               = 17,
        CatGeneration               = 18,
        Bomb                        = 19,
        Spirit                      = 20,
        Dragon                      = 21,
        StoneEater                  = 22,
        Treasure                    = 23,
        Wall                        = 24
    }
}
