/*
 * Contract for one field mechanic, identified by MechanicType. Initialize and ResetMechanic
 * prepare it, Execute is a coroutine receiving an onFieldChanged callback, IsCompleted is a
 * settable flag, and Dispose ends it. MechanicType lists twenty-two mechanics, including
 * generation variants of owl, bug, cat and parrot; Cat is the zero default.
 */
using System;
using System.Collections;

namespace Game_Legacy.Mechanics
{
    public interface IMechanic
    {
        MechanicType MechanicType { get; }
        bool IsCompleted { get; set; }
        IEnumerator Execute(Action onFieldChanged);
        void ResetMechanic();
        void Initialize();
        void Dispose();
    }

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
        Wall,
        Spinner,
        OwlNewSplitGeneration,
        Liana,
        Totem
    }
}
