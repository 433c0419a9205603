/*
 * Declares the board mechanics and their common contract. Each IMechanic reports its MechanicType,
 * runs as a coroutine through Execute, keeps a settable IsCompleted flag, and has Initialize,
 * ResetMechanic and Dispose.
 */
using System.Collections;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
    /// <summary>
    /// Values are implicit, Cat = 0 through TreasureGeneration = 17, so inserting a member
    /// renumbers all later ones.
    /// </summary>
    public enum MechanicType
    {
        Cat,

        GoldCat,

        Owl,

        OwlGeneration,

        DownItem,

        Bug,
        
        BugGeneration,

        CatGeneration,

        Bomb,

        Spirit,

        Sand,

		Parrot,
        
        ParrotGeneration,

        Dragon,

        OwlNewGeneration,

        StoneEater,

		Treasure,

		TreasureGeneration,
	}

    public interface IMechanic
    {
        MechanicType MechanicType { get; }
        bool IsCompleted { get; set; }
        IEnumerator Execute();
        void ResetMechanic();

        void Initialize();

        void Dispose();
    }
}
